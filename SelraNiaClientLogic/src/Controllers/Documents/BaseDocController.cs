/*
 * Drives the shared behaviour of document forms (tasks, decisions and meetings): it wires form
 * buttons to handlers, sets which buttons are enabled from the loaded document dataset, and saves,
 * deletes, restores, refreshes and prints the document. A save first runs on the UI thread in
 * Save, which checks dates, reminders and validation rules and then queues UpdateDocumentAsync on
 * the thread pool. That path runs the static UpdateDocument, which checks again, calls the server
 * and hands the returned dataset to UpdateDocumentFinished to merge into the form or close it. The
 * static m_preValidatedData and the m_closeWithoutEditEnd flag carry state between the UI-thread
 * and background steps. Extension buttons from client settings launch external programs, with
 * document values substituted into their command lines.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.ServerAvailability;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Common.Validation.Document;

using SelraNia.Client.Common;
using SelraNia.Client.Common.ABSettings.ABSections;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Controllers.Documents.PanelControllers;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Print;
using SelraNia.Client.UI.Utils;

using SelraNia.Client.Resources;

using SelraNia.Shared.Resources;

using FileLocationArgument = SelraNia.Client.Common.ABSettings.ABSections.MTDButtonExtension.FileLocationArgument;
using DataSourceArument = SelraNia.Client.Common.ABSettings.ABSections.MTDButtonExtension.DataSourceArument;
using AttachmentArgument = SelraNia.Client.Common.ABSettings.ABSections.MTDButtonExtension.AttachmentArgument;
using FieldValueArgument = SelraNia.Client.Common.ABSettings.ABSections.MTDButtonExtension.FieldValueArgument;
using CustomFieldValueArgument = SelraNia.Client.Common.ABSettings.ABSections.MTDButtonExtension.CustomFieldValueArgument;
using RegistryValueArgument = SelraNia.Client.Common.ABSettings.ABSections.MTDButtonExtension.RegistryValueArgument;
using Messages = SelraNia.Shared.Resources.Messages;

#endregion

namespace SelraNia.Client.Logic.Controllers.Documents
{
    /// <summary>
    /// Abstract base for document controllers; a subclass supplies the concrete form and can
    /// override the virtual hooks for options, export, draft save, delete and restore.
    /// </summary>
    internal abstract class BaseDocController : BaseController
    {
        #region Fields (3)

        /// <summary>
        /// Shared by every controller instance and keyed by document ID (negative while the
        /// document is unsaved). Each Hashtable stores the past StartDate or DueDate the user
        /// already confirmed in Save, so the background UpdateDocument does not ask about the same
        /// value a second time.
        /// </summary>
        private static Dictionary<long, Hashtable> m_preValidatedData = new Dictionary<long, Hashtable>();

        /// <summary>
        /// While true, Form_Closing skips the base closing logic; Save sets it before queueing the
        /// background update and UpdateDocumentAsync clears it when that update ends, and
        /// CloseWithoutEditEnd sets it only for the length of one Close call.
        /// </summary>
        protected bool m_closeWithoutEditEnd = false;

        /// <summary>
        /// Kept in a field, not only in subControllers, so the recipient-changed handler can
        /// unsubscribe itself from this exact instance.
        /// </summary>
        protected RemindersPanelController reminderControler;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// The base constructor runs first and sets UserID and Form, which initiateSubControllers
        /// and addExtensionButtons both need through this.Form and DocForm.
        /// </summary>
        protected BaseDocController(long userID, BaseDocForm form, CDocDataSet docDataSet)
            : base(userID, form)
        {
            // Sub-controllers must exist before the extension buttons are added and before any
            // binding; EndCurrentEdit later relies on the order in which they are added here.
            initiateSubControllers(form);
            addExtensionButtons();
        }

        #endregion Constructors

        /// <summary>
        /// Disposes only the form, and only when it is not already disposed, so calling Dispose
        /// after the form closed itself does no harm.
        /// </summary>
        public override void Dispose()
        {
            if (!this.Form.IsDisposed)
            {
                this.Form.Dispose();
            }
        }

        /// <summary>
        /// Adds the activities, attachments, reminders and sub-documents panel controllers in that
        /// order, so the sub-documents controller is the last entry unless something is added after
        /// this call.
        /// </summary>
        private void initiateSubControllers(BaseDocForm form)
        {
            this.subControllers.Add(new ActivitiesPanelController(this.UserID, form.Activities));
            this.subControllers.Add(new AttachmentsPanelController(this.UserID, form.Attachments));

            // Subscribing to the recipient change lets Save detect a reminder edit that the
            // dataset change check would not report, through RecipientReminderChanged.
            reminderControler = new RemindersPanelController(this.UserID, form.RemindersPanel);
            reminderControler.ReminderRecipientChanged += new ReminderChangedEventArgsHandler(reminderControler_ReminderRecipientChanged);
            this.subControllers.Add(reminderControler);

            // Before a sub-document is created the panel raises SaveDocumentBeforeSubDocCreate;
            // the handler saves the parent and cancels the creation if the save does not go ahead.
            SubDocsPanelController subDocsController = new SubDocsPanelController(this.UserID, form.SubDocs);
            this.subControllers.Add(subDocsController);
            subDocsController.SaveDocumentBeforeSubDocCreate += new CancelEventHandler(SaveDocumentBeforeSubDocCreate);
        }

        /// <summary>
        /// Hooks every form command to its handler after the base registrations are in place.
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            // The form's Send event saves, publishes and closes (Save(true, true)), while its Save
            // event goes through HandleDocDraftSave, which by default saves without publishing and
            // keeps the form open.
            DocForm.Send += new EventHandler(Doc_Save);
            DocForm.Save += new EventHandler(Doc_SaveDraft);
            DocForm.Delete += new EventHandler(Doc_Delete);
            DocForm.Restore += new EventHandler(Doc_Restore);
            DocForm.Options += new EventHandler(Doc_Options);
            DocForm.Print += new EventHandler(Doc_Print);
            DocForm.DefinePrint += new EventHandler(Doc_DefinePrint);
            DocForm.ExportToWord += new EventHandler(Doc_ExpotToWord);
            DocForm.WordReport += new EventHandler(BaseDocController_WordReport);
            DocForm.PriorityUp += new EventHandler(PriorityChange_Handler);
            DocForm.PriorityDown += new EventHandler(PriorityChange_Handler);
            DocForm.Refresh += new EventHandler(Refresh_Handler);
            DocForm.Duplicate += new EventHandler(Duplicate_Handler);
            DocForm.CarryForward += new EventHandler(CarryForward_Handler);
            DocForm.SendMail += new EventHandler(SendMail_Handler);
            DocForm.Report += new EventHandler(Report_Handler);
            DocForm.ContainingFolder += new EventHandler(BaseDocController_ContainingFolder);
            DocForm.DragAndDropFiles += new GenericDelegate<FileListEventArgs>(BaseDocController_DragAndDropFiles);
            DocForm.MTDButtonExtension += new EventHandler<BaseDocForm.MTDButtonExtensionEventArgs>(BaseDocController_MTDButtonExtension);
        }

        #region Events (1)

        // Define the event.
        public static event ConrollerIdChangeEventHandler IDChange;

        #endregion Events

        #region Properties (3)

        /// <summary>
        /// Typed view of the base DataSource; null if the data source is not a CDocDataSet.
        /// </summary>
        internal CDocDataSet DocDataSet
        {
            get { return this.DataSource as CDocDataSet; }
            set
            {
                this.DataSource = value;
                // Accepting changes right after assignment makes the newly loaded data the
                // baseline, so GetChangesVerbose in Save and HandleRefresh reports only edits made
                // after this point.
                DocDataSet.AcceptChanges();
            }
        }

        internal BaseDocForm DocForm
        {
            get { return this.Form as BaseDocForm; }
        }

        /// <summary>
        /// The user's system temp folder, where extension buttons write the XML and attachment
        /// files they pass to external programs.
        /// </summary>
        private string TempFilesPath
        {
            get { return Path.GetTempPath(); }
        }

        #endregion Properties

        #region Delegates and Events (1)

        #region Delegates (1)

        /// <summary>
        /// Callback run at the end of a successful background update with the server's returned
        /// dataset; it writes the initiator reminder back onto the first Docs row and then either
        /// merges and closes or merges and rebinds the form.
        /// </summary>
        internal void UpdateDocumentFinished(CDocDataSet updatedDataset, bool CloseOnSave, DateTime initiatorReminderDateTime)
        {
            // DateTime.MinValue is the marker Save uses for "no initiator reminder", so it becomes
            // a null column rather than a real date.
            if (initiatorReminderDateTime == DateTime.MinValue)
                updatedDataset.Docs[0].SetInitiatorReminderNull();
            else
                updatedDataset.Docs[0].InitiatorReminder = initiatorReminderDateTime;

            // The close path merges without binding and then closes without ending edits; the
            // other path merges and rebinds, marshalling to the UI thread through Invoke when
            // needed.
            if (CloseOnSave)
                    MergeAndClose(updatedDataset);
                else
                    this.MergeDataSource(updatedDataset);
            
        }

        #region Nested type: UpdateDocumentFinishedCallback

        /// <summary>
        /// Signature of UpdateDocumentFinished, so UpdateDocument can hand the result back to the
        /// controller instance that started the save.
        /// </summary>
        internal delegate void UpdateDocumentFinishedCallback(CDocDataSet updatedDataset, bool CloseOnSave, DateTime initiatorReminderDateTime);

        #endregion Nested type: UpdateDocumentFinishedCallback

        #endregion Delegates

        /// <summary>
        /// Carries everything the thread-pool update needs; CurrentCulture and CurrentUICulture
        /// come from the ThreadArgs base type and are copied from the UI thread in Save.
        /// </summary>
        public class UpdateDocumentArgs : ThreadArgs
        {
            private BaseDocController.UpdateDocumentFinishedCallback m_CallBack;

            private SelraNia.Common.ClientDataSets.CDocDataSet m_CDocDataSet;

            private bool m_CloseOnSave = false;

            private SelraNia.Client.UI.Documents.BaseDocForm m_docForm;
            /// <summary>
            /// MinValue means no initiator reminder was set on the document when the save started.
            /// </summary>
            private DateTime m_initiatorReminderDateTime;
            private bool m_PublishDoc;

            private long m_UserID;

            public DateTime InitiatorReminderDateTime
            {
                get { return m_initiatorReminderDateTime; }
                set { m_initiatorReminderDateTime = value; }
            }
            public SelraNia.Client.UI.Documents.BaseDocForm DocForm
            {
                get { return m_docForm; }
                set { m_docForm = value; }
            }
            public long UserID
            {
                get { return m_UserID; }
                set { m_UserID = value; }
            }

            public SelraNia.Common.ClientDataSets.CDocDataSet CDocDataSet
            {
                get { return m_CDocDataSet; }
                set { m_CDocDataSet = value; }
            }

            public bool PublishDoc
            {
                get { return m_PublishDoc; }
                set { m_PublishDoc = value; }
            }

            public BaseDocController.UpdateDocumentFinishedCallback CallBack
            {
                get { return m_CallBack; }
                set { m_CallBack = value; }
            }

            public bool CloseOnSave
            {
                get { return m_CloseOnSave; }
                set { m_CloseOnSave = value; }
            }
        }

        #endregion Delegates and Events

        #region Methods (35)

        /// <summary>
        /// Commits pending edits and rejects a dataset with no Docs rows by publishing the
        /// invalid-document error and returning false; otherwise returns true.
        /// </summary>
        protected virtual bool EndCurrentEditAndValidateDoc(CDocDataSet dsDoc)
        {
            EndCurrentEdit();

            if (dsDoc.Docs.Rows.Count == 0)
            {
                ExceptionHandler.Instance.Publish(Messages.Errors.DocInvalid);
                return false;
            }

            return true;
        }

        /// <summary>
        /// After the base commit, tells the most recently added sub-controller (the sub-documents
        /// panel when nothing is added after initiateSubControllers) to save its changes, then
        /// copies the reminder times from the form into the dataset.
        /// </summary>
        protected override void EndCurrentEdit()
        {
            base.EndCurrentEdit();
            ((BaseDocumentPanelController)this.subControllers[this.subControllers.Count - 1]).SaveChanges();

            saveRemindersInCDocDataSet();

            // A negative IntValue on a custom field is cleared to null before saving, so such a
            // value is never sent as a number.
            foreach (CDocDataSet.CustomFieldsRow row in DocDataSet.CustomFields)
            {
                if (!row.IsIntValueNull() && row.IntValue < 0)
                {
                    row.SetIntValueNull();
                }
            }
        }

        /// <summary>
        /// Closes the form only when DocDelete reports the document was moved to the recycle
        /// folder; a declined confirmation or a failure leaves it open.
        /// </summary>
        protected virtual void HandleDocDelete()
        {
            if (DocDelete(this.UserID, this.DocDataSet, this.DocForm))
                this.Close();
        }

        /// <summary>
        /// Saves without closing and without publishing; subclasses may override what the
        /// draft-save button does.
        /// </summary>
        protected virtual void HandleDocDraftSave()
        {
            Save(false, false);
        }

        /// <summary>
        /// The form is closed whether or not the restore succeeded; DocRestore itself publishes any
        /// error.
        /// </summary>
        protected virtual void HandleDocRestore()
        {
            DocRestore(this.UserID, this.DocDataSet.Docs[0].DocID);
            this.Close();
        }

        /// <summary>
        /// Empty here; Doc_Options calls it, so a subclass override provides the options dialog.
        /// </summary>
        internal virtual void OpenOptionsDialog(CDocDataSet docDS)
        {
        }

        /// <summary>
        /// Derives every command's enabled state from the first Docs row, its status, the current
        /// user's own status, the rights table, the attachments and the template;
        /// EnableDisableExtensionButtons runs last, after all flags are set.
        /// </summary>
        protected virtual void EnableDisableMenuButtons(CDocDataSet docDataSet)
        {
            CDocDataSet.DocsRow doc = docDataSet.Docs[0];
            StatusEnum status = (StatusEnum)doc.Status;
            bool isClosed = status == StatusEnum.Closed || status == StatusEnum.MeetingClosed;

            StatusEnum userStatus = 0;
            if (!doc.IsUserStatusNull())
                userStatus = (StatusEnum)doc.UserStatus;

            // Draft save is offered only for a draft the user may publish; Publish follows
            // CanSaveDoc, whose value is reused below for activities and attachments.
            DocForm.CanSave = CDocDataSetFormatter.IsDocDraft(docDataSet) && doc.CanPublish;
            bool canSaveDoc = DocForm.CanPublish = CDocDataSetFormatter.CanSaveDoc(docDataSet);
            DocForm.CanPriority = doc.CanEdit;
            DocForm.CanExportToWord = doc.CanEdit;

            // An active recipient is any user other than the creator whose own status is not
            // Rejected; a null user status counts as 0 and so is not Rejected.
            bool isActiveRecipient = doc.CreatedBy != UserID && userStatus != StatusEnum.Rejected;

            if (doc.DocType == (int)DocTypeEnum.Meeting && userStatus == StatusEnum.MeetingPublished && null != docDataSet.Rights.FindByPrincipalIDRight(UserID, 1))
                DocForm.CanCarryForward = true;

            // FolderID may be null on the row, and the typed accessor throws StrongTypingException
            // then, so the default of 100 is kept and only a debug line is logged.
            long folderID = 100;
            try
            {
                folderID = doc.FolderID;
            }
            catch (StrongTypingException)
            {
                Log.ClientLog.Debug("FolderID for doc id " + doc.DocID + " is empty.");
            }

            // A document with DocID of 0 or less has not been stored, so Delete stays off; for
            // example a new document with DocID -1 cannot be deleted whatever its rights.
            bool isStored = doc.DocID > 0;
            bool notInRecycle = folderID != FolderConstants.RECYCLE_FOLDER;
            bool canRemove = doc.CanDelete || doc.CanMoveToRecycle;
            DocForm.CanDelete = isStored & notInRecycle & canRemove;
            DocForm.CanOpenContainingFolder = folderID == FolderConstants.ROOT_FOLDER && !CDocDataSetFormatter.IsDocDraft(docDataSet);

            bool isDraftStatus = status == StatusEnum.Saved || status == StatusEnum.MeetingSaved || status == StatusEnum.DecisionSaved;
            DocForm.CanOpenQuickReport = !isDraftStatus;
            DocForm.CanSendMail = !isDraftStatus;

            // The && binds tighter than ||, so the creator always qualifies while other users need
            // an active recipient status plus the type-specific CanAddActivity flag; the whole
            // result is still gated by canSaveDoc.
            DocForm.CanAddActivity = canSaveDoc && (doc.CreatedBy == UserID || isActiveRecipient &&
                (((doc.DocType == (int)DocTypeEnum.Task || doc.DocType == (int)DocTypeEnum.Decision) && doc.CanAddActivity) ||
                 (doc.DocType == (int)DocTypeEnum.Meeting && canSaveDoc && doc.CanAddActivity)));
            DocForm.CanAddAttachments = canSaveDoc && (doc.CreatedBy == UserID || isActiveRecipient &&
                (((doc.DocType == (int)DocTypeEnum.Task || doc.DocType == (int)DocTypeEnum.Decision) && doc.CanAddAttachment) ||
                 (doc.DocType == (int)DocTypeEnum.Meeting && canSaveDoc && doc.CanAddAttachment)));

            // Edit/delete of attachments is allowed only when at least one attachment has an
            // AttachType other than -1 and the document is not closed; with 3 attachments all of
            // type -1 the count matches and the result is false, with 2 of 3 it is true.
            int attachmentsCount = docDataSet.Attachments.Count;
            DocForm.CanEditDeleteAttachments = docDataSet.Attachments.Select(docDataSet.Attachments.AttachTypeColumn.ColumnName + "=" + (-1)).Length != attachmentsCount && attachmentsCount > 0 && !isClosed;

            DocForm.CanRestore = doc.CanRestore;
            DocForm.CanAddSubDocuments = doc.CanAddSub && doc.DocType != (int)DocTypeEnum.Meeting;
            DocForm.SubDocs.CanAddNewMeeting = doc.CanAddSub && doc.DocType != (int)DocTypeEnum.Meeting && status != StatusEnum.Saved && status != StatusEnum.MeetingSaved;

            // A document without a custom template passes -1 as the template ID; the answer
            // decides whether Edit CC is offered to users who cannot edit the document.
            bool hasEditableCreatorFields = TemplateManager.Instance.HasEditableCreatorFields(UserID, doc.IsCustomTemplateIDNull() ? -1 : doc.CustomTemplateID);
            DocForm.CanEditCC = (doc.CanAddViewers || hasEditableCreatorFields) && !doc.CanEdit
                && status != StatusEnum.Saved && status != StatusEnum.Closed && status != StatusEnum.MeetingSaved && status != StatusEnum.MeetingClosed;
            DocForm.CanRefresh = doc.DocID > 0;

            // Exactly one of the two priority toggles is set for Low or High; Normal and any other
            // value clear both.
            switch (doc.Priority)
            {
                case (int)PriorityEnum.Low:
                    DocForm.HighPriority = false;
                    DocForm.LowPriority = true;
                    break;
                case (int)PriorityEnum.High:
                    DocForm.HighPriority = true;
                    DocForm.LowPriority = false;
                    break;
                default:
                    DocForm.HighPriority = false;
                    DocForm.LowPriority = false;
                    break;
            }

            DocForm.EnableDisableExtensionButtons();
        }

        /// <summary>
        /// Template synchronisation runs before the base binding so the bound controls see the
        /// synchronised dataset; button states and reminders are set after binding because they
        /// read the bound document.
        /// </summary>
        protected override void BindData()
        {
            CDocTemplateSync.Synchronize(UserID, DocDataSet);
            base.BindData();
            EnableDisableMenuButtons(DocDataSet);
            setRemindersInDocForm();
            this.Form.Refresh();
        }

        /// <summary>
        /// Any exception from the closing logic cancels the close and is shown to the user, so the
        /// form stays open rather than closing half-saved.
        /// </summary>
        protected override void Form_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // During a queued save or a CloseWithoutEditEnd call the base closing logic is
                // skipped, so closing does not run it against data the background update is
                // sending or has just merged.
                if (!m_closeWithoutEditEnd)
                {
                    base.Form_Closing(sender, e);
                }
            }
            catch (Exception exception)
            {
                e.Cancel = true;
                UIExceptionHandler.HandleException(exception);
            }
        }

        /// <summary>
        /// Adds one form button for each configured extension that has button text, only when the
        /// extensions section exists and is enabled; an extension without text is skipped.
        /// </summary>
        protected virtual void addExtensionButtons()
        {
            if (null != ClientProxy.Instance.ABSettings.Extensions
                && ClientProxy.Instance.ABSettings.Extensions.Enabled
                && null != ClientProxy.Instance.ABSettings.Extensions.MTDButtonExtensions)
            {
                foreach (MTDButtonExtension ext in ClientProxy.Instance.ABSettings.Extensions.MTDButtonExtensions)
                {
                    if (null != ext.GetButtonTextSetting())
                    {
                        DocForm.InsertMTDButtonExtension(ext);
                    }
                }
            }
        }

        /// <summary>
        /// Without host folder support nothing is opened and only an error is logged.
        /// </summary>
        private void BaseDocController_ContainingFolder(object sender, EventArgs e)
        {
            if (null != ABClient.API.HostFolders)
            {
                ABClient.API.HostFolders.OpenContainingFolder(UserID, DocDataSet.Docs[0].DocID, false);
            }
            else
            {
                Log.ClientLog.Error("Failed on OpenContainingFolder, method 'BaseDocController_ContainingFolder'");
            }
        }

        /// <summary>
        /// When the drop carries data, the host storage turns it into message files and those are
        /// attached instead of the dropped file list; when it returns null the file list is used.
        /// </summary>
        private void BaseDocController_DragAndDropFiles(object sender, FileListEventArgs e)
        {
            List<string> messages = null;

            if (!string.IsNullOrEmpty(e.Data))
            {
                messages = ABClient.API.HostStorage.GetDraggedAndDroppedMessages(e.Data);
            }

            AttachmentsPanelController.AddAttachments(this.DataSource as CDocDataSet, this.UserID, null == messages ? e.FileList : messages);
        }

        /// <summary>
        /// The connection is checked before closing, so a lost connection stops the duplicate
        /// before the form goes away.
        /// </summary>
        protected virtual void Duplicate_Handler(object sender, EventArgs e)
        {
            ConnectionHelper.EnsureClientConnected();

            Close();

            // The duplicate is created only if closing actually disposed the form; a cancelled
            // close (for example after a closing error) leaves the original open and creates
            // nothing.
            if (this.Form.Disposing || this.Form.IsDisposed)
            ABClient.Duplicate(this.UserID, DocDataSet, true);
        }

        /// <summary>
        /// Same close-then-act pattern as Duplicate_Handler: carry-forward happens only if the form
        /// really closed.
        /// </summary>
        protected virtual void CarryForward_Handler(object sender, EventArgs e)
        {
            Close();

            if (this.Form.Disposing || this.Form.IsDisposed)
            ABClient.CarryForward(this.UserID, DocDataSet, true);
        }

        /// <summary>
        /// Hands the current document to the Printer as a one-item list.
        /// </summary>
        private void Doc_DefinePrint(object sender, System.EventArgs e)
        {
            List<CDocDataSet> list = new List<CDocDataSet>();
            list.Add(DocDataSet);
            Printer printer = new Printer();
            printer.Print(list);
        }

        private void Doc_Delete(object sender, System.EventArgs e)
        {
            this.HandleDocDelete();
        }

        protected void Doc_EditCC(object sender, EventArgs e)
        {
            this.HandleEditCC();
        }

        private void Doc_ExpotToWord(object sender, System.EventArgs e)
        {
            this.ExportToWord();
        }

        private void BaseDocController_WordReport(object sender, System.EventArgs e)
        {
            this.WordReport();
        }

        private void Doc_Options(object sender, System.EventArgs e)
        {
            OpenOptionsDialog(DocDataSet);
        }

        /// <summary>
        /// Builds print HTML for the document and, when it uses a custom template, removes the
        /// fields the document rules hide for the "View" action before printing.
        /// </summary>
        private void Doc_Print(object sender, System.EventArgs e)
        {
            string html = Printer.GetPrintHtml(DocDataSet);

            // Get doc custom template.
            if (DocDataSet != null && DocDataSet.PrimaryDoc.CustomTemplateID > 0)
            {
                // The template comes from the client cache; the hidden-field list is derived from
                // it together with the document's data.
                CTemplateDataset templateDataSet = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(this.UserID, DocDataSet.PrimaryDoc.CustomTemplateID);
                List<string> hiddenCodedFields = DocumentRuleHelper.Instance.GetHiddenFields(this.UserID, "View", DocDataSet, templateDataSet);
                html = SelraNia.Common.DocPreview.PreviewRulesHelper.HideFields(html, hiddenCodedFields, false);
            }

            Printer.EndPrint(html);
        }

        private void Doc_Restore(object sender, System.EventArgs e)
        {
            this.HandleDocRestore();
        }

        private void Doc_Save(object sender, System.EventArgs e)
        {
            Save(true, true);
        }

        private void Doc_SaveDraft(object sender, System.EventArgs e)
        {
            HandleDocDraftSave();
        }

        /// <summary>
        /// Replaces an extension placeholder with the display string of the document's custom field
        /// whose FieldID matches; when no such field exists the placeholder is left in the text.
        /// </summary>
        private void HandleCustomFieldArgument(CustomFieldValueArgument customFieldValueArgument, StringBuilder command, bool wrapArgumentWithQuotes)
        {
            if (null == customFieldValueArgument)
            {
                throw new ArgumentNullException("customFieldValueArgument");
            }

            if (null == command)
            {
                throw new ArgumentNullException("target");
            }

            // Each argument handler returns early when its placeholder does not occur, so no work
            // (and for file arguments, no temp file) is done for unused arguments.
            if (!command.ToString().Contains(customFieldValueArgument.ArgumentPlaceHolder))
            {
                return;
            }

            // Only the first matching custom field row is used.
            string filter = DocDataSet.CustomFields.FieldIDColumn.ColumnName + " = " + customFieldValueArgument.FieldID.ToString();

            CDocDataSet.CustomFieldsRow[] documentCustomFields = (CDocDataSet.CustomFieldsRow[])DocDataSet.CustomFields.Select(filter);

            if (null != documentCustomFields && 0 < documentCustomFields.Length)
            {
                // Quoting is requested for the arguments string and not for the target path, so
                // values in arguments are wrapped in double quotes.
                string wrapArgument = wrapArgumentWithQuotes ? "\"" : string.Empty;
                string fieldValue = documentCustomFields[0].FieldDisplayString;
                if (wrapArgumentWithQuotes && !string.IsNullOrEmpty(fieldValue))
                {
                    // Follows the Windows command-line quoting rule: backslashes before a quote
                    // are doubled and the quote escaped, so a\"b becomes a\\\"b and still reaches
                    // the program as a\"b.
                    fieldValue = Regex.Replace(fieldValue, @"(\\*)""", @"$1$1\""");
                    // Trailing backslashes are doubled so the closing quote added below is not
                    // escaped; C:\dir\ becomes C:\dir\\ and is passed wrapped as "C:\dir\\".
                    fieldValue = Regex.Replace(fieldValue, @"(\\+)$", "$1$1");
                }
                // StringBuilder.Replace changes every occurrence of the placeholder, so a
                // placeholder used twice gets the same value twice.
                command.Replace(customFieldValueArgument.ArgumentPlaceHolder, string.Format("{1}{0}{1}", fieldValue, wrapArgument));
            }
        }

        /// <summary>
        /// Writes the whole data source to a new XML file in the temp folder and puts its path in
        /// place of the placeholder; the path is recorded in tempFileNames for cleanup.
        /// </summary>
        private void HandleDataSourceArgument(DataSourceArument dataSourceArgument, StringBuilder command, bool wrapArgumentWithQuotes, List<string> tempFileNames)
        {
            if (null == dataSourceArgument)
            {
                throw new ArgumentNullException("dataSourceArgument");
            }

            if (null == command)
            {
                throw new ArgumentNullException("target");
            }

            if (null == tempFileNames)
            {
                throw new ArgumentNullException("tempFileNames");
            }

            if (!command.ToString().Contains(dataSourceArgument.ArgumentPlaceHolder))
            {
                return;
            }

            // create the temporary file with the datasource to be used in the target
            string contextFilePath = Path.Combine(this.TempFilesPath, Guid.NewGuid().ToString("N") + ".Xml");
            // A new GUID per call means the target and arguments strings each get their own file
            // when both contain the placeholder, since this handler runs once for each.
            this.DataSource.WriteXml(contextFilePath);

            string wrapArgument = wrapArgumentWithQuotes ? "\"" : string.Empty;
            command.Replace(dataSourceArgument.ArgumentPlaceHolder, string.Format("{1}{0}{1}", contextFilePath, wrapArgument));

            // Recorded only after the replacement succeeded, so the launcher can delete it if the
            // program fails to start.
            tempFileNames.Add(contextFilePath);
        }

        private void HandleEditCC()
        {
            EditCC(this.UserID, this.DocDataSet);
        }

        /// <summary>
        /// Replaces the placeholder with the document ID or the current user ID; any other field
        /// value leaves argValue empty, so with quoting it becomes "" in the command line.
        /// </summary>
        private void HandleFieldValueArgument(FieldValueArgument fieldValueArgument, StringBuilder command, bool wrapArgumentWithQuotes)
        {
            if (null == fieldValueArgument)
            {
                throw new ArgumentNullException("fieldValueArgument");
            }

            if (null == command)
            {
                throw new ArgumentNullException("target");
            }

            if (!command.ToString().Contains(fieldValueArgument.ArgumentPlaceHolder))
            {
                return;
            }

            string argValue = string.Empty;
            // For example, with DocID 42 and quoting on, the placeholder becomes "42"; without
            // quoting it becomes 42.
            switch (fieldValueArgument.Field)
            {
                case FieldValueArgument.Fields.DocID:                    
                    argValue = this.DocDataSet.Docs[0].DocID.ToString();                    
                    break;
                case FieldValueArgument.Fields.UserID:
                    argValue = this.UserID.ToString();                    
                    break;
            }

            string wrapArgument = wrapArgumentWithQuotes ? "\"" : string.Empty;
            command.Replace(fieldValueArgument.ArgumentPlaceHolder, string.Format("{1}{0}{1}", argValue, wrapArgument));
        }

        /// <summary>
        /// Replaces the placeholder with a value read from the Windows registry; Registry.GetValue
        /// returns the given default null when the value is missing and also null when the key does
        /// not exist, and then the placeholder is left unchanged.
        /// </summary>
        private void HandleRegistryValueArgument(RegistryValueArgument registryValueArgument, StringBuilder command, bool wrapArgumentWithQuotes)
        {
            if (null == registryValueArgument)
            {
                throw new ArgumentNullException("registryValueArgument");
            }

            if (null == command)
            {
                throw new ArgumentNullException("target");
            }

            if (!command.ToString().Contains(registryValueArgument.ArgumentPlaceHolder))
            {
                return;
            }

            // The registry value is turned into text with ToString; no quote escaping is applied
            // here, unlike custom field values.
            object registryValue = Microsoft.Win32.Registry.GetValue(registryValueArgument.RegistryKey, registryValueArgument.RegistryValue, null);

            if (null != registryValue)
            {
                string wrapArgument = wrapArgumentWithQuotes ? "\"" : string.Empty;
                command.Replace(registryValueArgument.ArgumentPlaceHolder, string.Format("{1}{0}{1}", registryValue.ToString(), wrapArgument));
            }
        }

        /// <summary>
        /// Writes the binary data of the first attachment with the given name to a temp .tmp file
        /// and substitutes its path; an attachment without binary data, or no matching name, leaves
        /// the placeholder.
        /// </summary>
        private void HandleAttachmentArgument(AttachmentArgument attachmentArgument, StringBuilder command, bool wrapArgumentWithQuotes, List<string> tempFileNames)
        {
            if (null == attachmentArgument)
            {
                throw new ArgumentNullException("attachmentArgument");
            }

            if (null == command)
            {
                throw new ArgumentNullException("target");
            }

            if (null == tempFileNames)
            {
                throw new ArgumentNullException("tempFileNames");
            }

            if (!command.ToString().Contains(attachmentArgument.ArgumentPlaceHolder))
            {
                return;
            }

            // Single quotes in the name are doubled so the DataTable filter expression stays
            // valid; a name like O'Neil becomes the literal 'O''Neil'.
            string filter = this.DocDataSet.Attachments.NameColumn.ColumnName + " = '" + attachmentArgument.AttachmentName.Replace("'", "''") + "'";

            CDocDataSet.AttachmentsRow[] documentAttachments = (CDocDataSet.AttachmentsRow[])this.DocDataSet.Attachments.Select(filter);

            if (null != documentAttachments && 0 < documentAttachments.Length)
            {
                CDocDataSet.AttachmentsRow documentExternalAttachment = documentAttachments[0];

                // Only attachments that carry their content in the dataset can be written out; a
                // row with null BinaryData produces no file.
                if (!documentExternalAttachment.IsBinaryDataNull())
                {
                    string externalAttachmentFilePath = Path.Combine(this.TempFilesPath, Guid.NewGuid().ToString("N") + ".tmp");

                    using (FileStream fileStream = new FileStream(externalAttachmentFilePath, FileMode.Create))
                    {
                        byte[] attachmentBinaryData = documentExternalAttachment.BinaryData;
                        fileStream.Write(attachmentBinaryData, 0, attachmentBinaryData.Length);
                        fileStream.Close();
                    }

                    string wrapArgument = wrapArgumentWithQuotes ? "\"" : string.Empty;
                    command.Replace(attachmentArgument.ArgumentPlaceHolder, string.Format("{1}{0}{1}", externalAttachmentFilePath, wrapArgument));

                    tempFileNames.Add(externalAttachmentFilePath);
                }
            }
        }

        /// <summary>
        /// Reloads the stored document from the server, bypassing the cache, and rebinds the form;
        /// unsaved edits are first committed so the change check sees them.
        /// </summary>
        protected void HandleRefresh()
        {
            ConnectionHelper.EnsureClientConnected();

            this.EndCurrentEdit();

            // Only when there are changes does the user get asked, with No as the default button;
            // any answer other than Yes keeps the form as it is.
            if (this.DataSource.GetChangesVerbose() && LocalizedMessageBox.Show(Captions.AskBeforeDocFormRefresh, Captions.AskBeforeDocFormRefreshTitle, MessageBoxExButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResultEx.Yes)
                return;

            long docID = this.DocDataSet.Docs[0].DocID;

            if (docID > 0)
            {
                // Assigning through the DocDataSet setter accepts changes, so the reloaded data is
                // the new unchanged baseline. A document with DocID of 0 or less is not reloaded.
                this.DocDataSet = ClientProxy.Instance.CacheAPI.GetObjectForcefully<CDocDataSet>(this.UserID, docID);

                this.BindData();
            }
        }

        /// <summary>
        /// Turns off Duplicate as soon as one parent of the document is a meeting; otherwise the
        /// flag is left as it was.
        /// </summary>
        private void DisableDuplicateIfNeeded()
        {
            foreach (CDocDataSet.DocParentsRow row in DocDataSet.DocParents)
            {
                if (row.DocType == (int)DocTypeEnum.Meeting)
                {
                    this.DocForm.CanDuplicate = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Both the priority-up and priority-down buttons use this handler; it reads the toggles
        /// the form has already set, and High wins when both are on.
        /// </summary>
        private void PriorityChange_Handler(object sender, System.EventArgs e)
        {
            if (DocForm.HighPriority)
                DocDataSet.Docs[0].Priority = (int)PriorityEnum.High;
            else if (DocForm.LowPriority)
                DocDataSet.Docs[0].Priority = (int)PriorityEnum.Low;
            else
                DocDataSet.Docs[0].Priority = (int)PriorityEnum.Normal;
        }

        /// <summary>
        /// Records that a recipient reminder changed so Save queues an update even when the dataset
        /// reports no changes.
        /// </summary>
        private void reminderControler_ReminderRecipientChanged(object sender, ReminderChangedEventArgs e)
        {
            RecipientReminderChanged = true;
            // Unsubscribing after the first change means the flag is set once; Save clears it
            // again when it queues the update.
            reminderControler.ReminderRecipientChanged -= new ReminderChangedEventArgsHandler(reminderControler_ReminderRecipientChanged);
        }

        private void Refresh_Handler(object sender, System.EventArgs e)
        {
            this.HandleRefresh();
        }

        /// <summary>
        /// Copies the reminder times from the form into the first Docs row; an empty form value
        /// becomes a null column.
        /// </summary>
        private void saveRemindersInCDocDataSet()
        {
            CDocDataSet.DocsRow docsRow = DocDataSet.Docs[0];
            if (DocForm.CreatorReminderTime.HasValue)
                docsRow.InitiatorReminder = DocForm.CreatorReminderTime.Value;
            else
                docsRow.SetInitiatorReminderNull();

            // The else belongs to the inner if, so the user reminder is written or cleared only
            // when the current user is the row's FromUser; for anyone else it is left untouched.
            if (UserID == docsRow.FromUser)
                if (DocForm.RecipientsReminderTime.HasValue)
                    docsRow.UserReminder = DocForm.RecipientsReminderTime.Value;
                else
                    docsRow.SetUserReminderNull();
        }

        /// <summary>
        /// Saving without closing or publishing; the sub-document is created only if Save returns
        /// true, which means its checks passed and the update was queued or nothing needed saving.
        /// </summary>
        private void SaveDocumentBeforeSubDocCreate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool saved = Save(false, false);
            e.Cancel = !saved;
        }

        /// <summary>
        /// Sets the reminder controls from the host storage and the dataset; with no host storage
        /// reminders are marked unavailable, and meetings get no reminder setup here.
        /// </summary>
        private void setRemindersInDocForm()
        {
            if (null != ABClient.API.HostStorage)
            {
                CDocDataSet dsDoc = this.DataSource as CDocDataSet;
                CDocDataSet.DocsRow docsRow = dsDoc.Docs[0];
                if (docsRow.DocType != (int)DocTypeEnum.Meeting)
                {
                    // True only for a task whose FromUser is the current user; only then is the
                    // recipients' reminder shown and filled.
                    bool initedByRecipient = (UserID == docsRow.FromUser) && docsRow.DocType == (int)DocTypeEnum.Task;

                    // Users without any row in the Rights table get both reminder controls
                    // disabled instead.
                    if (dsDoc.Rights.Select(string.Format("PrincipalID = {0}", this.UserID)).Length > 0)
                    {
                        DocForm.CreatorReminderVisible = true;
                        // For a stored, non-draft document the creator reminder comes from the
                        // host storage; for new or draft documents it comes from the
                        // InitiatorReminder column.
                        if (docsRow.DocID > 0 && docsRow.Status != (int)StatusEnum.Saved && docsRow.Status != (int)StatusEnum.MeetingSaved)
                        {
                            DocForm.CreatorReminderTime = ABClient.API.HostStorage.GetReminder(UserID, docsRow.DocID, null);
                            DocForm.RecipientsReminderVisible = initedByRecipient;
                        }
                        else
                        {
                            DocForm.CreatorReminderTime = docsRow.IsInitiatorReminderNull() ? null : (DateTime?)docsRow.InitiatorReminder;
                        }

                        if (initedByRecipient)
                        {
                            DocForm.RecipientsReminderTime = docsRow.IsUserReminderNull() ? null : (DateTime?)docsRow.UserReminder;
                        }
                    }
                    else
                    {
                        DocForm.CreatorReminderEnable = DocForm.RecipientsReminderEnable = false;
                    }
                }
            }
            else
            {
                DocForm.SetRemindersAvailable = false;
            }
        }

        /// <summary>
        /// Removes every Users row whose principal is not referenced by rights, by any document
        /// creator, delegate, sender, modifier or minute-taker column, or by activity or attachment
        /// authors or their delegates.
        /// </summary>
        internal static void RemoveUnwantedRowsFromPrincipalsTable(CDocDataSet docDS)
        {
            List<long> principalsToRemove = new List<long>();
            foreach (CDocDataSet.UsersRow principalRow in docDS.Users)
            {
                // Each principal must be absent from all ten lookups to be removed; a single
                // reference in any table keeps the row.
                if ((0 == docDS.Rights.Select(docDS.Rights.PrincipalIDColumn.ColumnName + " = " + principalRow.PrincipalID).Length) &&
                    (0 == docDS.Docs.Select(docDS.Docs.CreatedByColumn.ColumnName + " = " + principalRow.PrincipalID).Length) &&
                    (0 == docDS.Docs.Select(docDS.Docs.CreateByDelegateColumn.ColumnName + " = " + principalRow.PrincipalID).Length) &&
                    (0 == docDS.Docs.Select(docDS.Docs.FromUserColumn.ColumnName + " = " + principalRow.PrincipalID).Length) &&
                    (0 == docDS.Docs.Select(docDS.Docs.ModifiedByColumn.ColumnName + " = " + principalRow.PrincipalID).Length) &&
                    (0 == docDS.Docs.Select(docDS.Docs.MinutedByColumn.ColumnName + " = " + principalRow.PrincipalID).Length) &&
                    (0 == docDS.Activities.Select(docDS.Activities.CreatedByColumn.ColumnName + " = " + principalRow.PrincipalID).Length) &&
                    (0 == docDS.Activities.Select(docDS.Activities.CreatedByDelegateColumn.ColumnName + " = " + principalRow.PrincipalID).Length) &&
                    (0 == docDS.Attachments.Select(docDS.Attachments.AttachedByColumn.ColumnName + " = " + principalRow.PrincipalID).Length) &&
                    (0 == docDS.Attachments.Select(docDS.Attachments.AttachedByDelegateColumn.ColumnName + " = " + principalRow.PrincipalID).Length))
                {
                    principalsToRemove.Add(principalRow.PrincipalID);
                }
            }

            // Rows are collected first and removed afterwards because removing rows from the table
            // while enumerating it would break the foreach.
            foreach (long userID in principalsToRemove)
            {
                docDS.Users.RemoveUsersRow(docDS.Users.FindByPrincipalID(userID));
            }
        }

        /// <summary>
        /// Public entry point for closing the form without running the base closing logic.
        /// </summary>
        public void CloseWithoutEndEdit()
        {
            CloseWithoutEditEnd();
        }

        /// <summary>
        /// Merges the saved dataset without binding, since the form is about to close, and then
        /// closes it.
        /// </summary>
        public void MergeAndClose(CDocDataSet updatedDoc)
        {
            this.MergeDataSource(updatedDoc, false);
            CloseWithoutEditEnd();
        }

        internal void MergeDataSource(CDocDataSet updatedDataSource)
        {
            this.MergeDataSource(updatedDataSource, true);
        }

        /// <summary>
        /// Bindings are cleared before the merge so bound controls do not react while the tables
        /// are emptied and refilled.
        /// </summary>
        internal void MergeDataSource(CDocDataSet updatedDataSource, bool bind)
        {
            ClearBinding();
            MergeDataSource(DocDataSet, updatedDataSource);

            if (bind)
            {
                // The merge may be reached from the thread-pool save, so binding is marshalled to
                // the form's thread with Invoke when needed.
                if (DocForm.InvokeRequired)
                {
                    DocForm.Invoke(new MethodInvoker(BindData));
                    return;
                }

                BindData();
            }
        }

        /// <summary>
        /// Replaces the contents of the existing dataset in place, so references to that dataset
        /// object stay valid.
        /// </summary>
        private static void MergeDataSource(CDocDataSet cDocDataSet, CDocDataSet updatedDataSource)
        {
            // When Equals reports the two as equal (for instance the same instance), nothing is
            // done, which avoids clearing the very data the merge would copy from.
            if (cDocDataSet.Equals(updatedDataSource))
            {
                return;
            }

            // Clear, then Merge, then AcceptChanges: the merged rows become the new unchanged
            // baseline, with no leftover rows from before.
            cDocDataSet.Clear();
            cDocDataSet.Merge(updatedDataSource);
            cDocDataSet.AcceptChanges();
        }

        /// <summary>
        /// The flag is reset in finally, so an exception from Close cannot leave later closes
        /// skipping the base logic.
        /// </summary>
        private void CloseWithoutEditEnd()
        {
            try
            {
                m_closeWithoutEditEnd = true;
                Close();
            }
            finally
            {
                m_closeWithoutEditEnd = false;
            }
        }

        /// <summary>
        /// Forces a server reload of each parent the user can view, so the cache holds current
        /// parent data; a null table does nothing and non-viewable parents are skipped.
        /// </summary>
        public static void RefreshParent(CDocDataSet.DocParentsDataTable parentsTable, long userID)
        {
            if (null == parentsTable)
            {
                return;
            }
            for (int i = 0; i < parentsTable.Rows.Count; i++)
            {
                CDocDataSet.DocParentsRow parentRow = parentsTable.Rows[i] as CDocDataSet.DocParentsRow;
                if (parentRow.CanView)
                {
                    //Refreshing parent to make sure that we have right parent dataset to calculate checksum
                    ClientProxy.Instance.CacheAPI.GetObjectForcefully<CDocDataSet>(userID, parentRow.ParentID);
                }
            }
        }

        /// <summary>
        /// Convenience overload with no callback and no form: the update runs synchronously on the
        /// caller's thread, UI locking calls receive a null form, and CloseOnSave is true.
        /// </summary>
        public static void UpdateDocument(long userID, CDocDataSet dsDoc, bool publishDoc)
        {
            UpdateDocument(new UpdateDocumentArgs()
            {
                UserID = userID,
                CDocDataSet = dsDoc,
                PublishDoc = publishDoc,
                CallBack = null,
                CloseOnSave = true,
                DocForm = null
            });
        }

        #region Event invocators (1)

        /// <summary>
        /// Raises the ID change only when the ID actually changed, for example from a negative
        /// temporary ID to the one assigned by the server.
        /// </summary>
        protected static void OnIDChange(long userID, long oldId, long newId)
        {
            if (oldId != newId)
            {
                OnIDChange(new SelraNia.Client.Logic.Controllers.ConrollerIdChangeEventArgs(userID, oldId, newId));
            }
        }

        #endregion Event invocators

        /// <summary>
        /// The event is static, so it is raised with a null sender; subscribers identify the
        /// controller through the IDs in the arguments.
        /// </summary>
        protected static void OnIDChange(ConrollerIdChangeEventArgs args)
        {
            if (IDChange != null)
                IDChange(null, args);
        }

        /// <summary>
        /// Thread-pool entry point queued by Save; it runs the static UpdateDocument with the
        /// arguments prepared on the UI thread.
        /// </summary>
        private void UpdateDocumentAsync(object args)
        {
            // Pool threads are reused and a thread's name can be set only once, so it is set only
            // when still unnamed.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "UpdateDocumentAsync";
            UpdateDocumentArgs updateDocumentArgs = args as UpdateDocumentArgs;
            try
            {
                if (null != updateDocumentArgs)
                {
                    // The UI thread's cultures are applied so messages and formatting on this
                    // thread match the user's language.
                    Thread.CurrentThread.CurrentCulture = updateDocumentArgs.CurrentCulture;
                    Thread.CurrentThread.CurrentUICulture = updateDocumentArgs.CurrentUICulture;

                    UpdateDocument(updateDocumentArgs);
                }
            }
            catch (Exception exception)
            {
                // All exceptions are caught, logged and published because an unhandled exception
                // on a thread-pool thread would end the process.
                Log.ClientLog.Error(exception.Message, exception);
                ExceptionHandler.Instance.Publish(exception);
            }

            // Cleared after the update ends, successful or not, so later closes of the form run
            // the base closing logic again.
            m_closeWithoutEditEnd = false;
        }

        /// <summary>
        /// Checks the document again, sends it to the server as create, publish or update, removes
        /// deleted draft sub-documents, refreshes parents, raises the type's closed event, releases
        /// the UI and finally calls the callback. Every early exit releases the form with Show so
        /// the user can keep editing.
        /// </summary>
        public static void UpdateDocument(UpdateDocumentArgs args)
        {
            CDocDataSet dsDoc = args.CDocDataSet;
            long userID = args.UserID;
            bool publishDoc = args.PublishDoc;

            UpdateDocumentFinishedCallback updateDocumentFinished = args.CallBack;
            bool closeOnSave = args.CloseOnSave;

            long docID = dsDoc.Docs[0].DocID;
            // Only new documents (negative ID) are checked for a start date before today.
            if (docID < 0 && !dsDoc.Docs[0].IsStartDateNull() && dsDoc.Docs[0].StartDate < DateTime.Today)
            {
                // The user is asked again unless Save already stored this exact StartDate for the
                // same temporary ID; the UI is released for the question and locked again only if
                // the user agrees.
                if (!m_preValidatedData.ContainsKey(docID) || !dsDoc.Docs[0].StartDate.Equals(m_preValidatedData[docID]["StartDate"]))
                {
                    BaseController.ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);
                    if (MessagesHandler.Instance.AskYesNo(SelraNia.Shared.Resources.Messages.Confirmations.StartDateBeforeToday) == DialogResultEx.No)
                        return;
                    BaseController.LockUI(args.DocForm);
                }
            }

            if (docID < 0 && !dsDoc.Docs[0].IsDueDateNull() && dsDoc.Docs[0].DueDate < DateTime.Today)
            {
                if (!m_preValidatedData.ContainsKey(docID) || !dsDoc.Docs[0].DueDate.Equals(m_preValidatedData[docID]["DueDate"]))
                {
                    BaseController.ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);
                    if (MessagesHandler.Instance.AskYesNo(SelraNia.Shared.Resources.Messages.Confirmations.DueDateBeforeToday) == DialogResultEx.No)
                        return;
                    BaseController.LockUI(args.DocForm);
                }
            }

            // Reminder checks apply to new or draft documents; a reminder more than 15 minutes in
            // the past is rejected, so at 10:00 a reminder at 09:50 passes and one at 09:40 stops
            // the save.
            if (docID < 0 || CDocDataSetFormatter.IsDocDraft(dsDoc))
            {
                // The tolerance is in minutes, as used with AddMinutes below.
                int reminderTolerance = 15;
                if (!dsDoc.Docs[0].IsInitiatorReminderNull())
                    if (dsDoc.Docs[0].InitiatorReminder < DateTime.Now.AddMinutes(-reminderTolerance))
                    {
                        if (!m_preValidatedData.ContainsKey(docID) || !dsDoc.Docs[0].InitiatorReminder.Equals(m_preValidatedData[docID]["InitiatorReminder"]))
                        {
                            BaseController.ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);
                            MessagesHandler.Instance.ShowMessage(Messages.Validations.ReminderDateEarlierThanToday);
                            return;
                        }
                    }
                if (!dsDoc.Docs[0].IsUserReminderNull())
                    if (dsDoc.Docs[0].UserReminder < DateTime.Now.AddMinutes(-reminderTolerance))
                    {
                        if (!m_preValidatedData.ContainsKey(docID) || !dsDoc.Docs[0].UserReminder.Equals(m_preValidatedData[docID]["UserReminder"]))
                        {
                            BaseController.ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);
                            MessagesHandler.Instance.ShowMessage(Messages.Validations.ReminderDateEarlierThanToday);
                            return;
                        }
                    }
            }


            // Drafts are validated for publishing and stored documents for updating, against the
            // cached template of the document.
            List<string> list = CDocDataSetFormatter.IsDocDraft(dsDoc) ?
                        ABDocumentValidator.IsValidForPublish(userID, args.CDocDataSet, ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, dsDoc.Docs[0].CustomTemplateID)) :
                        ABDocumentValidator.IsValidForUpdate(userID, args.CDocDataSet, ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, dsDoc.Docs[0].CustomTemplateID));

            if (list.Count != 0)
            {
                BaseController.ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);

                // if there are diffrent errors its impossible to pass the only action(publish or update) to the format message collectiors, so we make sure its not possible 'action param' is not bein used by making it equal to Publish always,
                DocActionsEnum action = DocActionsEnum.PUBLISH;
                // The error text is built with PUBLISH as the action whatever path failed, as the
                // comment above explains.
                ExceptionHandler.Instance.Publish(ErrorMessagesFormatter.GetErrorMessage(list, action, (DocTypeEnum)dsDoc.Docs[0].DocType));
                return;
            }

            // When publishing, every parent found in the cache must itself be published; a draft
            // parent stops the save with an error message.
            foreach (DataRow row in dsDoc.DocParents.Rows)
            {
                CDocDataSet.DocParentsRow parentRow = row as CDocDataSet.DocParentsRow;

                CDocDataSet parentDoc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, parentRow.ParentID);

                if (publishDoc && parentDoc != null && CDocDataSetFormatter.IsDocDraft(parentDoc))
                {
                    BaseController.ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);
                    LocalizedMessageBox.Show(Messages.Errors.ErrorParentDocMustBePublished, "Error", MessageBoxExButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            // The form is locked for the duration of the server call; every path after this point
            // releases it.
            BaseController.LockUI(args.DocForm);

            CDocDataSet[] result = null;

            try
            {
                // A negative ID means the document does not exist on the server yet, so it is
                // created; publishing sets the published status that matches its type first.
                if (CDocDataSetFormatter.GetID(dsDoc) < 0)
                {
                    string folderName = string.Empty;

                    if (!dsDoc.Docs[0].IsFolderNameNull())
                        folderName = dsDoc.Docs[0].FolderName;

                    if (publishDoc)
                    {
                        if (dsDoc.Docs[0].DocType == (int)DocTypeEnum.Meeting)
                            dsDoc.Docs[0].Status = (int)StatusEnum.MeetingPublished;
                        else if (dsDoc.Docs[0].DocType == (int)DocTypeEnum.Task)
                            dsDoc.Docs[0].Status = (int)StatusEnum.Published;
                        else if (dsDoc.Docs[0].DocType == (int)DocTypeEnum.Decision)
                            dsDoc.Docs[0].Status = (int)StatusEnum.DecisionPublished;
                        else
                        {
                            BaseController.ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);
                            ExceptionHandler.Instance.Publish(Messages.Errors.UnexpectedError);
                        }
                    }
                    TraceHelper.SaveDataSetToXML(dsDoc, TracingDirection.BeforeSave);
                    // The server returns the saved datasets; the first one is the saved document
                    // and is what the callback receives.
                    result = ClientProxy.Instance.EntityAPI.ActionItem.CreateDoc(userID, dsDoc);
                    TraceHelper.SaveDataSetToXML(result[0], TracingDirection.AfterSave);
                    // The folder name is read before the create call and passed with the created
                    // event.
                    TaskManager.Instance.RaiseCreated(userID, result[0], folderName);
                }
                else
                    if (CDocDataSetFormatter.IsDocDraft(dsDoc) && publishDoc)
                    {
                        // An existing draft being published goes through PublishDocs; every other
                        // stored document goes through UpdateDocs.
                        TraceHelper.SaveDataSetToXML(dsDoc, TracingDirection.BeforeSave);
                        result = ClientProxy.Instance.EntityAPI.PublishDocs(userID, new CDocDataSet[] { dsDoc });
                        TraceHelper.SaveDataSetToXML(result[0], TracingDirection.AfterSave);
                    }
                    else
                    {
                        TraceHelper.SaveDataSetToXML(dsDoc, TracingDirection.BeforeSave);
                        result = ClientProxy.Instance.EntityAPI.UpdateDocs(userID, new CDocDataSet[] { dsDoc });
                        TraceHelper.SaveDataSetToXML(result[0], TracingDirection.AfterSave);
                    }

                // An empty result counts as a failure: the error is published and the callback
                // gets null.
                if (result == null || result.Length == 0)
                {
                    BaseController.ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);

                    ExceptionHandler.Instance.Publish(Messages.Errors.DocUpdateFailed);

                    if (updateDocumentFinished != null)
                        updateDocumentFinished(null, closeOnSave, args.InitiatorReminderDateTime);
                    return;
                }

                // Selects deleted rows of non-primary documents that were still in a saved (draft)
                // status; the filter is evaluated on their original values because they are
                // deleted.
                DataView docsView = new DataView(dsDoc.Docs);
                docsView.RowStateFilter = DataViewRowState.Deleted;
                docsView.RowFilter = "IsPrimary = false AND (Status = " + (int)StatusEnum.MeetingSaved + " or Status = " + (int)StatusEnum.DecisionSaved + " or Status = " + (int)StatusEnum.Saved + ")";
                // Constraint checking is switched off while rows are briefly restored and deleted
                // again, and put back to its earlier value afterwards.
                bool enforceConstraints = dsDoc.EnforceConstraints;
                dsDoc.EnforceConstraints = false;
                foreach (DataRowView rowView in docsView)
                {
                    // A deleted row's current values cannot be read, so the change is rejected to
                    // read DocID, the item-deleted notification is raised, and the row is deleted
                    // again.
                    rowView.Row.RejectChanges();
                    ABClient.OnItemChanged(new DataSetEventArgs(userID, null, ((CDocDataSet.DocsRow)rowView.Row).DocID, -1, DataSetEventArgs.DataSetOperation.Deleted, string.Empty, Thread.CurrentThread.CurrentUICulture));
                    rowView.Row.Delete();
                }
                dsDoc.EnforceConstraints = enforceConstraints;

                // Parents are reloaded so their cached data matches the document that was just
                // saved.
                if (result != null)
                {
                    CDocDataSet.DocParentsDataTable parentsTable = dsDoc.DocParents;
                    RefreshParent(parentsTable, userID);
                }

                // Raises the closed event of the manager that matches the document type; an
                // unknown type releases the UI and throws, which the general catch below turns
                // into an update-failed error.
                switch (dsDoc.Docs[0].DocType)
                {
                    case (int)DocTypeEnum.Task:
                        TaskManager.Instance.RaiseClosed(userID, dsDoc);
                        break;
                    case (int)DocTypeEnum.Decision:
                        DecisionManager.Instance.RaiseClosed(userID, dsDoc);
                        break;
                    case (int)DocTypeEnum.Meeting:
                        MeetingManager.Instance.RaiseClosed(userID, dsDoc);
                        break;
                    default:
                        BaseController.ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);
                        throw new InvalidEnumArgumentException();
                }
            }
            catch (ServerAvailabilityException sae)
            {
                // Server availability problems are published as they are, without the generic
                // update-failed message.
                ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);
                ExceptionHandler.Instance.Publish(sae);
                return;
            }
            catch (Exception e)
            {
                BaseController.ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);
                ExceptionHandler.Instance.Publish(e, Messages.Errors.DocUpdateFailed);
                return;
            }

            // On success the form is released either for closing or for further editing, depending
            // on CloseOnSave.
            if (args.CloseOnSave)
                ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Close);
            else
                ReleaseUI(args.DocForm, BaseForm.ReleaseOption.Show);

            // The callback runs on the same thread as this method, which is the thread-pool thread
            // when started from Save.
            if (updateDocumentFinished != null)
                updateDocumentFinished(result[0], closeOnSave, args.InitiatorReminderDateTime);
        }

        #endregion Methods

        #region Button handlers (13)

        /// <summary>
        /// Builds the command line of an extension button by substituting document values into its
        /// target and arguments, then starts it; a missing extension or empty target only logs an
        /// error.
        /// </summary>
        private void BaseDocController_MTDButtonExtension(object sender, BaseDocForm.MTDButtonExtensionEventArgs e)
        {
            
            if (null == e || null == e.ButtonExtension || string.IsNullOrEmpty(e.ButtonExtension.Target))
            {
                Log.ClientLog.ErrorFormat("Could not run target, argument missing.");
                return;
            }
            
            // Each argument is applied to both strings: the target gets the value unquoted, the
            // arguments string gets it wrapped in quotes.
            StringBuilder target = new StringBuilder(e.ButtonExtension.Target);
            StringBuilder arguments = new StringBuilder(e.ButtonExtension.Arguments);
            List<string> tempFileNames = new List<string>();

            // With no argument list the target and arguments are started as configured.
            if (null != e.ButtonExtension.ArgumentsList)
            {
                foreach (SelraNia.Client.Common.ABSettings.ABSections.MTDButtonExtension.BaseArgument argument in e.ButtonExtension.ArgumentsList)
                {
                    // A failing argument is logged and skipped, so the remaining arguments are
                    // still substituted and the program is still started.
                    try
                    {
                        // A FileLocation argument is handled only when it is really a
                        // FileLocationArgument, then by its subtype; an argument type not listed
                        // here is ignored.
                        switch (argument.ArgumentType)
                        {
                            case MTDButtonExtension.BaseArgument.ArgumentTypes.FileLocation:
                                if (argument is FileLocationArgument)
                                {
                                    switch ((argument as FileLocationArgument).FileLocationArgumentType)
                                    {
                                        case FileLocationArgument.FileLocationArgumentTypes.DataSource:
                                            Log.ClientLog.DebugFormat("Before replacing {0} in {1}.", argument.ArgumentPlaceHolder, target);
                                            HandleDataSourceArgument(argument as DataSourceArument, target, false, tempFileNames);
                                            Log.ClientLog.DebugFormat("After. Result: {0}.", target);

                                            Log.ClientLog.DebugFormat("Before replacing {0} in {1}.", argument.ArgumentPlaceHolder, arguments);
                                            HandleDataSourceArgument(argument as DataSourceArument, arguments, true, tempFileNames);
                                            Log.ClientLog.DebugFormat("After. Result: {0}.", arguments);
                                            break;
                                        case FileLocationArgument.FileLocationArgumentTypes.Attachment:
                                            Log.ClientLog.DebugFormat("Before replacing {0} in {1}.", argument.ArgumentPlaceHolder, target);
                                            HandleAttachmentArgument(argument as AttachmentArgument, target, false, tempFileNames);
                                            Log.ClientLog.DebugFormat("After. Result: {0}.", target);

                                            Log.ClientLog.DebugFormat("Before replacing {0} in {1}.", argument.ArgumentPlaceHolder, arguments);
                                            HandleAttachmentArgument(argument as AttachmentArgument, arguments, true, tempFileNames);
                                            Log.ClientLog.DebugFormat("After. Result: {0}.", arguments);
                                            break;
                                    }
                                }
                                break;
                            case MTDButtonExtension.BaseArgument.ArgumentTypes.FieldValue:
                                Log.ClientLog.DebugFormat("Before replacing {0} in {1}.", argument.ArgumentPlaceHolder, target);
                                HandleFieldValueArgument(argument as FieldValueArgument, target, false);
                                Log.ClientLog.DebugFormat("After. Result: {0}.", target);

                                Log.ClientLog.DebugFormat("Before replacing {0} in {1}.", argument.ArgumentPlaceHolder, arguments);
                                HandleFieldValueArgument(argument as FieldValueArgument, arguments, true);
                                Log.ClientLog.DebugFormat("After. Result: {0}.", arguments);
                                break;
                            case MTDButtonExtension.BaseArgument.ArgumentTypes.CustomFieldValue:
                                Log.ClientLog.DebugFormat("Before replacing {0} in {1}.", argument.ArgumentPlaceHolder, target);
                                HandleCustomFieldArgument(argument as CustomFieldValueArgument, target, false);
                                Log.ClientLog.DebugFormat("After. Result: {0}.", target);

                                Log.ClientLog.DebugFormat("Before replacing {0} in {1}.", argument.ArgumentPlaceHolder, arguments);
                                HandleCustomFieldArgument(argument as CustomFieldValueArgument, arguments, true);
                                Log.ClientLog.DebugFormat("After. Result: {0}.", arguments);
                                break;
                            case MTDButtonExtension.BaseArgument.ArgumentTypes.RegistryValue:
                                Log.ClientLog.DebugFormat("Before replacing {0} in {1}.", argument.ArgumentPlaceHolder, target);
                                HandleRegistryValueArgument(argument as RegistryValueArgument, target, false);
                                Log.ClientLog.DebugFormat("After. Result: {0}.", target);

                                Log.ClientLog.DebugFormat("Before replacing {0} in {1}.", argument.ArgumentPlaceHolder, arguments);
                                HandleRegistryValueArgument(argument as RegistryValueArgument, arguments, true);
                                Log.ClientLog.DebugFormat("After. Result: {0}.", arguments);
                                break;
                        }
                    }
                    catch (Exception exc)
                    {
                        // The placeholder of a failed argument stays in the command line as it
                        // was.
                        Log.ClientLog.ErrorFormat("Could not parse argument {0}.\nException:\n{1}\n\n{2}", argument.ArgumentPlaceHolder, exc.Message, exc.StackTrace);
                    }
                }
            }

            try
            {
                // Temp files are deleted only in the failure branch below; after a successful
                // start they remain on disk for the started program.
                System.Diagnostics.Process.Start(target.ToString(), arguments.ToString());
            }
            catch (Exception exc)
            {
                Log.ClientLog.ErrorFormat("Error running {0}.\nException:\n{1}\n\n{2}", target.ToString(), exc.Message, exc.StackTrace);

                // Each file is deleted on its own, so one failed delete is logged and does not
                // stop the others.
                foreach (string filePath in tempFileNames)
                {
                    if (File.Exists(filePath))
                    {
                        try
                        {
                            File.Delete(filePath);
                        }
                        catch (Exception e2)
                        {
                            Log.ClientLog.ErrorFormat("Error deleting {0}.\nException:\n{1}\n\n{2}", filePath, e2.Message, e2.StackTrace);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the Edit CC dialog with the document's viewers and the template's creator-only
        /// fields; OK writes the resolved names to Viewers and enables Save, Cancel rejects edits
        /// to those template field rows.
        /// </summary>
        public virtual void EditCC(long userID, CDocDataSet docDs)
        {
            DataRow[] fieldRows = null;
            EditCCDialog editCC = new EditCCDialog();
            BaseController.SetDelegateBar(editCC, userID);
            // The viewer list is editable only with the add-viewers right; the creator-only fields
            // are added whenever the template is in the cache.
            editCC.CanEditCC = docDs.Docs[0].CanAddViewers;
            CTemplateDataset templateDs = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, docDs.Docs[0].CustomTemplateID);
            if (null != templateDs)
            {
                // Only fields whose Usage is CREATOR_ONLY are placed in the dialog.
                fieldRows = templateDs.Fields.Select("Usage = " + (int)FieldUsageEnum.CREATOR_ONLY);

                // Get the custom ui definitions and show the controls
                BaseDocPanel.AddTemplateFields(editCC.FieldsPanel, TemplateFieldFactory.GenerateFields(0, docDs, fieldRows as CTemplateDataset.FieldsRow[]), false);
            }
            editCC.Resolver = UserResolverAgent.Instance;
            editCC.Bind(docDs);

            editCC.ShowDialog();

            // Edits are committed before ResolvedNamesText is read so the last typed names are
            // included.
            if (editCC.DialogResult == DialogResult.OK)
            {
                editCC.EndCurrentEdit();
                docDs.Docs[0].Viewers = editCC.ResolvedNamesText;
                DocForm.CanSave = true;
            }
            else
            {
                // On cancel only the template field rows are reverted; without a cached template
                // there is nothing to revert.
                if (null != fieldRows)
                {
                    for (int i = 0; i < fieldRows.Length; i++)
                        ((CTemplateDataset.FieldsRow)fieldRows[i]).RejectChanges();
                }
            }
        }

        /// <summary>
        /// Only shows a message naming this controller; it is virtual so a subclass can replace it.
        /// </summary>
        public virtual void ExportToWord()
        {
            LocalizedMessageBox.Show("EXPORT TO WORD NOT IMPLEMENTED FOR " + this.ToString());
        }

        public virtual void WordReport()
        {
            LocalizedMessageBox.Show("WORD REPORT NOT IMPLEMENTED FOR " + this.ToString());
        }

        /// <summary>
        /// The parameterless save closes the form but does not publish.
        /// </summary>
        internal override bool Save()
        {
            return Save(true, false);
        }

        /// <summary>
        /// Runs the interactive checks on the UI thread and, if anything needs saving, queues
        /// UpdateDocumentAsync; the return value is true once the checks pass, before the server
        /// has answered, and false when the user declines or validation fails.
        /// </summary>
        internal virtual bool Save(bool closeOnSave, bool publishDoc)
        {
            ConnectionHelper.EnsureClientConnected();

            // Pending edits are committed so the checks below read what the user typed.
            EndCurrentEdit();

            //check if one of the dates is backdated
            long docID = DocDataSet.Docs[0].DocID;
            // For a new document with a past start date the user confirms, and the confirmed value
            // is stored under its temporary ID so UpdateDocument will not ask again for the same
            // date.
            if (docID < 0 && !DocDataSet.Docs[0].IsStartDateNull() && DocDataSet.Docs[0].StartDate < DateTime.Today)
            {
                if (MessagesHandler.Instance.AskYesNo(SelraNia.Shared.Resources.Messages.Confirmations.StartDateBeforeToday) == DialogResultEx.No)
                    return false;
                // The Hashtable is created on first use for this ID and then shared by the
                // StartDate and DueDate entries.
                if (!m_preValidatedData.ContainsKey(docID))
                    m_preValidatedData.Add(docID, new Hashtable());
                m_preValidatedData[docID]["StartDate"] = DocDataSet.Docs[0].StartDate;
            }

            if (docID < 0 && !DocDataSet.Docs[0].IsDueDateNull() && DocDataSet.Docs[0].DueDate < DateTime.Today)
            {
                if (MessagesHandler.Instance.AskYesNo(SelraNia.Shared.Resources.Messages.Confirmations.DueDateBeforeToday) == DialogResultEx.No)
                    return false;
                if (!m_preValidatedData.ContainsKey(docID))
                    m_preValidatedData.Add(docID, new Hashtable());
                m_preValidatedData[docID]["DueDate"] = DocDataSet.Docs[0].DueDate;
            }

            // Same 15-minute reminder tolerance as UpdateDocument, but here a past reminder always
            // stops the save with a message.
            if (docID < 0 || CDocDataSetFormatter.IsDocDraft(DocDataSet))
            {
                int reminderTolerance = 15;
                if (!DocDataSet.Docs[0].IsInitiatorReminderNull())
                    if (DocDataSet.Docs[0].InitiatorReminder < DateTime.Now.AddMinutes(-reminderTolerance))
                    {
                        MessagesHandler.Instance.ShowMessage(Messages.Validations.ReminderDateEarlierThanToday);
                        return false;
                    }

                if (!DocDataSet.Docs[0].IsUserReminderNull())
                    if (DocDataSet.Docs[0].UserReminder < DateTime.Now.AddMinutes(-reminderTolerance))
                    {
                        MessagesHandler.Instance.ShowMessage(Messages.Validations.ReminderDateEarlierThanToday);
                        return false;
                    }
            }


            // Same validation as UpdateDocument; a failure here stops before anything is queued.
            List<string> list = CDocDataSetFormatter.IsDocDraft(DocDataSet) ?
                ABDocumentValidator.IsValidForPublish(UserID, DocDataSet, ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserID, DocDataSet.Docs[0].CustomTemplateID)) :
                ABDocumentValidator.IsValidForUpdate(UserID, DocDataSet, ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserID, DocDataSet.Docs[0].CustomTemplateID));

            if (list.Count != 0)
            {
                // The message names PUBLISH when publishing and CREATE otherwise.
                DocActionsEnum action = publishDoc ? DocActionsEnum.PUBLISH : DocActionsEnum.CREATE;
                ExceptionHandler.Instance.Publish(ErrorMessagesFormatter.GetErrorMessage(list, action, (DocTypeEnum)DocDataSet.Docs[0].DocType));
                return false;
            }

            // FolderName may be null and its typed accessor then throws, so the exception is
            // ignored and the name stays empty.
            string folderName = string.Empty;

            try
            {
                folderName = DocDataSet.Docs[0].FolderName;
            }
            catch (StrongTypingException)
            {
            }

            // An empty folder name is replaced with the host's folder identifier when host folder
            // support exists.
            if (string.IsNullOrEmpty(folderName) && null != ABClient.API.HostFolders)
            {
                DocDataSet.Docs[0].FolderName = ABClient.API.HostFolders.SelraNiaFolderIdentifier;
            }            

            // Edits are committed again after the folder name change and before the dataset is
            // pruned and sent.
            EndCurrentEdit();

            // Users rows nothing in the document refers to are removed before sending.
            BaseDocController.RemoveUnwantedRowsFromPrincipalsTable(DocDataSet);

            // Invalid characters are cleaned from both the text and the HTML description before
            // sending.
            DocDataSet.Docs[0].DescriptionText = BaseDocumentManager.ClearInvalidCharacters(DocDataSet.Docs[0].DescriptionText);
            DocDataSet.Docs[0].DescriptionHTML = BaseDocumentManager.ClearInvalidCharacters(DocDataSet.Docs[0].DescriptionHTML);

            // The reminder is captured now and passed through the arguments so
            // UpdateDocumentFinished can put it back on the returned dataset.
            DateTime initiatorReminderDateTime = DateTime.MinValue;
            if (!DocDataSet.Docs[0].IsInitiatorReminderNull())
            {
                // Save reminber date to set remindes only after save
                initiatorReminderDateTime = DocDataSet.Docs[0].InitiatorReminder;
            }

            //Always publish created draft docs
            bool createdAndPublishedDraft = (DocDataSet.Docs[0].Status == (int)StatusEnum.Saved || DocDataSet.Docs[0].Status == (int)StatusEnum.MeetingSaved || DocDataSet.Docs[0].Status == (int)StatusEnum.DecisionSaved) && publishDoc;

            // For new documents HTML differences are ignored when checking for changes.
            ChangesOptions options = ChangesOptions.None;
            if(DocDataSet.Docs[0].DocID < 0)
                options = ChangesOptions.IgnoreHTML;

            bool hasChanges = this.DataSource.GetChangesVerbose(options);

            // An update is queued for any new document, for real changes, for a changed recipient
            // reminder, or when a draft is being published even without edits.
            if (DocDataSet.Docs[0].DocID < 0 || hasChanges || RecipientReminderChanged || createdAndPublishedDraft)
            {
                RecipientReminderChanged = false;
                UpdateDocumentArgs args = new UpdateDocumentArgs();
                args.UserID = UserID;
                args.CDocDataSet = DocDataSet;
                args.PublishDoc = publishDoc;
                args.CallBack = new UpdateDocumentFinishedCallback(this.UpdateDocumentFinished);
                args.CloseOnSave = closeOnSave;
                args.DocForm = DocForm;
                args.InitiatorReminderDateTime = initiatorReminderDateTime;
                args.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                args.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;                
                // Set before queueing so a close during the background update skips the base
                // closing logic; UpdateDocumentAsync clears it when done.
                m_closeWithoutEditEnd = true;
                // The server work runs off the UI thread; the form stays usable until
                // UpdateDocument locks it.
                ThreadPool.QueueUserWorkItem(UpdateDocumentAsync, args);
                
            }
            else if (closeOnSave)
            {
                // With nothing to save and a close requested, the form is closed directly without
                // a server call.
                this.Form.Close();
            }

            // True here covers both a queued update and the case where nothing needed saving.
            return true;
        }

        /// <summary>
        /// Moves the document to the recycle folder after a confirmation and delete validation;
        /// returns true only when the move succeeded. A null dataset or one with no Docs rows
        /// returns false without asking.
        /// </summary>
        public static bool DocDelete(long userID, CDocDataSet dsDoc, BaseForm form)
        {
            if ((dsDoc == null) || (dsDoc.Docs.Count == 0))
            {
                return false;
            }

            ConnectionHelper.EnsureClientConnected();

            bool deleted = false;

            // The confirmation text includes the document's subject; any answer but Yes skips the
            // deletion and only releases the form.
            if (MessagesHandler.Instance.ConfirmDeletion(string.Format(Messages.Confirmations.DeleteItem, dsDoc.Docs[0].Subject)) == DialogResultEx.Yes)
            {
                long documentID = dsDoc.Docs[0].DocID;

                // Validation failures are published with the DELETE action and nothing is moved.
                List<string> list = ABDocumentValidator.IsValidForDelete(dsDoc);
                if (list.Count != 0)
                {
                    ExceptionHandler.Instance.Publish(ErrorMessagesFormatter.GetErrorMessage(list, DocActionsEnum.DELETE, (DocTypeEnum)dsDoc.Docs[0].DocType));
                    return deleted;
                }

                try
                {
                    //Locking will prevent the task from being displayed in other open controllers if it is connected to a meeting so that its statuses will change
                    BaseController.LockUI(form);

                    // The document's mail item in host storage is hidden before the server call
                    // and shown again if the move fails.
                    if (null != ABClient.API.HostStorage)
                    {
                        ABClient.API.HostStorage.HideMailItem(userID, documentID);
                    }

                    // Deletion moves the document to the recycle folder; the deleted event is
                    // raised only after that call returns.
                    ClientProxy.Instance.EntityAPI.MoveToRecycle(userID, new long[] { documentID });
                    TaskManager.Instance.RaiseDeleted(userID, dsDoc);
                    deleted = true;
                }
                catch (Exception exception)
                {
                    // On failure the form is released for further use, the mail item is restored
                    // and the error is published.
                    BaseController.ReleaseUI(form, BaseForm.ReleaseOption.Show);

                    if (null != ABClient.API.HostStorage)
                    {
                        ABClient.API.HostStorage.UnHideMailItem(userID, documentID);
                    }

                    ExceptionHandler.Instance.Publish(exception, Messages.Errors.DocDraftDeleteFailed);
                    return deleted;
                }
            }
            // Reached after a successful delete or a declined confirmation; the form is released
            // with the default option.
            BaseController.ReleaseUI(form);
            return deleted;
        }

        /// <summary>
        /// Raises the send-mail event with the current document; the subscriber does the mailing.
        /// </summary>
        private void SendMail_Handler(object sender, EventArgs e)
        {
            TaskManager.Instance.RaiseSendMailEvent(this.UserID, this.DocDataSet);
        }

        /// <summary>
        /// Opens the configured progress report link for this user and document; the URL is wrapped
        /// in quotes so its query string reaches explorer.exe as one argument.
        /// </summary>
        private void Report_Handler(object sender, EventArgs e)
        {
            string url = string.Format("\"{0}?AccountID={1}&DocumentID={2}\"", ClientProxy.Instance.ABSettings.Urls.ProgressReportLink, UserID, DocDataSet.Docs[0].DocID);
            System.Diagnostics.Process.Start("explorer.exe", url);
        }

        /// <summary>
        /// Restores the document from the recycle folder, reloads it from the server and raises the
        /// created event; returns false and publishes the error when either call throws.
        /// </summary>
        public static bool DocRestore(long userID, long documentID)
        {
            bool restored = true;
            CDocDataSet dsDoc = null;

            try
            {
                // The forced reload replaces any cached copy with the restored state; a null
                // reload skips the created event but still counts as restored.
                ClientProxy.Instance.EntityAPI.RestoreFromRecycle(userID, new long[] { documentID });
                dsDoc = ClientProxy.Instance.CacheAPI.GetObjectForcefully<CDocDataSet>(userID, documentID);
                if (null != dsDoc)
                {
                    TaskManager.Instance.RaiseCreated(userID, dsDoc);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Instance.Publish(exception, Messages.Errors.DocDraftDeleteFailed);
                restored = false;
            }

            return restored;
        }

        #endregion Button handlers

    }
}
