/*
 * Drives EntityForm's view, respond and offline modes, its layout and form-state keys, its panel
 * count titles, and the publish and close flows. View and Respond build the controls and ribbons.
 * Publishing goes through EndEditAndPublish, which calls the Publish or ImOnIt handler directly
 * or, in async mode, creates a progress notifier and locks the UI with PrepareForAsyncCall;
 * OnProcessRequestCompleted later marshals to the UI thread to rebind or close. The m_asyncCall
 * flag, m_requestGuid and m_draftNeggativeDocID are shared between the start of an async request
 * and its progress and completion callbacks, and HandleFormClosing cancels any close while
 * m_asyncCall is set. Closing checks for unsaved changes unless Dismiss has set ignoreChanges
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using SelraNia.Client.UI.MessageBoxExLib;
using MessageBoxExButtons = SelraNia.Client.UI.MessageBoxExLib.MessageBoxExButtons;

using Janus.Windows.Ribbon;
using Janus.Windows.UI.Dock;
using Janus.Windows.EditControls;

using SelraNia.Common;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;
using SelraNia.Common.SoapExtension;

using SelraNia.Client.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.Shell;
using SelraNia.Client.Common.IPC.Updates;

using SelraNia.Client.Logic;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.Presenters.Forms;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Process.Proxy.Helpers;

using SelraNia.Client.View.Properties;

namespace SelraNia.Client.View.Forms
{
    /// <summary>
    /// EntityForm is the main user interface for cDoc logic. It has the ability to switch between 
    /// different local views for different user/res map combinations.
    /// <para>The <b>EntityForm</b> class contains the basic UI elements to show a cDoc.
    /// It also contains special views for externally used forms.</para>
    /// </summary>
    public partial class EntityForm
    {
        #region IEntityView Members

        /// <summary>
        /// Views the cDoc.
        /// </summary>
        [VMemberMetadata(VMemberTypeEnum.Local)]
        public void View()
        {
            //if cDoc is in draft status, switch to edit mode
            if (data.IsDraft)
            {
                // A draft goes straight to Edit and returns, so none of the view-mode setup below
                // runs for it.
                Edit();
                return;
            }

            btnNormalView.Checked = true;
            lastDetailsViewType = EntityLogicalMode.View;

            // The creator fields panel is closed before the controls are built; only the
            // creator-fields block below calls CreateCreatorFieldsPanel.
            uiPanelCreatorFields.Closed = true;
            // The timer measures only the VerifyUIControlsForView step, and its elapsed text is
            // written to the debug log.
            LoggingTimer logTimer = new LoggingTimer();

            // Verify UI visible controls.
            VerifyUIControlsForView();
            Log.ClientLog.Debug(logTimer.End("======= EntityForm.View()==== create controls for view finished"));

            // Passes the form's control collection to the View overload, so child views enter view
            // mode after the visible controls have been verified.
            View(Controls);

            // Creator fields are merged only when settings allow viewing and editing together, the
            // doc is not a draft, userID owns its items and the primary doc's DocType equals 1;
            // both panels are then put into Edit(false).
            if (ClientProxy.Instance.ABSettings.UI.CanViewAndEdit)
            {
                //Merge creator fields:
                //if not new but creator and not draft
                if (((!data.IsDraft &&
                   data.IsItemsOwner(userID) &&
                   data.PrimaryDoc.DocType == 1)))
                {
                    CreateCreatorFieldsPanel();
                    creatorFieldsPanel1.Edit(false);
                    cDocBasicDetailsView1.Edit(false);
                }  
            }

            // Ribbons and spell-check are handled after the child views are bound. SetEntityRibbon
            // then reopens the sub-items/attachments group and sets the buttons.
            HandleChildControlsRibbons(Controls);
            HandleChildControlsSpellCheck(Controls);
            SetEntityRibbon();

            respondEditorPanel1.Focus();
            // The respond editor gets focus but stays disabled while the primary doc is in draft
            // status.
            respondEditorPanel1.Enabled = !data.PrimaryDoc.IsDraftStatus;
        }

        /// <summary>
        /// Views the cDoc in transaction empty response mode.
        /// </summary>
        /// <returns>returns the resulting DialogResult upon close</returns>
        [VMemberMetadata(VMemberTypeEnum.Local)]
        public System.Windows.Forms.DialogResult ViewDialog()
        {

            // View runs before ShowDialog so the dialog opens already bound; ShowDialog blocks
            // until the form closes and then returns its result.
            View();
            return ShowDialog();
        }

        /// <summary>
        /// Undo any data bind opereations (used when asynchronously rebinding for offline mode)
        /// </summary>
        /// <remarks>This method goes over all child controls that implement the <see cref="IEntityView"/>
        /// and calls their"UndoDataBind" method</remarks>
        public void UndoDataBind()
        {
            // The ribbon is unmerged before the child controls undo their bindings.
            ribbon1.UnmergeRibbon();
            UndoDataBind(Controls);
        }
        #endregion

        #region Layout Manager

        /// <summary>
        /// Creates a new instance of the <see cref="EntityFormPresenter"/> used by this view.
        /// </summary>
        private void CreatePresenter()
        {
            // recurrence stays null for non-recurrent tasks. For recurrent ones it is read from
            // ExtendedProperties under RECURRENCE_KEY, and the cast throws if the stored value is
            // not a CRecurrence.
            CRecurrence recurrence = null;
            if (IsRecurrentTask)
            {
                recurrence = (CRecurrence)data.ExtendedProperties[EntityFormPresenter.RECURRENCE_KEY];
            }

            // The presenter receives the same user, data set, recurrence and template that this
            // form holds.
            presenter = new EntityFormPresenter(userID, this, data, recurrence, m_template);
        }

        /// <summary>
        /// Orversides the <see cref="BaseForm.GetLayoutStreamKey"/> method to return a localized form layout key.
        /// </summary>
        protected override string Layout_GetStorageKey(string culture, out bool rtl, CDocDataSet cdoc)
        {
            // rtl is an out parameter, so it is set on every path; it starts false and only the
            // two Hebrew cases set it to true.
            rtl = false;
            string layoutKey = string.Empty;

            // en-US, de-DE and any unlisted culture share the left-to-right keys. Example: culture
            // "he-IL" with a recurrent task gives "EntityFormRecurrenceLayoutRTL" and rtl true,
            // while "fr-FR" with a normal task gives "EntityFormLayout".
            switch (culture)
            {
                case "en-US":
                case "de-DE": layoutKey = EntityFormPresenter.IsRecurrentTask(cdoc) ? "EntityFormRecurrenceLayout" : "EntityFormLayout"; break;
                case "he-HE":
                case "he-IL": layoutKey = EntityFormPresenter.IsRecurrentTask(cdoc) ? "EntityFormRecurrenceLayoutRTL" : "EntityFormLayoutRTL"; rtl = true; break;
                default: layoutKey = EntityFormPresenter.IsRecurrentTask(cdoc) ? "EntityFormRecurrenceLayout" : "EntityFormLayout"; break;
            }

            return layoutKey;
        }

        /// <summary>
        /// Overrides the <see cref="BaseForm.SaveLayoutToStream"/> method to implement saving the UI layout of this instance.
        /// </summary>
        protected override void Layout_SaveToStream(Stream s)
        {
            // A null stream is rejected before the panel manager writes the layout.
            if (s == null)
                throw new ArgumentException("s");

            uiPanelManager1.SaveLayoutFile(s);
        }

        /// <summary>
        /// Overrides the <see cref="BaseForm.SaveBoundData"/> method to implement saving data bound to this instance's UI.
        /// </summary>
        protected override void Layout_SaveBoundData()
        {
            // Stores the current panel titles in the base-title fields that
            // SetAttachmentsCountText and SetSubItemsCountText append counts to.
            baseAttachmentsTitle = attachmentsPanel.Text;
            baseSubItemsTitle = subItemsPanel.Text;
        }

        /// <summary>
        /// Override the <see cref="BaseForm.RestoreBoundData"/> method to implement restoring data bound to this instance's UI.
        /// </summary>
        protected override void Layout_RestoreBoundData()
        {
            // Puts the saved base titles back on the panels, which drops any count suffix those
            // methods added.
            attachmentsPanel.Text = baseAttachmentsTitle;
            subItemsPanel.Text = baseSubItemsTitle;
        }

        /// <summary>
        /// Overrives the <see cref="BaseForm.LoadLayoutFromStream"/> method to implement loading UI layout on this instance.
        /// </summary>
        protected override void Layout_LoadStream(Stream s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }

            // Saving and loading the layout both go through uiPanelManager1, so a stream written
            // by Layout_SaveToStream is read back here.
            uiPanelManager1.LoadLayoutFile(s);
        }

        /// <summary>
        /// In a right-to-left layout the creator fields panel docks right and the
        /// sub-items/attachments group docks left.
        /// </summary>
        protected override void Layout_ApplyInitialRTLSettings()
        {
            uiPanelCreatorFields.DockStyle = PanelDockStyle.Right;
            uiPanelGroupSubItemsAttachments.DockStyle = PanelDockStyle.Left;
        }

        #endregion

        /// <summary>
        /// Returns the <see cref="FormStateHandling"/> key for this instance's form.
        /// </summary>
        /// <returns>A form key string appropriate for form state handling.</returns>
        /// <remarks>
        /// The key generated by <see cref="EntityForm"/> is added with 'Recurrence' if opening a recurrence cDoc.
        /// This allows the form state to differ on Recurrence task forms and normal task forms.
        /// </remarks>
        protected override string GetFormStateKey(CDocDataSet cdoc)
        {
            //building a key that consists of:
            //"this.Name" - a string of the form (EntityForm or OutlookView). Thus, both forms have state key.
            //"IsRecurrentTask" - a boolean indicates whether the task is recurrent or a standard

            string key = this.Name;

            if (EntityFormPresenter.IsRecurrentTask(cdoc))
            {   // Added "Recurrence" to the key if the entity form shows a recurrence entity.
                key += "Recurrence";
            }

            // Example: a form named EntityForm showing a recurrent task gives
            // "EntityFormRecurrenceStateKey", and a normal task gives "EntityFormStateKey".
            return key + "StateKey";
        }

        #region Ribbon

        /// <summary>
        /// Sets the EntityForm ribbon.
        /// </summary>
        private void SetEntityRibbon()
        {
            // Reopens the sub-items/attachments group before commands and ribbon buttons are
            // updated.
            uiPanelGroupSubItemsAttachments.Closed = false;

            EnableComands();
            SetRibbonButtons();
        }

        /// <summary>
        /// Sets the attachments title text to display the number of attachments.
        /// </summary>
        private void SetAttachmentsCountText()
        {
            // The base title is captured from the panel only on the first call, while it has no
            // count appended yet; later calls reuse it, so counts do not pile up.
            if (baseAttachmentsTitle == null)
            {
                baseAttachmentsTitle = attachmentsPanel.Text;
            }

            // Example: base title "Attachments" with 3 attachments gives "Attachments (3)", or
            // "(3) Attachments" when the UI culture tag is he-HE or he-IL; a count of zero
            // restores the bare title.
            if (ribbonAttachmentsView1.AttachmentsCount > 0)
            {
                // The count position follows the current thread's UI culture, not the rtl flag
                // from the layout key.
                string languageTag = System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
                if (languageTag == "he-HE" || languageTag == "he-IL")
                {
                    attachmentsPanel.Text = string.Format("({1}) {0}", baseAttachmentsTitle, ribbonAttachmentsView1.AttachmentsCount);
                }
                else
                {
                    attachmentsPanel.Text = string.Format("{0} ({1})", baseAttachmentsTitle, ribbonAttachmentsView1.AttachmentsCount);
                }
            }
            else
            {
                attachmentsPanel.Text = baseAttachmentsTitle;
            }
        }

        /// <summary>
        /// Sets the sub-actions title text to display the number of subactions.
        /// </summary>
        private void SetSubItemsCountText()
        {
            // As with attachments, the base title is taken from the panel only once, on the first
            // call.
            if (baseSubItemsTitle == null)
            {
                baseSubItemsTitle = subItemsPanel.Text;
            }

            // Example: 2 sub items under base title "Tasks" give "Tasks (2)", or "(2) Tasks" for
            // he-HE or he-IL; zero shows the bare title.
            if (subItemsView1.SubItemsCount > 0)
            {
                string languageTag = System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
                if (languageTag == "he-HE" || languageTag == "he-IL")
                {
                    subItemsPanel.Text = string.Format("({1}) {0}", baseSubItemsTitle, subItemsView1.SubItemsCount);
                }
                else
                {
                    subItemsPanel.Text = string.Format("{0} ({1})", baseSubItemsTitle, subItemsView1.SubItemsCount);
                }
            }
            else
            {
                subItemsPanel.Text = baseSubItemsTitle;
            }
        }
        #endregion

        #region Respond
        /// <summary>
        /// Displays response view.
        /// </summary>
        private void ExpandResponseFields()
        {
            // Panel layout is suspended so closing, opening and resizing the panels apply as one
            // change; the finally block resumes it even if a step throws.
            uiPanelManager1.SuspendPanelLayout();

            try
            {
                // A collapsed editor closes the description panel and adds its height to the
                // respond panel. An expanded one only reopens the description panel.
                // ContractRespondEditorPanel calls this method when the editor is expanded in
                // order to contract it.
                if (!respondEditorPanel1.Expanded)
                {
                    descriptionPanel.Closed = true;
                    respondPanel.Closed = false;
                    respondPanel.Height += descriptionPanel.Height;
                }
                else
                {
                    descriptionPanel.Closed = false;
                }

                respondEditorPanel1.Expand(respondPanel);
                // The respond panel's context menus are rebuilt after each expand or collapse,
                // using the form's RightToLeft setting.
                UsersCopyHelper.delContextMenus(respondPanel.Controls);
                UsersCopyHelper.AddCopyUsersContextMenu(respondPanel.Controls, RightToLeft);

                // The text editor gets focus only if the form is visible; Respond and
                // RespondDialog call this method before the form is shown.
                if (Visible)
                {
                    respondEditorPanel1.FocusOnTextEditor();
                }
            }
            finally
            {
                uiPanelManager1.ResumePanelLayout();
            }
        }


        /// <summary>
        /// Collapses the respond panel and the responses panel if they are opened.
        /// </summary>
        private void ContractExpandablePanels()
        {
            // Called before dismissing or closing and after a failed async call, so both panels
            // are collapsed before the layout is saved.
            ContractRespondEditorPanel();
            CloseResponsesView();
        }

        /// <summary>
        /// Contracts the word editor response panel.
        /// </summary>
        private void ContractRespondEditorPanel()
        {
            // Acts only when the editor exists and is expanded, which makes ExpandResponseFields
            // take its collapse branch.
            if (respondEditorPanel1 != null && respondEditorPanel1.Expanded)
            {
                ExpandResponseFields();
            }
        }

        /// <summary>
        /// Closes the responses panel (pre-cDoc1.2).
        /// </summary>
        private void CloseResponsesView()
        {
            // OnResponsesClick is invoked only while the responses view button is checked.
            if (btnResponsesView.Checked)
            {
                OnResponsesClick();
            }
        }
        #endregion

        #region Offlline (Async Draft) View
        /// <summary>
        /// Generally, this form is displayed through the use of the View()
        /// method. 
        /// </summary>
        [VMemberMetadata(VMemberTypeEnum.Local)]
        public void Respond()
        {
            // View may switch to Edit for drafts, and ExpandResponseFields runs in either case
            // before the form is shown modeless.
            View();
            ExpandResponseFields();
            base.Show();
        }

        /// <summary>
        /// Same steps as Respond, but the form is shown modally and the dialog result is returned.
        /// </summary>
        [VMemberMetadata(VMemberTypeEnum.Local)]
        public System.Windows.Forms.DialogResult RespondDialog()
        {
            View();
            ExpandResponseFields();
            return ShowDialog();
        }


        /// <summary>
        /// Switches the views mode to Respond (on already open form) - invoked from window
        /// </summary>
        private void Response()
        {
            // On an already open form, a collapsed editor is expanded, while an expanded one only
            // gets focus. Calling ExpandResponseFields again would collapse it instead.
            if (!respondEditorPanel1.Expanded)
            {
                ExpandResponseFields();
            }
            else
            {
                respondEditorPanel1.FocusOnTextEditor();
            }
        }

        /// <summary>
        /// Makes the EntityForm visible without reading any data - usually for
        /// async calls that fail very quickly
        /// This code basically emulates the Show() (in Windows app)
        /// </summary>
        public void ShowOffline()
        {
            // No data is read; the controls switch to offline mode before the form is shown.
            ChangeToOfflineView();
            base.Show();
        }

        /// <summary>
        /// Changes the UI to support offline (draft/Async) view mode.
        /// </summary>
        [VMemberMetadata(VMemberTypeEnum.Local)]
        private void ChangeToOfflineView()
        {
            // Child controls switch to offline mode first. Then the respond and creator panels
            // close, ribbons and spell-check are handled, and the offline button settings are
            // applied last.
            InvokeOfflineViewMethod(Controls);
            respondPanel.Closed = true;
            uiPanelCreatorFields.Closed = true;

            HandleChildControlsRibbons(Controls);
            HandleChildControlsSpellCheck(Controls);
            SetEntityRibbon();

            // EnableRibbonButtons(false) runs first so the offline overrides after it, such as the
            // enabled and checked normal-view button, are not disabled again.
            EnableRibbonButtons(false);
            EnableRibbonButtons_OfflineMode();
        }

        private void EnableRibbonButtons_OfflineMode()
        {
            // Discard changes is hidden and disabled, normal view is enabled and checked, and the
            // attachments, sub-actions and email entries are disabled.
            btnDiscardChanges.Visible = btnDiscardChanges.Enabled = false;
            btnNormalView.Enabled = btnNormalView.Checked = true;

            attachmentsLink.Enabled = false;
            subActionsLink.Enabled = false;

            dropDownEmail.Enabled = false;
        }

        /// <summary>
        /// Shows the form offline (async call) with a dialog result
        /// </summary>
        public DialogResult ShowOfflineDialog()
        {
            // Same as ShowOffline, but the form is shown modally and its dialog result is
            // returned.
            ChangeToOfflineView();
            return ShowDialog();
        }

        /// <summary>
        /// Goes over all the controls and invoke ToOfflineMode (maintaining aspect correctness)
        /// </summary>
        private void InvokeOfflineViewMethod(Control.ControlCollection Controls)
        {
            // The collection is copied to an array first, so changes that ToOfflineMode makes to
            // the collection do not break the enumeration.
            Control[] arr = new Control[Controls.Count];
            Controls.CopyTo(arr, 0);

            foreach (Control control in arr)
            {
                if (control is IOfflineView)
                {
                    ((IOfflineView)control).ToOfflineMode();
                }
                // Recurses into every child whether or not the parent implements IOfflineView, so
                // nested offline views are reached at any depth.
                InvokeOfflineViewMethod(control.Controls);
            }
        }
        #endregion

        /// <summary>
        /// After the base handling, the review ribbon group is shown only when spellCheckableList
        /// has at least one entry.
        /// </summary>
        protected override void HandleChildControlsSpellCheck(System.Windows.Forms.Control.ControlCollection controls)
        {
            base.HandleChildControlsSpellCheck(controls);

            if (spellCheckableList.Count == 0)
            {
                grpReview.Visible = false;
                return;
            }

            grpReview.Visible = true;
        }

        #region Publish
        /// <summary>
        /// Publishes '<see cref="EntityFormPresenter.HasChanged"/>'.
        /// </summary>
        /// <remarks>This method is called when the publish button is clicked.
        /// It also handles all exceptions. I Validation failed - renew dialog, else - close</remarks>
        protected virtual void OnPublish()
        {
            // A UserCanceledException or CDocValidationFailureException leaves the form open
            // without any message; any other exception goes to HandleException.
            try
            {
                // Synchronous publish; Dismiss runs only when a result is returned, so a declined
                // publish or failed validation keeps the form open.
                if (EndEditAndPublish(false, false, true) != null)
                    Dismiss();
            }
            catch (UserCanceledException) { /*ignore and do nothing*/ }
            catch (CDocValidationFailureException) { /*ignore and do nothing*/ }
            catch (Exception exc)
            {
                HandleException(exc);
            }
        }

        /// <summary>
        /// Closes the responses view and runs EndEditAndImOnIt(true). Cancellation and validation
        /// failures are ignored; other exceptions propagate to the caller.
        /// </summary>
        private void OnImOnItAsync()
        {
            CloseResponsesView();

            try
            {
                EndEditAndImOnIt(true);
            }
            catch (UserCanceledException) { /*ignore and do nothing*/ }
            catch (CDocValidationFailureException) { /*ignore and do nothing*/ }
        }

        /// <summary>
        /// Performs an async Publish operation, displaying a 'Gone' transparent panel
        /// to disallow user interaction.
        /// </summary>
        /// <param name="rebindRequired">Dictates whether to close away or rebind the form after it ends.</param>
        /// <param name="closeWhenFinish">Dictates whether to close away the form after it ends.</param>
        private void OnPublishAsync(bool rebindRequired, bool closeWhenFinish)
        {
            // Defaults minimize and turnImOnIt to true, so the form is minimized during the call
            // and the start-working prompt may appear.
            OnPublishAsync(rebindRequired, closeWhenFinish, true, true);
        }

        private void OnPublishAsync(bool rebindRequired, bool closeWhenFinish, bool minimize, bool turnImOnIt)
        {
            try
            {
                // The returned value is ignored because the async result arrives through
                // OnProcessRequestCompleted. Unlike OnPublish, exceptions other than cancellation
                // and validation failure are not caught here.
                EndEditAndPublish(true, rebindRequired, closeWhenFinish, minimize, turnImOnIt);
            }
            catch (UserCanceledException) { /*ignore and do nothing*/ }
            catch (CDocValidationFailureException) { /*ignore and do nothing*/ }
        }

        /// <summary>
        /// Handles ending an async process dispatching the call to the UI thread.
        /// </summary>
        private void OnProcessRequestCompleted(AsyncResult asyncRes)
        {
            Log.ClientLog.Debug("--> ProcessRequestCompleted");

            // The flag is cleared here and again in the finally block of the GUI-thread handler.
            m_asyncCall = false;

            try
            {
                // Invoke is skipped once the form is being disposed or is disposed, and an Invoke
                // failure is only logged, so no completion handling runs in those cases.
                if (!Disposing && !IsDisposed)
                {
                    Invoke(new OnProcessRequestCompletedGuiThreadDelegate(OnProcessRequestCompletedGuiThread), asyncRes);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Debug("Error occured on 'OnProcessRequestCompleted'", ex);
            }
        }

        private void OnProcessRequestCompletedGuiThread(AsyncResult asyncRes)
        {
            // isDraftRequest is read before the try, while m_draftNeggativeDocID still holds the
            // value stored when the request started.
            AsyncRequestCompletionStatus status = AsyncRequestCompletionStatus.Success;
            bool isDraftRequest = m_draftNeggativeDocID < 0;

            try
            {
                AsyncActionData actionData = null;
                // State is the object given when the notifier details were built;
                // EndEditAndPublish passes null, so actionData stays null for publish requests.
                if (asyncRes.State != null)
                {
                    actionData = (AsyncActionData)asyncRes.State;
                    Log.ClientLog.Debug("Async action completed - " + actionData.Action);
                }

                // On a failed request the UI is re-enabled, panels are collapsed and the layout is
                // saved before the exception is shown, and the form stays open.
                if (asyncRes.Exception != null)
                {
                    UndoPrepareForAsyncCall();
                    ContractExpandablePanels();
                    SaveLayoutSizeAndLocation();

                    status = AsyncRequestCompletionStatus.Failure;

                    HandleException(this, asyncRes.Exception);
                }
                else
                {
                    //Checking received docid after asynchronous operation.
                    CDocDataSet cDocDSfromServer = (CDocDataSet)asyncRes.DataSet;
                    // A negative doc ID recorded at the start marks a draft that now has a server
                    // ID. For non-recurrent tasks, the view manager entry moves from the old ID to
                    // the new one and data becomes the server's data set.
                    if (m_draftNeggativeDocID < 0)
                    {
                        if (!IsRecurrentTask)
                        {
                            try
                            {
                                GenericViewManager<IEntityView>.ChangeViewDocIDIfRequired(userID, m_draftNeggativeDocID,
                                    cDocDSfromServer.PrimaryDoc.DocID, ViewType.Outlook);

                                //after async update, "data" is cdoc returned from server.
                                data = cDocDSfromServer;                                
                            }
                            catch (Exception ex)
                            {
                                // Wrapped with both IDs and thrown to the outer catch, which shows
                                // an unexpected-error message and dismisses the form.
                                throw new Exception(
                                    string.Format(
                                    "Error while trying to update the doc id in the cdoc view manager. UserID: {0} Old DocID: {1} New DocID: {2} ViewType: Outlook",
                                    userID,
                                    m_draftNeggativeDocID,
                                    cDocDSfromServer.PrimaryDoc.DocID), ex);
                            }
                        }
                    }

                    // Listeners are told about the server data set, then the comment and dirty
                    // flags are reset so the saved result is not reported as unsaved.
                    EntityEventsHelper.OnEntitiesUpdated(userID, new System.Data.DataSet[] { cDocDSfromServer });

                    delComment();
                    if (respondEditorPanel1 != null)
                        respondEditorPanel1.IsDirty = false;
                    initializeDirtyState(Controls);


                    // Delete is raised only when the completed action was a Delete and a handler
                    // is attached.
                    if (actionData != null && actionData.Action == ItemAction.Delete && Delete != null)
                        Delete(this, EventArgs.Empty);

                    // The form stays open to rebind only when the request asked to rebind and not
                    // to close; every other combination takes the close path. Example: rebind true
                    // with close false rebinds, and rebind true with close true closes.
                    if (asyncRes.ClientFlagRebind && !asyncRes.ClientFlagClose)
                    {
                        UndoPrepareForAsyncCall();
                        // RebindAndView calls View only when CheckDataAndRedoDataBind returns
                        // true.
                        RebindAndView((CDocDataSet)asyncRes.DataSet);
                        RefreshForm();
                    }
                    else
                    {
                        if (SaveAndCloseEndedSuccessfully != null)
                        {
                            // The recurrence is taken from the returned data set's
                            // ExtendedProperties when present, otherwise null, and is passed along
                            // with the data set to SaveAndCloseEndedSuccessfully.
                            CRecurrence recurrence = ((CDocDataSet)asyncRes.DataSet).ExtendedProperties.Contains(EntityFormPresenter.RECURRENCE_KEY) ?
                                ((CDocDataSet)asyncRes.DataSet).ExtendedProperties[EntityFormPresenter.RECURRENCE_KEY] as CRecurrence : null;

                            SaveAndCloseEndedSuccessfully(this, new EventArgs<RecurrentTaskResult>(
                            new RecurrentTaskResult(asyncRes.DataSet, recurrence)));
                        }
                        //Clear cache for Delegate Agent ONLY for Split (Action Items)
                        if (data.SplitToRecipients == SplitItem.Recipients)
                        {
                            ClientProxy.Instance.PollingAPI.ExecutePolling(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, 
                                PollingTypeEnum.ExchangeCache);
                        }

                        // Dismiss sets ignoreChanges, so the close that follows skips the
                        // unsaved-changes prompt.
                        Hide();
                        Dismiss();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                // Any error during completion handling re-enables the UI, logs the request's own
                // exception if there is one, shows a generic unexpected-error message wrapping the
                // caught exception, and dismisses the form.
                UndoPrepareForAsyncCall();

                if (asyncRes.Exception != null)
                {
                    Log.ClientLog.Error("Execution exception occured on 'OnProcessRequestCompleted'.",
                        asyncRes.Exception);
                }

                HandleException(new Exception(Messages.Errors.UnexpectedError, ex));

                Dismiss();
                return;
            }
            finally
            {
                // Runs on every path, including both early returns, so AsyncRequestCompleted is
                // raised for each completion handled on the GUI thread.
                m_asyncCall = false;
                OnAsyncRequestCompleted(new AsyncRequestCompletedEventArgs(status, isDraftRequest));
            }
        }

        /// <summary>
        /// Subscribers are notified first; presenter.HasChanged is reset only after a successful
        /// request.
        /// </summary>
        private void OnAsyncRequestCompleted(AsyncRequestCompletedEventArgs args)
        {
            if (AsyncRequestCompleted != null)
            {
                AsyncRequestCompleted(this, args);
            }

            if (args.Status == AsyncRequestCompletionStatus.Success)
            {
                presenter.HasChanged = false;
            }
        }

        private void RebindAndView(CDocDataSet updatedDoc)
        {
            if (CheckDataAndRedoDataBind(updatedDoc))
            {
                View();
            }
        }
        #endregion

        #region Progress Notifier
        /// <summary>
        /// Called by the async call progress notification.
        /// </summary>
        /// <param name="progressArgs"></param>
        public void UpdateProgress(object sender, ProgressNotifierEventArgs progressArgs)
        {
            try
            {
                // Notifications for other requests are ignored by comparing progressArgs.Guid with
                // m_requestGuid, which is set when the latest notifier details were generated.
                if (progressArgs.Guid == m_requestGuid)
                {
                    // m_progressStatusValues maps each status to display text; for Sending, that
                    // text is a format string that takes the item name.
                    string status = m_progressStatusValues[progressArgs.Status];

                    // part is the processed percentage, truncated. Example: 2500 of 10000 bytes
                    // gives 25.
                    int part = (int)(((double)progressArgs.ProcessedSize / (double)progressArgs.TotalSize) * 100);

                    if (progressArgs.Status == ProgressStatus.Sending)
                    {
                        // At 99 percent or more while sending, the waiting text replaces the
                        // percentage and _showOnlyStatus is set. The flag is not cleared here, so
                        // later notifications keep showing only the status.
                        if (part >= 99)
                        {
                            status = m_progressStatusValues[s_waitingStatus];
                            _showOnlyStatus = true;
                        }
                        else
                        {
                            // Example: Name "a.doc" inserts " 'a.doc'" as {0}, and an empty name
                            // inserts nothing.
                            string byteString = string.IsNullOrEmpty(progressArgs.Name) ? string.Empty : string.Format(" '{0}'", progressArgs.Name);
                            status = string.Format(status, byteString);
                        }
                    }

                    if (!Disposing && !IsDisposed)
                    {
                        // The title update is marshalled to the UI thread with the percentage as a
                        // string. The taskbar shows an indeterminate state while only the status
                        // is shown, and otherwise a normal bar using the processed and total
                        // sizes.
                        Invoke(new UpdateTitleDelegate(UpdateTitle), part.ToString(), status, _showOnlyStatus);

                        if (_showOnlyStatus)
                        {
                            CoTaskbarList.Instance.SetProgressState(Handle, TbpFlag.Indeterminate);
                        }
                        else
                        {
                            CoTaskbarList.Instance.SetProgressState(Handle, TbpFlag.Normal);
                            CoTaskbarList.Instance.SetProgressValue(Handle, (ulong)progressArgs.ProcessedSize, (ulong)progressArgs.TotalSize);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failing notification does not reach the notifier's
                // caller.
                Log.ClientLog.Debug("Error occured on 'UpdateProgress'.", ex);
            }
        }

        private EventArgs<ProgressNotifierDetails> GenerateProgressNotifierEventArgs(bool rebindRequired, object state)
        {
            // Defaults closeWhenFinish to false.
            return GenerateProgressNotifierEventArgs(rebindRequired, false, state);
        }

        private EventArgs<ProgressNotifierDetails> GenerateProgressNotifierEventArgs(bool rebindRequired, bool closeWhenFinish, object state)
        {
            return new EventArgs<ProgressNotifierDetails>(
                GenerateProgressNotifierDetails(rebindRequired, closeWhenFinish, state));
        }

        private ProgressNotifierDetails GenerateProgressNotifierDetails(bool rebindRequired, object state)
        {
            // Defaults closeWhenFinish to false.
            return GenerateProgressNotifierDetails(rebindRequired, false, state);
        }

        private ProgressNotifierDetails GenerateProgressNotifierDetails(bool rebindRequired, bool closeWhenFinish, object state)
        {
            // Each call creates a new m_requestGuid, so UpdateProgress ignores progress from any
            // earlier request from then on.
            m_requestGuid = Guid.NewGuid().ToString();

            // Bundles the guid, the progress and completion callbacks, the rebind and close flags,
            // and the caller's state object for one request.
            return new ProgressNotifierDetails(m_requestGuid,
                new ProgressNotifierDelegate(UpdateProgress),
                new ProcessRequestCompleted(OnProcessRequestCompleted),
                rebindRequired, closeWhenFinish) { State = state };
        }
        #endregion

        #region Async Ending

        /// <summary>
        /// Prepare the EntityForm for Async call by making it read only
        /// and adds indications (title changes)
        /// </summary>
        private void PrepareForAsyncCall(bool minimize)
        {
            // While m_asyncCall is set, HandleFormClosing cancels any close until completion
            // clears it.
            m_asyncCall = true;

            // The ribbon's document name is kept in ab because UpdateTitle overwrites it with
            // progress text; UndoPrepareForAsyncCall restores the form title and ribbon name from
            // it.
            ab = ribbon1.DocumentName;


            // Each panel is disabled only if it exists; the creator fields panel also unregisters
            // its events, and the attachments view switches to offline mode.
            ribbon1.Enabled = false;
            if (subItemsPanel != null)
            {
                subItemsPanel.Enabled = false;
            }
            if (ribbonAttachmentsView1 != null)
            {
                ribbonAttachmentsView1.ToOfflineMode();
                ribbonAttachmentsView1.Ribbon.Enabled = false;
            }
            if (respondEditorPanel1 != null)
            {
                respondEditorPanel1.Enabled = false;
            }
            if (descriptionPanel1 != null)
            {
                descriptionPanel1.Enabled = false;
            }
            if (creatorFieldsPanel1 != null)
            {
                creatorFieldsPanel1.DisablePanelAndUnregisterEvents();
            }
            if (cDocBasicDetailsView1 != null)
            {
                cDocBasicDetailsView1.Enabled = false;
            }
            if (recurrencePanel != null)
            {
                recurrencePanel.Enabled = false;
            }
            if (remindersNumericView1 != null)
            {
                remindersNumericView1.Enabled = false;
            }

            // The window state is recorded before minimizing so UndoPrepareForAsyncCall can
            // restore it.
            m_windowLastState = WindowState;

            if (minimize)
            {
                // The layout is saved while the window still has its normal size, before it is
                // minimized.
                SaveLayoutSizeAndLocation();
                WindowState = FormWindowState.Minimized;
            }
        }

        /// <summary>
        /// Undo former chages made on 'PrepareForAsyncCall'
        /// </summary>
        private void UndoPrepareForAsyncCall()
        {
            // Reverses PrepareForAsyncCall step by step, and also releases the transparent panel.
            m_asyncCall = false;

            ReleaseTransparentPanel();

            ribbon1.Enabled = true;
            if (subItemsPanel != null)
            {
                subItemsPanel.Enabled = true;
            }
            if (ribbonAttachmentsView1 != null)
            {
                ribbonAttachmentsView1.Ribbon.Enabled = true;
                ribbonAttachmentsView1.DisableOfflineMode();
            }
            if (respondEditorPanel1 != null)
            {
                respondEditorPanel1.Enabled = true;
            }
            if (descriptionPanel1 != null)
            {
                descriptionPanel1.Enabled = true;
            }
            if (creatorFieldsPanel1 != null)
            {
                creatorFieldsPanel1.EnablePanelAndRegisterToEvents();
            }
            if (cDocBasicDetailsView1 != null)
            {
                cDocBasicDetailsView1.Enabled = true;
            }
            if (recurrencePanel != null)
            {
                recurrencePanel.Enabled = true;
            }
            if (remindersNumericView1 != null)
            {
                remindersNumericView1.Enabled = true;
            }

            // Both the form text and the ribbon name go back to the saved name, replacing any
            // progress text.
            this.Text = ribbon1.DocumentName = ab;


            // The window is restored only if it is still minimized, and goes back to the state
            // recorded in PrepareForAsyncCall.
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = m_windowLastState;
            }
        }

        private void UpdateTitle(string value, string status, bool showOnlyStatus)
        {
            // Example: value "40" and status "Sending" give "40% Sending"; with showOnlyStatus
            // set, only "Sending" is shown.
            string statusFormat = "{0}% {1}";

            if (showOnlyStatus)
            {
                statusFormat = "{1}";
            }

            // While minimized, the text goes to the form title; otherwise it goes to the ribbon
            // document name and the transparent panel's progress bar.
            if (WindowState == FormWindowState.Minimized)
            {
                Text = string.Format(statusFormat, value, status);
            }
            else
            {
                ribbon1.DocumentName = string.Format(statusFormat, value, status);
                ribbon1.Refresh();

                if (transparentPanelProgressBar != null)
                {
                    // value is the percentage string built in UpdateProgress, converted back to an
                    // int for the bar.
                    transparentPanelProgressBar.Value = System.Convert.ToInt32(value);
                }
            }
        }

        private static bool ConfirmFlowSubItemPublish(string message)
        {
            // Returns true only for a Yes answer.
            return LocalizedMessageBox.Show(message, SelraNia.Shared.Resources.Captions.SelraNia, MessageBoxExButtons.YesNo) == DialogResultEx.Yes;
        }

        private CDocDataSet EndEditAndPublish(bool async,
            bool rebindRequired, bool closeWhenFinish)
        {
            // Defaults minimize and turnImOnIt to true.
            return EndEditAndPublish(async, rebindRequired, closeWhenFinish, true, true);
        }

        private CDocDataSet EndEditAndPublish(bool async,
            bool rebindRequired, bool closeWhenFinish, bool minimize, bool turnImOnIt)
        {
            // Split handling applies only when the split combo is visible and set to Recipients. A
            // draft needs Yes to the confirmation or publishing stops with null, and a non-draft
            // only gets an information message; in both continuing cases data is marked as split
            // to recipients.
            if (cbSplitItems.Visible)
            {
                if (ToSplitItem == SplitItem.Recipients)
                {
                    if (data.PrimaryDoc.IsDraftStatus)
                    {
                        if (!ConfirmFlowSubItemPublish(Messages.Confirmations.PublishSplitToRecipients))
                        {
                            return null;
                        }
                    }
                    else
                    {
                        LocalizedMessageBox.Show(Messages.Information.CantPublishWithSplitToRecipients, SelraNia.Shared.Resources.Captions.SelraNia, MessageBoxExButtons.OK);
                    }

                    data.SplitToRecipients = SplitItem.Recipients;
                }
            }

            // A failed end-edit or validation returns null before any handler runs.
            if (!EndEditAndValidate())
                return null;

            // The status checked is the primary doc's Status when userID is the sender, otherwise
            // the user's own status. When it equals 2, canStart is set and turnImOnIt is true, the
            // user is asked whether to start working on the item.
            if ((((data.PrimaryDoc.FromUser == userID) ?
                data.PrimaryDoc.Status : (int)data.GetUserStatus(userID)) == 2) &&
                canStart && turnImOnIt)
            {
                // A Yes with an ImOnIt handler attached routes to ImOnIt instead of Publish; any
                // other answer falls through to Publish.
                if (LocalizedMessageBox.Show(Properties.Resources.StartWorkingOnItem, SelraNia.Shared.Resources.Captions.SelraNia,
                    MessageBoxExButtons.YesNo,
                    MessageBoxIcon.Question, true, "SelraNia.Client.View.EntityForm.EndEditAndPublish") == DialogResultEx.Yes &&
                    ImOnIt != null)
                {
                    EventArgs<ProgressNotifierDetails> progressNotifierDetails = null;
                    if (async)
                    {
                        // For async calls the current doc ID is stored before the UI is locked, so
                        // the completion handler can recognise a negative draft ID.
                        m_draftNeggativeDocID = data.PrimaryDoc.DocID;
                        progressNotifierDetails = GenerateProgressNotifierEventArgs(rebindRequired, closeWhenFinish, null);
                        PrepareForAsyncCall(minimize);
                    }
                    return ImOnIt(this, progressNotifierDetails);
                }
            }

            if (Publish != null)
            {
                EventArgs<ProgressNotifierDetails> progressNotifierDetails = null;
                if (async)
                {
                    m_draftNeggativeDocID = data.PrimaryDoc.DocID;
                    progressNotifierDetails = GenerateProgressNotifierEventArgs(rebindRequired, closeWhenFinish, null);
                    PrepareForAsyncCall(minimize);
                }
                // With async false, progressNotifierDetails stays null and the handler's returned
                // data set is the result; OnPublish dismisses the form when that result is not
                // null.
                return Publish(this, progressNotifierDetails);
            }
            // Returns null when no Publish handler is attached.
            return null;
        }
        #endregion

        #region Form Closing
        /// <summary>
        /// Closes the active form.
        /// </summary>
        private void OnExit()
        {
            try
            {
                // Exceptions raised while closing are passed to HandleException instead of
                // propagating.
                Close();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        /// <summary>
        /// Releases and closes the form without checking for any input changes.
        /// </summary>
        private void Dismiss()
        {
            // Collapses panels, releases the overlay and saves the layout here, because
            // HandleFormClosing returns before its own cleanup once ignoreChanges is set.
            ContractExpandablePanels();
            ReleaseTransparentPanel();
            Log.ClientLog.Debug("===== Dismiss() - Saving Layout");
            SaveLayoutSizeAndLocation();

            //do not check for chaged when closing
            ignoreChanges = true;

            Close();
        }

        private void ResolveAndCheckChanges(out bool userCancelled, out bool hasChanges)
        {
            // Resolve and CheckChanges report their outcome through exceptions. A cancel sets both
            // outputs true, a UserChangedException marks changes only, and normal completion
            // leaves both false.
            userCancelled = false;
            hasChanges = false;

            try
            {
                Resolve(Controls);
                CheckChanges();
            }
            catch (UserCanceledException)
            {
                userCancelled = true;
                hasChanges = true;
            }
            catch (UserChangedException)
            {
                hasChanges = true;
                Log.ClientLog.Debug(" *** There are unsaved shanges");
            }
        }

        /// <summary>
        /// Handles closing.
        /// </summary>
        private void HandleFormClosing(out bool userCancelled, out bool cancelCloseEvent, out bool hasChanges, out bool saveChanges)
        {
            userCancelled = false;
            cancelCloseEvent = false;
            hasChanges = false;
            saveChanges = false;

            // While an async request runs, the close is always cancelled without prompting.
            if (m_asyncCall)
            {
                cancelCloseEvent = true;
                return;
            }

            // After Dismiss, the close goes ahead with every output false and without this
            // method's layout save.
            if (ignoreChanges)
            {
                return;
            }

            // The presenter's HasChanged flag is checked first; controls are resolved and checked
            // only when it reports no changes.
            hasChanges = presenter.HasChanged;

            if (!hasChanges)
            {
                ResolveAndCheckChanges(out userCancelled, out hasChanges);
            }

            if (userCancelled)
            {
                cancelCloseEvent = true;
            }

            if (hasChanges && !cancelCloseEvent)
            {
                // Yes saves through EndEdit and SaveChanges, No cancels the edits with
                // base.CancelEdit and lets the close go ahead, and Cancel keeps the form open.
                DialogResult dialogResult = PromptSaveChanges();
                if (dialogResult == DialogResult.Cancel)
                {
                    userCancelled = true;
                    cancelCloseEvent = true;
                    return;
                }
                else if (dialogResult == DialogResult.Yes)
                {
                    saveChanges = true;
                    try
                    {
                        Log.ClientLog.Debug(" *** Saving changes - Edit Mode");

                        EndEdit(EndEditMode.SaveChanges, true);
                        // cancelCloseEvent is set to true before SaveChanges, which receives it by
                        // ref and may change it. Any exception leaves it true, and exceptions
                        // other than cancellation are rethrown.
                        cancelCloseEvent = true;

                        Log.ClientLog.Debug(" *** Saving changes - EndEdit rows");
                        SaveChanges(ref cancelCloseEvent, true);
                    }
                    catch (UserCanceledException)
                    {
                        cancelCloseEvent = true;
                    }
                    catch (Exception)
                    {
                        cancelCloseEvent = true;
                        throw;
                    }
                }
                else
                {
                    base.CancelEdit();
                }
            }

            // Close-time cleanup runs only when the close goes ahead.
            if (cancelCloseEvent)
            {
                return;
            }

            ContractExpandablePanels();
            ReleaseTransparentPanel();
            Log.ClientLog.Debug("===== HandleFormClosing - Saving Layout");
            SaveLayoutSizeAndLocation();
        }

        /// <summary>
        /// Handles Exit (CTRL+Q) call
        /// </summary>
        private void HandleFormClosing(CancelEventArgs e)
        {
            bool userCancelled;
            bool cancelCloseEvent;
            bool hasChanges;
            bool saveChanges;

            HandleFormClosing(out userCancelled, out cancelCloseEvent, out hasChanges, out saveChanges);
            // Only the cancel result is passed to the event args; the other outputs are dropped.
            e.Cancel = cancelCloseEvent;
        }
        #endregion

        #region KEYS & Buttons
        private void HandleKeyDown(KeyEventArgs e)
        {
            // Forwards to the two-argument overload with false as the second argument.
            HandleKeyDown(e, false);
        }
        #endregion
    }
}
