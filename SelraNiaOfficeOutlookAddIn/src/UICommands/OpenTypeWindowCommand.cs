/*
 * Opens the type window for the current user when the ShowTemplatesManager UI setting is on. It
 * hands the window a callback that repopulates the explorer's template list for the current
 * mailbox.
 */
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class OpenTypeWindowCommand : Command
    {
        public OpenTypeWindowCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        /// <summary>
        /// Callback given to OpenTypeWindow. Its UserID parameter hides the property of the same
        /// name, and it always returns true.
        /// </summary>
        public bool RepopulateTemplateList(long UserID)
        {
            Explorer.RepopulateTemplateSelectionListForCurrentMailBox(UserID);
            
            return true;
        }

        public override void Execute()
        {
            if (AddInManager.Instance.Proxy.ABSettings.UI.ShowTemplatesManager)
            {
                AddInManager.Instance.ClientAPI.OpenTypeWindow(UserID, RepopulateTemplateList);
            }
        }
    }
}
