using SelraNia.Client.API;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    /// <summary>
    /// Marks the single selected item as taken on by the user.
    /// </summary>
    internal class AcceptCommand : Command
    {
        public AcceptCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            long docID = GetSelectedDocID();
            // Nothing is sent while a dialog for this document is open for the user.
            if (!CommandManager.IsItemDialogOpen(UserID, docID))
            {
                // The server result is used to refresh the local mail item when it has a primary
                // document.
                CDocDataSet[] res = AddInManager.Instance.Proxy.EntityAPI.ActionItem.ImOnIt(UserID, docID);

                // A null or empty result leaves the local item unchanged, and no error is raised
                // here.
                if (res != null &&
                    res.Length != 0)
                {
                    // Only the first returned dataset is used, and any further entries are
                    // ignored.
                    CDocDataSet currentSelectedDocDataSet = res[0];
                    if (currentSelectedDocDataSet != null &&
                        currentSelectedDocDataSet.PrimaryDoc != null)
                    {
                        // The primary document's server timestamp is passed along with the
                        // dataset, and the false flag is passed unchanged.
                        AddInManager.Instance.MailItemsManager.UpdateMailItem(UserID, currentSelectedDocDataSet, docID,
                            currentSelectedDocDataSet.PrimaryDoc.TStamp, false);
                    }
                }
            }
        }
    }
}
