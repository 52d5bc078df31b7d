/*
 * ClientConnectionMode starts at 1, so its default 0 is unnamed; ConnectionStatus defaults to
 * Disconnected.
 */
namespace SelraNia.Client.Common
{
    public enum ClientConnectionMode
    {
        AccessDenied = 1,
        Offline = 2,
        Online = 3
    }

    public enum ConnectionStatus
    {
        Disconnected = 0,
        Connected = 1,
        Connecting = 2
    }
}
