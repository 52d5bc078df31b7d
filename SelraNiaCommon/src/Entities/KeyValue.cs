using System;
using System.Runtime.Serialization;

namespace SelraNia.Common.Entities
{
    /// <summary>
    /// A keyvalue Pair
    /// </summary>
    [Serializable()]
    [DataContract]
    public class KeyValue
    {
        #region Public Properties
        /// <summary>
        /// The key
        /// </summary>
        [DataMember]
        public string Key
        {
            // Key and Value are DataMembers, so renaming either one changes the serialized
            // contract.
            get;
            set;
        }
        /// <summary>
        /// The value
        /// </summary>
        [DataMember]
        public string Value
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Another standard constructor
        /// </summary>
        public KeyValue()
        { }
        /// <summary>
        /// TA typical constructor
        /// </summary>
        /// <param name="key">The key</param>
        /// <param name="value">The value</param>
        public KeyValue(String key, String value)
        {
            // Neither argument is checked, so a null key or value is stored as given.
            this.Key = key;
            this.Value = value;
        }
        #endregion
    }
}
