/*
 * Holds lookup values grouped under a long key. Each group is a list of
 * QueryLookupField.LookupValue and may also carry a DefaultLookupField.
 */
using System.Collections.Generic;

namespace SelraNia.Common.QueryBuilder.Customized
{
    [System.Serializable]
    public class LookupValueCollection : List<QueryLookupField.LookupValue>
    {
        public QueryLookupField.LookupValue DefaultLookupField { get; set; }
    }

    [System.Serializable]
    public class ParentDependedLookupValues : Dictionary<long, LookupValueCollection>
    {
        public ParentDependedLookupValues()
        {
        }

        /// <summary>
        /// Binary deserialization of a Dictionary subclass calls this constructor, so without it
        /// deserializing an instance would fail.
        /// </summary>
        protected ParentDependedLookupValues(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
