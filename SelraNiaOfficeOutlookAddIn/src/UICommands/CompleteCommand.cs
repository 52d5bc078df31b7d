/*
 * Completes the single selected document through the server's task-completion call, then updates
 * its Outlook mail item from the first returned data set. Unlike the cancel and freeze commands,
 * it reads no cached mail type. It stops when the document's dialog is open or when the command
 * manager reports a parent status for the document.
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
    internal class CompleteCommand : Command
    {
        public CompleteCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            long docID = GetSelectedDocID();
            if (!CommandManager.IsItemDialogOpen(UserID, docID))
            {
                // Completion is skipped for any document the command manager reports as having a
                // parent status.
                if (!CommandManager.IsParentStatus(UserID, docID))
                {
                    TaskComplete[] tasksComplete = CreateCompleteParams(CompleteActionEnum.COMPLETE);
                    CDocDataSet[] res = AddInManager.Instance.Proxy.EntityAPI.ActionItem.CompleteTask(UserID, docID, tasksComplete);
                    if (res != null &&
                        res.Length != 0)
                    {
                        CDocDataSet currentSelectedDocDataSet = res[0];
                        // The mail item is updated only when the server returned a first data set
                        // that has a primary document.
                        if (currentSelectedDocDataSet != null &&
                            currentSelectedDocDataSet.PrimaryDoc != null)
                        {
                            AddInManager.Instance.MailItemsManager.UpdateMailItem(UserID, currentSelectedDocDataSet,
                                docID, currentSelectedDocDataSet.PrimaryDoc.TStamp, false);
                        }
                    }
                }
            }
        }

        public override string ErrorMessage
        {
            get { return string.Empty; }
        }
    }
}
