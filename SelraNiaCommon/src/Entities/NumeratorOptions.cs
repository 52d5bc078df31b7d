using System.Web.UI;

namespace SelraNia.Common.Entities
{
    /// <summary>
    /// Settings for a numbering field.
    /// </summary>
    public class NumeratorOptions
    {
        public long FieldID
        {
            get;
            set;
        }
        public string CharNum
        {
            get;
            set;
        }
        public int StartIndex
        {
            get;
            set;
        }

        /// <summary>
        /// only applies to lookup field type
        /// </summary>
        public string ResetCondition
        {
            get;
            set;
        }

        /// <summary>
        /// only applies to lookup field type
        /// </summary>
        public long LookupID
        {
            get;
            set;
        }
    }
}
