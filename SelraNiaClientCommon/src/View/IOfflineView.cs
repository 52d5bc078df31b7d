/*
 * Contract for views that switch into offline mode and report it.
 */
namespace SelraNia.Client.Common.View
{
    public interface IOfflineView
    {
        void ToOfflineMode();
        bool IsOfflineMode { get; }
    }
}
