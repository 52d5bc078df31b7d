/*
 * Declares the polling cycle. It runs polling for a principal and polling type, processes incoming
 * update details, reports executed updates, and runs a silent sync from a list of polling details.
 */
using System.Collections.Generic;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Updates;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface IPolling 
    {
        void ProcessUpdates(UpdateDetails itemsToUpdate);
        void ExecutePolling(long principalID, PollingTypeEnum pType);
        void UpdatesExecuted(List<UserData<long>> updatedItems);
        void SilentServerSync(List<PollingDetails> pollingDetailsList);
    }
}
