/*
 * Exposes StorageManager's keyed read and write to remote callers. Read passes the caller's
 * defaultValue through, so the storage layer decides the fallback.
 */
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientDB;
using SelraNia.Client.Common.IPC.Exceptions;
using SelraNia.Client.Common.ABSettings;

using SelraNia.Client.Process.Managers;

namespace SelraNia.Client.Process.RemoteObjects
{    
    internal class ClientDbHandler : BaseHandler, IClientDbHandler
    {
        #region IClientDbHandler Members

        public T Read<T>(string key, T defaultValue)
        {
            return StorageManager.Instance.Read<T>(key, defaultValue);
        }

        public void Write(string key, object value)
        {
            StorageManager.Instance.Write(key, value);
        }

        #endregion
    }
}
