/*
 * Shows a document's sub-items in an ISubItemsView and turns its events into changes on the shared
 * CDocDataSet. The view can open the single selected sub-item, remove selected sub-items after
 * confirmation, paste items by ID as children, and create new Task or Meeting drafts with copied
 * attachments. ToggleCommands recomputes the view's Can flags from the selection, offline mode,
 * document kind, the primary doc's CanAddSub and the user's settings; it runs at construction,
 * after a removal and on each selection change. Paste errors are gathered into one message, while
 * the other paths log errors or pass them to UIExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.View;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Logging;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using System.Windows.Forms;
using SelraNia.Client.UI.Utils;
using SelraNia.Common;
using SelraNia.Client.Logic.Factories;
using System.Data;
using SelraNia.Common.Meeting;
using SelraNia.Client.Logic.ExceptionManagement;


namespace SelraNia.Client.Presenters.Controls
{
    public class SubItemsViewPresenter
    {
        #region Data Members

        private ISubItemsView _view;
        private CDocDataSet _data;
        private long _userID;
        private bool _isRegistered;
        #endregion

        #region Properties

        private ISubItemsView View
        {
            get { return _view; }
            set { _view = value; }
        }

        public CDocDataSet Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        #endregion

        /// <summary>
        /// With a null view no commands are set and no events are subscribed, so the presenter does
        /// nothing further.
        /// </summary>
        public SubItemsViewPresenter(long userID, ISubItemsView view, CDocDataSet data)
        {
            _userID = userID;
            _view = view;
            _data = data;

            if (view != null)
            {
                ToggleCommands();
                RegisterEvents();
            }
        }

        #region Private Methods

        /// <summary>
        /// Guards against double subscription, which would run every handler twice per view event.
        /// </summary>
        protected void RegisterEvents()
        {
            if (_isRegistered)
            {
                return;
            }

            _view.Open += View_Open;
            _view.Remove += View_Remove;
            _view.AddActionMail += View_AddActionMail;
            _view.AddActionDoc += View_AddActionDoc;
            _view.Paste += View_Paste;
            _view.SelectionChanged += View_SelectionChanged;

            _isRegistered = true;
        }

        private void OpenSubItem()
        {
            CDocDataSet.DocsRow subItemRow = _view.SelectedSubItem;
            if (subItemRow == null)
            {
                return;
            }
            OpenItem(subItemRow);
        }

        /// <summary>
        /// Open failures are logged and swallowed, so the view gets no error.
        /// </summary>
        private void OpenItem(CDocDataSet.DocsRow subItemRow)
        {
            try
            {
                CDocManager.Instance.Open(UserID, subItemRow.DocID);
            }
            catch (Exception e)
            {
                Log.ClientLog.Error(e.Message, e);
            }
        }

        private void RemoveSubItem()
        {
            // An empty or null selection returns before any confirmation is shown.
            List<CDocDataSet.DocsRow> subItems = _view.SelectedSubItems;
            if (subItems == null || subItems.Count == 0)
            {
                return;
            }

            DialogResultEx result;
            // The plural or singular confirmation is picked by selection count; No cancels the
            // whole removal.
            if (subItems.Count > 1)
            {
                result = LocalizedMessageBox.Show(Messages.Confirmations.DeleteSubItems, Captions.SelraNia,
                MessageBoxExButtons.YesNo,
                MessageBoxIcon.Warning,
                true, "Presenters.Controls.SubItemsViewPresenter.RemoveSubItem");
            }
            else
            {
                result = LocalizedMessageBox.Show(Messages.Confirmations.DeleteSubItem, Captions.SelraNia,
                MessageBoxExButtons.YesNo,
                MessageBoxIcon.Warning,
                true, "Presenters.Controls.SubItemsViewPresenter.RemoveSubItem");
            }

            if (result == DialogResultEx.No)
            {
                return;
            }

            // For each row the parent link is removed from the sub-item's cached dataset before
            // the row is deleted, and the dataset is marked dirty; the view refreshes once, after
            // the loop.
            foreach (CDocDataSet.DocsRow subItemRow in subItems)
            {
                RemoveParentLink(subItemRow);
                subItemRow.Delete();
                _data.ApplyDirtyProperty();
            }

            _view.RefreshData();
        }

        /// <summary>
        /// Delete parent link fom sub item
        /// </summary>
        /// <param name="subItemRow"></param>
        private void RemoveParentLink(CDocDataSet.DocsRow subItemRow)
        {
            // Finds the DocParents row in the sub-item's cached dataset whose ParentID is the
            // primary doc's ID and removes it. If the lookup throws, it logs and returns, and the
            // caller still deletes the row; if no row is found, nothing changes.
            long parenId = _data.PrimaryDoc.DocID;
            long subItemId = subItemRow.DocID;
            CDocDataSet.DocParentsDataTable parents = null;
            CDocDataSet.DocParentsRow parent = null;
            try
            {
                parents = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(_userID, subItemId).DocParents;
                parent = parents.FindByParentID(parenId);
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Failed to locate parent row in sub item", e);
                return;
            }
            if (parent != null)
            {
                parents.RemoveDocParentsRow(parent);
            }
        }

        private void PasteSubItems(PasteEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            List<Int64> pasteIds = e.SubItemsIds;
            if (pasteIds.Count == 0)
            {
                return;
            }
            List<String> errorMessages = new List<string>();
            // Each ID is pasted independently, so one failure does not stop the rest; for example
            // a failing ID 17 adds the Item caption, then "17: " and its message.
            foreach (Int64 id in pasteIds)
            {
                string errorMessage = string.Empty;
                PasteSubItem(id, out errorMessage);
                if (! string.IsNullOrEmpty(errorMessage))
                {
                    errorMessages.Add(Captions.Item + " " + id + ": " + errorMessage);
                }
            }

            HandlePasteItemsErrors(errorMessages);

            _view.RefreshData();
        }

        /// <summary>
        /// No errors shows nothing, one error is shown as it is, and several are listed under the
        /// errors title with a blank line between entries.
        /// </summary>
        private void HandlePasteItemsErrors(List<string> errorMessages)
        {
            string message = null;
            if (errorMessages.Count != 0)
            {
                if (errorMessages.Count == 1)
                {
                    message = errorMessages[0];
                }
                // More then 1 error msg with separating empty rows
                else
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(Messages.Errors.ErrorsEncounteredTitle);
                    foreach (string errorMsg in errorMessages)
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append(errorMsg);
                    }

                    message = sb.ToString();
                }
            }

            if (message != null)
            {
                MessagesHandler.Instance.ShowMessage(message);
            }
        }

        /// <summary>
        /// paste sub item
        /// </summary>
        /// <param name="subItemId">sub item id to paste</param>
        private void PasteSubItem(Int64 subItemId, out string errorMessage)
        {
            // The caller treats a null or empty message as success.
            errorMessage = null;
            try
            {
                var subItem = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(_userID, subItemId);

                // A missing dataset and a dataset without a primary doc become different
                // exceptions; both are caught below and returned as errorMessage.
                if (subItem == null)
                {
                    throw new ExistingItemException(string.Format(Messages.Errors.ErrorExistingItemNotFoundOrNotAuthorized, subItemId));
                }

                if (subItem.PrimaryDoc == null)
                {
                    throw new UserNoPermissionException(UserID, subItemId);
                }


                bool found = false;

                // Handles a sub-item that was removed and then pasted again before saving. The
                // loop skips index 0. Each row marked Deleted is restored with RejectChanges so
                // its DocID can be read; a deleted DataRow's fields cannot be read. If the IDs
                // match, the old row is dropped and the pasted dataset is added, with its new last
                // row accepted; otherwise the row is deleted again. The break follows at once
                // because RemoveDocsRow shrinks the table.
                if (_data.Docs.Count > 1)
                {
                    for (int i = 1; i < _data.Docs.Count; ++i)
                    {
                        if (_data.Docs[i].RowState == DataRowState.Deleted)
                        {
                            _data.Docs[i].RejectChanges();

                            if (_data.Docs[i].DocID == subItem.PrimaryDoc.DocID)
                            {
                                _data.Docs.RemoveDocsRow(_data.Docs[i]); // we remove the original Doc which was queued for deletion and not the new one from the other Dataset !
                                _data.AddDocChild(subItem);
                                _data.Docs[_data.Docs.Count - 1].AcceptChanges(); // we clear the change of the new Doc from being reread again
                                found = true;
                                break;
                            }
                            else
                            {
                                _data.Docs[i].Delete();
                            }
                        }
                    }
                }

                // The reverse parent link on the pasted dataset is added only in this branch, not
                // when a deleted row was replaced.
                if (!found)
                {
                    _data.AddDocChild(subItem);
                    subItem.AddDocParent(_data);
                }
            }
            catch (Exception ex)
            {
                LogSubItemError(ex);
                errorMessage = ex.Message;
            }
        }

        private void LogSubItemError(Exception ex)
        {
            // Logged at Info level; the caller turns the message into the user-visible error list.
            Log.ClientLog.Info("Error while adding a sub item.", ex);
        }

        public void ToggleCommands()
        {
            List<CDocDataSet.DocsRow> subItems = _view.SelectedSubItems;

            // isNull covers both null and empty, while singleSelect is true only for exactly one
            // selected row.
            bool isNull = (subItems == null || subItems.Count == 0);
            bool singleSelect = ((subItems == null) ? false : (subItems.Count == 1));

            //checking permissions of add subDoc, subMail
            bool allowAddSubDocType = true;
            bool allowAddSubMailType = true;
            try
            {
                // For the long.MaxValue user ID the settings lookup is skipped and both
                // permissions stay true.
                if (_userID != long.MaxValue)
                {
                        // Sub ActionDocs are allowed if the user may create either ActionDocs or
                        // QuickDocs. If a lookup throws, the error is logged and the values
                        // already assigned are kept.
                        allowAddSubDocType = (ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(_userID).CanCreateActionDoc ||
                                              ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(_userID).CanCreateQuickDoc);
                        allowAddSubMailType = (ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(_userID).CanCreateActionMail);
                }
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Failed to  set user role's permission for add sub items", e);
            }
            // Offline mode or a document dataset disables add and remove, while CanOpen below
            // still follows the selection.
            if (_view.IsOfflineMode || _data.IsDocument)
            {
                _view.CanAddActionMail = _view.CanAddActionDoc = _view.CanRemove = false;
            }
            else
            {
                _view.CanAddActionMail = (_data.PrimaryDoc.CanAddSub & allowAddSubMailType);
                _view.CanAddActionDoc = (_data.PrimaryDoc.CanAddSub & allowAddSubDocType);
                _view.CanRemove = !isNull;

                // When the user may not create untyped items, adding an ActionDoc also needs at
                // least one favourite template. For example, CanAddSub true and CanCreateActionDoc
                // true with AllowNonTypeItems false and zero favourites gives CanAddActionDoc
                // false.
                if (_userID != long.MaxValue)
                {
                    if (_view.CanAddActionDoc && !ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(_userID).AllowNonTypeItems)
                    {
                        if (TemplateManager.Instance.GetFavoriteTemplatesFromSettings(_userID).List.Count == 0)
                        {
                            _view.CanAddActionDoc = false;
                        }
                    }
                }
            }
            _view.CanOpen = singleSelect;
        }

        /// <summary>
        /// Attach a row
        /// </summary>
        /// <param name="rowToAttach">Attachment row to add</param>
        /// <param name="data">Dataset to attach to</param>
        private void AttachRow(CDocDataSet.AttachmentsRow rowToAttach, CDocDataSet data)
        {
            // An import failure is logged and reported with the row's name; the caller then goes
            // on with the remaining attachments.
            try
            {
                // Add a new attachment row for that dataset
                new SelraNia.Common.Utilities.Attachments.CDocAttachmentAppender(data, _userID).
                    ImportAttachmentRow(rowToAttach);
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Failed to duplicate attachment", e);
                LocalizedMessageBox.Show("Failed to duplicate attachment " + rowToAttach.Name, "", MessageBoxExButtons.OK,
                                         MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Add a sub ActionMail
        /// </summary>
        /// <param name="typeId">Template related to the ActionMail</param>
        /// <param name="attachmentsToDuplicate">List of attachments to duplicate into the new item</param>
        private void AddActionMail(long typeId, List<long> attachmentsToDuplicate)
        {
            try
            {
                // Builds a Task draft from the cached template, with _data passed for both dataset
                // arguments. Each listed attachment is looked up by ID in _data and copied into
                // the draft, which is then opened. A null draft throws, but the catch below only
                // logs it, so nothing reaches the view.
                CTemplateDataset type = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(_userID, typeId);
                CDocDataSet newMail = Logic.Factories.DocFactory.Instance.CreateDraft(_userID,
                                                                           SelraNia.Common.Types.DocTypeEnum.Task, type,
                                                                           _data, _data);
                if (newMail != null)
                {
                    if (attachmentsToDuplicate != null && attachmentsToDuplicate.Count > 0)
                    {
                        foreach (long id in attachmentsToDuplicate)
                        {
                            AttachRow(_data.Attachments.FindByAttachID(id), newMail);
                        }
                    }
                    Logic.Managers.CDocManager.Instance.Open(_userID, newMail);
                }
                else
                {
                    throw new Exception("Failed to create new sub ActionMail with subId: " + typeId);
                }
            }
            catch (Exception e)
            {
                Log.ClientLog.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Add a sub ActionDoc
        /// </summary>
        /// <param name="typeId">Template related to the ActionDoc</param>
        /// <param name="attachmentsToDuplicate">List of attachments to duplicate into the new item</param>
        private void AddActionDoc(long typeId, List<long> attachmentsToDuplicate)
        {
            try
            {
                // Same flow as AddActionMail with a Meeting draft, except that errors are logged
                // and rethrown so View_AddActionDoc can show role-specific messages.
                CTemplateDataset type = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(_userID, typeId);
                CDocDataSet newDoc = Logic.Factories.DocFactory.Instance.CreateDraft(_userID,
                                                                           SelraNia.Common.Types.DocTypeEnum.Meeting,
                                                                           type, _data, _data);
                if (newDoc != null)
                {
                    if (attachmentsToDuplicate != null && attachmentsToDuplicate.Count > 0)
                    {
                        foreach (long id in attachmentsToDuplicate)
                        {
                            AttachRow(_data.Attachments.FindByAttachID(id), newDoc);
                        }
                    }
                    Logic.Managers.CDocManager.Instance.Open(_userID, newDoc);
                }
                else
                {
                    throw new Exception("Failed to create new sub ActionDoc with subId: " + typeId);
                }
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Failed to open sub ActionDoc for ActionMail " + _data.PrimaryDoc.DocID, e);
                throw;
            }
        }   
       

        #endregion

        #region ISubItemsView Events Handlers

        private void View_Open(object sender, EventArgs e)
        {
            OpenSubItem();
        }

        private void View_Remove(object sender, EventArgs e)
        {
            try
            {
                RemoveSubItem();
                // Commands are recomputed after removal because the selection and row set have
                // changed.
                ToggleCommands();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void View_AddActionMail(object sender, AddEventsArgs e)
        {
            // No try block here, since AddActionMail catches and logs its own errors.
            AddActionMail(e.TypeID, e.AttachmentsToDuplicate);
        }

        private void View_AddActionDoc(object sender, AddEventsArgs e)
        {
            try
            {
                AddActionDoc(e.TypeID, e.AttachmentsToDuplicate);
            }
            catch (Client.Common.Roles.RoleUnAuthorizedException roleAUex)
            {
                string message = string.Empty;
                // ActionDoc and QuickDoc creation refusals get their own messages; any other
                // unauthorized operation gets the generic error.
                switch (roleAUex.UnAuthorizedOperation)
                {
                    case Client.Common.Roles.RoleUnAuthorizedOperation.ActionDocCreation: { message = Messages.Errors.ErrorNotAllowedCreateActionDoc; break; }
                    case Client.Common.Roles.RoleUnAuthorizedOperation.QuickDocCreation: { message = Messages.Errors.ErrorNotAllowedCreateQuickDoc; break; }
                    default: { message = Messages.Errors.ErrorOccured; break; }
                }
                UIExceptionHandler.HandleException(roleAUex, message);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void View_Paste(object sender, PasteEventArgs e)
        {
            try
            {
                PasteSubItems(e);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        [System.ComponentModel.Description("The function of the selection change event in gridEx control of the View object")]
        private void View_SelectionChanged(object sender, EventArgs e)
        {
            ToggleCommands();
        }

        #endregion
    }
}
