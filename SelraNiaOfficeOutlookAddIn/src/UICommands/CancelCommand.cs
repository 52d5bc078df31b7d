/*
 * Cancels the single selected task through the server's task-completion call, then updates its
 * Outlook mail item from the returned data. Nothing happens when that document's dialog is already
 * open. Nothing happens either when the cached mail type of the document is not a task.
 */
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
    internal class CancelCommand : Command
    {
        public CancelCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            long docID = GetSelectedDocID();
            if (!CommandManager.IsItemDialogOpen(UserID, docID))
            {
                // The mail type comes from the per-user cache, indexed by user ID and then by
                // document ID. Only tasks go on to the cancel call.
                if (AddInManager.Instance.MailItemsManager.UserMTDs[UserID][docID].MailType == ABMailType.Task)
                {
                    TaskComplete[] tasksComplete = CreateCompleteParams(CompleteActionEnum.CANCEL);
                    CDocDataSet[] res = AddInManager.Instance.Proxy.EntityAPI.ActionItem.CompleteTask(UserID, docID, tasksComplete);
                    if (res != null &&
                        res.Length != 0)
                    {
                        // Only the first returned data set is used, and its PrimaryDoc timestamp
                        // is passed on with the update.
                        CDocDataSet currentSelectedDocDataSet = res[0];
                        if (currentSelectedDocDataSet != null &&
                            currentSelectedDocDataSet.PrimaryDoc != null)
                        {
                            AddInManager.Instance.MailItemsManager.UpdateMailItem(UserID, currentSelectedDocDataSet, docID,
                                currentSelectedDocDataSet.PrimaryDoc.TStamp, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The empty text replaces the base class's generic unexpected-error message.
        /// </summary>
        public override string ErrorMessage
        {
            get { return string.Empty; }
        }
    }
}
