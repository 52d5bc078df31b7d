/*
 * Builds the entity form's ribbon state and binds the form to its document data. SetRibbonButtons
 * sets visibility from the document status, user settings and lock state, while EnableComands sets
 * enabled state from the form's can-flags, starting from an all-enabled baseline from
 * EnableRibbonButtons. DataBind loads the template from cache, runs the base bind, refreshes the
 * document through setData and then binds the controls to the refreshed data. The presenter and
 * its calendar event handlers are set up only on the first bind.
 */
namespace SelraNia.Client.View.Forms
{
	using System;
	using System.Windows.Forms;

	using SelraNia.Common.ClientDataSets;

	using SelraNia.Shared.Resources;

	using SelraNia.Client.View.Controls;
	using SelraNia.Client.Common;
	using SelraNia.Client.Common.View;
	using SelraNia.Client.Logic;
	using SelraNia.Client.Logic.Helpers;
	using SelraNia.Client.Common.Utils;
	using SelraNia.Client.Process.Proxy;
	using SelraNia.Client.Presenters;

	using SelraNia.Common;
    using SelraNia.Common.Types;
    using Janus.Windows.Ribbon;
    using SelraNia.Common.API;
    using SelraNia.Common.Config;
    using SelraNia.Common.Helpers;

	using SelraNia.Common.Logging;

	/// <summary>
	/// The edit form represendation of an entity instance
	/// </summary>
	public partial class EntityForm : BaseForm, IEntityFormView
	{
        /// <summary>
        /// Applies its rules in layers, each later layer overriding the earlier ones: a reset of
        /// several buttons to hidden, an early exit for recurrent tasks, a per-status switch,
        /// hiding for users without action-mail or type-update rights, and finally disabling when
        /// the item is locked. The order matters; moving the lock block earlier would let the
        /// status switch re-show buttons on a locked item.
        /// </summary>
        private void SetRibbonButtons()
        {
            // Also yields the ID of the user holding the lock, which the locked branch later
            // passes on to lock the custom fields.
            var locked = IsLockedItem(this.data, this.m_template, out var lockerUserID);
            var userSettings = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(userID, false);
            // Missing user settings count as having no action-mail right, so a null result hides
            // the mail-related buttons.
            bool dontShowOutlookButtons = !(userSettings?.CanCreateActionMail ?? false);
            // Filtered only when the IsQuarotro document setting is on and the user cannot update
            // the type; with null settings, IsQuarotro alone is enough.
            bool quarotroFiltered = ClientProxy.Instance.ABSettings.Document.IsQuarotro && !(userSettings?.CanUpdateType ?? false);
            var status = (StatusEnum)data.PrimaryDoc.Status;

            // Shown only when there is at least one spell-checkable control; a null or empty list
            // hides it.
            this.btnCheckSpelling.Visible = spellCheckableList != null && spellCheckableList.Count > 0;

            // Baseline: these commands start hidden, and only the status cases below turn them
            // back on.
            this.btnSave.Visible = this.menuBtnSave.Visible = this.btnAddUsers.Visible = this.btnDiscardChanges.Visible = this.btnReopen.Visible = this.btnCarryForward.Visible = this.btnBestPracticeView.Visible = this.cbSplitItems.Visible = false;

            // The respond button is hidden in print mode and shown in every other details view
            // type.
            this.btnRespond.Visible = !(lastDetailsViewType == EntityLogicalMode.Print);

            if (this.basicDetailsPanel != null)
                this.basicDetailsPanel.Enabled = true;

            // Recurrent tasks get a fixed layout with saving only, and skip the status, permission
            // and lock rules entirely.
            if (IsRecurrentTask)
            {
                this.grpRespond.Visible = this.grpRespond.Enabled = false;
                this.grpProcess.Visible = this.grpProcess.Enabled = false;
                this.dropDownComplete.Visible = this.dropDownComplete.Enabled = false;
                this.menuDropDownComplete.Visible = this.menuDropDownComplete.Enabled = false;
                this.btnEdit.Visible = this.btnEdit.Enabled = false;
                this.btnScheduleTask.Visible = this.btnRefresh.Visible = false;
                this.btnPublish.Visible = this.btnPublish.Enabled = false;
                this.btnLabel.Visible = this.btnLabel.Enabled = false;
                this.menuBtnSend.Visible = this.menuBtnSend.Enabled = false;
                this.dropDownDelete.Visible = this.dropDownDelete.Enabled = false;
                this.menuDropDownDelete.Visible = this.menuDropDownDelete.Enabled = false;
                this.btnSave.Visible = this.btnSave.Enabled = true;
                this.menuBtnSave.Visible = this.menuBtnSave.Enabled = true;
                this.menuBtnDuplicate.Visible = this.menuBtnDuplicate.Enabled = false;

                // The split checkbox needs both Draft status and the AllowSplitItem setting here,
                // unlike the Draft case below, which checks the setting alone.
                this.cbSplitItems.Visible = status == StatusEnum.Draft && GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.AllowSplitItem);
                // Printing needs a document ID of 0 or more; an ID of -1, for example, leaves the
                // print menu disabled.
                this.menuDropDownPrint.Enabled = data.PrimaryDoc.DocID >= 0;

                return; //do not continue. this is a process workflow
            }
            //to show section with buttons for specific entity status
            switch (status)
            {
                case StatusEnum.Discarded:
                    this.btnReopen.Visible = true;
                    break;

                case StatusEnum.New:
                    this.dropDownComplete.Visible = this.menuDropDownComplete.Visible = false;
                    this.btnReopen.Visible = this.btnRefresh.Visible = this.btnScheduleTask.Visible = true;

                    break;
                case StatusEnum.Draft:
                    this.grpRespond.Visible = false;
                    this.dropDownComplete.Visible = this.menuDropDownComplete.Visible = false;
                    this.btnEdit.Visible = false;
                    this.btnRefresh.Visible = true;
                    this.btnRefresh.Text = Properties.Resources.RefreshDescription;
                    this.btnSave.Visible = this.menuBtnSave.Visible = true;
                    this.cbSplitItems.Visible = GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.AllowSplitItem);
                    // Chained assignment: the single DocID >= 0 test both enables printing and
                    // shows the schedule button.
                    this.menuDropDownPrint.Enabled = btnScheduleTask.Visible = data.PrimaryDoc.DocID >= 0;

