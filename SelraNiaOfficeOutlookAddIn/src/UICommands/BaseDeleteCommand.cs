/*
 * Shared base for commands that delete the Outlook items selected in the add-in's folders.
 * DeleteCurrentSelectionItems gets the selection and deletes each mail item in it one at a time.
 * It then releases the COM selection object, whatever the outcome.
 */
using System;
using System.Runtime.InteropServices;
using SelraNia.Common.Logging;
using SelraNia.Office.OutlookAddIn.Helpers;
using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal abstract class BaseDeleteCommand : Command
    {
        protected BaseDeleteCommand(UI.CommandManager cm, Managers.OutlookExplorer exp) : base(cm, exp) { }

        protected void DeleteCurrentSelectionItems()
        {
            Selection selection = GetCurrentSelection();
            // The finally block releases the COM selection even if a deletion throws. Outside the
            // add-in's folders the selection is null, so nothing is deleted or released.
            try
            {
                if (selection != null)
                {
                    DeleteItems(selection);
                }
            }
            finally
            {
                if (selection != null && Marshal.IsComObject(selection))
                {
                    Marshal.ReleaseComObject(selection);
                    selection = null;
                }
            }
        }

        protected void DeleteItems(Selection selection)
        {
            // Outlook collections are 1-based. Counting down from Count means that if a deletion
            // drops an item from the selection, the lower indexes still to be visited do not
            // shift.
            for (int i = selection.Count; i >= 1; i--)
            {
                // An item that is not a MailItem arrives here as null through the as cast.
                TryDeleteItem(selection[i] as MailItem);
            }
        }

        protected void TryDeleteItem(MailItem mailItem)
        {
            // Any failure is logged at debug level and swallowed, so one item that cannot be
            // deleted does not stop the rest of the loop.
            try
            {
                MailItemManipulator.Instance.MailItemDelete(mailItem);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Debug("Error occured on deleting mailItem (regular OL delete).", ex);
            }
        }

        protected Selection GetCurrentSelection()
        {
            if (Explorer.InsideABFolder)
            {
                return Explorer.Selection;
            }
            else
            {
                return null;
            }
        }
    }
}
