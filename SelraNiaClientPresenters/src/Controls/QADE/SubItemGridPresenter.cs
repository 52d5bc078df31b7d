/*
 * Backs a grid of sub items that belong to a main document. The view raises add, open, remove,
 * duplicate and move commands, and the presenter turns each one into changes on the shared
 * DocumentData and on the main item's dataset. It then tells the view which grid rows to update,
 * select or remove. New, duplicated and existing sub items are all edited in a modal entity
 * dialog, and the dialog's result decides whether the item is saved, sent, reverted or deleted.
 * Loaded plug-in modules can veto a send or adjust a duplicate before it opens, and sub items are
 * matched everywhere by their primary doc's reference string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.View.QADE;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Meeting;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities.Attachments;
using SelraNia.Common.Validation;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.UI;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Presenters.Controls.QADE
{
    /// <summary>
    /// Each view command runs to completion before returning. The main item is read again from
    /// _data on each use, so a replaced main dataset is picked up by the next command.
    /// </summary>
    public class SubItemGridPresenter
    {
        //Members
        private ISubItemGrid _view;
        /// <summary>
        /// Shared document model: its DocumentItems list holds the sub items shown in the grid, and
        /// GetMainItem gives the document they belong to.
        /// </summary>
        private DocumentData _data;
        /// <summary>
        /// Main item's dataset, reloaded by RefreshParent before a draft is created and before a
        /// dialog opens. The constructor does not set it, so it stays null until one of those runs.
        /// </summary>
        private CDocDataSet _parent;
        /// <summary>
        /// User id passed to every proxy, factory, helper and plug-in context call.
        /// </summary>
        private long _userId;

        /// <summary>
        /// Set to true when a dialog result is saved, and callers may also write it.
        /// AddExistingSubItems does not change it.
        /// </summary>
        public bool HasChanged
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }
        /// <summary>
        /// This field belongs to each presenter instance, and a new presenter starts with it set
        /// to false.
        /// </summary>
        bool _hasChanges = false;

        /// <summary>
        /// Wires the view's five command events once, so commands reach this presenter from
        /// construction on.
        /// </summary>
        public SubItemGridPresenter(ISubItemGrid view, DocumentData data, CDocDataSet parent, long userId)
        {
            _view = view;
            _data = data;
            _userId = userId;
            _hasChanges = false;
            AttachEvents();
        }

        public void AddExistingSubItem(long docId)
        {
            // Wraps the single id in an array so it follows the same validate-and-save path as a
            // batch.
            AddExistingSubItems(new long[] { docId });
        }

        /// <summary>
        /// Loads the given documents and validates them against the main item before any item is
        /// linked or stored. Each one is then marked Dirty and saved in one pass, which ends by
        /// selecting the last item's row.
        /// </summary>
        public void AddExistingSubItems(long[] docIds)
        {
            //get the items
            CDocDataSet[] subItems = ExistingItemHelper.GetExistingItems(_userId, docIds);
            CDocDataSet mainItem = _data.GetMainItem().Datasource;

            ExistingItemHelper.ValidateAddedItems(subItems, mainItem);

            // Filled in the order GetExistingItems returns the datasets, so the row selected
            // afterwards is that of the last returned item.
            DocumentItem[] docItems = new DocumentItem[subItems.Length];

            int i = 0;
            foreach (CDocDataSet subItem in subItems)
            {
                DocumentItem docItem = new DocumentItem(subItem);
                docItem.Status = DocumentItemStatus.Dirty;
                docItems[i] = docItem;
                i++;
            }
            SaveChanges(docItems);
        }

        /// <summary>
        /// Copies one attachment row into a sub item's dataset. A failure is shown with the
        /// attachment's name and swallowed, so the caller's loop still tries the remaining
        /// attachments.
        /// </summary>
        private void AttachRow(CDocDataSet.AttachmentsRow rowToAttach, CDocDataSet data)
        {
            try
            {
                new CDocAttachmentAppender(data, _userId).ImportAttachmentRow(rowToAttach);
            }
            catch (Exception)
            {
                LocalizedMessageBox.Show("Failed to duplicate attachment " + rowToAttach.Name);
            }
        }

        /// <summary>
        /// Builds a draft Task sub item from a type template, optionally with copied attachments,
        /// and opens it in the edit dialog. Nothing is stored in DocumentData until the dialog
        /// result saves it.
        /// </summary>
        private void AddNewSubItem(long? typeId, string typeName, MethodInvoker descriptionCopyDelegate, List<long> AttachmentsToDuplicate)
        {
            long subItemTypeID;

            //try to use get the default type if none was selected by the user
            if (typeId == null)
            {
                subItemTypeID = ClientProxy.Instance.TypesAPI.GetDefaultType(_userId, DocTypeEnum.Task);
            }
            //otherwise take the selected type and make it default in the cache
            else
            {
                // A chosen type is passed to the view through ChangeDefaultType. When the type is
                // null, the view is not told anything.
                subItemTypeID = typeId.Value;
                ChangeDefaultType(subItemTypeID, typeName);
            }

            // The parent must be current here because CreateDraft receives it as both of its last
            // two arguments.
            RefreshParent();

            CTemplateDataset subItemTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(_userId, subItemTypeID);
            CDocDataSet itemDs = DocFactory.Instance.CreateDraft(_userId, DocTypeEnum.Task, subItemTemplate, _parent, _parent);

            // When a description copy delegate is given, the draft's HTML description is cleared.
            // The delegate itself reaches the dialog through EntityViewOptions.
            if (descriptionCopyDelegate != null)
            {
                itemDs.PrimaryDoc.DescriptionHTML = null;
            }

            // Each id is looked up in the main item's Attachments table and copied into the draft.
            // A failed copy is handled inside AttachRow and does not stop the loop.
            if (itemDs != null && AttachmentsToDuplicate != null && AttachmentsToDuplicate.Count > 0)
            {
                foreach (long attachmentId in AttachmentsToDuplicate)
                {
                    AttachRow(_data.GetMainItem().Datasource.Attachments.FindByAttachID(attachmentId), itemDs);
                }
            }

            OpenNewSubItem(itemDs, descriptionCopyDelegate);
        }

        private void RefreshParent()
        {
            _parent = _data.GetMainItem().Datasource;
        }

        private void OpenNewSubItem(CDocDataSet newItem, MethodInvoker descriptionCopyDelegate)
        {
            DocumentItem newDocItem = new DocumentItem(newItem);
            OpenSubItemForm(newDocItem, descriptionCopyDelegate);
        }

        private void OpenExistingSubItem(string refNum)
        {
            DocumentItem subItem = GetDocumentItem(refNum);
            OpenSubItemForm(subItem, null);
        }

        /// <summary>
        /// Runs every loaded send-now validator against the item, passing the item by ref so that a
        /// validator can replace it. A Canceled result throws an exception carrying that result's
        /// Reason, which skips the remaining validators and the timing trace. Unhandled results and
        /// validators that throw are passed over. The SendNow branch of HandleSubItemFormResult
        /// catches this exception, so the publish does not run.
        /// </summary>
        public virtual void RunExternalValidations(ref CDocDataSet item)
        {
            Stopwatch timer = new Stopwatch();
            IList<IExitPointModule<IDocumentValidatorSendNowEvents>> extensions = ExitPointsManager.Instance.LoadModules<IDocumentValidatorSendNowEvents>();
            ExitPointContext ctx = ExitPointsAssistant.CreateContext(_userId, ClientProxy.Instance.DelegateAgentAPI.UserAccountId);
            bool anyReject = false;

            timer.Start();
            foreach (IExitPointModule<IDocumentValidatorSendNowEvents> ext in extensions)
            {
                IExitPointResult<DataSet> res;
                try
                {
                    // Read fresh for each module. Whatever a validator assigns to this ref array
                    // is dropped after the call.
                    CDocDataSet[] parents = _data.getUnderlyingDataSets();
                    res = ext.Instance.Validate(ctx, ref item, ref parents);
                    ExitPointsAssistant.TraceExitPointResult(ext, res);
                    if (res != null && res.Status == ExitPointStatus.Canceled)
                    {
                        anyReject = true;
                    }
                    if (res != null && res.Status == ExitPointStatus.Unhandled)
                    {
                        continue;
                    }
                }
                catch (Exception exc)
                {
                    ExitPointsAssistant.HadleExitPointError(ext, exc);
                    continue;
                }
                // Only a Canceled result from this same iteration can set anyReject here, because
                // an earlier one would already have thrown. For example, with A Accepted, B
                // Canceled and C pending, B's Reason is thrown and C never runs.
                if (anyReject)
                {
                    throw new Exception(res.Reason);
                }
            }
            timer.Stop();
            ExitPointsAssistant.TraceExitPointTiming(extensions, timer.ElapsedMilliseconds);
        }

        /// <summary>
        /// Clones the item before the dialog so that a cancel can restore the pre-edit copy. The
        /// dialog is modal, so Edit returns only after the user closes it, and its result is
        /// handled at once.
        /// </summary>
        private void OpenSubItemForm(DocumentItem item, MethodInvoker descriptionCopyDelegate)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            DocumentItem original = (DocumentItem)item.Clone();

            DialogEditParams ep = new DialogEditParams();
            ep.UserID = _userId;
            ep.DocItem = item;
            ep.Modal = true;
            ep.IsFirstItem = false;
            ep.IsLastItem = false;
            ep.ApprearsInDocument = false;
            ep.RTL = false;
            ep.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            ep.Formats = null;
            // Validation inside the dialog goes through ValidateSubItem, which hands the
            // ValidationInfo fields to EntityFormActionsHelper.
            ep.ValidationDelegate = new ValidationDelegate(ValidateSubItem);
            ep.AllowMinimize = false;

            EntityViewOptions epvo = new EntityViewOptions();
            // Format selection, previous and next navigation, and the open-in-mail option are all
            // switched off for a sub item edited on its own.
            epvo.AllowFormats = epvo.AllowNextItem = epvo.AllowOpenInOutlook = epvo.AllowPreviousItem = false;
            epvo.DescriptionCopyDelegate = descriptionCopyDelegate;

            // The parent is refreshed so that the dialog sees the main item's current flow type.
            RefreshParent();
            epvo.ParentItemFlowType = _parent.FlowType;

            EntityFormDialogResult result = CDocManager.Instance.Edit(ep, epvo).FormResult;

            HandleSubItemFormResult(result, item, original);
        }

        private void ValidateSubItem(ValidationInfo info)
        {
            EntityFormActionsHelper.Instance.Validate(info.UserId, info.ValidatedData, info.ValidatorType, info.DataTemplate, info.PartOfDocument);
        }

        /// <summary>
        /// Maps the dialog result to an action. SaveAndClose and SendNow mark the item Dirty, save
        /// it and set HasChanged. None puts the pre-dialog clone back for an item already in
        /// DocumentData, so a new draft is simply dropped. Delete removes only an item that was
        /// already stored, and any other result does nothing.
        /// </summary>
        private void HandleSubItemFormResult(EntityFormDialogResult result, DocumentItem item, DocumentItem originalItem)
        {
            bool saveChanges = false;
            bool showMailNotification = true;

            switch (result)
            {
                case EntityFormDialogResult.SaveAndClose:
                    item.Status = DocumentItemStatus.Dirty;
                    saveChanges = true;
                    break;
                // A failed validation or publish is sent to the exception handler and only
                // suppresses the success message. The item, with whatever the validators left in
                // ds, is still saved as Dirty.
                case EntityFormDialogResult.SendNow:
                    CDocDataSet ds = item.Datasource;
                    try
                    {
                        RunExternalValidations(ref ds);
                        EntityFormActionsHelper.Instance.Publish(_userId, ref ds, null);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Instance.Publish(ex);
                        showMailNotification = false;
                    }
                    item.Datasource = ds;
                    item.Status = DocumentItemStatus.Dirty;
                    saveChanges = true;
                    break;
                case EntityFormDialogResult.None:
                    // The lookup uses the clone's reference. StoreDocumentItem then swaps the
                    // edited instance in the list for the untouched clone.
                    if (GetDocumentItem(originalItem.Datasource.PrimaryDoc.Reference) != null)
                    {
                        StoreDocumentItem(originalItem);
                    }
                    break;
                case EntityFormDialogResult.Delete:
                    if (GetDocumentItem(originalItem.Datasource.PrimaryDoc.Reference) != null)
                    {
                        RemoveSubItem(originalItem.Datasource.PrimaryDoc.Reference);
                    }
                    break;
            }

            if (saveChanges)
            {
                _hasChanges = true;
                SaveChanges(item);
            }

            // The success message appears only when neither the validators nor the publish threw.
            if (result == EntityFormDialogResult.SendNow && showMailNotification)
            {
                LocalizedMessageBox.Show(Messages.Information.ActionMailSentSuccessfully, Captions.SelraNia);
            }
        }

        private void SaveChanges(DocumentItem item)
        {
            SaveChanges(new DocumentItem[] { item });
        }

        /// <summary>
        /// For each item: links it to the main item's dataset, stores it by reference and refreshes
        /// its row. The last element is read unconditionally at the end, so items must hold at
        /// least one element.
        /// </summary>
        private void SaveChanges(DocumentItem[] items)
        {
            foreach (DocumentItem item in items)
            {
                RelationHelper.AddSubItemToDocument(_data.GetMainItem().Datasource, item.Datasource);
                StoreDocumentItem(item);
                _view.UpdateGridRow(item);
            }

            _view.SelectGridRow(items[items.Length - 1].Datasource.PrimaryDoc.Reference);
        }

        /// <summary>
        /// Removes the item from DocumentItems, then deletes the child from the main dataset. An
        /// exception is thrown if the child is not found or not deleted, and the grid row is
        /// removed only when both checks pass.
        /// </summary>
        private void RemoveSubItem(string refNum)
        {
            DocumentItem subItem = GetDocumentItem(refNum);
            if (subItem == null)
            {
                throw new Exception(string.Format("Item with ref # {0} was not found.", refNum));
            }
            _data.DocumentItems.Remove(subItem);

            DocumentItem main = _data.GetMainItem();
            bool childExists;
            bool childDeleted;
            main.Datasource.DeleteChild(refNum, out childExists, out childDeleted);
            if (!childExists)
            {
                throw new Exception(string.Format("Sub item with ref # {0} was not found in the Docs table of the ActionDoc {1}", refNum, main.Datasource.PrimaryDoc.DocID));
            }
            if (!childDeleted)
            {
                throw new Exception(string.Format("Sub item with ref # {0} was found but could not be deleted. Make sure it was not already deleted.", refNum));
            }

            _view.RemoveGridRow(refNum);
        }

        /// <summary>
        /// Copies a stored sub item with DocFactory and re-adds its Task-type parent rows. It then
        /// lets duplicate plug-ins adjust the copy and opens the copy as a new, unsaved item.
        /// </summary>
        private void DuplicateSubItem(string refNum)
        {
            DocumentItem subItem = GetDocumentItem(refNum);
            if (subItem == null)
            {
                throw new Exception(string.Format("Item with ref # {0} was not found.", refNum));
            }

            CDocDataSet dupDs = DocFactory.Instance.Duplicate(
                _userId,
                subItem.Datasource,
                true,
                true,
                true,
                true,
                true,
                true);

            //if child type, map parentID and reference from original instance
            foreach (CDocDataSet.DocParentsRow oldParent in subItem.Datasource.DocParents)
            {
                // Only parent rows whose DocType is Task are copied. Each keeps the original
                // parent id, subject, view flag, doc type and reference, but is stamped with the
                // current time.
                if (oldParent.DocType == (long)DocTypeEnum.Task)
                {
                    dupDs.DocParents.AddDocParentsRow(oldParent.ParentID, oldParent.Subject, oldParent.CanView, DateTime.Now, oldParent.DocType, oldParent.Reference);
                }
            }

            //external extensions
            Stopwatch timer = new Stopwatch();

            IList<IExitPointModule<ISubItemDuplicateEvents>> extensions = ExitPointsManager.Instance.LoadModules<ISubItemDuplicateEvents>();

            timer.Start();
            foreach (IExitPointModule<ISubItemDuplicateEvents> ext in extensions)
            {
                IExitPointResult<DataSet> res;
                try
                {
                    // The original, the copy (by ref) and the document's datasets are passed, so a
                    // module may replace dupDs outright.
                    res = ext.Instance.OnDuplicateItem(subItem.Datasource, ref dupDs, _data.getUnderlyingDataSets());
                }
                catch (Exception exc)
                {
                    ExitPointsAssistant.HadleExitPointError(ext, exc);
                    continue;
                }

                ExitPointsAssistant.TraceExitPointResult(ext, res);

                // Canceled or a null result rolls the duplicate back to its last accepted state.
                // Accepted or Unhandled commits the plug-in's changes. A plug-in that throws leaves
                // the pending changes for the next one to commit or roll back.
                if (res != null && res.Status == ExitPointStatus.Canceled)
                {
                    dupDs.RejectChanges();
                }
                if (res != null && res.Status == ExitPointStatus.Unhandled)
                {
                    dupDs.AcceptChanges();
                }
                if (res != null && res.Status == ExitPointStatus.Accepted)
                {
                    dupDs.AcceptChanges();
                }
                if (res == null)
                {
                    dupDs.RejectChanges();
                }
            }
            timer.Stop();
            ExitPointsAssistant.TraceExitPointTiming(extensions, timer.ElapsedMilliseconds);

            // The copy is opened like a new draft, so it joins DocumentData only if the dialog
            // saves it.
            OpenNewSubItem(dupDs, null);
        }

        /// <summary>
        /// Shifts the item's ordinal in the main dataset by steps and then lets the view reposition
        /// the row. The order of DocumentItems is left as it is.
        /// </summary>
        private void MoveSubItem(string refNum, int steps)
        {
            DocumentItem main = _data.GetMainItem();
            main.Datasource.OffsetOrdinal(refNum, steps);
            _view.ItemMoved(refNum);
        }

        /// <summary>
        /// Called only from the constructor, so each handler is subscribed exactly once per
        /// presenter.
        /// </summary>
        private void AttachEvents()
        {
            _view.AddSubItemCommand += new AddSubItemEventHandler(View_AddSubItemCommand);
            _view.OpenSubItemCommand += new EventHandler<EventArgs<string>>(View_OpenSubItemCommand);
            _view.RemoveSubItemCommand += new EventHandler<EventArgs<string>>(View_RemoveSubItemCommand);
            _view.DuplicateSubItemCommand += new EventHandler<EventArgs<string>>(View_DuplicateSubItemCommand);
            _view.MoveSubItemCommand += new EventHandler<EventArgs<string, int>>(View_MoveSubItemCommand);
        }

        /// <summary>
        /// Linear search by reference that returns the first match. It returns null when no item
        /// has that reference, which callers treat as an item not yet stored or as an error.
        /// </summary>
        private DocumentItem GetDocumentItem(string refNum)
        {
            foreach (DocumentItem item in _data.DocumentItems)
            {
                if (item.Datasource.PrimaryDoc.Reference == refNum)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// insert a new subItem into the documentData or replace an existing item, with the new one
        /// </summary>
        /// <param name="item"></param>
        private void StoreDocumentItem(DocumentItem item)
        {
            // Only the first item with the same reference is replaced, keeping its position in the
            // list. An item with a new reference is appended at the end.
            for (int i = 0; i < _data.DocumentItems.Count; i++)
            {
                if (_data.DocumentItems[i].Datasource.PrimaryDoc.Reference == item.Datasource.PrimaryDoc.Reference)
                {
                    _data.DocumentItems[i] = item;
                    return;
                }
            }

            _data.DocumentItems.Add(item);
        }

        /// <summary>
        /// Only informs the view; no proxy or cache call is made here.
        /// </summary>
        private void ChangeDefaultType(long typeId, string typeName)
        {
            _view.ChangeDefaultType(typeId, typeName);
        }

        //event handling
        private void View_AddSubItemCommand(object sender, AddSubItemEventArgs e)
        {
            // Each handler unpacks its event arguments into one method call, so any exception
            // thrown there reaches the code that raised the view event.
            AddNewSubItem(e.TypeID, e.TypeName, e.DescriptionCopyDelegate, e.AttachmentsToDuplicate);
        }

        private void View_OpenSubItemCommand(object sender, EventArgs<string> e)
        {
            OpenExistingSubItem(e.Argument);
        }

        private void View_RemoveSubItemCommand(object sender, EventArgs<string> e)
        {
            RemoveSubItem(e.Argument);
        }

        private void View_DuplicateSubItemCommand(object sender, EventArgs<string> e)
        {
            DuplicateSubItem(e.Argument);
        }

        private void View_MoveSubItemCommand(object sender, EventArgs<string, int> e)
        {
            // Argument1 is the sub item's reference and Argument2 the ordinal offset passed to
            // OffsetOrdinal.
            MoveSubItem(e.Argument1, e.Argument2);
        }
    }
}
