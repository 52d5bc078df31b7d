/*
 * Event data that carries a user ID and a type ID for an add-new action document event. Both
 * values are set in the constructor and can later be replaced through the read-write properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace SelraNia.Document.Logic
{
    /// <summary>
    ///   Client Eventargs
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
    public class AddNewActionDocEventArgs : EventArgs
    {
        //------------------------------------------------------------------------------
        #region # Field & Properties

        private long _userID;
        /// <summary>
        /// Get or Set UserID.
        /// </summary>
        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        private long _typeID;
        /// <summary>
        /// Get or Set TypeID.
        /// </summary>
        public long TypeID
        {
            get { return _typeID; }
            set { _typeID = value; }
        }

        /// <summary>
        /// constructor.
        /// </summary>
        public AddNewActionDocEventArgs(long userId, long typeID)
        {
            // Stores the arguments without checks, so any long value, including zero or a negative
            // number, is accepted.
            _userID = userId;
            _typeID = typeID;
        }

        #endregion
    }
}
