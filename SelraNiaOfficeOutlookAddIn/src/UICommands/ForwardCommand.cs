/*
 * Forwards the single selected task through the client API's task manager for the current user,
 * unless a dialog for that document is already open. The error text is empty.
 */
using SelraNia.Client.API;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class ForwardCommand : Command
    {
        public ForwardCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            long docId = GetSelectedDocID();
            if (!CommandManager.IsItemDialogOpen(UserID, docId))
            {
                // No mail-type check runs before forwarding, and the mail item is not updated here
                // afterwards.
                ABClientAPI.TaskManager.ForwardTask(UserID, docId);
            }
        }

        public override string ErrorMessage
        {
            get { return string.Empty; }
        }
    }
}
