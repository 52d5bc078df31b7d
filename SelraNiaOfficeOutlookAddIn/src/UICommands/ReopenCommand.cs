/*
 * Reopens the single selected document, choosing the path by the mail type cached for that user
 * and document. A task is reopened through the task manager, which returns one data set used to
 * update its Outlook mail item. A decision is reopened through the decision manager, and any other
 * type is left alone. Nothing happens while the document's dialog is open.
 */
using SelraNia.Client.API;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class ReopenCommand : Command
    {
        public ReopenCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            long docId = GetSelectedDocID();
            if (!CommandManager.IsItemDialogOpen(UserID, docId))
            {
                ABMailType mailType = AddInManager.Instance.MailItemsManager.UserMTDs[UserID][docId].MailType;
                if (mailType == ABMailType.Task)
                {
                    // This call returns a single data set rather than an array. The mail item is
                    // updated only when that data set has a primary document.
                    CDocDataSet currentSelectedDocDataSet = ABClientAPI.TaskManager.ReopenTask(UserID, docId);
                    if (currentSelectedDocDataSet != null && currentSelectedDocDataSet.PrimaryDoc != null)
                    {
                        AddInManager.Instance.MailItemsManager.UpdateMailItem(UserID, currentSelectedDocDataSet, docId, currentSelectedDocDataSet.PrimaryDoc.TStamp, false);
                    }
                }
                    //reopen decision
                else if (mailType == ABMailType.Decision)
                {
                    ABClientAPI.DecisionManager.ReopenDecision(UserID, docId);
                }
            }
        }

        public override string ErrorMessage
        {
            get { return string.Empty; }
        }
    }
}
