/*
 * Base WinForms control for the attachments of a bound document dataset. DataBind stores the user,
 * document and template data and creates or refreshes an AttachmentsViewPresenter. Derived views
 * supply the selection and the display by overriding SelectedAttachments and RefreshData. User
 * actions such as adding files, pasting, adding links or opening an attachment are turned into
 * Attach, Download or OpenLinkOrURL events for subscribers rather than carried out here. Opening
 * an embedded attachment picks a download method and target path, raises Download and, when the
 * row has no binary data, shows a progress dialog that NotifyDownloadCompleted closes once the
 * dialog has loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Presenters.Controls;
using SelraNia.Client.View.Dialogs;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.SoapExtension;
using SelraNia.Client.Common.Commands;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.UI.Templates.Dialogs;
using SelraNia.Client.UI;
using System.Threading;
using SelraNia.Common.Types;
using SelraNia.Shared;
using SelraNia.Client.Common.Enums;
using SelraNia.Common.Utilities;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using System.Data;
using SelraNia.Client.UI.MessageBoxExLib;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Represents a base implementation of an attachments view.
    /// </summary>
    public class BaseAttachmentsView : BaseControl, IAttachmentsView, ICDocBindable, IOfflineView, IChangeable
    {
        #region Private variables.
        /// <summary>
        /// The bound document dataset, replaced on every DataBind call and handed to the presenter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CDocDataSet _data;

        /// <summary>
        /// Template dataset from DataBind; IsDefaultAttachment matches attachment IDs against its
        /// TemplateAttachments table.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CTemplateDataset _template;

        /// <summary>
        /// Created on the first DataBind and reused afterwards, so members that use it directly
        /// (IsDirty, AllowDelActionDoc, UpdateAttachmentsData, SetDocumentAttachmentSize) need
        /// DataBind to have run first.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttachmentsViewPresenter _presenter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long _userID;

        /// <summary>
        /// Backing fields for the virtual Can* permission properties; this class only stores them,
        /// and only CanAttach and CanEdit are read by its own code.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _canAttach;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _canOpen;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _canRemove;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _canPermission;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _canSave;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _canEdit;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _canAddDescription;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _canAddDisplayText;

        /// <summary>
        /// Starts as true, so editing is allowed until a caller turns it off through AllowEdit.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool _allowEdit = true;

        /// <summary>
        /// Set and cleared only by ToOfflineMode and DisableOfflineMode; DownloadAttachment refuses
        /// to run while it is true.
        /// </summary>
        private bool _isOfflineMode;
        #endregion

        #region Protected variables.
        /// <summary>
        /// Progress window for a download whose row has no local binary data;
        /// NotifyDownloadCompleted closes it.
        /// </summary>
        protected AttachmentProgressDialog _progressDialog;
        /// <summary>
        /// The name of the temporary file that was created for the open attachment.
        /// </summary>
        protected string _tempFileNamePath;
        /// <summary>
        /// Set by the progress dialog's Load handler and waited on by NotifyDownloadCompleted, so
        /// the dialog is never closed before it has loaded; null means no progress dialog is
        /// pending.
        /// </summary>
        private ManualResetEvent _dialogLoadWaitHandle;
        #endregion

        /// <summary>
        /// Guard against a second download starting while DownloadAttachment is still running;
        /// reset in its finally block.
        /// </summary>
        private bool _downloadInProgress;

        #region Public events.

        /// <summary>
        /// The <see cref="AttachEventArgs">AttachEventArgs</see> event is raised when one or more files are added.
        /// </summary>
        public virtual event EventHandler<AttachEventArgs> Attach;

        /// <summary>
        /// Event occurs when one or more attachments are added.
        /// </summary>
        public virtual event EventHandler<AttachRowEventArgs> AttachRow;

        /// <summary>
        /// Event occurs when an attachment is requested for download.
        /// </summary>
        public virtual event EventHandler<AttachmentDownloadEventArgs> Download;

        /// <summary>
        /// Event occurs when a url or external link is requested for open.
        /// </summary>
        public virtual event EventHandler<AttachmentDownloadEventArgs> OpenLinkOrURL;

        /// <summary>
        /// The <see cref="EventArgs">CommonAttachmentsEventArgs</see> event is raised when one or more files are removed.
        /// </summary>
        public virtual event EventHandler Remove;

        /// <summary>
        /// The <see cref="EventArgs">CommonAttachmentsEventArgs</see> event is raised when selection in the view changes.
        /// </summary>
        public virtual event EventHandler SelectionChanged;
        #endregion

        #region Public properties.

        /// <summary>
        /// Gets all the selected attachments as AttachmentRows.
        /// </summary>
        public virtual List<CDocDataSet.AttachmentsRow> SelectedAttachments
        {
            // The base view has no selection, so this returns null; a derived view overrides it
            // with the rows actually selected.
            get { return null; }
        }

        /// <summary>
        /// Relies on SelectedAttachments returning a list; yields a row only when exactly one is
        /// selected, so both an empty selection and a multiple selection give null.
        /// </summary>
        public CDocDataSet.AttachmentsRow SelectedAttachment
        {
            get
            {
                CDocDataSet.AttachmentsRow selectedRow = null;
                if (SelectedAttachments.Count == 1)
                {
                    selectedRow = SelectedAttachments[0];
                }

                return selectedRow;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether attachments can be attached at this time.
        /// </summary>
        /// <value><strong>true</strong> if you can attach; otherwise, <strong>false</strong>.</value>
        public virtual bool CanAttach
        {
            get { return _canAttach; }
            set { _canAttach = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether an attachment can be opened at this time.
        /// </summary>
        /// <value><strong>true</strong> if you can open; otherwise, <strong>false</strong>.</value>
        public virtual bool CanOpen
        {
            get { return _canOpen; }
            set { _canOpen = value; }
        }

        public virtual bool CanRemove
        {
            get { return _canRemove; }
            set { _canRemove = value; }
        }

        public virtual bool CanPermission
        {
            get { return _canPermission; }
            set { _canPermission = value; }
        }

        public virtual bool CanSave
        {
            get { return _canSave; }
            set { _canSave = value; }
        }

        public virtual bool CanEdit
        {
            get { return _canEdit; }
            set { _canEdit = value; }
        }

        public virtual bool CanAddDescription
        {
            get { return _canAddDescription; }
            set { _canAddDescription = value; }
        }

        public virtual bool CanAddDisplayText
        {
            get { return _canAddDisplayText; }
            set { _canAddDisplayText = value; }
        }

        public bool IsOfflineMode
        {
            get { return _isOfflineMode; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowEdit
        {
            get { return _allowEdit; }
            set { _allowEdit = value; }
        }

        /// <summary>
        /// Passed to the presenter's UpdateOpenAttachmentData each time UpdateAttachmentsData runs.
        /// </summary>
        public bool AlwaysUseModifiedAttachments { get; set; }

        [Browsable(false)]
        public bool ForceNewWordProcess { get; set; }
        #endregion

        #region Protected properties.
        protected AttachmentsViewPresenter Presenter
        {
            get { return _presenter; }
        }

        /// <summary>
        /// Gets a value that indicates whether user can add an attachment.
        /// </summary>
        protected bool CanAddAttachments
        {
            // Reads the bound document's primary row, so Data must be set before this is used.
            get { return Data.PrimaryDoc.CanAddAttachment; }
        }		

        /// <summary>
        /// Gets a value that indicates the user who is logged in.
        /// </summary>
        /// <returns>The user id of the user.</returns>
        protected long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }
        #endregion

        #region ICDocBindable Members.
        public CDocDataSet Data
        {
            get{ return _data; }
            set { _data = value; }
        }
        #endregion

        public BaseAttachmentsView()
        {
        }

        #region Public methods
        /// <summary>
        /// Empty in the base class; DataBind and OnAddDisplayText call it so a derived view can
        /// redraw its list.
        /// </summary>
        public virtual void RefreshData()
        {
        }

        /// <summary>
        /// Empty hook for progress notifications; derived views override it to show download
        /// progress.
        /// </summary>
        public virtual void UpdateProgress(object sender, ProgressNotifierEventArgs progressArgs)
        {
        }
        #endregion

        #region IAttachmentsView Members
        public Form GetParentForm()
        {
            return this.ParentForm;
        }

        public bool AllowDelActionDoc
        {
            // Write-only; forwards the value to the presenter's IsEmail flag, so the presenter
            // must already exist.
            set
            {
                _presenter.IsEmail = value;
            }
        }

        /// <summary>
        /// Loads the CDoc and CTemplateDataset into the view and shows all attachments.
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="data">The CDoc to be shown in the view.</param>
        /// <param name="template">The CTemplateDataset to be shown in the view.</param>
        public virtual void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            // Fields are stored before the presenter is touched so the view's state matches
            // whatever is passed to the presenter.
            _userID = userID;

            _data = data;
            _template = template;

            // The first call builds the presenter with this view; later calls reuse it by pushing
            // the new user, document and template into it and refreshing it instead of creating
            // another one.
            if (_presenter == null)
            {
                _presenter = new AttachmentsViewPresenter(userID, this, _data, _template);
            }
            else
            {
                _presenter.UserID = userID;
                _presenter.Data = data;
                _presenter.Template = template;
                _presenter.RefreshData();
            }

            // Redraws the view after the presenter has the new data, whether it was created or
            // refreshed.
            RefreshData();
        }

        /// <summary>
        /// Unbinds the data from the view.
        /// </summary>
        public virtual void UndoDataBind()
        {
        }
        #endregion

        #region IOfflineView Members
        /// <summary>
        /// Only flips the flag; derived views can override to disable their controls as well.
        /// </summary>
        public virtual void ToOfflineMode()
        {
            _isOfflineMode = true;
        }

        public bool IsDirty
        {
            // Asks the presenter whether any opened attachment was modified; there is no separate
            // dirty flag, which is why InitializeDirtyFlag does nothing.
            get { return _presenter.HasModifiedAttachments(); }
        }

        public void InitializeDirtyFlag()
        {
            // Not needed
        }

        public virtual void DisableOfflineMode()
        {
            _isOfflineMode = false;
        }
        #endregion

        #region Raise Events
        /// <summary>
        /// Raises the <see cref="Attach"/> event.
        /// </summary>
        /// <param name="attachmentType"></param>
        /// <param name="files"></param>
        /// <param name="displayTexts"></param>
        protected virtual void OnAttach(AttachmentTypeEnum attachmentType, string[] files, string[] displayTexts)
        {
            // Only raises the event; the files themselves are added by whichever subscriber
            // handles Attach.
            if (Attach != null)
            {
                Attach(this, new AttachEventArgs(attachmentType, files, displayTexts));
            }
        }

        /// <summary>
        /// Raises the <see cref="AttachRow"/> event.
        /// </summary>
        /// <param name="rowToAttach"></param>
        protected virtual void OnAttachRow(CDocDataSet.AttachmentsRow rowToAttach)
        {
            if (AttachRow != null)
            {
                AttachRow(this, new AttachRowEventArgs(rowToAttach));
            }
        }
        /// <summary>
        /// Raises the <see cref="Download"/> event.
        /// </summary>
        /// <param name="args">The file selected for download.</param>
        protected virtual void OnDownload(AttachmentDownloadEventArgs args)
        {
            if (Download != null)
            {
                Download(this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="OpenLinkOrURL"/> event.
        /// </summary>
        /// <param name="attachmentRow">The file selected for download.</param>
        protected virtual void OnOpenLinkOrURL(CDocDataSet.AttachmentsRow attachmentRow, string fileName, bool sendProgressNotifications, bool open, bool isTempFile)
        {
            if (OpenLinkOrURL != null)
            {
                // The row's Name is sent as the display name and fileName as the address to open,
                // with HandleDownloadError as the callback for failures.
                OpenLinkOrURL(this, new AttachmentDownloadEventArgs(attachmentRow, attachmentRow.Name, fileName, sendProgressNotifications, open, isTempFile, HandleDownloadError));
            }
        }

        /// <summary>
        /// Raises the <see cref="Remove"/> event.
        /// </summary>
        protected virtual void OnRemove()
        {
            if (Remove != null)
            {
                Remove(this, EventArgs.Empty);
            }
        }

        protected void OnAddDescription()
        {
            // Edits the selected row's Notes in a text dialog; the row changes only when the user
            // confirms with OK.
            TextEditDialog dialog = new TextEditDialog(SelectedAttachment.Notes, string.Empty, true);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            SelectedAttachment.Notes = dialog.EditedText;
        }

        protected void OnEditPermissions()
        {
            // The permissions dialog gets the whole document dataset together with the selected
            // row.
            var dialog = new AttachmentPermissions(Data, SelectedAttachment);
            dialog.ShowDialog();
        }

        protected void OnAddDisplayText()
        {
            LinkAttachmentDialog dialog = new LinkAttachmentDialog(SelectedAttachment);
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            //Only if difference refresh the presenter
            string currentText = string.Empty;
            // A null DisplayText counts as an empty string, so confirming an empty text on a row
            // without one changes nothing.
            if (!SelectedAttachment.IsDisplayTextNull())
                currentText = SelectedAttachment.DisplayText;
            // The row is written and the view refreshed only when the text really differs, which
            // avoids marking an unchanged row as modified.
            if (!currentText.Equals(dialog.DisplayText))
            {
                SelectedAttachment.DisplayText = dialog.DisplayText;
                RefreshData();
            }
            
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Business functions
        protected virtual void AddEmbedded()
        {
            // Multiselect lets one Attach event carry several embedded files; cancelling the
            // dialog raises nothing.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            string[] fileNames = dialog.FileNames;

            OnAttach(AttachmentTypeEnum.EMBEDDED, fileNames, null);
        }

        protected virtual void AddLinkOrUrl()
        {
            LinkAttachmentDialog dialog = new LinkAttachmentDialog(null);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            // The dialog decides the type: URL when it reports a URL, otherwise LINK. All its
            // addresses share the single display text.
            AttachmentTypeEnum attachmentType = dialog.IsUrl ? AttachmentTypeEnum.URL : AttachmentTypeEnum.LINK;

            string[] displayTexts = { dialog.DisplayText };

            OnAttach(attachmentType, dialog.Addresses, displayTexts);
        }

        protected virtual void AddAttachments(AttachmentTypeEnum attachmentType)
        {
            // EMBEDDED opens a file picker; any other type goes to the link or URL dialog.
            if (attachmentType == AttachmentTypeEnum.EMBEDDED)
            {
                AddEmbedded();
            }
            else
            {
                AddLinkOrUrl();
            }
        }

        protected virtual void DownloadSelectedAttachment()
        {
            // A null method means the user is asked how to download once the selected row is
            // known.
            DownloadSelectedAttachment(null);
        }

        /// <summary>
        /// Downloads the selected attachment.
        /// </summary>
        protected virtual void DownloadSelectedAttachment(AttachmentDownloadMethod? method)
        {
            DownloadAttachment(SelectedAttachment, method);
        }

        protected virtual void DownloadAttachment(CDocDataSet.AttachmentsRow row, AttachmentDownloadMethod? method)
        {
            // Re-entry check: a second call during a running download returns at once without
            // doing anything.
            if (_downloadInProgress) return;
            _downloadInProgress = true;

            // The finally block clears the guard on every exit, including the early returns and
            // the offline exception.
            try
            {
                //**************
                // External Link and Url are special attachment types in that they open via associated file 
                // handlers.  Since we can always open them base on the fileName, we can open them right here.
                if (IsOfflineMode)
                {
                    // Offline mode stops every download type, links and URLs included, with a
                    // CommandUnavailableException.
                    throw CommandUnavailableException.Create(CommandUnavailableReason.ClientOffline);
                }

                // The stored attachment type is mapped to its implementation so links and URLs can
                // be opened directly by address instead of being downloaded.
                AttachmentImplementationEnum attachmentType = AttachmentInfo.GetImplementation((AttachmentTypeEnum)row.AttachType);

                if ((attachmentType == AttachmentImplementationEnum.Link) || (attachmentType == AttachmentImplementationEnum.Url))
                {
                    // Links and URLs are opened at the row's valid URI, with no progress
                    // notifications and not as a temp file.
                    OnOpenLinkOrURL(row, row.GetValidUri(), false, true, false);
                }
                else
                {
                    // Migration check
                    bool mustMigrate;
                    bool canEdit;
                    // Checks whether the attachment must be migrated and whether this user may
                    // edit it; a required migration without edit rights stops the download after a
                    // message.
                    EntityFormActionsHelper.Instance.CheckMigration(row, _data, _userID, out mustMigrate, out canEdit);
                    if (mustMigrate && !canEdit)
                    {
                        LocalizedMessageBox.Show(Messages.Errors.MigrationNoPermissions, Captions.SelraNia);
                        return;
                    }

                    if (!method.HasValue)
                    {
                        method = DownloadMethodPrompt(row);
                        // A null result from the prompt means the user picked none of open, edit
                        // or save, so nothing is downloaded.
                        if (method == null) return;
                    }

                    DownloadEmbeddedAttachment(row, (AttachmentDownloadMethod)method);
                }
            }
            finally
            {
                _downloadInProgress = false;
            }
        }

        private AttachmentDownloadMethod? DownloadMethodPrompt(CDocDataSet.AttachmentsRow row)
        {
            // The edit choice is offered only for ActionMail attachments and only while CanEdit is
            // true.
            bool canEdit = AttachmentInfo.GetContext((AttachmentTypeEnum)row.AttachType) == AttachmentContextEnum.ActionMail && CanEdit;

            AttachmentDownloadMethod? method = null;

            // The prompt shows the file name and the attaching user's principal name; any result
            // other than Open, Edit or Save leaves the method null.
            switch (FileSaveOpenDialog.PromptUser(row.Name, row.UsersRowByUsersAttachments.PrincipalName, this, canEdit))
            {
                case FileDialogResult.Open:
                    method = AttachmentDownloadMethod.Open;
                    break;
                case FileDialogResult.Edit:
                    // Edit is carried out as SaveAndOpen, which GetFileSaveLocation places at a
                    // fixed temp path.
                    method = AttachmentDownloadMethod.SaveAndOpen;
                    break;
                case FileDialogResult.Save:
                    method = AttachmentDownloadMethod.Save;
                    break;
                default:
                    break;
            }

            return method;
        }

        protected virtual void DownloadEmbeddedAttachment(CDocDataSet.AttachmentsRow row, AttachmentDownloadMethod method)
        {
            //**************
            // All file names are validated on the server before making it back to the client.  If we make it here,
            // we know that we can use the filename (Attachments.FileName) as is and we don't have to worry about scrubbing it.
            string saveFileName = Path.GetFileName(row.Name);

            // Only the file name part of the row's Name is kept, so any directory part in the
            // stored name never becomes part of the target path.
            string fullPath;
            string descriptivePath;
            bool isTempFile;
            // A false result means the user cancelled the save dialog, so no Download event is
            // raised.
            if (!GetFileSaveLocation(saveFileName, method, out fullPath, out descriptivePath, out isTempFile)) return;

            bool sendProgressNotifications = false;
            bool progressDlg = false;
            // A row without binary data must still be fetched, so only then are progress
            // notifications and the progress dialog used; the args get the IPC flag from
            // ClientProxy as their progress flag.
            if (row.IsBinaryDataNull())
            {
                sendProgressNotifications = true;
                progressDlg = ClientProxy.Instance.IpcProcess;

            }

            // The wait handle exists before Download is raised, so a later NotifyDownloadCompleted
            // waits for the dialog's Load before closing it.
            if (sendProgressNotifications)
                _dialogLoadWaitHandle = new ManualResetEvent(false);

            // Open and SaveAndOpen both open the file after download; Save only writes it.
            bool open = (method == AttachmentDownloadMethod.Open || method == AttachmentDownloadMethod.SaveAndOpen);
            AttachmentDownloadEventArgs args = new AttachmentDownloadEventArgs(row, row.Name, fullPath, progressDlg, open, isTempFile, HandleDownloadError);

            OnDownload(args);

            // Handlers can cancel the download by setting args.Cancel. In that case no progress
            // dialog is shown, and the wait handle created above is cleared.
            if (!args.Cancel)
            {
                // The progress dialog is shown modeless with this control as owner, and its Load
                // handler releases the wait handle.
                if (sendProgressNotifications)
                {
                    _progressDialog = new AttachmentProgressDialog(saveFileName, descriptivePath);
                    _progressDialog.Load += new EventHandler(ProgressDialog_Load);
                    _progressDialog.Show(this);
                }
            }
            else if (sendProgressNotifications)
            {
                // With the download cancelled no dialog will load, so the handle is dropped;
                // otherwise NotifyDownloadCompleted would wait on it forever.
                _dialogLoadWaitHandle = null;
            }
        }

        /// <summary>
        /// Prompts the user for the file location to save the file.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="method"></param>
        /// <param name="fullPath"></param>
        /// <param name="descriptivePath"></param>
        /// <param name="isTempFile"></param>
        /// <returns></returns>
        protected bool GetFileSaveLocation(string filename, AttachmentDownloadMethod method, out string fullPath, out string descriptivePath, out bool isTempFile)
        {
            // The out values start null and false so that a cancelled save dialog leaves them in
            // that state.
            fullPath = null;
            descriptivePath = null;

            isTempFile = false;

            // Open never overwrites: it takes the next free name in the temp folder and marks the
            // file as temporary.
            if (method == AttachmentDownloadMethod.Open)
            {
                string tempPath = System.IO.Path.GetTempPath();
                fullPath = PathEx.GetNextAvailablePath(tempPath, filename);
                descriptivePath = CreateDescriptivePath(filename, tempPath);
                isTempFile = true;
                return true;
            }
            // SaveAndOpen reuses the plain temp name so the same attachment always lands at one
            // path, replacing any earlier copy.
            if (method == AttachmentDownloadMethod.SaveAndOpen)
            {
                string tempPath = System.IO.Path.GetTempPath();
                fullPath = Path.Combine(tempPath, filename);
                descriptivePath = CreateDescriptivePath(filename, tempPath);
                if (File.Exists(fullPath))
                {
                    try
                    {
                        // Attributes are reset first because File.Delete fails on a read-only
                        // file.
                        File.SetAttributes(fullPath, FileAttributes.Normal);
                        File.Delete(fullPath);
                    }
                    catch // the file cannot be replaced, because it is being used by another process
                    {
                        // If the old copy cannot be removed, for example while another program
                        // holds it open, the next free name is used instead.
                        fullPath = PathEx.GetNextAvailablePath(tempPath, filename);
                        descriptivePath = CreateDescriptivePath(filename, tempPath);
                    }
                }
                return true;
            }

            // Save asks for a location, starting in the user's Personal folder and keeping the
            // attachment's extension as default.
            SaveFileDialog saveDialog = new SaveFileDialog();

            saveDialog.FileName = filename;
            saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            saveDialog.DefaultExt = Path.GetExtension(saveDialog.FileName);
            saveDialog.AddExtension = true;

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                fullPath = saveDialog.FileName;
                descriptivePath = CreateDescriptivePath(filename, Path.GetDirectoryName(fullPath));
                return true;
            }

            // Cancelling the dialog returns false and leaves fullPath and descriptivePath null.
            return false;
        }

        private void ProgressDialog_Load(object sender, EventArgs e)
        {
            // The handle may already be null if the download was cancelled or
            // NotifyDownloadCompleted has finished.
            if (_dialogLoadWaitHandle != null)
            {
                _dialogLoadWaitHandle.Set();
            }
            // A new delegate over the same method and target compares equal, so this removes the
            // handler and Load is handled only once.
            _progressDialog.Load -= new EventHandler(ProgressDialog_Load);
        }

        public virtual void NotifyDownloadCompleted()
        {
            try
            {
                // Only a download that showed a progress dialog has a handle, so other downloads
                // skip straight through.
                if (_dialogLoadWaitHandle != null)
                {
                    // Blocks until the dialog's Load has set the handle, so Close is never sent to
                    // a dialog that has not finished loading.
                    _dialogLoadWaitHandle.WaitOne();
                    if (_progressDialog != null && !_progressDialog.Disposing && !_progressDialog.IsDisposed)
                    {
                        // Invoke runs Close on the thread that owns the dialog; the disposed
                        // checks skip a dialog the user already closed.
                        _progressDialog.Invoke(new MethodInvoker(_progressDialog.Close));
                    }
                    // Clearing the handle means a repeated notification does nothing.
                    _dialogLoadWaitHandle = null;
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged, so a failing close never reaches the caller.
                Log.ClientLog.Error("Error occured on 'NotifyDownloadCompleted'", ex);
            }
        }

        public ModifiedAttachmentAction ShowModifiedAttachmentPrompt(int modifiedAttachmentCount)
        {
            // A count below one is rejected with ArgumentOutOfRangeException because the prompt
            // only makes sense when something was modified.
            if (modifiedAttachmentCount<1)
                throw new ArgumentOutOfRangeException("modifiedAttachmentCount");

            ModifiedAttachmentDialog dlg = new ModifiedAttachmentDialog();

            string message;
            // One modified attachment uses the singular message; for 3 the plural message is
            // formatted with 3. The follow-up question is then added on a new line.
            if (modifiedAttachmentCount==1)
                message=Messages.Information.AttachmentWasModified;
            else
                message = string.Format(Messages.Information.AttachmentsWereModified, modifiedAttachmentCount);

            message += Environment.NewLine + CommonStrings.WhatWouldYouLikeToDo;

            dlg.SetMessage(message);
            
            dlg.ShowDialog();

            // Cancelling throws UserCanceledException instead of returning, so callers must catch
            // it to stop their operation.
            if (dlg.Cancelled)
                throw new UserCanceledException();

            return dlg.SelectedAction;
        }

        private string CreateDescriptivePath(string fileName, string filePath)
        {
            string trimmedFilePath = filePath;

            // Folders longer than 23 characters are cut to their first 23; "C:\Windows\Temp\" (16
            // characters) stays whole and with "a.txt" gives "C:\Windows\Temp\...\a.txt".
            if (filePath.Length > 23)
            {
                trimmedFilePath = filePath.Substring(0, 23);
            }

            // The ellipsis is added even when the folder was not shortened.
            return string.Format("{0}...\\{1}", trimmedFilePath, fileName);
        }

        protected virtual void Paste()
        {
            // Without attach rights the clipboard is left untouched.
            if (!CanAttach) return;

            var files = Clipboard.GetFileDropList();
            // The clipboard is cleared right after reading, before the count check, so it is
            // emptied even when it held no files.
            Clipboard.Clear();

            if (files.Count == 0)
                return;

            // Copies the clipboard's file list into a plain array for the Attach event, keeping
            // the clipboard order.
            var filwArray = new string[files.Count];
            for (int i = 0; i < files.Count; i++)
            {
                filwArray[i] = files[i];
            }
            OnAttach(AttachmentTypeEnum.EMBEDDED, filwArray, null);
        }

        public void DownloadActionDocAttachment(AttachmentDownloadMethod? method)
        {
            // Downloads only when the document has an action mail attachment; otherwise nothing
            // happens.
            var actionDocRow = GetActionDocRow();
            if (actionDocRow != null)
            {
                DownloadAttachment(actionDocRow, method);
            }
        }

        protected CDocDataSet.AttachmentsRow GetActionDocRow()
        {
            CDocDataSet.AttachmentsRow row = null;

            // Returns the first row whose type maps to the ActionMail context, or null when there
            // is none.
            if (Data.Attachments != null)
            {
                foreach (CDocDataSet.AttachmentsRow attachment in Data.Attachments)
                {
                    AttachmentContextEnum attachmentContext = AttachmentInfo.GetContext((AttachmentTypeEnum)attachment.AttachType);
                    if (attachmentContext == AttachmentContextEnum.ActionMail)
                    {
                        row = attachment;
                        break;
                    }
                }
            }

            return row;
        }
        #endregion

        #region Protected methods
        protected virtual void UpdateAttachmentsData()
        {
            // Called by derived views; marks template default attachments as new rows and then has
            // the presenter update opened attachments.
            foreach (CDocDataSet.AttachmentsRow attachmentRow in _data.Attachments)
            {
                // Only unchanged rows that come from the custom template and have a positive
                // AttachID are touched.
                if (attachmentRow.RowState == DataRowState.Unchanged && IsDefaultAttachment(attachmentRow) && attachmentRow.AttachID > 0)
                {
                    // SetAdded works only on Unchanged rows; after it the row has state Added and
                    // shows up as a new row in the dataset's changes.
                    attachmentRow.AcceptChanges();
                    attachmentRow.SetAdded();
                }
            }

            // AlwaysUseModifiedAttachments tells the presenter how to treat opened attachments
            // that were modified.
            _presenter.UpdateOpenAttachmentData(AlwaysUseModifiedAttachments);
        }

        protected virtual bool IsDefaultAttachment(CDocDataSet.AttachmentsRow row)
        {
            // Check if the document is based on a custom template only
            if (_data.PrimaryDoc.CustomTemplateID <= 0) return false;

            long attachID = row.AttachID;
            bool isDefault = false;

            // Without a custom template on the primary document, or without template attachments,
            // no row counts as a default.
            if (_template == null || _template.TemplateAttachments.Count == 0) return false;

            // Linear scan by AttachID; the first match makes the row a default attachment.
            foreach (CTemplateDataset.TemplateAttachmentsRow templateAttachment in _template.TemplateAttachments.Rows)
            {
                if (templateAttachment.AttachID == attachID)
                {
                    isDefault = true;
                    break;
                }
            }
            return isDefault;
        }

        protected virtual void HandleDownloadError(Exception ex, string filename, AttachmentTypeEnum attachType, bool open)
        {
            try
            {
                string message = null;

                IOException ioex = ex as IOException;
                // A file held by another process is recognized by the exception's message text and
                // gets its own file-in-use message.
                if (ioex != null && ioex.Message.Contains("used by another process"))
                {
                    message = Messages.Errors.AttachmentFileInUse;
                }
                else
                {
                    message = open ? Messages.Errors.AttachmentOpenUnexpectedError : Messages.Errors.AttachmentSaveUnexpectedError;
                    // Embedded attachments get the open or save error text; links and URLs keep
                    // the unexpected-error text.
                    if (AttachmentInfo.GetImplementation(attachType) == AttachmentImplementationEnum.Embedded)
                    {
                        message = open ? Messages.Errors.AttachmentOpenError : Messages.Errors.AttachmentSaveError;
                    }
                }

                // The chosen message is formatted with the file name alone, without its folder.
                string output = string.Format(message, Path.GetFileName(filename));

                UIExceptionHandler.HandleException(ex, output);
            }
            catch(Exception ex2)
            {
                // If building or showing the message fails, the second exception is passed on
                // without a custom text.
                UIExceptionHandler.HandleException(ex2);
            }
        }
        #endregion

        internal void SetDocumentAttachmentSize(long size)
        {
            // Turns on the presenter's size check and stores the size it should check against.
            _presenter.CheckDocumentAttachmentSize = true;
            _presenter.DocumentAttachmentSize = size;
        }
    }
}
