/*
 * Binds the generic per-user, per-item view cache to IEntityView views.
 */
namespace SelraNia.Client.Common.View
{
    public class CDocViewManager : GenericViewManager<IEntityView>
    {
    }
}
