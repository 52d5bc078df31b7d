/*
 * Gathers the client's sub-APIs behind one object: polling, types, searches, reports, delegates,
 * entities, cache, local storage, shell and settings. Each is exposed as a read-only property.
 */
using SelraNia.Client.Common.Interfaces.IpcProcess.Shell;
using SelraNia.Client.Common.ABSettings;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface IClientAPI
    {
        IPolling PollingAPI { get; }
        ITypes TypesAPI { get; }
        ISearches SearchesAPI { get; }
        IReports ReportsAPI { get; }
        IDelegate DelegateAgentAPI { get; }
        IEntity EntityAPI{ get; }
        ICache CacheAPI { get; }
        IClientStorage LocalStorageAPI { get; }
        IABShell ABShell { get; }
        ABSettings.ABSettings ABSettings { get; }
    }
}
