/*
 * Drives a task editor form and exposes the task actions (reopen, forward, reject, close, freeze,
 * delete) as public static methods, so they can run with or without an open form. The constructor
 * wires custom-field, user-status and details sub-controllers to panels of a new TaskForm. The
 * overrides turn flags on the first Docs row into enabled form commands and add task rules to
 * validation. Each button event goes to an instance handler that ends the current edit and then
 * calls the matching static method. Most of those methods check the connection, validate, show a
 * dialog, call the ActionItem API, raise TaskManager events and refresh parents. Close and forward
 * finish through callbacks, and close does its server work on a thread-pool thread.
 */
namespace SelraNia.Client.Logic.Controllers.Documents
{
    using System;
    using System.Threading;
    using System.Windows.Forms;

    using SelraNia.Client.Common;
    using SelraNia.Client.Logic.Controllers.CommonControls;
    using SelraNia.Client.Logic.Controllers.Documents.PanelControllers;
    using SelraNia.Client.Logic.ExceptionManagement;
    using SelraNia.Client.Logic.Helpers;
    using SelraNia.Client.Logic.Managers;
    using SelraNia.Client.Process.Proxy;
    using SelraNia.Client.UI;
    using SelraNia.Client.UI.Documents;
    using SelraNia.Client.UI.Documents.Dialogs;
    using SelraNia.Client.UI.Documents.Forms;
    using SelraNia.Common;
    using SelraNia.Common.API;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.Config;
    using SelraNia.Common.Logging;
    using SelraNia.Common.Types;
    using SelraNia.Common.Utilities;
    using SelraNia.Common.Validation.Document;
    using SelraNia.Shared.Resources;
    using Messages = SelraNia.Shared.Resources.Messages;
    using MessageBoxExLib = SelraNia.Client.UI.MessageBoxExLib;

    /// <summary>
    /// Task editor form controller.
    /// </summary>
    internal class TaskFormController : BaseDocController
    {
        #region Fields (1) 

