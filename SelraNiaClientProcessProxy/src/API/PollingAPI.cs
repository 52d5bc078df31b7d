using System.Collections.Generic;
using System.Diagnostics;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using SelraNia.Common.SoapExtension;

namespace SelraNia.Client.Process.Proxy.API
{
    using SelraNia.Client.Common.Interfaces.ClientProxy;
    using SelraNia.Client.Common.IPC;
    using SelraNia.Client.Common.IPC.Updates;
    /// <summary>
    /// Update polling proxy; every call goes to IUpdateNotifier in the client process.
    /// </summary>
    public class PollingAPI : Base, IPolling
    {
        #region IPolling Members

        /// <summary>
        /// Perform the update actions on the client according to the itemsToUpdate.
        /// </summary>
        public void ProcessUpdates(UpdateDetails itemsToUpdate)
        {
            // The method name differs from the remote call it makes, GetUpdates.
            GetRemoteObject<IUpdateNotifier>().GetUpdates(itemsToUpdate);
        }

        /// <summary>
        /// Execute a server call to determine what needs to be updated on the clients.
        /// </summary>
        public void ExecutePolling(long principalID, PollingTypeEnum pType)
        {
            // FolderAPI.MoveToFolder calls this with PollingTypeEnum.Polling after a move.
            GetRemoteObject<IUpdateNotifier>().DoPolling(principalID, pType);   
        }

        /// <summary>
        /// Tell the server that we've performed the updates that were 
        /// required to the items in <paramref name="updatedItems"/>.
        /// </summary>
        public void UpdatesExecuted(List<UserData<long>> updatedItems)
        {
            GetRemoteObject<IUpdateNotifier>().UpdatesExecuted(updatedItems);
        }

        /// <summary>
        /// Synchronize server dependent lists on client, - recycle bin, favorites
        /// </summary>
        public void SilentServerSync(List<PollingDetails> pollingDetailsList)
        {
            GetRemoteObject<IUpdateNotifier>().SilentServerSync(pollingDetailsList);
        }
        #endregion
    }
}
