/*
 * Reads and writes keyed values in the client database by forwarding each call to an
 * IClientDbHandler fetched anew through GetRemoteObject; Read passes defaultValue through to the
 * handler unchanged.
 */
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientDB;

namespace SelraNia.Client.Process.Proxy.API
{
    public class ClientStorageAPI : Base , IClientStorage
    {


        #region IClientStorage Members

        public T Read<T>(string key, T defaultValue)
        {
            IClientDbHandler objProxy = GetRemoteObject<IClientDbHandler>();
            return objProxy.Read<T>(key, defaultValue);
        }

        public void Write(string key, object value)
        {
            IClientDbHandler objProxy = GetRemoteObject<IClientDbHandler>();
            objProxy.Write(key, value);
        }

        #endregion
    }
}
