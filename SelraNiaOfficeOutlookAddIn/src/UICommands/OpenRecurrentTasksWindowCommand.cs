/*
 * Opens the recurrent tasks window for the current user through the shared client API, without
 * reading any selection.
 */
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class OpenRecurrentTasksWindowCommand : Command
    {
        public OpenRecurrentTasksWindowCommand(CommandManager cm, OutlookExplorer exp)
            : base(cm, exp)
        {
        }
        public override void Execute()
        {
            AddInManager.Instance.ClientAPI.OpenRecurrentTasksWindow(UserID);
        }
    }
}
