/*
 * Gives the client host-side services: mail sending, storage and folder managers, a proxy, and a
 * factory for outbox handlers bound to both a culture and a UI culture.
 */
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.Managers;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IABClientAPI
    {
        void SendMail(SelraNia.Common.ClientDataSets.CDocDataSet data, string toList);
        IStorageManager HostStorage { get; }
        IFolderManager HostFolders { get; }
        IOutboxHandler CreateOutboxHandler(System.Globalization.CultureInfo currentCulture, System.Globalization.CultureInfo currentUICulture);
        IProxy Proxy { get; }
    }
}