                    break;
                case StatusEnum.Frozen:
                    this.btnReopen.Visible = true;
                    break;
                case StatusEnum.OnHold:
                    this.btnReopen.Visible = this.dropDownComplete.Visible = this.menuDropDownComplete.Visible = true;
                    break;
                case StatusEnum.Active:
                    this.grpRespond.Visible = true;
                    this.dropDownComplete.Visible = this.menuDropDownComplete.Visible = true;
                    this.btnEdit.Visible = this.btnRefresh.Visible = this.btnScheduleTask.Visible = true;
                    this.btnSave.Visible = this.menuBtnSave.Visible = false;
                    break;
                case StatusEnum.Completed:
                    this.btnReopen.Visible = true;
                    break;
                case StatusEnum.Closed:
                    this.btnReopen.Visible = true;
                    break;
                case StatusEnum.SubActionsInDraft:
                    this.btnSave.Visible = this.menuBtnSave.Visible = true;
                    this.btnPublish.Visible = this.menuBtnSend.Visible = false;
                    this.btnRespond.Visible = false;
                    this.btnReopen.Visible = false;
                    this.dropDownDelete.Visible = this.menuDropDownDelete.Visible = true;
                    this.btnEdit.Visible = true;
                    this.btnRefresh.Visible = true;
                    this.btnScheduleTask.Visible = false;
                    this.btnImOnIt.Visible = false;
                    this.btnForward.Visible = false;
                    this.btnDecline.Visible = false;
                    this.dropDownEmail.Visible = true;
                    this.dropDownEmail.SizeStyle = CommandSizeStyle.Small;
                    this.cmdOptions.Visible = true;
                    this.btnAddUsers.Visible = true;
                    this.btnResponsesView.Visible = true;
                    // Copies the email dropdown caption into the respond group; the filter block
                    // later compares these two texts to decide whether to hide the group.
                    this.grpRespond.Text = this.dropDownEmail.Text;
                    this.btnCarryForward.Visible = true;
                    break;

                // Every SubActionsIn status other than SubActionsInDraft shares this layout, which
                // differs from the draft one by showing publish and send and hiding complete
                // instead of respond.
                case StatusEnum.SubActionsInCompletedDraft:
                case StatusEnum.SubActionsInDiscarded:
                case StatusEnum.SubActionsInFrozen:
                case StatusEnum.SubActionsInActive:
                case StatusEnum.SubActionsInOnHold:
                case StatusEnum.SubActionsInClosed:
                    this.btnPublish.Visible = this.menuBtnSend.Visible = true;
                    this.dropDownComplete.Visible = this.menuDropDownComplete.Visible = false;
                    this.btnReopen.Visible = false;                    
                    this.dropDownDelete.Visible = this.menuDropDownDelete.Visible = true;
                    this.btnEdit.Visible = true;
                    this.btnRefresh.Visible = true;
                    this.btnScheduleTask.Visible = false;
                    this.btnImOnIt.Visible = false;
                    this.btnForward.Visible = false;
                    this.btnDecline.Visible = false;
                    this.dropDownEmail.Visible = true;
                    this.dropDownEmail.SizeStyle = CommandSizeStyle.Small;
                    this.cmdOptions.Visible = true;
                    this.btnAddUsers.Visible = true;
                    this.btnResponsesView.Visible = true;
                    this.grpRespond.Text = this.dropDownEmail.Text;
                    this.btnCarryForward.Visible = true;
                    break;
            }

