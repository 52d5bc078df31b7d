namespace SelraNia.Client.View.Forms
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Forms;

    using SelraNia.Common.SoapExtension;
    using SelraNia.Common.Validation;
    using SelraNia.Client.Common.Commands;
    using SelraNia.Client.Common.Interfaces.Managers;
    using SelraNia.Client.Common.View;
    using SelraNia.Client.Process.Proxy;
    using SelraNia.Client.Presenters.Forms;
    using SelraNia.Client.View.Controls;
    using SelraNia.Client.View.Dialogs;
    using SelraNia.Client.Logic;
    using SelraNia.Client.UI;
    using SelraNia.Client.UI.Documents.Dialogs;
    using SelraNia.Client.UI.MessageBoxExLib;
    using SelraNia.Client.Common;
    using SelraNia.Client.Common.Resolve;
    using Client.Logic.Utils;


    using SelraNia.Client.Logic.ExceptionManagement;

    using SelraNia.Client.Logic.Helpers;
    using SelraNia.Client.Presenters;
    using SelraNia.Common;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.Config;
    using SelraNia.Common.Logging;
    using SelraNia.Common.Types;
    using SelraNia.Common.API;

    using Janus.Windows.UI.Dock;
    using Janus.Windows.CalendarCombo;
    using System.Xml.Serialization;

    #endregion // Using Directives
    /// <summary>
    /// Implements a Form for Entity instances <see cref="CDocDataSet"/>.
    /// </summary>
    public partial class EntityForm : SelraNia.Client.View.BaseForm, IEntityFormView
    {
        #region Init and Dispose
        /// <summary>
        /// Passes external as true, which is the only way F1 raises a help request.
        /// </summary>
        private void HandleKeyDownExternal(KeyEventArgs e)
        {
            HandleKeyDown(e, true);
        }

        /// <summary>
        /// Handle key down strokes
        /// </summary>
        private void HandleKeyDown(KeyEventArgs e, bool external)
        {
            // Starts as true and is cleared only by the final else, so a matched shortcut is
            // swallowed even when its guard stops the action, for example Ctrl+F while btnForward
            // is disabled.
            bool keyHandled = true;
            // This check stands apart from the else-if chain below. F1 raises help but matches no
            // branch there, so keyHandled ends false and F1 is not suppressed.
            if (external && e.KeyCode == Keys.F1)
            {
                OnHelpRequested(new HelpEventArgs(Cursor.Position));
            }

            // For Ctrl+Enter, recurrent tasks go through TrySave, which closes the form after
            // saving; every other item is published asynchronously.
            if (e.KeyCode == Keys.Return && e.Control)
            {
                if (IsRecurrentTask)
                {
                    TrySave();
                }
                else
                {
                    OnPublishAsync(false, true);
                }
            }
            else if (e.KeyCode == Keys.F && e.Control)
            {
                // The shortcut honours the ribbon button's enabled state, so it cannot start a
                // forward that the commands currently forbid.
                if (btnForward.Enabled)
                {
                    OnForward();
                }
            }
            else if (e.KeyCode == Keys.D && e.Control)
            {
                // Same guard as Ctrl+F: Ctrl+D deletes only while the delete drop-down is enabled.
                if (dropDownDelete.Enabled)
                {
                    OnDropDownDelete();
                }
            }
            else if (e.KeyCode == Keys.R && e.Control)
            {
                // Open reply panels for editing
                if (btnEdit.Checked == false)
                {
                    // Ctrl+R expands the response fields only outside edit mode (btnEdit
                    // unchecked) and only when the respond editor panel exists.
                    if (respondEditorPanel1 != null)
                    {
                        ExpandResponseFields();
                    }
                }

            }
            else if (e.KeyCode == Keys.F7)
            {
                // The finally resets spellCheckRunning even if OnCheckSpelling throws, so the flag
                // is true only while the check runs.
                try
                {
                    spellCheckRunning = true;
                    OnCheckSpelling();
                }
                finally
                {
                    spellCheckRunning = false;
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                OnExit();
            }
            else
            {
                keyHandled = false;
            }

            // Setting SuppressKeyPress also stops the KeyPress event, so a handled shortcut does
            // not type into the focused control.
            if (keyHandled)
            {
                // Discard the key stroke
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Selecting the main ribbon tab forces the normal view unless btnNormalView is already
        /// checked; any other tab is ignored.
        /// </summary>
        private void HandleRibbonTabSelectionChange(Janus.Windows.Ribbon.TabEventArgs e)
        {
            if (e.Tab.Equals(this.ribbonTab1))
            {
                // main tab for ribbon has been selected
                if (this.btnNormalView.Checked == false)
                {
                    // this is not the current view
                    Log.ClientLog.Debug("Changing view since main ribbon tab was selected");
                    OnNormalView();
                }
            }
        }

        /// <summary>
        /// Returns the name of the stored size setting, with a separate name for recurrent tasks so
        /// their larger recurrence layout keeps its own size.
        /// </summary>
        protected override string GetFormSizeConst(
            CDocDataSet cdoc)
        {
            return EntityFormPresenter.IsRecurrentTask(cdoc) ?
                "EntityFormRecurrenceSize" :
                "EntityFormSize";
        }

        /// <summary>
        /// Location counterpart of GetFormSizeConst, using the same recurrent-task test to pick
        /// between two setting names.
        /// </summary>
        protected override string GetFormLocationConst(
            CDocDataSet cdoc)
        {
            return EntityFormPresenter.IsRecurrentTask(cdoc) ?
                "EntityFormRecuurenceLocation" :
                "EntityFormLocation";
        }

        #endregion // Init and Dispose

        #region --event handlers--
        /// <summary>
        /// Starts an asynchronous save. A user cancel only sets cancelEvent. A validation failure
        /// also sets presenter.HasChanged, so a later close check still treats the edits as
        /// pending.
        /// </summary>
        private void SaveChanges(ref bool cancelEvent, bool closeWhenFinish)
        {
            try
            {
                this.OnSaveAsync(closeWhenFinish);
            }
            catch (UserCanceledException)
            {
                cancelEvent = true;
            }
            catch (CDocValidationFailureException)
            {
                cancelEvent = true;
                presenter.HasChanged = true;
            }
        }

        /// <summary>
        /// Asks whether to save pending edits. Cancel sets cancel; Yes saves without closing; any
        /// other answer discards the edits and rebinds the views.
        /// </summary>
        private void HandleCheckSaveChanges(ref bool cancel)
        {
            // True only when CheckChanges signalled edits by throwing UserChangedException; drafts
            // always yield false.
            bool userChanged = this.HandleCheckChanges();

            if (userChanged)
            {
                // Any answer other than Cancel or Yes, such as No, falls to the final branch and
                // discards the edits.
                DialogResult result = PromptSaveChanges();
                // Cancel keeps the bound edits in place and tells the caller to stop.
                if (result == DialogResult.Cancel)
                {
                    cancel = true;
                }
                else if (result == DialogResult.Yes)
                {
                    // Save changes and continue
                    SaveChanges(ref cancel, false);
                }
                else
                {
                    // User not saving changes, undo data binds after cancel
                    base.CancelEdit();
                    // Both child views are unbound and then rebound to the same userID, data and
                    // template, so they display the data as it stands after base.CancelEdit.
                    subItemsView1.UndoDataBind();
                    ribbonAttachmentsView1.UndoDataBind();

                    // Redo data bind
                    subItemsView1.DataBind(userID, data, this.m_template);
                    ribbonAttachmentsView1.DataBind(userID, data, this.m_template);
                }
            }
        }

        /// <summary>
        /// CheckChanges reports edits by throwing UserChangedException rather than by a return
        /// value. Only that exception is caught; any other propagates to the caller.
        /// </summary>
        private bool HandleCheckChanges()
        {
            bool userChanged = false;
            try
            {
                if (data.IsDraft == false)
                {
                    CheckChanges();
                }
                else
                {
                    // Forget about draft documents, we don't save them anyway
                    userChanged = false;
                }
            }
            catch (UserChangedException)
            {
                userChanged = true;
            }
            return userChanged;
        }

        /// <summary>
        /// Shifts reminders by the same offset as the due date. With remindersView1 the offsets go
        /// to both initiator and recipient fields. With remindersNumericView1 they are folded into
        /// ItemDuration. For example, daysToAdd 2 and hoursToAdd 3 add 2*24+3 = 51 when UseDateTime
        /// is set, or 48 when it is not, because the hours are dropped.
        /// </summary>
        private void OnCreatorFieldsPanelDueDateChanged(
            int daysToAdd,
            int hoursToAdd)
        {
            // Verify which UI control is being used for reminders
            Log.ClientLog.Debug("Adding " + daysToAdd.ToString() +
                " days and " + hoursToAdd.ToString() + " hours to reminders");

            // Only the reminder control currently inside uiPanelRemindersContainer is adjusted; if
            // neither is there, nothing changes.
            if (this.uiPanelRemindersContainer.Controls.Contains(this.remindersView1))
            {
                // Add the shift time from due date to reminders as well
                this.remindersView1.InitiatorAddDays = daysToAdd;
                this.remindersView1.InitiatorAddHours = hoursToAdd;
                this.remindersView1.RecipientAddDays = daysToAdd;
                this.remindersView1.RecipientAddHours = hoursToAdd;
            }
            else if (this.uiPanelRemindersContainer.Controls.Contains(this.remindersNumericView1))
            {
                presenter.ItemDuration += this.UseDateTime ?
                    (daysToAdd * 24 + hoursToAdd) :
                    (daysToAdd * 24);
            }
        }

        private void OnCreatorFieldsPanelTimeLineCheckedChanged(bool hasTimeLine)
        {
            presenter.HasTimeline = hasTimeLine;
        }

        #region On Action - Event Handlers

        /// <summary>
        /// <para>Handles the complete action</para>
        /// </summary>
        private void OnComplete()
        {
            // Passes async as true and no archive, so it follows the same progress-notifier path
            // as OnCompleteAsync and then dismisses the form. A cancel or validation exception
            // shows the form again instead.
            try
            {
                this.EndEditAndComplete(true, false);
                this.Dismiss();
            }
            catch (UserCanceledException)
            {
                base.Show();
            }
            catch (CDocValidationFailureException)
            {
                base.Show();
            }
        }

        /// <summary>
        /// <para>Handles the complete action</para>
        /// (asynchronic operation)
        /// </summary>
        private void OnCompleteAsync(bool archive)
        {
            // Unlike OnComplete this leaves the form open. The archive flag selects the
            // CompleteAndArchive event over Complete.
            try
            {
                this.EndEditAndComplete(true, archive);
            }
            catch (UserCanceledException)
            {
                base.Show();
            }
            catch (CDocValidationFailureException)
            {
                base.Show();
            }
        }

        /// <summary>
        /// Item owners get full validation, while other users are checked with warnings only.
        /// Parent items need an explicit Yes. The chosen completion event is raised with null state
        /// in sync mode, or with progress arguments in async mode.
        /// </summary>
        private void EndEditAndComplete(
            bool async, bool archive)
        {
            bool validData;

            if (data.IsItemsOwner(userID))
            {
                validData = this.EndEditAndValidate();
            }
            else
            {
                validData = this.EndEditAndValidate(ValidatorType.WarningsOnly);
            }

            if (validData)
            {
                // Answering No turns validData false, so neither completion event is raised.
                if (IsParentStatus)
                {
                    validData = LocalizedMessageBox.Show(
                        SelraNia.Shared.Resources.Messages.Confirmations.CompletingParentItem,
                        SelraNia.Shared.Resources.Captions.Warning,
                        MessageBoxExButtons.YesNo,
                        MessageBoxIcon.Hand) == DialogResultEx.Yes;
                }
            }

            if (validData)
            {
                // Either subscription lets the block run, but the event chosen by archive may
                // still be null (for example archive true with only Complete subscribed), hence
                // the null check before invoking.
                if (Complete != null || CompleteAndArchive != null)
                {
                    // Only lock object and assign specific values if we are calling complete
                    EventArgs<ProgressNotifierDetails> asyncCallState = null;
                    CDocCompleteHandler handler = null;
                    ItemAction action;

                    if (archive)
                    {
                        handler = CompleteAndArchive;
                        action = ItemAction.CompleteAndArchive;
                    }
                    else
                    {
                        handler = Complete;
                        action = ItemAction.Complete;
                    }

                    if (async)
                    {
                        // Records the current DocID before the request. EndEditAndSave later tests
                        // this field for being negative when it reports completion.
                        m_draftNeggativeDocID = data.PrimaryDoc.DocID;
                        asyncCallState = GenerateProgressNotifierEventArgs(
                            false,
                            new AsyncActionData() { Action = action });
                        // Throughout this file, progress arguments built with false are paired
                        // with PrepareForAsyncCall(true), and those built with true are paired
                        // with PrepareForAsyncCall(false).
                        PrepareForAsyncCall(true);
                    }

                    if (handler != null)
                    {
                        handler(this, asyncCallState);
                    }
                }
            }
        }

        /// <summary>
        /// Called when Freeze happens, synchroniously inside try catck block
        /// </summary>
        private void OnFreeze()
        {
            try
            {
                // Freeze with async false, then dismiss; exceptions re-show the form instead of
                // dismissing it.
                this.EndEditAndFreeze(false);
                this.Dismiss();
            }
            catch (UserCanceledException)
            {
                base.Show();
            }
            catch (CDocValidationFailureException)
            {
                base.Show();
            }
        }

        /// <summary>
        /// Called when freeze happens, async inside try catck block
        /// </summary>
        private void OnFreezeAsync()
        {
            try
            {
                this.EndEditAndFreeze(true);
            }
            catch (UserCanceledException)
            {
                base.Show();
            }
            catch (CDocValidationFailureException)
            {
                base.Show();
            }
        }

        /// <summary>
        /// A failed validation returns quietly without raising Freeze. In sync mode Freeze receives
        /// null state and its return value is ignored.
        /// </summary>
        private void EndEditAndFreeze(bool async)
        {
            if (!EndEditAndValidate())
                return;

            if (Freeze != null)
            {
                // Only lock object and assign specific values if we are calling freeze
                EventArgs<ProgressNotifierDetails> asyncCallState = null;

                if (async)
                {
                    m_draftNeggativeDocID = data.PrimaryDoc.DocID;
                    asyncCallState = GenerateProgressNotifierEventArgs(
                        false,
                        new AsyncActionData() { Action = ItemAction.Freeze });
                    PrepareForAsyncCall(true);
                }

                Freeze(this, asyncCallState);
            }
        }


        /// <summary>
        /// Called when Cancel happens, synchronously inside the try catck block
        /// </summary>
        private void OnCancel()
        {
            try
            {
                // Same shape as OnFreeze, routed through the Cancel event.
                this.EndEditAndCancel(false);
                this.Dismiss();
            }
            catch (UserCanceledException)
            {
                base.Show();
            }
            catch (CDocValidationFailureException)
            {
                base.Show();
            }
        }

        private void OnCancelAsync()
        {
            try
            {
                this.EndEditAndCancel(true);
            }
            catch (UserCanceledException)
            {
                base.Show();
            }
            catch (CDocValidationFailureException)
            {
                base.Show();
            }
        }

        /// <summary>
        /// Mirrors EndEditAndFreeze with ItemAction.Cancel. The Cancel raised here is the item
        /// action event, not a cancel flag.
        /// </summary>
        private void EndEditAndCancel(bool async)
        {
            if (!EndEditAndValidate())
                return;

            if (Cancel != null)
            {
                // Only lock object and assign specific values if we are calling cancel
                EventArgs<ProgressNotifierDetails> asyncCallState = null;

                if (async)
                {
                    m_draftNeggativeDocID = data.PrimaryDoc.DocID;
                    asyncCallState = GenerateProgressNotifierEventArgs(
                        false,
                        new AsyncActionData() { Action = ItemAction.Cancel });
                    PrepareForAsyncCall(true);
                }

                Cancel(this, asyncCallState);
            }
        }

        /// <summary>
        /// Called when user has selected the Delete button.<br/>
        /// Synchronously waits and may consequently rise dialogs
        /// </summary>
        private void OnDropDownDelete()
        {
            try
            {
                // DeleteItem hides the form before raising Delete, which is why both catch blocks
                // call base.Show to bring it back.
                DeleteItem();
                Dismiss();
            }
            catch (UserCanceledException)
            {
                base.Show();
            }
            catch (CDocValidationFailureException)
            {
                base.Show();
            }
        }

        /// <summary>
        /// Deletes item
        /// </summary>
        private void DeleteItem()
        {
            // The form is hidden before the Delete event runs, and stays hidden unless the caller
            // shows it again.
            this.Hide();
            if (Delete != null)
            {
                Delete(this, EventArgs.Empty);
            }
        }

        private void OnArchive()
        {
            try
            {
                // Same hide, raise and dismiss sequence as delete, but through the Archive event.
                this.ArchiveItem();
                this.Dismiss();
            }
            catch (UserCanceledException)
            {
                base.Show();
            }
            catch (CDocValidationFailureException)
            {
                base.Show();
            }
        }

        /// <summary>
        /// Archives item
        /// </summary>
        private void ArchiveItem()
        {
            this.Hide();
            if (Archive != null)
            {
                Archive(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Asynchronic
        /// </summary>
        private void TrySave()
        {
            try
            {
                // Recurrent tasks close once the save completes, while other items stay open.
                // Cancel and validation exceptions are swallowed and the form simply stays as it
                // was.
                bool closeWhenFinish = false;
                if (IsRecurrentTask)
                {
                    closeWhenFinish = true;
                }

                this.OnSaveAsync(closeWhenFinish);
            }
            catch (UserCanceledException)
            {
            }
            catch (CDocValidationFailureException)
            {
            }
        }

        /// <summary>
        /// Synchronic
        /// </summary>
        private void OnSave()
        {
            // Synchronous save that never closes the form; EndEditAndSave waits for the returned
            // data and rebinds.
            this.EndEditAndSave(false, false);
        }

        /// <summary>
        /// Asynchronic
        /// </summary>
        private void OnSaveAsync(bool closeWhenFinish)
        {
            this.EndEditAndSave(true, closeWhenFinish);
        }

        /// <summary>
        /// Unlike the other actions, this records the DocID in both modes and copies the split
        /// choice into data before raising Save. Async mode passes closeWhenFinish inside the
        /// progress arguments. Sync mode rebinds from the returned dataset, reports a successful
        /// completion and calls View.
        /// </summary>
        private void EndEditAndSave(bool async, bool closeWhenFinish)
        {
            if (!EndEditAndValidate())
                return;

            if (Save != null)
            {
                // Only lock object and assign specific values if we are calling save
                EventArgs<ProgressNotifierDetails> asyncCallState = null;

                // Captured before Save because the sync path rebinds data afterwards, and the
                // completion report needs the ID the item had before saving.
                m_draftNeggativeDocID = data.PrimaryDoc.DocID;

                // The split choice is written only while cbSplitItems is visible; otherwise
                // data.SplitToRecipients keeps its current value.
                if (cbSplitItems.Visible)
                {
                    // Fix split items to data
                    data.SplitToRecipients = this.ToSplitItem;
                }

                if (async)
                {
                    asyncCallState = GenerateProgressNotifierEventArgs(
                        true,
                        closeWhenFinish);

                    PrepareForAsyncCall(false);

                    Save(this, asyncCallState);
                }
                else
                {
                    // Wait for response
                    CDocDataSet data = Save(this, asyncCallState);
                    // Runs whether or not the rebind below succeeds.
                    delComment();
                    if (CheckDataAndRedoDataBind(data))
                    {
                        // Raises the same completion notification an async save would, with the
                        // second argument true when the recorded DocID was negative.
                        this.OnAsyncRequestCompleted(new AsyncRequestCompletedEventArgs(
                            AsyncRequestCompletionStatus.Success,
                            m_draftNeggativeDocID < 0));

                        this.View();
                    }
                }
            }
        }

        /// <summary>
        /// OK/Cancel confirmation shown when the form holds changes that were not published before
        /// a mail action.
        /// </summary>
        private static SelraNia.Client.UI.MessageBoxExLib.DialogResultEx GetUserSelectionBeforeAction()
        {
            return SelraNia.Client.UI.MessageBoxExLib.LocalizedMessageBox.
                    Show(SelraNia.Shared.Resources.Messages.Confirmations.SendEmailFromNotPublishedItem,
                    SelraNia.Shared.Resources.Captions.Confirmation,
                    MessageBoxExButtons.OKCancel);
        }

        /// <summary>
        /// Returns false only when the user cancels the prompt, and true in every other case. If
        /// presenter.HasChanged is false, ResolveAndCheckChanges fills both flags. When
        /// changesInData comes back true, userChanged is set, the prompt is skipped and the action
        /// proceeds. When only the controls changed, the prompt decides.
        /// </summary>
        private bool CheckChangesBeforeAction()
        {
            bool changesInData = false;
            bool changesInControls = false;
            bool userChanged = false;
            try
            {
                changesInControls = presenter.HasChanged;

                if (!changesInControls)
                {
                    ResolveAndCheckChanges(out changesInData, out changesInControls);
                }

                if (changesInData)
                {
                    userChanged = true;
                }

                if (changesInControls && !userChanged)
                {
                    DialogResultEx result = GetUserSelectionBeforeAction();

                    if (result == DialogResultEx.OK)
                    {
                        Log.ClientLog.Debug(" *** Publishing item before Action");
                        // On OK the item is published synchronously, saved and refreshed without a
                        // second change check, and the method then returns true.
                        this.EndEditAndPublish(false, true, false);
                        this.OnSave();
                        this.OnRefresh(false);
                    }
                    else if(result == DialogResultEx.Cancel)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is passed to HandleException and the method still returns true, so
                // the mail action goes ahead.
                HandleException(e);
            }
            return true;
        }

        private void OnEmailEveryone()
        {
            // Short-circuit order means the change prompt appears only when something subscribes
            // to SendMail.
            if (this.SendMail != null && CheckChangesBeforeAction())
            {
                SendMail(this, new SendMailEventArgs(MailDistribution.Everyone));
            }
        }

        private void OnEmailInitiator()
        {
            if (this.SendMail != null && CheckChangesBeforeAction())
            {
                SendMail(this, new SendMailEventArgs(MailDistribution.Initiator));
            }
        }

        /// <summary>
        /// The creator dialog is used only when the ReopenTaskByCreator setting is on, the user
        /// owns the items and their status is not Read; otherwise the plain reopen dialog is used.
        /// A null result means the dialog was not confirmed, so nothing is sent.
        /// </summary>
        private void OnReopen()
        {
            SelraNia.Common.Types.TaskReopen[] reopenParams = null;
            if (GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.ReopenTaskByCreator)==true 
                && data.IsItemsOwner(userID) 
                && data.PrimaryDoc.UserStatus != (int)StatusEnum.Read)
            {
                reopenParams = ReopenByCreator(reopenParams);
            }
            else
            {
                reopenParams = ReopenByNoneCreator(reopenParams);
            }
            if (reopenParams == null)
            {
                return;
            }
            // Sync reopen; cancel and validation exceptions are swallowed without re-showing,
            // since this path never hides the form.
            try
            {
                this.EndEditAndReopen(reopenParams, false);
            }
            catch (UserCanceledException)
            {
            }
            catch (CDocValidationFailureException)
            {
            }
        }

        /// <summary>
        /// Same dialog choice as OnReopen, but the request is sent asynchronously.
        /// </summary>
        private void OnReopenAsync()
        {
            SelraNia.Common.Types.TaskReopen[] reopenParams = null;
            if (GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.ReopenTaskByCreator) == true 
                && data.IsItemsOwner(userID) 
                && data.PrimaryDoc.UserStatus != (int)StatusEnum.Read)
            {
                reopenParams = ReopenByCreator(reopenParams);
            }
            else
            {
                reopenParams = ReopenByNoneCreator(reopenParams);
            }
            if (reopenParams == null)
            {
                return;
            }
            try
            {
                this.EndEditAndReopen(reopenParams, true);
            }
            catch (UserCanceledException)
            {
            }
            catch (CDocValidationFailureException)
            {
            }
        }

        /// <summary>
        /// Async mode attaches ProgressNotifierDetails to the ReopenEventArgs, not separate state.
        /// Sync mode waits for the returned dataset, rebinds, and calls View only if the rebind
        /// succeeded. This path does not record m_draftNeggativeDocID.
        /// </summary>
        private void EndEditAndReopen(
            SelraNia.Common.Types.TaskReopen[] reopenParams, 
            bool async)
        {
            if (!EndEditAndValidate())
                return;

            if (Reopen != null)
            {
                SelraNia.Client.Common.View.ReopenEventArgs reopenEventArgs = new SelraNia.Client.Common.View.ReopenEventArgs(reopenParams);

                // Request to reopen, async or just wait for response
                if (async)
                {
                    ProgressNotifierDetails details = GenerateProgressNotifierDetails(
                        true,
                        new AsyncActionData() { Action = ItemAction.Reopen });
                    reopenEventArgs.ProgressDetails = details;

                    this.PrepareForAsyncCall(false);

                    Reopen(this, reopenEventArgs);
                }
                else
                {
                    // The local data shadows the field until CheckDataAndRedoDataBind rebinds.
                    CDocDataSet data = this.Reopen(this, reopenEventArgs);
                    if (CheckDataAndRedoDataBind(data))
                    {
                        this.View();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the incoming reopenParams unchanged unless the dialog ends with OK; callers pass
        /// null, so null means not confirmed. On OK a one-element array carries the comment, the
        /// primary doc's timestamp and its DocID.
        /// </summary>
        private SelraNia.Common.Types.TaskReopen[] ReopenByNoneCreator(SelraNia.Common.Types.TaskReopen[] reopenParams)
        {
            ReOpenDialog dlg = new ReOpenDialog();
            SetDelegateBar(dlg, userID);
            dlg.ShowDialog();

            if (dlg.DialogResult == DialogResult.OK)
            {
                reopenParams = new SelraNia.Common.Types.TaskReopen[1];

                // Set comments
                reopenParams[0].Comment = dlg.Comments;

                // Set timestamp
                reopenParams[0].Timestamp = data.PrimaryDoc.TStamp;

                // Set task ID
                reopenParams[0].TaskID = data.PrimaryDoc.DocID;
            }
            return reopenParams;
        }

        /// <summary>
        /// Completed items preset the dialog to reopen for all users. On OK the selected user IDs
        /// go into ReopenForUsers alongside the comment, timestamp and DocID.
        /// </summary>
        private SelraNia.Common.Types.TaskReopen[] ReopenByCreator(SelraNia.Common.Types.TaskReopen[] reopenParams)
        {
            ReOpenByCreator dlg = new ReOpenByCreator(data);
            SetDelegateBar(dlg, userID);
            if (data.PrimaryDoc.Status == (int)StatusEnum.Completed)
            {
                dlg.ReopenAllUsers = true;
            }
            dlg.ShowDialog();

            if (dlg.DialogResult == DialogResult.OK)
            {
                long[] selectedUsersList = dlg.SelectedUsersList;
                // Only a non-null list with no entries triggers the validation message; a null
                // list passes straight through to ReopenForUsers.
                if (selectedUsersList != null && selectedUsersList.Length < 1)
                {
                    ExceptionHandler.Instance.Publish(
                        SelraNia.Shared.Resources.Messages.Validations.TaskReopenWithoutUsers);
                }

                reopenParams = new SelraNia.Common.Types.TaskReopen[1];

                // Set comments
                reopenParams[0].Comment = dlg.Comments;

                // Set timestamp
                reopenParams[0].Timestamp = data.PrimaryDoc.TStamp;

                // Set task ID
                reopenParams[0].TaskID = data.PrimaryDoc.DocID;

                // Set selected users for rewake
                reopenParams[0].ReopenForUsers = selectedUsersList;
            }
            return reopenParams;
        }
        #endregion // On Action

        /// <summary>
        /// Shows the delegate name on the dialog's bar; the name comes from GetDelegateName, which
        /// reads the userID field.
        /// </summary>
        private void SetDelegateBar(SelraNia.Client.UI.BaseForm form, long userID)
        {
            string delegateName = GetDelegateName();
            form.SetDelegateBar(delegateName);
        }

        /// <summary>
        /// Returns the user name when the current userID is a delegate, or string.Empty otherwise,
        /// so the bar is blank for non-delegates.
        /// </summary>
        private string GetDelegateName()
        {
            string delegateName = string.Empty;
            if (ClientProxy.Instance.DelegateAgentAPI.IsDelegate(userID))
            {
                delegateName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
            }
            return delegateName;
        }

        /// <summary>
        /// Tasks switch to normal view, collapse their panels and enter Edit. Meetings go to
        /// EditQuickActionDoc. Any other doc type does nothing.
        /// </summary>
        private void OnEdit()
        {
            switch ((DocTypeEnum)data.PrimaryDoc.DocType)
            {
                case DocTypeEnum.Task:
                    btnNormalView.Checked = true;
                    // Child panels are still collapsed
                    ContractExpandablePanels();
                    Edit();
                    break;
                case DocTypeEnum.Meeting:
                    this.EditQuickActionDoc();
                    break;
            }
        }
        #endregion
        #region --public methods--

        /// <summary>
        /// Shows the Entity Form for standard editing 
        /// </summary>
        public void Edit()
        {
            // The mode is set and the respond panel closed first. Then the edit controls are
            // created, and only after that are the child controls put into edit mode and walked
            // for ribbons, spell check and the copy-users menu, so those walks see the newly
            // created controls.
            this.LogicalMode = EntityLogicalMode.Edit;
            btnNormalView.Checked = true;

            this.lastDetailsViewType = EntityLogicalMode.Edit;

            //Close Respond Panel
            this.respondPanel.Closed = true;

            var tm = new LoggingTimer();
            this.VerifyUIControlsForEdit();
            Log.ClientLog.Debug(tm.End("======= EntityForm.Edit()==== create controls for edit finished"));

            this.Edit(this.Controls);

            // Verify influencing fields
            this.VerifyInfluencingField();

            // Settup either default or selrania ribbon
            this.HandleChildControlsRibbons(this.Controls);
            this.HandleChildControlsSpellCheck(this.Controls);
            this.SetEntityRibbon();

            // Add copy user logic
            UsersCopyHelper.AddCopyUsersContextMenu(this.Controls, this.RightToLeft);

            // Focus the basic details
            this.cDocBasicDetailsView1.Focus();
        }

        /// <summary>
        /// Quick docs are edited through EditQuickDoc; any other meeting opens its action document
        /// attachment using the save-and-open download.
        /// </summary>
        public void EditQuickActionDoc()
        {
            if (data.IsQuickDoc())
            {
                EditQuickDoc();
            }
            else
            {
                EditActionDoc();
            }
        }

        public void EditActionDoc()
        {
            ribbonAttachmentsView1.DownloadActionDocAttachment(AttachmentDownloadMethod.SaveAndOpen);
        }

        /// <summary>
        /// Subscribes the completion handler before HandleFormClosing, so a save started there can
        /// trigger QADE editing once it finishes. If the close is cancelled, the handler is removed
        /// and nothing else happens. If the item is unchanged and has no pending changes, or if it
        /// changed, QADE editing starts at once and the form is dismissed. If it is unchanged but
        /// has pending changes, the subscription stays and waits for the save to complete.
        /// </summary>
        private void EditQuickDoc()
        {
            ConnectionHelper.EnsureClientConnected();
            this.AsyncRequestCompleted += new AsyncRequestCompletedEventHandler(EditActionDoc_AsyncRequestCompleted);

            bool cancel, draft, unchanged, haveChanges;
            this.HandleFormClosing(out cancel, out draft, out unchanged, out haveChanges);
            bool AsyncRequestCompletedRemoved = false;
            bool EditInQadeOnly = false;
            if (cancel)
            {
                AsyncRequestCompletedRemoved = true;
            }
            else if (unchanged)
            {
                if (!haveChanges)
                    EditInQadeOnly = true;
            }
            else
            {
                EditInQadeOnly = true;
            }

            if (EditInQadeOnly)
            {
                AsyncRequestCompletedRemoved = true;
                presenter.EditInQADE();
                this.Dismiss();
            }
            if (AsyncRequestCompletedRemoved)
            {
                // Removing with a new delegate instance works because delegate equality compares
                // target and method.
                this.AsyncRequestCompleted -= new AsyncRequestCompletedEventHandler(EditActionDoc_AsyncRequestCompleted);
            }

        }

        /// <summary>
        /// Runs once per subscription because the finally unsubscribes on every outcome. On success
        /// it reloads the item from the cache, updating the presenter only if one was found, and
        /// then starts QADE editing on the UI thread.
        /// </summary>
        private void EditActionDoc_AsyncRequestCompleted(object sender, AsyncRequestCompletedEventArgs args)
        {
            try
            {
                if (args.Status == AsyncRequestCompletionStatus.Success)
                {
                    //data can be changed if attachments refresh (for example - opened in Word), so we need to update the local copy
                    CDocDataSet refreshedData;
                    refreshedData = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, this.data.PrimaryDoc.DocID);

                    if (refreshedData != null)
                    {
                        //Re-Bind
                        this.presenter.UpdateData(refreshedData);
                    }

                    // Invoke marshals EditInQADE onto the form's thread when the completion
                    // arrives from another thread.
                    if (this.InvokeRequired)
                        this.Invoke(new MethodInvoker(presenter.EditInQADE));
                    else
                        presenter.EditInQADE();
                }
            }
            finally
            {
                this.AsyncRequestCompleted -= new AsyncRequestCompletedEventHandler(EditActionDoc_AsyncRequestCompleted);
            }
        }
       
        /// <summary>
        /// Puts the child controls into edit mode and shows the form modally. Unlike Edit, it does
        /// not set the logical mode, ribbons or spell check.
        /// </summary>
        public DialogResult EditDialog()
        {
            this.Edit(this.Controls);
            return this.ShowDialog();
        }

        /// <summary>
        /// With checkChanges, pending edits go through the save prompt, and Cancel stops the
        /// refresh. The dataset returned by RefreshData is rebound, and View runs only if that
        /// rebind succeeds.
        /// </summary>
        private void OnRefresh(bool checkChanges)
        {
            bool cancel = false;
            if (checkChanges)
            {
                this.HandleCheckSaveChanges(ref cancel);
            }

            if (!cancel && RefreshData != null)
            {
                CDocDataSet data = RefreshData(this, EventArgs.Empty);

                if (CheckDataAndRedoDataBind(data))
                {
                    this.View();
                }
            }
        }

        /// <summary>
        /// The field is replaced first so the form title and presenter see the new dataset. The old
        /// bindings are removed before DataBind attaches the new ones.
        /// </summary>
        private void RedoDataBinding(CDocDataSet data)
        {
            this.data = data;
            this.UndoDataBind();
            SetFormTitle();
            presenter.UpdateData(data);
            presenter.ToggleCommands();
            this.DataBind(userID, data, this.m_template);
        }

        #endregion --public methods--

        #region On Forward

        /// <summary>
        /// A null result from GetForwardParams means the dialog was not confirmed, so nothing is
        /// sent. Exceptions from the forward itself are swallowed.
        /// </summary>
        private void OnForward()
        {
            SelraNia.Common.Types.TaskForward[] forwardParams = null;

            forwardParams = GetForwardParams();

            if (forwardParams == null)
            {
               return;
            }
            try
            {
                this.EndEditAndForward(forwardParams, false);
            }
            catch (UserCanceledException)
            {
                // Forward with user canceled--do not show forward view
            }
            catch (CDocValidationFailureException)
            {
                // Data validation failed --do not show forward view
            }
        }

        private void OnForwardasync()
        {
            SelraNia.Common.Types.TaskForward[] forwardParams = null;

            forwardParams = GetForwardParams();

            if (forwardParams == null)
            {
                return;
            }
            try
            {
                this.EndEditAndForward(forwardParams, true);
            }
            catch (UserCanceledException)
            {
                // Forward with user canceled--do not show forward view
            }
            catch (CDocValidationFailureException)
            {
                // Data validation failed --do not show forward view
            }
        }

        /// <summary>
        /// A failed validation returns before Dismiss, leaving the form open. Otherwise Forward is
        /// raised, with null details in sync mode. Delete is raised when the current owner is not
        /// kept in CC. The form is dismissed even when no Forward handler is subscribed.
        /// </summary>
        private void EndEditAndForward(SelraNia.Common.Types.TaskForward[] forwardParams, bool async)
        {
            if (!EndEditAndValidate())
                return;

            if (Forward != null)
            {
                ProgressNotifierDetails details = null;

                // Request to Forward, async or just wait for response
                if (async)
                {
                    details = GenerateProgressNotifierDetails(
                        false,
                        new AsyncActionData() { Action = SelraNia.Common.Types.ItemAction.Forward });
                    // Call before open since might throw new exp in HandleNewCDoc
                    PrepareForAsyncCall(true);
                }

                // Forward and any following Delete receive the same forwardParams, whose first
                // element decides the Delete step below.
                Forward(this, new SelraNia.Client.Common.View.ForwardEventArgs(forwardParams, details));
            }
         
            // Check if we need to delete the origin participant
            if (!forwardParams[0].AddCurrentOwnerToCC && Delete != null)
            {
                Delete(this, EventArgs.Empty);
            }

            this.Dismiss();
        }

        /// <summary>
        /// Gets forward params from user (dialog)
        /// </summary>
        /// <returns>Returns the forward params</returns>
        private SelraNia.Common.Types.TaskForward[] GetForwardParams()
        {
            // Every failed check shows a message and calls this method again, opening a new
            // ForwardDialog. Whatever that call returns, including null if it is not confirmed,
            // becomes the result.
            ForwardDialog dlg = new ForwardDialog();

            dlg.Resolver = SelraNia.Client.Logic.ServiceAgents.UserResolverAgent.Instance;

            SelraNia.Common.Types.TaskForward[] forwardParams = null;
            SetDelegateBar(dlg, userID);
            dlg.ShowDialog();

            if (dlg.DialogResult == DialogResult.OK)
            {
                forwardParams = new SelraNia.Common.Types.TaskForward[1];
                // This flag is read by EndEditAndForward: when false, Delete is raised after
                // forwarding.
                forwardParams[0].AddCurrentOwnerToCC = dlg.AddToCCList;
                forwardParams[0].Comment = dlg.Comments;
                forwardParams[0].NewRecipients =
                    GetUserIDsForResolvedUsers(
                        dlg.ForwardTo).ToArray();
                // An empty recipient list, including one that resolved to no entries, sends the
                // user back to a fresh dialog.
                if (forwardParams[0].NewRecipients.Length == 0)
                {
                    MessagesHandler.Instance.ShowMessage(
                        SelraNia.Shared.Resources.Messages.Validations.ForwardMissingRecipients);

                    forwardParams = GetForwardParams();
                    return forwardParams;

                }
                // Verify no current relevant principals in collection
                if (IsNewPrincipalsExist(forwardParams[0].NewRecipients))
                {
                    ExceptionHandler.Instance.Publish(
                            SelraNia.Shared.Resources.Messages.Errors.ErrorForwardToExistingRecipient);

                    forwardParams = GetForwardParams();
                    return forwardParams;
                }
            }
            return forwardParams;
        }

        /// <summary>
        /// True when any ID already holds the recipient right on this item. Each ID is formatted into
        /// a DataTable filter, for example PrincipalID=42 and Right=n.
        /// </summary>
        private bool IsNewPrincipalsExist(long[] ids)
        {
            // Stops at the first ID with a matching RECIPIENT row, and an empty array returns
            // false. Column names are read from the Rights table rather than written out in the
            // filter.
            foreach (long id in ids)
            {
                string filter = string.Format(
                    "{0}={1} and {2}={3}",
                    data.Rights.PrincipalIDColumn.ColumnName,
                    id,
                    data.Rights.RightColumn.ColumnName,
                    (int)DocRightsEnum.RECIPIENT);
                if (data.Rights.Select(filter).Length != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The foreach casts each IResolvable to ResolvedGALEntry, so an entry of another type
        /// throws InvalidCastException. Each SMTP address maps to an account ID in list order, and
        /// duplicates are kept.
        /// </summary>
        private List<long> GetUserIDsForResolvedUsers(List<IResolvable> list)
        {
            List<long> ids = new List<long>();
            foreach (ResolvedGALEntry entry in list)
            {
                ids.Add(ClientProxy.Instance.DelegateAgentAPI.GetUserAccountID(entry.SMTPAddress));
            }
            return ids;
        }

        #endregion // On Forward
        #region On Decline

        private void OnDecline()
        {
            try
            {
                // Sync decline followed by dismiss; exceptions re-show the form instead.
                this.EndEditAndDecline(false);
                this.Dismiss();
            }
            catch (UserCanceledException)
            {
                base.Show();
            }
            catch (CDocValidationFailureException)
            {
                base.Show();
            }
        }

        private void OnDeclineAsync()
        {
            try
            {
                this.EndEditAndDecline(true);
            }
            catch (UserCanceledException)
            {
                base.Show();
            }
            catch (CDocValidationFailureException)
            {
                base.Show();
            }
        }

        /// <summary>
        /// Mirrors EndEditAndFreeze with ItemAction.Decline: a failed validation returns quietly,
        /// and sync mode raises Decline with null state.
        /// </summary>
        private void EndEditAndDecline(bool async)
        {
            if (!EndEditAndValidate())
                return;

            if (Decline != null)
            {
                // Only lock object and assign specific values if we are calling decline
                EventArgs<ProgressNotifierDetails> asyncCallState = null;

                // Request to decline, async or just wait for response
                if (async)
                {
                    m_draftNeggativeDocID = data.PrimaryDoc.DocID;
                    asyncCallState = GenerateProgressNotifierEventArgs(
                        false,
                        new AsyncActionData() { Action = ItemAction.Decline });
                    PrepareForAsyncCall(true);
                }

                Decline(this, asyncCallState);
            }
        }

        #endregion // On Decline

        #region On Duplicate

        /// <summary>
        /// Meetings that are not quick docs only show an information message. Other meetings go
        /// through DuplicateDialog and raise Duplicate only on OK. All other doc types raise
        /// Duplicate at once with a default DuplicateResult.
        /// </summary>
        private void OnDuplicate()
        {
            //operation cannot be performed for an item which was not published yet
            if (data.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting && !data.IsQuickDoc())
            {
                SelraNia.Client.UI.MessageBoxExLib.LocalizedMessageBox.Show(
                    SelraNia.Shared.Resources.Messages.Information.DuplicateActionDocOutlook,
                    SelraNia.Shared.Resources.Captions.SelraNia,
                    MessageBoxExButtons.OK,
                    MessageBoxIcon.Hand);
                return;
            }

            if (Duplicate != null)
            {
                DuplicateResult dupResult = new DuplicateResult();

                if (data.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting)
                {
                        // Duplicating for the current user is offered only when the item's flow
                        // type is Push.
                        bool userCanDuplicateForMe = data.FlowType == FlowType.Push;
                        

                        var duplicateDialog = new DuplicateDialog(false, userCanDuplicateForMe);
                        if (duplicateDialog.ShowDialog() == DialogResult.OK)
                        {
                            dupResult = duplicateDialog.GetDuplicateResult();

                            Duplicate(this,
                                      new EventArgs<DuplicateResult>(dupResult));
                        }
                }
                else
                {
                    Duplicate(this,
                              new EventArgs<DuplicateResult>(dupResult));

                }
            }
        }

        /// <summary>
        /// Resolves the controls, ends the edit while saving changes, and raises Duplicate with a
        /// default DuplicateResult, without any dialog.
        /// </summary>
        private void EndEditAndDuplicate()
        {
            Resolve(this.Controls);
            this.EndEdit(EndEditMode.SaveChanges, true);
            
            if (Duplicate != null)
            {
                Duplicate(this,
                          new EventArgs<DuplicateResult>(new DuplicateResult()));
            }
        }
    
        #endregion // On Duplicate

        #region On ImOnIt

        private void OnImOnIt()
        {
            // The responses view is closed before the edit ends; the call is always synchronous,
            // and exceptions are swallowed.
            this.CloseResponsesView();
            try
            {
                this.EndEditAndImOnIt(false);
            }
            catch (UserCanceledException)
            {
            }
            catch (CDocValidationFailureException)
            {
            }
        }

        /// <summary>
        /// Async mode reports the request as ItemAction.Response. Sync mode rebinds from the
        /// returned dataset before delComment, the reverse of the save path, and calls View only if
        /// the rebind succeeded.
        /// </summary>
        private void EndEditAndImOnIt(bool async)
        {
            if (!EndEditAndValidate())
                return;

            if (ImOnIt != null)
            {
                // Only lock object and assign specific values if we are calling ImOnIt
                EventArgs<ProgressNotifierDetails> asyncCallState = null;

                // Request to ImOnIt, async or just wait for response
                if (async)
                {
                    m_draftNeggativeDocID = data.PrimaryDoc.DocID;
                    asyncCallState = GenerateProgressNotifierEventArgs(
                        true,
                        new AsyncActionData() { Action = ItemAction.Response });

                    PrepareForAsyncCall(false);

                    ImOnIt(this, asyncCallState);
                }
                else
                {
                    // Wait for response
                    CDocDataSet data = ImOnIt(this, asyncCallState);
                    // The local data shadows the field, so the rebind result is stored before
                    // delComment runs.
                    bool refreshSucceeded = CheckDataAndRedoDataBind(data);
                    delComment();
                    if (refreshSucceeded)
                    {
                        this.View();
                    }
                }
            }
        }

        #endregion // On ImOnIt
    }
}
