/*
 * Freezes the single selected document, choosing the path by the mail type cached for that user
 * and document. A task goes through the server's task-completion call with the FREEZE action, and
 * its Outlook mail item is then updated from the first returned data set. A decision goes to the
 * decision manager, and any other type is left alone. Nothing happens while the document's dialog
 * is open.
 */
using SelraNia.Client.API;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Common.Types;
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using Microsoft.Office.Interop.Outlook;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class FreezeCommand : Command
    {
        public FreezeCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            long docID = GetSelectedDocID();
            if (!CommandManager.IsItemDialogOpen(UserID, docID))
            {
                // The mail type is read once and used by both branches. The cache is indexed by
                // user ID and then by document ID.
                ABMailType mailType = AddInManager.Instance.MailItemsManager.UserMTDs[UserID][docID].MailType;
                if (mailType == ABMailType.Task)
                {
                    TaskComplete[] tasksComplete = CreateCompleteParams(CompleteActionEnum.FREEZE);
                    // Freeze reuses CompleteTask; the FREEZE action in the parameters makes the
                    // call a freeze rather than a completion.
                    CDocDataSet[] res = AddInManager.Instance.Proxy.EntityAPI.ActionItem.CompleteTask(UserID, docID, tasksComplete);
                    if (res != null &&
                        res.Length != 0)
                    {
                        CDocDataSet currentSelectedDocDataSet = res[0];
                        if (currentSelectedDocDataSet != null &&
                            currentSelectedDocDataSet.PrimaryDoc != null)
                        {
                            AddInManager.Instance.MailItemsManager.UpdateMailItem(UserID, currentSelectedDocDataSet,
                                docID, currentSelectedDocDataSet.PrimaryDoc.TStamp, false);
                        }
                    }
                }
                    //freeze decision
                else if (mailType == ABMailType.Decision)
                {
                    ABClientAPI.DecisionManager.FreezeDecision(UserID, docID);
                }
            }
        }

        public override string ErrorMessage
        {
            get { return string.Empty; }
        }
    }
}