            // Runs after the switch so it overrides anything the status cases showed.
            if (dontShowOutlookButtons || quarotroFiltered)
            {
                this.grpProcess.Visible = false;
                this.menuBtnDuplicate.Visible = false;
                this.cbSplitItems.Visible = false;
                this.menuDropDownPrint.Enabled = false;
                this.dropDownMore.Visible = false;
                this.dropDownEmail.Visible = false;
                this.btnDecline.Visible = false;
                this.btnForward.Visible = false;
                this.btnAddUsers.Visible = false;
                this.btnOptions.Visible = false;
                this.btnLowPriority.Visible = false;
                this.btnHighPriority.Visible = false;
                this.btnCarryForward.Visible = false;
                this.ribbonTab2.Visible = false;
                this.grpReview.Visible = false;
                this.btnScheduleTask.Visible = false;

                // Hides the respond group only when its caption still equals the email dropdown's,
                // i.e. when a SubActions case above set it.
                if (dontShowOutlookButtons && this.grpRespond.Text == this.dropDownEmail.Text)
                    this.grpRespond.Visible = false;

                if (quarotroFiltered)
                {
                    this.btnEdit.Visible = false;
                    if (btnImOnIt.Visible == false)
                        this.grpRespond.Visible = this.grpRespond.Enabled = false;
                }
            }

            // Set before the lock check so that a locked item still ends up with the label button
            // disabled.
            this.btnLabel.Enabled = ClientProxy.Instance.ABSettings.Data.EnableFoldersSupport;

            if (locked)
            {
                this.grpProcess.Enabled = false;
                this.cbSplitItems.Enabled = false;
                this.dropDownMore.Enabled = false;
                this.btnDecline.Enabled = false;
                this.btnForward.Enabled = false;
                this.btnAddUsers.Enabled = false;
                this.btnOptions.Enabled = false;
                this.btnLowPriority.Enabled = false;
                this.btnHighPriority.Enabled = false;
                this.btnCarryForward.Enabled = false;
                this.btnLabel.Enabled = false;
                this.ribbonTab2.Enabled = false;
                this.grpReview.Enabled = false;
                this.btnScheduleTask.Enabled = false;
                // One chained assignment: every target on this line becomes false, hiding the
                // commands and disabling the panels listed.
                this.btnImOnIt.Visible = this.dropDownComplete.Visible = this.attachmentsPanel.Enabled = this.menuBtnCompleteAndArchive.Visible = this.btnRespond.Visible = this.grpRespond.Visible = this.btnReopen.Visible = this.menuDropDownComplete.Visible = this.subItemsPanel.Enabled = this.respondPanel.Enabled = this.basicDetailsPanel.Enabled = false;

                // These panels may be absent, so each is null-checked before use.
                if (this.respondEditorPanel1 != null)
                    this.respondEditorPanel1.Enabled = false;

                if (this.creatorFieldsPanel1 != null)
                {
                    // Besides disabling the creator fields, their custom fields are locked with
                    // the locker's user ID from IsLockedItem.
                    this.creatorFieldsPanel1.DisablePanelAndUnregisterEvents();
                    this.creatorFieldsPanel1.LockCustomFields(lockerUserID);
                    descriptionPanel.Enabled = false;
                }
            }

