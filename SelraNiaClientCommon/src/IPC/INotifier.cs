/*
 * Declares two read-only flags an implementer reports: SessionEnding and ReadyForUpdates.
 */
namespace SelraNia.Client.Common.IPC
{
    public interface INotifier
    {
        bool SessionEnding {get;}
        bool ReadyForUpdates {get;}
    }
}
