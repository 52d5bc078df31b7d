/*
 * Asks the client API to duplicate the single selected document for the current user. Nothing
 * happens while that document's dialog is open.
 */
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Common.Types;
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class DuplicateCommand : Command
    {
        public DuplicateCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            long docID = GetSelectedDocID();
            if (!CommandManager.IsItemDialogOpen(UserID,docID))
            {
                AddInManager.Instance.ClientAPI.DuplicateDocument(UserID, docID);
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
