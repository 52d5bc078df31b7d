using System;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.Interfaces.ClientProxy;

namespace SelraNia.Client.Process.Proxy.API
{
    /// <summary>
    /// Every API class derives from this so the choice between in-process and remote targets is
    /// made in one place.
    /// </summary>
    public class Base
    {

        /// <summary>
        /// Retrieves the remote object. This methods represents the main bridge between the client proxy
        /// and the clients domain. 
        /// </summary>
        /// <remarks>
        /// This methods can return an local object or remote object.
        /// There are 2 modes of clients execution: Winform and Logical tiers in the same process, 
        /// and an IPC process with a separate winform app and client with is own AppDomain
        /// 
        /// </remarks>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        /// 
        protected T GetRemoteObject<T>() 
        {
            return GetRemoteObject<T>(false);
        }
        /// <summary>
        /// Retrieves the remote object. This methods represents the main bridge between the client proxy
        /// and the clients domain. 
        /// </summary>
        /// <remarks>
        /// This methods can return an local object or remote object.
        /// There are 2 modes of clients execution: Winform and Logical tiers in the same process, 
        /// and an IPC process with a separate winform app and client with is own AppDomain
        /// 
        /// </remarks>

        /// <typeparam name="T"></typeparam>
        /// <param name="IpcUIRequired">Determines if the getting the remote object should wait for IPCInvoker to load</param>
        /// <returns></returns>
        protected T GetRemoteObject<T>(bool IpcUIRequired)
        {
            T ret = default(T);
            // When IpcProcess is false the object comes from RemotingHelper, otherwise from
            // RemoteObjectsList; the two branches use different lookup sources and must stay in
            // step with that flag.
            if (!ClientProxy.Instance.IpcProcess)
            { 
                // Waiting applies only to the RemotingHelper branch; a caller passing true in IPC
                // mode gets no wait.
                if (IpcUIRequired)
                    WaitForIPCInvokerLoad();
                
                ret = RemotingHelper.GetObject<T>();
            }
            else
                ret = SelraNia.Client.Common.IPC.RemoteObjectsList.Instance.GetRemoteObject<T>();
            // Returns default(T) only if the chosen lookup itself yields it; the lookups are not
            // checked here.
            return ret;
        }

        private void WaitForIPCInvokerLoad() 
        {
            SelraNia.Client.Common.IPC.IPCHelper.WaitForIPCLoad();
        }
    }
}
