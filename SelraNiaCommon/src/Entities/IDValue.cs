using System;

namespace SelraNia.Common.Entities
{
    /// <summary>
    /// Pair with an id and a value (like a dictionary)
    /// </summary>
    [Serializable()]
    public class IDValue
    {
        #region Public Properties
        /// <summary>
        /// The id
        /// </summary>
        public long ID
        {
            // The id is a plain settable property with no uniqueness rule, so duplicate ids in a
            // collection are possible.
            get;
            set;
        }
        /// <summary>
        /// The value
        /// </summary>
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
        public IDValue()
        { }
        /// <summary>
        /// TA typical constructor
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="value">The value</param>
        public IDValue(long id, String value)
        {
            // Neither argument is checked, so a null value and any id, zero or negative included,
            // are stored as given.
            this.ID = id;
            this.Value = value;
        }
        #endregion
    }
}