        /// <summary>
        /// The details panel controller.
        /// </summary>
        private DetailsPanelController m_DetailsController;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskFormController"/> class.
        /// </summary>
        /// <param name="userID">
        /// The user id.
        /// </param>
        /// <param name="docDataSet">
        /// The doc data set.
        /// </param>
        internal TaskFormController(long userID, CDocDataSet docDataSet)
            : base(userID, new TaskForm(), docDataSet)
        {
            // Custmo fields contoller is the first controller to handle delete templates event
            this.subControllers.Add(new CustomFieldsPanelController(userID, this.TaskFormView.CustomFields));
            this.subControllers.Add(new UserStatusPanelController(userID, this.TaskFormView.UserList));

            // Create Details controller
            this.m_DetailsController = new DetailsPanelController(userID, this.TaskFormView.TaskDetails);
            // The details controller is kept in a field as well as in subControllers, because
            // EditDetails_Handler and EditCC call it directly.
            this.subControllers.Add(this.m_DetailsController);
            // Duration changes in the details panel are routed to the reminder controller through
            // m_DetailsController_TaskDetailDurationChanged.
            this.m_DetailsController.TaskDetailDurationChanged += this.m_DetailsController_TaskDetailDurationChanged;

            this.DocDataSet = docDataSet;
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Gets TaskFormView.
        /// </summary>
        private TaskForm TaskFormView
        {
            get
            {
                // The `as` cast yields null instead of throwing when Form is not a TaskForm, and
                // every caller then dereferences it. The constructor hands a new TaskForm to the
                // base for this reason.
                return this.Form as TaskForm;
            }
        }

        #endregion Properties 

        #region Delegates and Events (1) 

        // Delegates (1) 

        /// <summary>
        /// The task close async callback.
        /// </summary>
        /// <param name="callBackReturnArgs">
        /// The call back return args.
        /// </param>
        public delegate void TaskCloseAsyncCallback(TaskCloseReturn callBackReturnArgs);

        #endregion Delegates and Events 

        #region Methods 

        /// <summary>
        /// The enable disable menu buttons.
        /// </summary>
        /// <param name="docDataSet">
        /// The doc data set.
        /// </param>
        protected override void EnableDisableMenuButtons(CDocDataSet docDataSet)
        {
            // The task flags are assigned after the base call, so where the base sets the same
            // property, the value set here is the one that remains.
            base.EnableDisableMenuButtons(docDataSet);

            // Every flag is read from Docs[0], so the data set must hold at least one Docs row or
            // the indexer throws.
            this.TaskFormView.CanForward = docDataSet.Docs[0].CanForward;
            this.TaskFormView.CanFreeze = docDataSet.Docs[0].CanFreeze;
            this.TaskFormView.CanReject = docDataSet.Docs[0].CanReject;
            this.TaskFormView.CanAddActivity = docDataSet.Docs[0].CanAddActivity;
            this.TaskFormView.CanAddAttachments = docDataSet.Docs[0].CanAddAttachment;
            this.TaskFormView.CanCloseTask = docDataSet.Docs[0].CanComplete;
            // Publish is enabled when any one of edit, add activity or add attachment is allowed.
            // For example, CanEdit false with CanAddAttachment true gives true.
            this.TaskFormView.CanPublish =
                docDataSet.Docs[0].CanEdit || docDataSet.Docs[0].CanAddActivity || docDataSet.Docs[0].CanAddAttachment;
            // Reopen is offered both for closed-type tasks (CanReopen) and for rejected ones that
            // can be unrejected (CanUnreject).
            this.TaskFormView.CanReopen = docDataSet.Docs[0].CanReopen || docDataSet.Docs[0].CanUnreject;
            // Detail editing needs CanEdit plus a status of Read, Pending or Frozen. CanEdit true
            // with Status Closed gives false.
            this.TaskFormView.CanEditDetails = docDataSet.Docs[0].CanEdit &&
                                                      (docDataSet.Docs[0].Status == (int)StatusEnum.Read ||
                                                       docDataSet.Docs[0].Status == (int)StatusEnum.Pending ||
                                                       docDataSet.Docs[0].Status == (int)StatusEnum.Frozen);

            // CanEditCC is assigned only when the CcCanModifyCc column is not DBNull. Otherwise
            // the form keeps whatever value it already had.
            if (!docDataSet.Docs[0].IsCcCanModifyCcNull())
            {
                // A DBNull CustomTemplateID is passed on as -1.
                bool hasEditableCreatorFields = TemplateManager.Instance.HasEditableCreatorFields(
                    this.UserID,
                    docDataSet.Docs[0].IsCustomTemplateIDNull() ? -1 : docDataSet.Docs[0].CustomTemplateID);

                // A non-creator who can add activity gets CC editing when the template has
                // editable creator fields, or when CC may modify CC and the user cannot edit. For
                // example, CanEdit true with no editable creator fields gives false.
                this.TaskFormView.CanEditCC = docDataSet.Docs[0].CanAddActivity && docDataSet.Docs[0].CreatedBy != this.UserID && (hasEditableCreatorFields || (docDataSet.Docs[0].CcCanModifyCc && !docDataSet.Docs[0].CanEdit));
            }
            
            // Options mirrors CanPublish as computed above, so this line must stay after that
            // assignment.
            this.TaskFormView.CanOptions = this.TaskFormView.CanPublish;
        }

        /// <summary>
        /// The register events.
        /// </summary>
        protected override void RegisterEvents()
        {
            // Base events are registered first. Each call to this method adds the handlers below
            // again.
            base.RegisterEvents();

            // Form events
            this.TaskFormView.Forward += this.TaskFormView_Forward;
            // Reject, close, reopen and freeze go to Handle* wrappers that end the current edit
            // and then call the static action of the same kind.
            this.TaskFormView.RejectTask += this.TaskFormView_Reject;
            this.TaskFormView.CloseTask += this.TaskFormView_CloseTask;
            this.TaskFormView.ReopenTask += this.TaskFormView_Reopen;
            this.TaskFormView.FreezeTask += this.TaskFormView_Freeze;
            this.TaskFormView.EditDetails += this.EditDetails_Handler;
            this.TaskFormView.EditCC += this.Doc_EditCC;
        }

        /// <summary>
        /// The m_ details controller_ task detail duration changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void m_DetailsController_TaskDetailDurationChanged(object sender, TaskDetailPanelDueDateChangedEventArgs e)
        {
            // Passes the user id and day count from the details panel event on to the reminder
            // controller.
            this.reminderControler.UpdateReminders(e.UserID, e.DaysDuration);
        }

        /// <summary>
        /// The edit details_ handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void EditDetails_Handler(object sender, EventArgs e)
        {
            // No details controller means there is no panel to open, so the handler does nothing.
            if (this.m_DetailsController == null)
            {
                return;
            }

            // The details panel is added before the form state changes. The form then goes into
            // detail editing: save, freeze, close, duplicate, print and the actions toolbar are
            // switched off and spell checking is switched on.
            this.m_DetailsController.AddDetailsPanel();
            this.TaskFormView.CanEditDetails = false;
            this.TaskFormView.CanSave = false;
            this.TaskFormView.CanFreeze = false;
            this.TaskFormView.CanCloseTask = false;
            this.TaskFormView.CanCheckSpelling = true;
            this.TaskFormView.CanDuplicate = false;
            this.TaskFormView.CanPrint = false;
            this.TaskFormView.ActionsToolBar = false;
            this.TaskFormView.FocusGeneralInfoTab();
        }

        /// <summary>
        /// The end current edit and validate doc.
        /// </summary>
        /// <param name="dsDoc">
        /// The ds doc.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        protected override bool EndCurrentEditAndValidateDoc(CDocDataSet dsDoc)
        {
            // The name and recipient checks run only after the base validation passes. The first
            // failing check publishes its message and returns false, so a task missing both
            // reports only the missing name.
            if (base.EndCurrentEditAndValidateDoc(dsDoc))
            {
                if (!CDocDataSetFormatter.HasName(dsDoc))
                {
                    ExceptionHandler.Instance.Publish(Messages.Validations.TaskMissingName);
                    return false;
                }

                if (!CDocDataSetFormatter.HasRecipient(dsDoc))
                {
                    ExceptionHandler.Instance.Publish(Messages.Validations.TaskMissingRecipients);
                    return false;
                }
            }
            else
            {
                return false;
            }

            // Reached only when base validation, the name check and the recipient check all
            // succeeded.
            return true;
        }

        /// <summary>
        /// The handle doc delete.
        /// </summary>
        protected override void HandleDocDelete()
        {
            // The form is closed here only when TaskDelete returns true. For the close path it
            // returns false, and TaskCloseCallBack closes the form once the background work
            // finishes.
            if (TaskDelete(this.UserID, this.DocDataSet, this.DocForm, this.TaskCloseCallBack))
            {
                this.Form.Close();
            }
        }

        /// <summary>
        /// Decides between deleting the task and finalizing it through TaskClose. The choice
        /// depends on viewer rights, sender identity and the current user's status. The return
        /// value tells the caller whether it may close the form now.
        /// </summary>
        public static bool TaskDelete(
            long userID,
            CDocDataSet dsTask,
            BaseForm form,
            TaskCloseAsyncCallback TaskCloseCallBack)
        {
            var result = false;

            // The switch uses the UserStatus column of the first row, not Status.
            var userStatus = (StatusEnum)dsTask.Docs[0].UserStatus;
            var isTaskSender = dsTask.Docs[0].FromUser == userID;
            // A viewer who is not the sender gets a direct DocDelete whatever the status.
            // FindByPrincipalIDRight returns null when no rights row matches the user and the
            // VIEWER right.
            if (dsTask.Rights.FindByPrincipalIDRight(userID, (int)DocRightsEnum.VIEWER) != null && !isTaskSender)
            {
                result = DocDelete(userID, dsTask, form);
            }
            else
            {
                switch (userStatus)
                {
                    // Finished states are deleted at once, and the result is whatever DocDelete
                    // returns.
                    case StatusEnum.Closed:
                    case StatusEnum.Skipped:
                    case StatusEnum.Rejected:
                    case StatusEnum.Forwarded:
                        result = DocDelete(userID, dsTask, form);
                        break;
                    // Active states go through TaskClose with delete true, so its dialog is a
                    // deletion type. The work is queued, result stays false, and closing the form
                    // is left to the callback.
                    case StatusEnum.Pending:
                    case StatusEnum.Frozen:
                    case StatusEnum.Read:
                    case StatusEnum.Received:
                        TaskClose(true, userID, dsTask, form, TaskCloseCallBack, true);
                        break;
                    // For a draft the method reports true whatever DocDelete returns.
                    case StatusEnum.Draft:
                        DocDelete(userID, dsTask, form);
                        result = true;
                        break;
                    // Any other status value throws ArgumentOutOfRangeException.
                    default:
                        throw new ArgumentOutOfRangeException("Illeagal enum value " + ((StatusEnum)dsTask.Docs[0].Status));
                }
            }

            return result;
        }

        /// <summary>
        /// The task close callback.
        /// </summary>
        /// <param name="callBackReturnArgs">
        /// The call back return args.
        /// </param>
        internal void TaskCloseCallBack(TaskCloseReturn callBackReturnArgs)
        {
            // ReleaseUI runs before the CDocs check, so the form is unlocked even when no data
            // sets came back.
            ReleaseUI(callBackReturnArgs.Form);

            // The data sets here are the ones CompleteTasks returned in TaskCloseAsync. This
            // method is invoked from that thread-pool worker.
            if (callBackReturnArgs.CDocs != null)
            {
                CDocDataSet dsDoc = null;
                // Picks the returned data set whose first row has the open document's DocID. If
                // several match, the last one wins. If none match, nothing is merged.
                foreach (CDocDataSet dsTemp in callBackReturnArgs.CDocs)
                {
                    if (dsTemp.Docs[0].DocID == this.DocDataSet.Docs[0].DocID)
                    {
                        dsDoc = dsTemp;
                    }
                }

                if (dsDoc != null)
                {
                    this.MergeAndClose(dsDoc);
                }

                // When the task went to the recycle bin, listeners get a Deleted DataSetEventArgs
                // built from this controller's data source.
                if (callBackReturnArgs.MoveToRecycle)
                {
                    this.OnDeleted(
                        new DataSetEventArgs(this.UserID, this.DataSource, DataSetEventArgs.DataSetOperation.Deleted));
                }
            }

            // The form is closed whenever CDocs is non-null, whether or not a matching data set
            // was merged.
            if (callBackReturnArgs.CDocs != null)
            {
                callBackReturnArgs.Form.Close();
            }
        }

        /// <summary>
        /// The edit cc.
        /// </summary>
        /// <param name="userID">
        /// The user id.
        /// </param>
        /// <param name="docDs">
        /// The doc ds.
        /// </param>
        public override void EditCC(long userID, CDocDataSet docDs)
        {
            // After the base CC edit, the details panel is bound again so it reflects the changed
            // data set.
            base.EditCC(userID, docDs);
            this.m_DetailsController.BindData();
        }

        /// <summary>
        /// The open options dialog.
        /// </summary>
        /// <param name="docDS">
        /// The doc ds.
        /// </param>
        internal override void OpenOptionsDialog(CDocDataSet docDS)
        {
            var dialog = new OptionsDialog();
            // Both hide options can be changed only by the creator. The same comparison also
            // decides CanChangeModify below.
            dialog.EnableHideDelegates = dialog.EnableHideRecipients = docDS.Docs[0].CreatedBy == this.UserID;
            dialog.ActionOptionsEditable = docDS.Docs[0].CanEdit;
            // The permissions button needs at least one DocParents row.
            dialog.PermissionsButtonEnabled = docDS.DocParents.Rows.Count > 0;
            dialog.Reject = docDS.Docs[0].OwnerCanReject;
            dialog.Skip = docDS.Docs[0].OwnerCanClose;
            dialog.Forward = docDS.Docs[0].OwnerCanForward;
            dialog.Modify = docDS.Docs[0].OwnerCanModifyCC;
            dialog.CanChangeModify = docDS.Docs[0].CreatedBy == this.UserID;
            // DelegatePrivacy is a bit mask, and each box is checked when its flag bit is set. A
            // mask holding both flags checks both boxes, and 0 checks neither.
            dialog.HideDelegates = (docDS.Docs[0].DelegatePrivacy & (int)DelegatePrivacyFlags.HIDE_FROM_DELEGATES) != 0; 
            dialog.HideRecipients = (docDS.Docs[0].DelegatePrivacy & (int)DelegatePrivacyFlags.HIDE_FROM_RECIPIENTS_DELEGATES) != 0;

            // For a draft, both view options are shown as allowed. Otherwise they show the
            // negation of HideFromParentRecipients and HideFromAncestors.
            bool isDocDraft = CDocDataSetFormatter.IsDocDraft(docDS);
            dialog.AllowAllRecsToView = true;
            dialog.AllowInitiatorToView = true;
            if (!isDocDraft)
            {
                dialog.AllowAllRecsToView = !docDS.Docs[0].HideFromParentRecipients;
                dialog.AllowInitiatorToView = !docDS.Docs[0].HideFromAncestors;
            }

            SetDelegateBar(dialog, this.UserID);

            dialog.ShowDialog();
            // Choices are written back only on OK and only when the action options were editable
            // (CanEdit). Otherwise the data set is left unchanged.
            if (dialog.DialogResult == DialogResult.OK && dialog.ActionOptionsEditable) 
            {
                docDS.Docs[0].OwnerCanReject = dialog.Reject;
                docDS.Docs[0].OwnerCanClose = dialog.Skip;
                docDS.Docs[0].OwnerCanForward = dialog.Forward;
                // The chained assignment stores the Modify choice in both OwnerCanModifyCC and
                // CcCanModifyCc.
                docDS.Docs[0].OwnerCanModifyCC = docDS.Docs[0].CcCanModifyCc = dialog.Modify;
                docDS.Docs[0].CcCanModifyCc = docDS.Docs[0].CcCanModifyCc;
                // The privacy mask is rebuilt from zero, so clearing a box clears its flag. With
                // both boxes checked, it becomes HIDE_FROM_DELEGATES | HIDE_FROM_RECIPIENTS_DELEGATES.
                docDS.Docs[0].DelegatePrivacy = 0;
                docDS.Docs[0].DelegatePrivacy |= dialog.HideDelegates ? (int)DelegatePrivacyFlags.HIDE_FROM_DELEGATES : 0;
                docDS.Docs[0].DelegatePrivacy |= dialog.HideRecipients ? (int)DelegatePrivacyFlags.HIDE_FROM_RECIPIENTS_DELEGATES : 0;
            }
        }

        /// <summary>
        /// The task form view_ reopen.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TaskFormView_Reopen(object sender, EventArgs e)
        {
            this.HandleTaskReopen();
        }

        /// <summary>
        /// The handle task reopen.
        /// </summary>
        private void HandleTaskReopen()
        {
            // TaskReopen reads this.DocDataSet, so the current edit is ended before it is called.
            this.EndCurrentEdit();

            var dsTask = new[] { this.DocDataSet };
            // Null (validation failure, cancelled dialog or failed server call) leaves the form as
            // it is. Otherwise the first returned data set is merged and the form closed.
            dsTask = TaskReopen(this.UserID, dsTask[0]);
            if (dsTask != null)
            {
                this.MergeAndClose(dsTask[0]);
            }
        }

        /// <summary>
        /// Reopens one task after validation and a dialog. It returns the server's data sets, or
        /// null when validation fails, the dialog is cancelled or the server call throws.
        /// </summary>
        public static CDocDataSet[] TaskReopen(long userID, CDocDataSet dsTask)
        {
            // The connection is checked before any validation or dialog.
            ConnectionHelper.EnsureClientConnected();

            CDocDataSet[] dsReopened = null;

            // Task reopen validation
            var validationResult = ABTaskValidator.IsValidForReopen(dsTask);
            // Validation failures are published as one formatted REOPEN message, and no dialog is
            // shown.
            if (validationResult.Count > 0)
            {
                ExceptionHandler.Instance.Publish(
                    ErrorMessagesFormatter.GetErrorMessage(validationResult, DocActionsEnum.REOPEN, DocTypeEnum.Task));
                return null;
            }

            var status = BaseDocumentManager.GetDocumentStatusForCurrentUser(dsTask);

            // The creator-style dialog, which lets the user choose whom to reopen for, is used
            // when the AllowSplitItem setting is on, the user owns the items and the user's own
            // status is not Forwarded. A forwarded owner gets the plain dialog.
            if (GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.AllowSplitItem) &&
                dsTask.IsItemsOwner(userID) && status != StatusEnum.Forwarded)
            {
                var dialog = new ReOpenByCreator(dsTask);

                SetDelegateBar(dialog, userID);

                // A task whose overall Status is Rejected starts with "reopen for all users"
                // selected.
                if(dsTask.Docs[0].Status == (int)StatusEnum.Rejected)
                {
                    dialog.ReopenAllUsers = true;
                }

                dialog.ShowDialog();

                if (dialog.DialogResult == DialogResult.OK)
                {
                    var userList = dialog.SelectedUsersList;

                    // An empty selection is refused with a message and returns null. A null list
                    // is not caught here and is sent as ReopenForUsers.
                    if (userList != null && userList.Length < 1)
                    {
                        ExceptionHandler.Instance.Publish(
                            Messages.Validations.TaskReopenWithoutUsers);

                        return dsReopened;
                    }

                    var dsDocToReopen = new[] { dsTask };
                    var comments = dialog.Comments;
                    // One TaskReopen entry is sent for the one data set. It carries the row's
                    // TStamp as Timestamp, the DocID and the chosen users.
                    var reopenParams = new[]
                                        {
                                            new TaskReopen
                                                {
                                                    Comment = comments,
                                                    Timestamp = dsTask.Docs[0].TStamp,
                                                    TaskID = dsTask.Docs[0].DocID,
                                                    
                                                    ReopenForUsers = userList
                                                }
                                        };

                    try
                    {
                        // Each reopened data set is announced through RaiseClosed.
                        dsReopened =
                            ClientProxy.Instance.EntityAPI.ActionItem.ReopenTasks(userID, dsDocToReopen, reopenParams);
                        foreach (var dsReopen in dsReopened)
                        {
                            TaskManager.Instance.RaiseClosed(userID, dsReopen);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Server or event failures are published. dsReopened stays null if
                        // ReopenTasks itself threw.
                        ExceptionHandler.Instance.Publish(
                            ex, Messages.Errors.TaskReopenFailed);
                    }
                }
            }
            else
            {
                // The plain dialog has no user choice, so ReopenForUsers is not set below.
                var dialog = new ReOpenDialog();

                SetDelegateBar(dialog, userID);

                dialog.ShowDialog();

                if (dialog.DialogResult == DialogResult.OK)
                {
                    var dsDocToReopen = new[] { dsTask };
                    var comments = dialog.Comments;
                    var reopenParams =
                        new[]
                            {
                                new TaskReopen
                                    {
                                        Comment = comments,
                                        Timestamp = dsTask.Docs[0].TStamp,
                                        TaskID = dsTask.Docs[0].DocID,
                                    }
                            };

                    try
                    {
                        dsReopened =
                            ClientProxy.Instance.EntityAPI.ActionItem.ReopenTasks(userID, dsDocToReopen, reopenParams);
                        foreach (var dsReopen in dsReopened)
                        {
                            TaskManager.Instance.RaiseClosed(userID, dsReopen);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Instance.Publish(
                            ex, Messages.Errors.TaskReopenFailed);
                    }
                }
            }

            // Parents are refreshed after the dialog, including when it was cancelled or the call
            // failed. The early validation return skips this step.
            RefreshParent(dsTask.DocParents, userID);

            return dsReopened;
        }
        
        /// <summary>
        /// The task form view_ forward.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TaskFormView_Forward(object sender, EventArgs e)
        {
            this.HandleTaskForward();
        }

        /// <summary>
        /// The handle task forward.
        /// </summary>
        private void HandleTaskForward()
        {
            // The current edit is ended before forwarding. The result arrives later in
            // TaskForwardCallback, not as a return value.
            this.EndCurrentEdit();
            TaskForward(this.UserID, this.DocDataSet, this.TaskForwardCallback, this.DocForm);
        }

        /// <summary>
        /// The task forward callback.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        private void TaskForwardCallback(ForwardDialogController.ForwardReturn args)
        {
            // The form is released before the result is looked at, so each outcome below starts
            // with an unlocked UI.
            ReleaseUI(this.DocForm);

            // Recycle-bin moves raise Deleted before any merge or close.
            if (args.MoveToRecycleBin)
            {
                this.OnDeleted(new DataSetEventArgs(this.UserID, this.DataSource, DataSetEventArgs.DataSetOperation.Deleted));
            }

            // A returned data set is merged and the method returns. Without one, the form is
            // closed without ending the edit, and only when CloseTaskScreenAfterEnd is set.
            var cDoc = args.CDoc;
            if (cDoc != null)
            {
                this.MergeAndClose(cDoc);
                return;
            }

            if (args.CloseTaskScreenAfterEnd)
            {
                this.CloseWithoutEndEdit();
            }
        }

        /// <summary>
        /// The forward.
        /// </summary>
        /// <param name="userID">
        /// The user id.
        /// </param>
        /// <param name="dsTask">
        /// The ds task.
        /// </param>
        /// <param name="callback">
        /// The callback.
        /// </param>
        /// <param name="parentForm">
        /// The parent form.
        /// </param>
        public static void TaskForward(long userID, CDocDataSet dsTask, ForwardDialogController.ForwardReturnCallback callback, BaseForm parentForm)
        {
            // The connection is checked before validation.
            ConnectionHelper.EnsureClientConnected();

            // Task forward validation
            var validationResult = ABTaskValidator.IsValidForForward(dsTask);
            // Validation failures are published as a FORWARD message, and no dialog is opened.
            if (validationResult.Count > 0)
            {
                ExceptionHandler.Instance.Publish(
                    ErrorMessagesFormatter.GetErrorMessage(validationResult, DocActionsEnum.FORWARD, DocTypeEnum.Task));
                return;
            }

            try
            {
                // A new dialog and controller are made per call. The controller receives the
                // callback and reports the outcome through it. Exceptions raised while starting
                // the forward are published as TaskForwardFailed.
                var dialog = new ForwardDialog();
                var forwardController = new ForwardDialogController(userID, dialog);
                forwardController.Forward(dsTask, callback, parentForm);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.TaskForwardFailed);
            }
        }

        /// <summary>
        /// The task form view_ reject.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TaskFormView_Reject(object sender, EventArgs e)
        {
            this.HandleTaskReject();
        }

        /// <summary>
        /// The handle task reject.
        /// </summary>
        private void HandleTaskReject()
        {
            this.EndCurrentEdit();

            // The result is null after validation failure, cancel or a throwing RejectTasks, and
            // in that case the form is left open. Otherwise the first returned data set is merged
            // and the form closed.
            var dsTask = new[] { this.DocDataSet };
            dsTask = TaskReject(this.UserID, dsTask[0]);
            if (dsTask != null)
            {
                this.MergeAndClose(dsTask[0]);
            }
        }

        /// <summary>
        /// The task reject.
        /// </summary>
        /// <param name="userID">
        /// The user id.
        /// </param>
        /// <param name="dsTask">
        /// The ds task.
        /// </param>
        public static CDocDataSet[] TaskReject(long userID, CDocDataSet dsTask)
        {
            ConnectionHelper.EnsureClientConnected();

            CDocDataSet[] dsRejected = null;

            // Task Reject validation
            var validationResult = ABTaskValidator.IsValidForReject(dsTask);
            if (validationResult.Count > 0)
            {
                ExceptionHandler.Instance.Publish(
                    ErrorMessagesFormatter.GetErrorMessage(validationResult, DocActionsEnum.REJECT, DocTypeEnum.Task));
                return null;
            }

            // The reject dialog is shown only after the checks above pass.
            var dialog = new RejectDialog();

            SetDelegateBar(dialog, userID);

            dialog.ShowDialog();

            if (dialog.DialogResult == DialogResult.OK)
            {
                var comments = dialog.Comments;

                var dsDocToFreeze = new[] { dsTask };
                // One TaskReject entry carrying the dialog comment is sent with the one-element
                // data set array.
                var rejectParams = new[] { new TaskReject() { Comment = comments } };
                try
                {
                    dsRejected = ClientProxy.Instance.EntityAPI.ActionItem.RejectTasks(userID, dsDocToFreeze, rejectParams);
                    foreach (var dsReject in dsRejected)
                    {
                        // Rejected tasks are announced through RaiseDeleted, while reopen and
                        // freeze use RaiseClosed.
                        TaskManager.Instance.RaiseDeleted(userID, dsReject);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.Publish(
                        ex, Messages.Errors.TaskRejectFailed);
                }
            }

            // Parents are refreshed even when the dialog was cancelled.
            RefreshParent(dsTask.DocParents, userID);

            // Null when the dialog was cancelled or RejectTasks threw.
            return dsRejected;
        }

        /// <summary>
        /// The task form view_ close task.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TaskFormView_CloseTask(object sender, EventArgs e)
        {
            this.HandleTaskClose();
        }

        /// <summary>
        /// The handle task close.
        /// </summary>
        private void HandleTaskClose()
        {
            // Plain close passes delete false, so the dialog is a Completion one. The form is
            // closed later by TaskCloseCallBack.
            this.EndCurrentEdit();
            var dsTask = new[] { this.DocDataSet };
            TaskClose(false, this.UserID, dsTask[0], this.DocForm, this.TaskCloseCallBack, true);
        }

        /// <summary>
        /// The task close async.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        private static void TaskCloseAsync(object args)
        {
            // Thread-pool entry point queued by TaskClose. Every exception is logged and published
            // here, so none escapes the pool thread.
            try
            {
                // Pool threads are reused, and setting Thread.Name a second time throws
                // InvalidOperationException, so the name is set only when it is still null.
                if (Thread.CurrentThread.Name == null)
                {
                    Thread.CurrentThread.Name = "TASK_CLOSE";
                }
                // An argument that is not a TaskCloseArgs ends the work without a callback.
                var closeArgs = args as TaskCloseArgs;
                if (closeArgs == null)
                {
                    return;
                }

                // closeArgs has the static type TaskCloseArgs, so this call binds to the typed
                // overload, not back to this method.
                TaskCloseAsync(closeArgs);
            }
            catch (Exception exp)
            {
                Log.ClientLog.Error(exp.Message, exp);
                ExceptionHandler.Instance.Publish(exp);
            }
        }

        /// <summary>
        /// The task close async.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        private static void TaskCloseAsync(TaskCloseArgs args)
        {
            // The cultures captured on the calling thread in TaskClose are applied, so messages
            // and formatting on the worker match that thread.
            Thread.CurrentThread.CurrentCulture = args.CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = args.CurrentUICulture;
            var docs = new[] { args.DsTask };

            try
            {
                // For a recycle-bin close, the mail item is hidden in host storage before the
                // server call. Both failure paths below unhide it.
                if (args.CompleteParams[0].MoveToRecycle)
                {
                    if (ABClient.API.HostStorage != null)
                    {
                        ABClient.API.HostStorage.HideMailItem(args.UserID, args.DsTask.Docs[0].DocID);
                    }
                }

                // The required-response check applies only when the user is not the sender and the
                // action is COMPLETE. Creators, and actions such as DELETE chosen in the dialog,
                // skip it.
                if (args.UserID != args.DsTask.PrimaryDoc.FromUser &&
                    args.CompleteParams[0].CompleteAction == CompleteActionEnum.COMPLETE)
                {
                    var templateid = args.DsTask.Docs[0].CustomTemplateID;
                    // The template is read from the client cache by the task's CustomTemplateID.
                    var templateDataSet = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(
                        args.UserID, templateid);

                    var validationResult = ABDocumentValidator.IsRequiredResponseFieldFull(
                        args.UserID, args.DsTask, templateDataSet, true);

                    // A failing check releases the form with the Show option, unhides the mail
                    // item, publishes a CLOSE message and returns without calling the callback.
                    if (validationResult.Count > 0)
                    {
                        ReleaseUI(args.Form, BaseForm.ReleaseOption.Show);

                        if (ABClient.API.HostStorage != null)
                        {
                            ABClient.API.HostStorage.UnHideMailItem(args.UserID, args.DsTask.Docs[0].DocID);
                        }

                        ExceptionHandler.Instance.Publish(
                            ErrorMessagesFormatter.GetErrorMessage(validationResult, DocActionsEnum.CLOSE, DocTypeEnum.Task));

                        return;
                    }
                }

                // The server's returned data sets are announced as Deleted when sent to the
                // recycle bin, and as Closed otherwise.
                var dsTasks = ClientProxy.Instance.EntityAPI.ActionItem.CompleteTasks(args.UserID, docs, args.CompleteParams);
                if (args.CompleteParams[0].MoveToRecycle)
                {
                    foreach (var dsTask in dsTasks)
                    {
                        TaskManager.Instance.RaiseDeleted(args.UserID, dsTask);
                    }
                }
                else
                {
                    foreach (var dsTask in dsTasks)
                    {
                        TaskManager.Instance.RaiseClosed(args.UserID, dsTask);
                    }
                }

                // Parents are refreshed before the callback runs.
                RefreshParent(args.DsTask.DocParents, args.UserID);

                var moveToRecycle = args.CompleteParams[0].MoveToRecycle;
                // The return object carries the returned data sets, the form and the recycle flag
                // for TaskCloseCallBack. The callback is optional.
                var callBackReturnArgs = new TaskCloseReturn();
                callBackReturnArgs.CDocs = dsTasks;
                callBackReturnArgs.Form = args.Form;
                callBackReturnArgs.MoveToRecycle = moveToRecycle;
                callBackReturnArgs.UserID = args.UserID;
                callBackReturnArgs.OriginalDsTask = args.DsTask;
                if (args.Callback != null)
                {
                    args.Callback(callBackReturnArgs);
                }
            }
            catch (Exception ex)
            {
                // Any failure releases the form with Show, unhides the mail item and publishes the
                // error. The callback is not called.
                ReleaseUI(args.Form, BaseForm.ReleaseOption.Show);

                if (ABClient.API.HostStorage != null)
                {
                    ABClient.API.HostStorage.UnHideMailItem(args.UserID, args.DsTask.Docs[0].DocID);
                }

                ExceptionHandler.Instance.Publish(
                    ex, Messages.Errors.DocDraftDeleteFailed);
            }
        }

        /// <summary>
        /// The task close.
        /// </summary>
        /// <param name="delete">
        /// The delete.
        /// </param>
        /// <param name="userID">
        /// The user id.
        /// </param>
        /// <param name="dsTask">
        /// The ds task.
        /// </param>
        /// <param name="form">
        /// The form.
        /// </param>
        /// <param name="callback">
        /// The callback.
        /// </param>
        /// <param name="showCompleteDialog">
        /// Whether to show the complete dialog.
        /// </param>
        public static void TaskClose(bool delete, long userID, CDocDataSet dsTask, BaseForm form, TaskCloseAsyncCallback callback, bool showCompleteDialog)
        {
            // Validation and every dialog run on the calling thread. Only the server work is
            // queued to the thread pool.
            ConnectionHelper.EnsureClientConnected();

            // The task's template is fetched from the cache so close validation can check it.
            var templateDataSet = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, dsTask.Docs[0].CustomTemplateID);

            // Task Complete validation
            var validationResult = ABTaskValidator.IsValidForClose(userID, dsTask, templateDataSet);
            if (validationResult.Count > 0)
            {
                ExceptionHandler.Instance.Publish(
                    ErrorMessagesFormatter.GetErrorMessage(validationResult, DocActionsEnum.CLOSE, DocTypeEnum.Task));
                return;
            }

            var docs = new[] { dsTask };
            // Defaults: COMPLETE, empty comment, param 0, the current time and no recycle. They
            // are sent unchanged when showCompleteDialog is false.
            var completeParams = new[]
                                     {
                                         new TaskComplete()
                                             {
                                                 Comment = string.Empty,
                                                 CompleteAction = CompleteActionEnum.COMPLETE,
                                                 CompleteParam = 0,
                                                 DateComplete = DateTime.Now,
                                                 MoveToRecycle = false
                                             }
                                     };

            bool close = false;

            // A draft skips the finalize dialog. Confirming deletion turns the request into DELETE
            // with CompleteParam 2 and recycling. Declining leaves close false, so nothing is
            // queued.
            if (dsTask.Docs[0].Status == (int)StatusEnum.Draft)
            {
                if (MessagesHandler.Instance.ConfirmDeletion(
                    string.Format(Messages.Confirmations.DeleteDraftTask, dsTask.Docs[0].Subject)) == MessageBoxExLib.DialogResultEx.Yes)
                {
                    completeParams[0].CompleteAction = CompleteActionEnum.DELETE;
                    completeParams[0].CompleteParam = 2;
                    completeParams[0].MoveToRecycle = true;
                    close = true;
                }
            }
            else
            {
                var isTaskSender = dsTask.Docs[0].FromUser == userID;

                if (showCompleteDialog)
                {
                    // The dialog type depends on the delete flag. When deleting, the sender gets
                    // CreatorDeletion and any other user gets RecipientDeletion; a plain close gets Completion.
                    var dialog = new FinalizeTaskDialog(
                        delete
                            ? isTaskSender ? FinalizationType.CreatorDeletion : FinalizationType.RecipientDeletion
                            : FinalizationType.Completion);

                    SetDelegateBar(dialog, userID);

                    dialog.ShowDialog();

                    if (dialog.DialogResult == DialogResult.OK)
                    {
                        // Only the date parts are compared. A finalization date of the 3rd against
                        // a start date of the 5th asks for confirmation: No aborts, Yes continues.
                        if (dialog.FinalizationDate.Date < dsTask.Docs[0].StartDate.Date &&
                            MessagesHandler.Instance.AskYesNo(
                                Messages.Confirmations.CompletionDateBeforeStartDate) == MessageBoxExLib.DialogResultEx.No)
                        {
                            return;
                        }

                        // The dialog's comment, action, action parameter and recycle choice
                        // replace all four defaults.
                        completeParams[0].Comment = dialog.Comments;
                        completeParams[0].CompleteAction = dialog.CompleteAction;
                        completeParams[0].CompleteParam = (int)dialog.CompleteActionParam;
                        completeParams[0].MoveToRecycle = dialog.SendToRecyclingBin;
                        close = true;
                    }
                }
                else
                {
                    close = true;
                }
            }

            // The form is locked before queuing. If building the args or queuing throws, it is
            // released here. After a successful queue, TaskCloseAsync or the callback releases it.
            if (close)
            {
                try
                {
                    LockUI(form);

                    var args = new TaskCloseArgs();
                    args.CompleteParams = completeParams;
                    args.Delete = delete;
                    args.DsTask = dsTask;
                    args.Form = form;
                    args.UserID = userID;
                    args.Callback = callback;
                    // Cultures are captured on this thread for the worker to apply.
                    args.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    args.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    ThreadPool.QueueUserWorkItem(TaskCloseAsync, args);
                }
                catch (Exception ex)
                {
                    ReleaseUI(form, BaseForm.ReleaseOption.Show);
                    ExceptionHandler.Instance.Publish(
                        ex, Messages.Errors.TaskCompleteFailed);
                }
            }
        }

        /// <summary>
        /// The task form view_ freeze.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TaskFormView_Freeze(object sender, EventArgs e)
        {
            this.HandleTaskFreeze();
        }

        /// <summary>
        /// The handle task freeze.
        /// </summary>
        private void HandleTaskFreeze()
        {
            this.EndCurrentEdit();

            var dsTask = new[] { this.DocDataSet };
            // TaskFreeze runs with its dialog. The returned data set whose DocID matches the open
            // document is merged. When no data set matches or the call returns null, the form
            // stays open.
            dsTask = TaskFreeze(this.UserID, dsTask[0], this.DocForm, true);
            if (dsTask != null)
            {
                CDocDataSet dsDoc = null;
                foreach (var dsTemp in dsTask)
                {
                    if (dsTemp.Docs[0].DocID == this.DocDataSet.Docs[0].DocID)
                    {
                        dsDoc = dsTemp;
                    }
                }

                if (dsDoc != null)
                {
                    this.MergeAndClose(dsDoc);
                }
            }
        }

        /// <summary>
        /// Freezes one task through CompleteTasks with the FREEZE action. It returns the returned
        /// data sets, or null on validation failure, a cancelled dialog or a throwing server call.
        /// </summary>
        public static CDocDataSet[] TaskFreeze(long userID, CDocDataSet dsTask, BaseForm form, bool showFreezeDialog)
        {
            ConnectionHelper.EnsureClientConnected();

            CDocDataSet[] dsFrozen = null;

            // Task Freeze validation
            var validationResult = ABTaskValidator.IsValidForFreeze(dsTask);
            if (validationResult.Count > 0)
            {
                ExceptionHandler.Instance.Publish(
                    ErrorMessagesFormatter.GetErrorMessage(validationResult, DocActionsEnum.FREEZE, DocTypeEnum.Task));
                return null;
            }

            // The FREEZE defaults of an empty comment and param 0 are sent unchanged when
            // showFreezeDialog is false.
            var freezeParams = new[]
                                   {
                                       new TaskComplete()
                                           {
                                               CompleteAction = CompleteActionEnum.FREEZE,
                                               Comment = string.Empty,
                                               CompleteParam = 0
                                           }
                                   };

            if (showFreezeDialog)
            {
                var dialog = new FreezeDialog();

                SetDelegateBar(dialog, userID);

                dialog.ShowDialog();

                if (dialog.DialogResult == DialogResult.OK)
                {
                    freezeParams[0].Comment = dialog.Comments;
                    // The dialog's ApplyToChildren choice is sent as the integer CompleteParam.
                    freezeParams[0].CompleteParam = (int)dialog.ApplyToChildren;
                }
                else
                {
                    // Cancelling returns before the UI is locked, so no release is needed.
                    return null;
                }
            }

            // The form is locked only after the dialog, for the duration of the synchronous server
            // call.
            LockUI(form);

            var dsDocToFreeze = new[] { dsTask };
            try
            {
                dsFrozen = ClientProxy.Instance.EntityAPI.ActionItem.CompleteTasks(userID, dsDocToFreeze, freezeParams);
                foreach (var dsFreeze in dsFrozen)
                {
                    // Frozen tasks are announced through RaiseClosed.
                    TaskManager.Instance.RaiseClosed(userID, dsFreeze);
                }
            }
            catch (Exception ex)
            {
                // On failure the form is released with Show and the error is published. Execution
                // then continues to the parent refresh and the release below.
                ReleaseUI(form, BaseForm.ReleaseOption.Show);
                ExceptionHandler.Instance.Publish(
                    ex, Messages.Errors.TaskFreezeFailed);
            }

            RefreshParent(dsTask.DocParents, userID);

            ReleaseUI(form);

            // Null if CompleteTasks threw before assigning. Otherwise it holds the server's data
            // sets.
            return dsFrozen;
        }

        #endregion Methods 

        /// <summary>
        /// The task close args.
        /// </summary>
        internal class TaskCloseArgs : ThreadArgs
        {
            #region Properties (6) 

            /// <summary>
            /// Gets or sets a value indicating whether delete.
            /// </summary>
            public bool Delete { get; set; }

            /// <summary>
            /// Gets or sets UserID.
            /// </summary>
            public long UserID { get; set; }

            #endregion Properties 
            /// <summary>
            /// Gets or sets DsTask.
            /// </summary>
            public CDocDataSet DsTask { get; set; }

            /// <summary>
            /// Gets or sets the form.
            /// </summary>
            public BaseForm Form { get; set; }

            /// <summary>
            /// Gets or sets the complete params.
            /// </summary>
            public TaskComplete[] CompleteParams { get; set; }

            /// <summary>
            /// Gets or sets the callback.
            /// </summary>
            public TaskCloseAsyncCallback Callback { get; set; }
        }

        /// <summary>
        /// The task close return.
        /// </summary>
        internal class TaskCloseReturn
        {
            #region Properties (5) 

            /// <summary>
            /// Gets or sets a value indicating whether move to recycle.
            /// </summary>
            public bool MoveToRecycle { get; set; }

            /// <summary>
            /// Gets or sets UserID.
            /// </summary>
            public long UserID { get; set; }

            #endregion Properties 
            /// <summary>
            /// Gets or sets OriginalDsTask.
            /// </summary>
            public CDocDataSet OriginalDsTask { get; set; }

            /// <summary>
            /// Gets or sets CDocs.
            /// </summary>
            public CDocDataSet[] CDocs { get; set; }

            /// <summary>
            /// Gets or sets the form.
            /// </summary>
            public BaseForm Form { get; set; }
        }
    }
}
