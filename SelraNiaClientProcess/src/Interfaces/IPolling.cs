/*
 * Internal contract for a component that runs one polling pass with given PollingArguments.
 */
namespace SelraNia.Client.Process.Interfaces
{
    using SelraNia.Client.Process.Managers.Polling;
    using SelraNia.Client.Process.RemoteObjects;

    internal interface IPolling
    {
        void TryPolling(PollingArguments arg);
    }
}
