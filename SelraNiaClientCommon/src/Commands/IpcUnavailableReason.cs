/*
 * Reasons IPC is unavailable, numbered from 1, so the default value 0 names none of them.
 */
namespace SelraNia.Client.Common.Commands
{
    public enum IpcUnavailableReason
    {
        ServerTimeoutWithAttachments = 1,
        NetworkTimeout = 2,
        NetworkError = 3,
    }
}
