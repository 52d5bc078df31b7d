/*
 * Pairs a value of type T with a user ID and a ForceRefresh flag. All three are settable after
 * construction.
 */
using System;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Polling
{
    [Serializable]
    public class UserData<T>
    {
        private bool forceRefresh;
        private Int64 userID;
        private T data;

        #region Properties
        public bool ForceRefresh
        {
            get { return forceRefresh; }
            set { forceRefresh = value; }
        }

        public Int64 UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        public T Data
        {
            get { return data; }
            set { data = value; }
        }
        #endregion
        
        #region Constructors
        
        /// <summary>
        /// ForceRefresh defaults to false here.
        /// </summary>
        public UserData(Int64 userID, T data) : this(userID, data, false)
        {
        }

        public UserData(Int64 userID, T data, bool forceRefresh)
        {
            this.userID = userID;
            this.data = data;
            this.forceRefresh = forceRefresh;
        }
        #endregion
    }
}
