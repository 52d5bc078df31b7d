/*
 * Registers a factory delegate in ViewMap for each view interface, keyed by host view type; each
 * delegate creates a new form whenever it is invoked.
 */
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.View.QADE;
using SelraNia.Client.View.Forms;

namespace SelraNia.Client.API.Factories
{
    public class ViewFactory
    {
        public static void CreateViewMap()
        {
            ViewMap.SetImplementation<IEntityView>(ViewType.Outlook, () => new EntityForm());
            // IEntityView is the only interface registered for Word; the other interfaces are
            // registered for Outlook only.
            ViewMap.SetImplementation<IEntityView>(ViewType.Word, () => new DocumentEntityForm());
            ViewMap.SetImplementation<IQADEView>(ViewType.Outlook, () => new QADE());
            ViewMap.SetImplementation<IEditUpdatesView>(ViewType.Outlook, () => new EditUpdatesForm());
            ViewMap.SetImplementation<IEmailView>(ViewType.Outlook, () => new EmailForm());
        }
    }
}
