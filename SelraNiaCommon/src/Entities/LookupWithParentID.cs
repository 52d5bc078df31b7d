using System;

namespace SelraNia.Common.Entities
{
    /// <summary>
    /// Helper class
    /// </summary>
    public class LookupWithParentID
    {
        #region Public Properties
        /// <summary>
        /// The id
        /// </summary>
        public long ID
        {
            get;
            set;
        }
        /// <summary>
        /// The value
        /// </summary>
        public String Value
        {
            get;
            set;
        }
        /// <summary>
        /// The parent's id
        /// </summary>
        public long ParentID
        {
            // ParentID is a long, so it cannot be null; an entry without a parent can only be
            // shown by some chosen numeric value.
            get;
            set;
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Another standard constructor
        /// </summary>
        public LookupWithParentID()
        { }
        /// <summary>
        /// TA typical constructor
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="value">The value</param>
        /// <param name="parentID">The parent's id</param>
        public LookupWithParentID(long id, String value, long parentID)
        {
            // All three values are stored as given; nothing checks that ParentID refers to an
            // existing entry.
            this.ID = id;
            this.Value = value;
            this.ParentID = parentID;
        }
        #endregion
    }
}