            // Applied last, so this document type never shows carry forward whatever the rules
            // above decided.
            if (data.PrimaryDoc.DocType == 2)
                btnCarryForward.Visible = false;
        }

        /// <summary>
        /// Returns true when at least one command in the group is visible; a group with no commands
        /// gives false. The loop does not stop early, but the result is the same.
        /// </summary>
        private bool ControlsVisible(RibbonGroup group)
        {
            bool anyVisible = false;
            foreach (Janus.Windows.Ribbon.CommandBase cmd in group.Commands)
            {
                if (cmd.Visible)
                    anyVisible = true;
            }

            return anyVisible;
        }
        /// <summary>
        /// Enables every ribbon command first, then narrows individual commands to the form's
        /// permission flags, so any command not set here stays enabled.
        /// </summary>
        private void EnableComands()
        {
            EnableRibbonButtons(true);

            /*Options*/
            this.dropDownComplete.Enabled = this.menuDropDownComplete.Enabled = this.canComplete || this.canCancel || this.canFreeze;
            this.cmdCompleteAndArchive.Enabled = this.menuBtnCompleteAndArchive.Enabled = this.canComplete;
            this.cmdCancel.Enabled = this.menuBtnCancel.Enabled = this.canCancel;
            this.cmdFreeze.Enabled = this.menuBtnFreeze.Enabled = this.canFreeze;
            this.dropDownDelete.Enabled = this.menuDropDownDelete.Enabled = this.canDelete;
            this.btnReopen.Enabled = this.canReopen;
            this.btnEdit.Enabled = this.btnAddUsers.Enabled = this.canEdit;
            // Draft documents can always be refreshed, even when canRefresh is false.
            this.btnRefresh.Enabled = this.canRefresh || (data.PrimaryDoc.Status == (int)StatusEnum.Draft);
            this.cmdArchive.Enabled = this.menuBtnDeleteAndArchive.Enabled = this.canArchive;
            this.btnDecline.Enabled = this.canDecline;
            this.btnImOnIt.Enabled = this.canStart;
            this.btnForward.Enabled = this.canForward;
            this.btnResponsesView.Enabled = this.canResponsesView;
            this.btnHighPriority.Enabled = this.btnLowPriority.Enabled = this.canChangePriority;
            this.cmdOptions.Enabled = true;
            this.btnBestPracticeView.Enabled = this.useBestPractice;
            this.btnAttachmentsView.Enabled = !data.IsDraft;
            this.btnProcessExplorerView.Enabled = this.canViewProcessExplorer;
            this.btnGraphicProcessExplorerView.Enabled = this.canViewGraphicProcessExplorer;
            // Carry forward needs a saved (non-draft) task owned by the current user; visibility
            // depends on the flow type alone, and this line overrides what SetRibbonButtons chose.
            this.btnCarryForward.Enabled = !data.IsDraft && data.IsItemsOwner(this.userID) && data.FlowType == FlowType.Task;
            this.btnCarryForward.Visible = data.FlowType == FlowType.Task;

            /*Split options*/
            this.cbSplitItems.Enabled = true;
            // Any nonzero SplitToRecipients value checks the box.
            this.cbSplitItems.Checked = data.SplitToRecipients != 0;

            /*Process*/            
            this.btnLabel.Enabled = this.grpReview.Enabled = grpProcess.Enabled = ribbonTab2.Enabled = true;
            this.dropDownMore.Enabled = this.btnScheduleTask.Enabled = attachmentsPanel.Enabled = true;
            this.btnRespond.Visible = this.grpRespond.Visible = this.btnOptions.Enabled = true;

            /*Tabs*/
            this.basicDetailsPanel.Enabled = this.subItemsPanel.Enabled = this.respondPanel.Enabled = true;

            // Needs a non-draft document with at least one attachment.
            this.attachmentsLink.Enabled = !data.IsDraft && data.Attachments.Count > 0;
            // Needs process-explorer rights and more than one document in the data set.
            this.subActionsLink.Enabled = canViewProcessExplorer && data.Docs.Count > 1;
            ribbonAttachmentsView1.AllowEdit = canEdit;

            // Email actions are usable only when the add-in helper reports an Outlook
            // installation.
            this.dropDownEmail.Enabled = AddinHelper.IsInstalledForOutlook();
        }
        /// <summary>
        /// Sets one enabled state on every command in every tab group and on the control box's left
        /// commands, skipping commands whose Ribbon is not ribbon1.
        /// </summary>
        private void EnableRibbonButtons(bool enable)
        {
            foreach (RibbonTab tab in ribbon1.Tabs)
            {
                foreach (RibbonGroup group in tab.Groups)
                {
                    foreach (Janus.Windows.Ribbon.CommandBase com in group.Commands)
                    {
                        if (com.Ribbon == ribbon1)
                            com.Enabled = enable;
                    }
                }
            }

            foreach (Janus.Windows.Ribbon.CommandBase com in ribbon1.ControlBoxMenu.LeftCommands)
            {
                if (com.Ribbon == ribbon1)
                    com.Enabled = enable;
            }
        }

        /// <summary>
        /// Bind the mappable fields to the datasource
        /// </summary>
        /// <param name="template">Template structure to bind</param>
        public override void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            // Times the whole bind for debug logging.
            LoggingTimer methodTimer = new LoggingTimer();
            // A form that holds no data yet is on its first bind, which decides below whether the
            // presenter is created.
            bool isFirstTime = true;

            if (this.data != null)
                isFirstTime = false;

            // Accepts the incoming data's pending changes as its baseline unless the skip flag is
            // set.
            if (!m_skipAcceptChangesAfterExitPoint)
                data.AcceptChanges();

            //template binding
            LoggingTimer templateTimer = new LoggingTimer(); 
            // A CustomTemplateID of 0 means no custom template, and the form keeps its current
            // m_template.
            if (data.PrimaryDoc.CustomTemplateID != 0)
            {
                this.m_template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, data.PrimaryDoc.CustomTemplateID);
            }
            Log.ClientLog.Debug(templateTimer.End("======= EntityForm.DataBind()==== getting template from cache finished"));

            base.DataBind(userID, data, m_template);
            this.SetDocTypeImage();
            this.SetFormTitle();
            this.SetRibbonTitle(); 
			BindPriorityButtons();

            // The refresh must finish before the controls are bound so they show server state. On a
            // first bind there is no presenter yet: CreatePresenter runs later, with the refreshed data.
            data = this.setData();//does an auto refresh

            // setData works on the form's data field, and its return value replaces the parameter,
            // so the controls are bound to the refreshed set.
            LoggingTimer bindControlsTimer = new LoggingTimer();
            BaseForm.DataBind(userID, data, this.m_template, this.Controls);
            Log.ClientLog.Debug(bindControlsTimer.End("======= EntityForm.DataBind()==== bind controls finished"));

            // Reset to false only once the controls have been bound.
            this.ignoreChanges = false;

            // Presenter creation and the calendar event subscriptions happen once; on a rebind
            // they are skipped, so handlers are not subscribed twice.
            if (isFirstTime)
            {
                this.CreatePresenter();
                this.presenter.CalendarLogic.TimeSelectEvent += new SelraNia.Client.Logic.Logic.TimeSelectDelegate(CalendarSchedule_TimeSelectEvent);
                this.presenter.CalendarLogic.AfterCloseEvent += new SelraNia.Client.Logic.Logic.AfterCloseDelegate(CalendarSchedule_AfterCloseEvent);
            }

            // With no user activities, editing responses is disabled.
            if (data.UserActivities <= 0)
                this.cmdEditResponses.Enabled = false;
        }

        /// <summary>
        /// Prepares the form's data and refreshes it from the server, returning the same field it
        /// worked on.
        /// </summary>
        private CDocDataSet setData()
        {
            // For self-task templates the document is addressed to the current user before the
            // refresh.
            if (m_template != null && m_template.Template[0].SelfTask)
                CDocHelper.SetAsToUser(data, userID);
            try
            {
                // Refresh may replace the data set through the ref argument, so an existing
                // presenter is handed the new instance to stay in sync.
                EntityFormActionsHelper.Instance.Refresh(userID, ref data);
                if (presenter != null)
                    presenter.UpdateData(data);

                Log.ClientLog.Info("refreshing item on init! item number " + data.PrimaryDoc.DocID);
            }
            catch (Exception exp)
            {
                // A failed refresh is logged and swallowed; the method then returns the data as it
                // stood before the refresh.
                Log.ClientLog.Error("Failed refreshing item on init!", exp);
            }
            return data;
        }
        /// <summary>
        /// Custom binds a control
        /// </summary>
        /// <param name="template">Template structure to bind</param>
        public override void CustomFieldsDataBind(CTemplateDataset template)
        {
            // Rebinds only the creator fields panel, using the form's own user ID and data with
            // the given template.
            BaseForm.ControlDataBind(userID, data, template, this.creatorFieldsPanel1);
        }
        /// <summary>
        /// Performs an influencing bind
        /// </summary>
        /// <param name="template">Template structure to bind</param>
        /// <param name="fieldID">FieldID that was changed</param>
        /// <param name="lookupID">LookupID that was changed</param>
        public override void InfluencingFieldsDataBind(CTemplateDataset template, long fieldID, long lookupID)
        {
            // Recomputes the values that depend on the changed field and lookup, searching all of
            // the form's controls.
            UpdateInfluencingValues(userID, data, template, fieldID, lookupID, this.Controls);
        }

        public void CloseView()
        {
            // Closes this form; the presenter can close the view through this method without
            // touching the form itself.
            this.Close();
        }
    }
}
