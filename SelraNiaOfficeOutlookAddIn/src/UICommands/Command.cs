/*
 * Base class for the add-in's ribbon commands: each subclass implements Execute and may override
 * ErrorMessage. It holds the explorer and command manager given at construction. Helpers turn the
 * explorer's current selection into mail items and document IDs, and another builds
 * task-completion parameters. The selection helpers return items only while the explorer is inside
 * the add-in's folder.
 */
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Office.OutlookAddIn.Managers;
using SelraNia.Office.OutlookAddIn.UI;
using Microsoft.Office.Interop.Outlook;
using SelraNia.Common.ClientDataSets;
using System;
using System.Collections.Generic;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Office.OutlookAddIn.UICommands
{
    internal abstract class Command
    {
        public OutlookExplorer Explorer { get; protected set; }
        public CommandManager CommandManager { get; protected set; }
        
        public long UserID
        {
            get { return Explorer.CurrUserID; }
        }

        public abstract void Execute();

        /// <summary>
        /// The default is the generic unexpected-error text. Several subclasses override it with an
        /// empty string.
        /// </summary>
        public virtual string ErrorMessage
        {
            get { return Errors.UnexpectedError; }
        }

        protected Command(CommandManager cm, OutlookExplorer exp)
        {
            Explorer = exp;
            CommandManager = cm;
        }

        public string CurrentFolderPath
        {
            get { return Explorer.SelectedSelraNiaFolderFullPath; }
        }

        /// <summary>
        /// Returns the item only when exactly one item is selected inside the add-in's folder. Zero
        /// or several selected items, a non-mail item, or a selection outside the folder all give
        /// null.
        /// </summary>
        protected MailItem GetSelectedMailItem()
        {
            if (Explorer.InsideABFolder)
            {
                if (Explorer.Selection.Count == 1)
                {
                    return Explorer.Selection[1] as MailItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the list in Outlook's 1-based selection order. A selected item that is not a
        /// MailItem is added as null, and outside the add-in's folder the list stays empty.
        /// </summary>
        protected List<MailItem> GetSelectedMailItems()
        {
            List<MailItem> selectedItems = new List<MailItem>();
            if (Explorer.InsideABFolder)
            {
                if (Explorer.Selection.Count > 0)
                {
                    for (int i = 1; i <= Explorer.Selection.Count; i++)
                    {
                        selectedItems.Add(Explorer.Selection[i] as MailItem);
                    }
                }
            }
            return selectedItems;
        }

        /// <summary>
        /// Zero means there is no single selected mail item. Otherwise the ID is read from a MAPI
        /// property on the item.
        /// </summary>
        protected long GetSelectedDocID()
        {
            MailItem mi = GetSelectedMailItem();
            if (mi != null)
            {
                return MailItemManipulator.Instance.GetMAPIPropertyEntityID(mi);
            }
            return 0;
        }

        protected List<long> GetSelectedDocIDs()
        {
            List<long> docs = new List<long>(); 
            List<MailItem> selection = GetSelectedMailItems();
            if (selection != null && selection.Count > 0)
            {
                foreach (var mi in selection)
                {
                    docs.Add(MailItemManipulator.Instance.GetMAPIPropertyEntityID(mi));
                }
            }
            return docs;
        }

        /// <summary>
        /// Builds a one-element array with the given action, parameter 0, local time now as the
        /// completion date and no move to the recycle bin.
        /// </summary>
        protected TaskComplete[] CreateCompleteParams(CompleteActionEnum completeAction)
        {
            TaskComplete[] tc = new TaskComplete[1];
            tc[0].CompleteAction = completeAction;
            tc[0].CompleteParam = 0;
            tc[0].DateComplete = DateTime.Now;
            tc[0].MoveToRecycle = false;
            return tc;
        }
    }
}
