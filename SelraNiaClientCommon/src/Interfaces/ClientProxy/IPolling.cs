using System.Collections.Generic;
using params_Common_Interfaces_IpcProcess_Polling = SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using params_Client_IPC = SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Updates;
using params_Client_Common_Interfaces_IpcProcess_Polling = SelraNia.Client.Common.Interfaces.IpcProcess.Polling;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    /// <summary>
    /// Runs server polling and applies the updates found.
    /// </summary>
    public interface IPolling 
    {
        void ProcessUpdates(params_Client_IPC.UpdateDetails itemsToUpdate);
        /// <summary>
        /// pType picks the kind of sync; None is its default value.
        /// </summary>
        void ExecutePolling(long principalID, params_Client_IPC.Updates.PollingTypeEnum pType);
        /// <summary>
        /// Reports which items were updated.
        /// </summary>
        void UpdatesExecuted(List<params_Common_Interfaces_IpcProcess_Polling.UserData<long>> updatedItems);
        void SilentServerSync(List<params_Client_IPC.PollingDetails> pollingDetailsList);
    }
}
