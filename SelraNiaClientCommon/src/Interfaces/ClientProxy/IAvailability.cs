/*
 * Reports server connectivity and incoming updates through three events. The latest connection
 * status and error can be read at any time from ServerAvailabilityStatusAndError.
 */
using SelraNia.Common;
using SelraNia.Common.DataSets;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using System;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface IAvailability
    {
        event EventHandler<EventArgs<ConnectionStatusAndError>> ConnectionStatusChanged;
        
        event EventHandler<EventArgs<PollingDataSet.ABPollingQueueDataTable>> UpdatesAvailable;
        event EventHandler<EventArgs<ChunkUpdate>> ItemsUpdated;

        ConnectionStatusAndError ServerAvailabilityStatusAndError { get; } 
    }
}
