/*
 * Opens quick search for the current user.
 */
using SelraNia.Client.API;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class OpenSearchWindowCommand : Command
    {
        public OpenSearchWindowCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            // Quick search opens only when the ShowTemplatesManager UI setting is on; otherwise
            // Execute has no effect.
            if (AddInManager.Instance.Proxy.ABSettings.UI.ShowTemplatesManager)
            {
                ABClientAPI.SearchManager.OpenQuickSearch(UserID);
            }
        }
    }
}
