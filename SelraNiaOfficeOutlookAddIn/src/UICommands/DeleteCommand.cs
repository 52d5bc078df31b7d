/*
 * Deletes the mail items selected in the add-in's folder by running the selection-delete routine
 * of its base class.
 */
using SelraNia.Office.Common.RibbonCore;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal class DeleteCommand : BaseDeleteCommand
    {
        public DeleteCommand(CommandManager cm, OutlookExplorer explorer)
            : base(cm, explorer)
        {
        }

        public override void Execute()
        {
            DeleteCurrentSelectionItems();
        }
    }
}
