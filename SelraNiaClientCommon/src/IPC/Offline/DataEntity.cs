/*
 * Pairs a typed DataSet with an OfflineModificationStatus. Both values are fixed at construction;
 * only subclasses can change them afterwards, through the protected setters.
 */
using System;
using System.Data;

namespace SelraNia.Client.Common.IPC.Offline
{
    [Serializable]
    public class DataEntity<T> where T : DataSet
    {
        #region variables
        private OfflineModificationStatus mode;
        private T data;
        #endregion

        #region properties

        public OfflineModificationStatus Mode
        {
            get { return mode; }
            protected set { mode = value; }
        }

        public T Data
        {
            get { return data; }
            protected set { data = value; }
        }

        #endregion

        #region constructor
        public DataEntity(T data, OfflineModificationStatus mode)
        {
            this.data = data;
            this.mode = mode;
        }

        #endregion
    }
}
