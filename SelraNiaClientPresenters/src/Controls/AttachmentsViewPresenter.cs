/*
 * Presents a list of document attachments: it subscribes to the view's events and turns them into
 * changes on the shared document dataset, confirmation dialogs, downloads and file launches.
 * Attaching checks the user's right to add, filters EMBEDDED and LINK files against the user's
 * extension white list, and lets a CDocAttachmentAppender add rows. Removal asks for confirmation,
 * and the dialog text depends on who attached the rows and on the parent form. Downloads either
 * run on a background thread or go through an asynchronous request with progress callbacks; both
 * routes end in EndGetFileBinaryData, which writes the bytes and may open the file. Downloads of
 * types other than meeting and document are tracked by attachment id, so later edits on disk can
 * be written back as a replacement or as a new row, while ToggleCommands recomputes which view
 * commands are enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using SelraNia.Shared;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.Utils.Attachments;
using SelraNia.Client.Logic.ExceptionManagement;

using LogicFactories = SelraNia.Client.Logic.Factories;
using Logging = SelraNia.Common.Logging;
using Config= SelraNia.Common.Config;
using SOAP = SelraNia.Common.SoapExtension;
using Compressor = SelraNia.Common.Utilities.Compressors.ABCompressor;
using LogicUtils = SelraNia.Client.Logic.Utils;
using ClientDataSets = SelraNia.Common.ClientDataSets;
using CommonUtils = SelraNia.Common.Utilities;
using Actions = SelraNia.Client.Common.Enums;
using AttachmentTypeEnum = SelraNia.Common.Types.AttachmentTypeEnum;
using AttachmentInfo = SelraNia.Common.Types.AttachmentInfo;
using AttachmentImplementationEnum = SelraNia.Common.Types.AttachmentImplementationEnum;
using AttachmentContextEnum = SelraNia.Common.Types.AttachmentContextEnum;
using Win32 = SelraNia.Common.Win32;
using UIUtils = SelraNia.Client.UI.Utils;
using MessageBoxExLib = SelraNia.Client.UI.MessageBoxExLib;
using ExceptionManagement = SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Document;
using SelraNia.Common.Meeting;
using SelraNia.Client.Process.Proxy;


namespace SelraNia.Client.Presenters.Controls
{
    /// <summary>
    /// Every handler and operation is virtual, so a derived presenter can replace any single step.
    /// State is the injected view, dataset and template, plus the map of local copies and the id of
    /// the latest asynchronous request.
    /// </summary>
    public class AttachmentsViewPresenter
    {
        #region Fields

        /// <summary>
        /// Set by the constructor. When it is null, no events are wired and commands are not
        /// toggled there.
        /// </summary>
        protected IAttachmentsView view;
        /// <summary>
        /// Static, so every presenter instance writes, checks and marks files through the same
        /// helper object.
        /// </summary>
        private static SelraNia.Client.Common.Interfaces.IFileHelper fileHelper = new LogicUtils.FileHelper();
        /// <summary>
        /// Dataset whose Attachments and Users tables are read and changed. Removals call
        /// ApplyDirtyProperty on it after each deleted row.
        /// </summary>
        private ClientDataSets.CDocDataSet data;
        /// <summary>
        /// Compared with AttachedBy to pick the confirmation text and with PrimaryDoc.CreatedBy for
        /// the permission command. It is also passed to every server call and rule check.
        /// </summary>
        private long userID;
        /// <summary>
        /// Passed with the dataset to DocumentRuleHelper, which decides whether attachments may be
        /// added or deleted.
        /// </summary>
        private ClientDataSets.CTemplateDataset template;
        /// <summary>
        /// Guards RegisterEvents, so a second call does not subscribe the handlers twice.
        /// </summary>
        protected bool isRegistered;
        /// <summary>
        /// Id of the latest asynchronous download. UpdateProgress drops notifications that carry
        /// any other id, so only the most recent request drives the view's progress display.
        /// </summary>
        private string m_requestGuid;

        private bool _checkDocumentAttachmentSize;
        /// <summary>
        /// Size limit handed to AttachmentHelper.Attach when new files are attached.
        /// </summary>
        private long _documentAttachmentSize;
        /// <summary>
        /// When true, ToggleCommands lets DOCUMENT_EMBEDDED, URL and MEETING rows be removed. The
        /// constructor starts it as false.
        /// </summary>
        bool _isEmail;

        /// <summary>
        /// Maps an attachment id to the local copy written by a download, holding one entry per id.
        /// AddOpenAttachment replaces an existing entry. The map is emptied by RefreshData, or when
        /// the modified copies are ignored.
        /// </summary>
        private Dictionary<long, OpenAttachment> _openAttachments;

        public ClientDataSets.CDocDataSet Data { get => data; set => data = value; }

        public long UserID { get => userID; set => userID = value; }

        public ClientDataSets.CTemplateDataset Template { get => template; set => template = value; }

        public bool CheckDocumentAttachmentSize { get => _checkDocumentAttachmentSize; set => _checkDocumentAttachmentSize = value; }

        public long DocumentAttachmentSize { get => _documentAttachmentSize; set => _documentAttachmentSize = value; }

        public bool IsEmail { get => _isEmail; set => _isEmail = value; }
        #endregion

        #region Constructors

        /// <summary>
        /// Stores the collaborators. Only when a view is given does it wire the view's events and
        /// set the initial enabled state of the commands.
        /// </summary>
        public AttachmentsViewPresenter(long userID, IAttachmentsView view, ClientDataSets.CDocDataSet data, ClientDataSets.CTemplateDataset template)
        {
            this.userID = userID;
            this.view = view;
            this.data = data;
            this.template = template;
            _isEmail = false;
            // Starts empty. Entries appear only after a download has been written in
            // EndGetFileBinaryData.
            _openAttachments = new Dictionary<long, OpenAttachment>();

            if (view != null)
            {
                RegisterEvents();
                ToggleCommands();
            }
        }

        #endregion

        #region IAttachmentsView Interface Event Handlers

        /// <summary>
        /// Each handler forwards its event arguments to the matching virtual operation. Overriding
        /// that operation changes the behaviour without wiring the events again.
        /// </summary>
        protected virtual void view_Attach(object sender, AttachEventArgs e)
        {
            this.Attach(e.AttachmentType, e.Files, e.DisplayTexts);
        }

        protected virtual void view_AttachRow(object sender, AttachRowEventArgs e)
        {
            this.AttachRow(e.AttachmentRow);
        }

        /// <summary>
        /// One event covers both saving and opening. The Open flag on the arguments chooses which,
        /// and DownloadAttachment may set Cancel on them.
        /// </summary>
        protected virtual void view_Download(object sender, AttachmentDownloadEventArgs e)
        {
            this.DownloadAttachment(e);
        }

        protected virtual void view_OpenLinkOrURL(object sender, AttachmentDownloadEventArgs e)
        {
            OpenLinkOrURL(e);
        }

        protected virtual void view_Remove(object sender, EventArgs e)
        {
            this.RemoveAttachments();
        }

        /// <summary>
        /// A change of selection is what re-evaluates which commands are enabled.
        /// </summary>
        protected virtual void view_SelectionChanged(object sender, EventArgs e)
        {
            this.ToggleCommands();
        }

        #endregion

        #region Protected and Private Methods

        /// <summary>
        /// Subscribes the six view events once per presenter.
        /// </summary>
        protected virtual void RegisterEvents()
        {
            if (this.isRegistered)
                return;

            this.view.Attach += new EventHandler<AttachEventArgs>(view_Attach);
            this.view.AttachRow += new EventHandler<AttachRowEventArgs>(view_AttachRow);
            this.view.Download += new EventHandler<AttachmentDownloadEventArgs>(view_Download);
            this.view.OpenLinkOrURL += new EventHandler<AttachmentDownloadEventArgs>(view_OpenLinkOrURL);
            this.view.Remove += new EventHandler(view_Remove);
            this.view.SelectionChanged += new EventHandler(view_SelectionChanged);
            // Set only after all subscriptions, so an exception part way through leaves the flag
            // false.
            this.isRegistered = true;
        }

        /// <summary>
        /// Uses the single-row path, whose dialog names the attachment and its owner, or the
        /// multi-row path. A null or empty selection returns early and does not refresh the view.
        /// </summary>
        protected virtual void RemoveAttachments()
        {
            List<ClientDataSets.CDocDataSet.AttachmentsRow> selectedRows = this.view.SelectedAttachments;
            if (selectedRows == null || selectedRows.Count == 0)
                return;

            if (selectedRows.Count == 1)
            {
                this.RemoveAttachmentRow(selectedRows[0]);
            }
            else
            {
                RemoveAttachmentsRows(selectedRows);
            }
            // The view is refreshed after either path, even when the user answered No.
            this.view.RefreshData();
        }

        /// <summary>
        /// One warning covers all rows. If any row was attached by another user, the other-users
        /// confirmation is shown, and the single answer applies to every row.
        /// </summary>
        private void RemoveAttachmentsRows(List<ClientDataSets.CDocDataSet.AttachmentsRow> rows)
        {
            MessageBoxExLib.DialogResultEx dialogResult = default(MessageBoxExLib.DialogResultEx);
            bool otherUserAdded = false;
            // Stops at the first row owned by someone else. For example, with userID 7 and rows
            // attached by 7, 7 and 9, the flag is set at the third row.
            foreach (ClientDataSets.CDocDataSet.AttachmentsRow row in rows)
            {
                if (row.AttachedBy != this.userID)
                {
                    otherUserAdded = true;
                    break;
                }
            }
            if (otherUserAdded)
            {
                dialogResult = MessageBoxExLib.LocalizedMessageBox.Show(this.view.GetParentForm(),
                          Messages.Confirmations.DeleteAttachmentsAddedByOthers, Captions.Deleting,
                MessageBoxExLib.MessageBoxExButtons.YesNo, MessageBoxIcon.Warning);
            }
            else
            {
                // Only the own-rows dialog passes the extra flag and key string to
                // LocalizedMessageBox.Show; the other-users warning is shown without them.
                dialogResult = MessageBoxExLib.LocalizedMessageBox.Show(this.view.GetParentForm(),
                         Messages.Confirmations.DeleteAttachments, Captions.Deleting,
               MessageBoxExLib.MessageBoxExButtons.YesNo, MessageBoxIcon.Warning, true,
              "Presenters.Controls.AttachmentsViewPresenter.RemoveAttachments");
            }
            if (dialogResult == MessageBoxExLib.DialogResultEx.Yes)
            {
                // The count is taken once. rows is a separate list returned by the view, so
                // deleting dataset rows does not shorten it during the loop.
                for (int i = 0, size = rows.Count; i < size; i++)
                {
                    ClientDataSets.CDocDataSet.AttachmentsRow row = rows[i];
                    string filter = string.Format("{0}={1}", this.data.Users.PrincipalIDColumn.ColumnName, row.AttachedBy);
                    ClientDataSets.CDocDataSet.UsersRow[] users = (ClientDataSets.CDocDataSet.UsersRow[])this.data.Users.Select(filter);

                    // Clears the bytes held in memory before deleting. A row whose bytes were
                    // never loaded is deleted as it is.
                    if (!row.IsBinaryDataNull())
                        row.BinaryData = null;
                    row.Delete();
                    // Called once per deleted row, so the dataset is marked as changed as soon as
                    // the first row goes.
                    this.data.ApplyDirtyProperty();
                }
            }
            else
            {
                // A No answer leaves every row untouched.
                Logging.Log.ClientLog.Info("User decided not to delete the attachments");
            }
        }

        /// <summary>
        /// Uses the same delete steps as the multi-row path. The dialog depends on the owner and on
        /// the parent form: another owner gets a formatted message naming the attachment and that
        /// owner, and a parent form named EmailForm switches to the email wording.
        /// </summary>
        private void RemoveAttachmentRow(ClientDataSets.CDocDataSet.AttachmentsRow row)
        {
            MessageBoxExLib.DialogResultEx dialogResult = default(MessageBoxExLib.DialogResultEx);
            Form parent = view.GetParentForm();
            if (row.AttachedBy != this.userID)
            {
                // Looks up the owner in Users by the PrincipalID column. For example, AttachedBy
                // 42 builds the filter '<column name>=42', and the first match supplies
                // PrincipalName.
                String filter = String.Format("{0}={1}", this.data.Users.PrincipalIDColumn.ColumnName, row.AttachedBy);
                ClientDataSets.CDocDataSet.UsersRow[] users = (ClientDataSets.CDocDataSet.UsersRow[])this.data.Users.Select(filter);

                // A display text that is present and non-empty is used instead of the file name.
                // The owner's principal name fills the second placeholder.
                String message = String.Format((parent != null && parent.Name == "EmailForm") ? Messages.Confirmations.DeleteAttachmentOthersEmail : Messages.Confirmations.DeleteAttachmentOthers,
                    (!row.IsDisplayTextNull() && !string.IsNullOrEmpty(row.DisplayText)) ? row.DisplayText : row.Name, users[0].PrincipalName);

                dialogResult = MessageBoxExLib.LocalizedMessageBox.Show(parent,
                          message, Captions.Deleting,
                MessageBoxExLib.MessageBoxExButtons.YesNo, MessageBoxIcon.Warning);
            }
            else
            {
                string message = (parent != null && parent.Name == "EmailForm") ? Messages.Confirmations.DeleteAttachmentEmail : Messages.Confirmations.DeleteAttachment;
                dialogResult = MessageBoxExLib.LocalizedMessageBox.Show(parent,
                         message, Captions.Deleting, MessageBoxExLib.MessageBoxExButtons.YesNo, MessageBoxIcon.Warning, true,
              "Presenters.Controls.AttachmentsViewPresenter.RemoveAttachments");
            }

            if (dialogResult == MessageBoxExLib.DialogResultEx.Yes)
            {
                if (!row.IsBinaryDataNull())
                    row.BinaryData = null;
                row.Delete();
                this.data.ApplyDirtyProperty();
            }
            else
            {
                // The attachment id is logged, so a declined delete can be traced to its row.
                Logging.Log.ClientLog.Info("User decided not to delete the attachment number : " + row.AttachID);
            }
        }

        /// <summary>
        /// Validates, filters, appends, then reports. If the permission check or the settings call
        /// throws, the exception escapes after the finally block has refreshed the view, and no
        /// message is built.
        /// </summary>
        protected virtual void Attach(AttachmentTypeEnum attachmentType, string[] fileNames, string[] displayTexts)
        {
            string headerMessage = string.Empty;
            string footerMessage = string.Empty;
            string notAllowedAttachments = "";
            bool success = false;
            bool filesNotAllowed = false;
            bool filesSizeExceeded;

            try
            {
                SelraNia.Client.Logic.Utils.AttachmentHelper.ValidateUserCanAddTheAttachment(data, this.userID);

                // Settings are fetched from the server on every attach, so the white list follows
                // the user's current settings.
                ClientDataSets.CSettingsDataSet settings = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID);
                // Spaces are stripped and letters lowered before matching. For example, 'PDF,
                // Docx' becomes 'pdf,docx'.
                string AttachmentsWhiteList = settings.AttachmentsWhiteList.Replace(" ", "").ToLower();

                // Only EMBEDDED and LINK attachments are filtered; other types skip the white
                // list.
                if (attachmentType == AttachmentTypeEnum.EMBEDDED || attachmentType == AttachmentTypeEnum.LINK)
                {
                    // remove all files with extensions that not in the white list
                    if (fileNames != null && fileNames.Length > 0)
                    {
                        // Both arrays are passed by ref and replaced with only the allowed
                        // entries, which keeps file names and display texts aligned. The returned
                        // string lists the rejected names.
                        notAllowedAttachments = AttachmentHelper.RemoveAttachmentsNotInWhiteList(ref fileNames, ref displayTexts, attachmentType, AttachmentsWhiteList);

                        // When every file was rejected, nothing is appended and success stays
                        // false.
                        if (fileNames.Length == 0)
                        {
                            filesNotAllowed = true;
                        }
                    }
                }

                if (!filesNotAllowed)
                {
                    // A new appender per call writes rows into the current dataset for this user.
                    CommonUtils.Attachments.IAttachmentAppender attacher = new CommonUtils.Attachments.CDocAttachmentAppender(
                      this.data, this.userID);

                    // headerMessage is used when Attach reports failure, and footerMessage when it
                    // succeeds with a note. The size limit comes from DocumentAttachmentSize.
                    success = AttachmentHelper.Attach(fileNames, displayTexts, attachmentType, attacher, _documentAttachmentSize,
                      out headerMessage, out footerMessage, out filesSizeExceeded);
                }
            }
            finally
            {
                // The view is refreshed whether the attach succeeded, was rejected or threw.
                this.view.RefreshData();
            }

            // Failure takes the header and success takes the footer, then the rejected names are
            // appended on a new line. For example, when all files are rejected, success is false
            // and the header is empty, so only the AttachmentsNotAllowed caption followed by the
            // rejected names is shown.
            string errorMessage = null;
            if (!success)
            {
                errorMessage = headerMessage;
            }
            else if (!string.IsNullOrEmpty(footerMessage))
            {
                errorMessage = footerMessage;
            }

            if (!string.IsNullOrEmpty(notAllowedAttachments))
            {
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage += "\n" + Captions.AttachmentsNotAllowed + " " + notAllowedAttachments;
                }
                else
                {
                    errorMessage = Captions.AttachmentsNotAllowed + " " + notAllowedAttachments;
                }
            }

            // Nothing is shown when the attach succeeded with no note and no rejected files.
            if (!string.IsNullOrEmpty(errorMessage))
                MessagesHandler.Instance.ShowMessage(this.view.GetParentForm(), errorMessage);
        }

        /// <summary>
        /// Imports an existing attachment row through the appender. Unlike Attach, this method
        /// applies no white list itself, and it catches any exception and shows its message to the
        /// user before refreshing.
        /// </summary>
        protected virtual void AttachRow(ClientDataSets.CDocDataSet.AttachmentsRow rowToAttach)
        {
            try
            {
                SelraNia.Client.Logic.Utils.AttachmentHelper.ValidateUserCanAddTheAttachment(data, this.userID);

                CommonUtils.Attachments.CDocAttachmentAppender appender = new CommonUtils.Attachments.CDocAttachmentAppender(data, this.userID);
                appender.ImportAttachmentRow(rowToAttach);
            }
            catch (Exception e)
            {
                MessagesHandler.Instance.ShowMessage(this.view.GetParentForm(), e.Message);
            }
            finally
            {
                this.view.RefreshData();
            }
        }

        /// <summary>
        /// Uses bytes already held in the row when there are any; otherwise it fetches them
        /// synchronously from the server. A failed fetch is logged with the id and rethrown
        /// unchanged to the caller.
        /// </summary>
        protected virtual byte[] GetFileBinaryData(ClientDataSets.CDocDataSet.AttachmentsRow row)
        {
            long attachID = row.AttachID;

            byte[] bytes = null;
            if (row.IsBinaryDataNull())
            {
                try
                {
                    bytes = LogicFactories.AttachmentFactory.GetAttachmentData(this.userID, attachID);
                }
                catch (Exception e)
                {
                    Logging.Log.ClientLog.Error("Failed to get binary data of attachment " + attachID, e);
                    throw;
                }
            }
            else
            {
                bytes = row.BinaryData;
            }

            return bytes;
        }

        /// <summary>
        /// Starts the server download without waiting for it. The details object carries everything
        /// EndGetFileBinaryData needs later: the names, type, open and temp flags, id and error
        /// handler. Progress goes to UpdateProgress, filtered by a fresh request guid.
        /// </summary>
        protected virtual void BeginGetFileBinaryData(ClientDataSets.CDocDataSet.AttachmentsRow row,
            string filename, bool open, bool isTempFile, SOAP.AttachmentRequestFailed requestErrorHandler)
        {
            //download async with progress notifications
            long attachID = row.AttachID;

            try
            {
                // Each request gets a new guid, so progress events from an older request stop
                // reaching the view once a newer one starts.
                m_requestGuid = System.Guid.NewGuid().ToString();
                SOAP.AttachmentRequestCompleted attachRequestCompleted = null;
                attachRequestCompleted = new SOAP.AttachmentRequestCompleted(this.EndGetFileBinaryData);
                SOAP.AttachmentProgressNotifierDetails details = new SOAP.AttachmentProgressNotifierDetails(m_requestGuid,
              new SOAP.ProgressNotifierDelegate(UpdateProgress), attachRequestCompleted, requestErrorHandler,
             row.Name, filename, (AttachmentTypeEnum)row.AttachType, open, isTempFile, attachID);
                LogicFactories.AttachmentFactory.GetAttachmentDataAsync(this.userID, attachID, details);
            }
            catch (Exception ex)
            {
                // Wraps any failure to start the request, adding the attachment id.
                throw new Exception("Failed to get attachment binary data. id: " + attachID, ex);
            }
        }

        /// <summary>
        /// Completion callback. It unpacks the details and calls the full overload, so both
        /// download routes share the same writing logic.
        /// </summary>
        protected virtual void EndGetFileBinaryData(Exception ex, byte[] bytes, SOAP.AttachmentProgressNotifierDetails details)
        {
            this.EndGetFileBinaryData(ex, bytes, details.OrigFileName, details.FileName, details.AttachmentType,
              details.Open, details.IsTempFile, details.AttachmentDownloadedErrorHandler, details.AttachID);
        }

        /// <summary>
        /// On the synchronous route this runs on the background download thread. It needs a target
        /// file name and an attachment type whose implementation is Embedded; both checks throw
        /// before the view is notified.
        /// </summary>
        protected virtual void EndGetFileBinaryData(Exception ex, byte[] bytes, string originalFileName, string newFileName,
        AttachmentTypeEnum attachType, bool open, bool isTempFile, SOAP.AttachmentRequestFailed attachmentDownloadedErrorHandler, long attachId)
        {
            Logging.ExceptionHelper.ThrowIfArgumentNullOrEmpty(newFileName, "filename");

            if (AttachmentInfo.GetImplementation(attachType) != AttachmentImplementationEnum.Embedded)
                throw new InvalidOperationException("This method only works with embedded attachments.");

            // The view is told the download ended before the outcome is handled, so progress
            // feedback can close even on error.
            view.NotifyDownloadCompleted();

            // The chosen text gets only the file name in its placeholder, not the full path.
            string msg = open ? Messages.Errors.AttachmentOpenUnexpectedError : Messages.Errors.AttachmentSaveUnexpectedError;

            // A download error goes to the caller's handler when one is given. Otherwise it goes
            // to the UI exception handler, wrapped with the formatted message. No file is written
            // in either case.
            if (ex != null)
            {
                if (attachmentDownloadedErrorHandler != null)
                {
                    attachmentDownloadedErrorHandler(ex, originalFileName, attachType, open);
                }
                else
                {
                    UIUtils.UIExceptionHandler.HandleException(new Exception(
                       string.Format(msg, Path.GetFileName(originalFileName)), ex));
                }
            }
            else
            {
                // Null bytes without an error do nothing: no file is written, nothing is opened
                // and nothing is tracked.
                if (bytes != null)
                {
                    try
                    {
                        switch (attachType)
                        {
                            // Meeting data is parsed from the bytes and saved through the zipped
                            // meeting handler rather than written raw.
                            case AttachmentTypeEnum.MEETING:
                                {
                                    MeetingData data;
                                    data = MeetingDataFactory.Instance.LoadMeetingData(bytes);
                                    // Resets the attributes of an existing file first, since an
                                    // earlier read-only temp copy would otherwise block the save.
                                    if (File.Exists(newFileName))
                                        File.SetAttributes(newFileName, FileAttributes.Normal);

                                    MeetingZippedDataHandler.Instance.Save(newFileName, data);
                                    // Temp copies are made read-only after writing. Meeting and
                                    // document attachments open through OpenActionDocFileOrLink
                                    // and are not added to the open-attachment map, so edits to
                                    // them are not picked up later.
                                    if (isTempFile)
                                        fileHelper.SetAttribute(newFileName, FileAttributes.ReadOnly);

                                    if (open)
                                        OpenActionDocFileOrLink(newFileName);
                                }
                                break;

                            // Written as received, without the decompression that the default
                            // branch applies.
                            case AttachmentTypeEnum.DOCUMENT_EMBEDDED:
                                {
                                    fileHelper.WriteAllBytes(newFileName, bytes);
                                    if (isTempFile)
                                        fileHelper.SetAttribute(newFileName, FileAttributes.ReadOnly);
                                    if (open)
                                        OpenActionDocFileOrLink(newFileName);
                                }
                                break;
                            default:
                                {
                                    // Other types may arrive compressed. IsCompressed decides, so
                                    // uncompressed data is written unchanged.
                                    if (Compressor.Instance.IsCompressed(bytes))
                                    {
                                        bytes = Compressor.Instance.Decompress(bytes);
                                    }
                                    fileHelper.WriteAllBytes(newFileName, bytes);
                                    if (open)
                                        OpenFile(newFileName, newFileName, attachId);
                                    // Recorded whether the file was opened or only saved,
                                    // replacing any earlier entry for the same id, so later edits
                                    // to this path can be detected.
                                    AddOpenAttachment(newFileName, originalFileName, attachId);
                                }
                                break;
                        }
                    }
                    catch (Exception ex1)
                    {
                        // Write or open failures follow the same route as download errors. Without
                        // a handler they are logged and published rather than passed to the UI
                        // exception handler.
                        if (attachmentDownloadedErrorHandler != null)
                        {
                            attachmentDownloadedErrorHandler(ex1, originalFileName, attachType, open);
                        }
                        else
                        {
                            string msg1 = string.Format(msg, Path.GetFileName(originalFileName));
                            Logging.Log.ClientLog.Error(msg1, ex1);
                            ExceptionManagement.ExceptionHandler.Instance.Publish(ex1, msg1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards only notifications with Recieving status that belong to the current request.
        /// Other statuses and older guids are dropped.
        /// </summary>
        private void UpdateProgress(object sender, SOAP.ProgressNotifierEventArgs progressArgs)
        {
            if (progressArgs.Guid == this.m_requestGuid)
            {
                if (progressArgs.Status == SOAP.ProgressStatus.Recieving)
                {
                    view.UpdateProgress(sender, progressArgs);
                }
            }
        }

        /// <summary>
        /// Reopens a tracked local copy using its stored path, original name and id.
        /// </summary>
        protected virtual void OpenFile(OpenAttachment oa)
        {
            if (oa == null)
                throw new ArgumentNullException("oa");

            OpenFile(oa.Path, oa.OriginalFilename, oa.AttachID);
        }

        /// <summary>
        /// When running inside Word with ForceNewWordProcess set, a file associated with that same
        /// Word starts in a separate Word process; every other file goes to OpenNormalFile. Any
        /// failure is wrapped with the original file name, logged and published, and never
        /// rethrown.
        /// </summary>
        protected virtual void OpenFile(string fileName, string origFileName, long attachId)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");

            try
            {
                if (ShouldOpenNewWordProcess(fileName))
                {
                    OpenFileInNewWordProcess(fileName);
                }
                else
                {
                    OpenNormalFile(fileName);
                }
            }
            catch (Exception ex)
            {
                // encapsulate original message in new exception
                Exception e = new Exception(string.Format(Messages.Errors.AttachmentOpenUnexpectedError, origFileName), ex);
                Logging.Log.ClientLog.Error(e.Message, e);
                ExceptionManagement.ExceptionHandler.Instance.Publish(e);
            }
        }

        /// <summary>
        /// Opens a file with its associated program.
        /// If there is nothing assocaited with the file's file type, run rundll32.exe to let Windows ask for a program.
        /// </summary>
        /// <param name="filename"></param>
        /// <exception cref="ArgumentNullException">If filename is null or an empty sting</exception>
        /// <exception cref="FileNotFoundException">If the file does not exists</exception>
        /// <exception cref="ComponentModel.Win32Exception">Cannot start a process on the file</exception>
        private void OpenNormalFile(string filename)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = filename;
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo = info;

            try
            {
                p.Start();
            }
            catch (Win32Exception ex1)
            {
                // Native error code 1155 falls back to the Open With dialog through rundll32. Any
                // other Win32 error is rethrown here and caught by the outer catch below, which
                // publishes it instead of letting it escape.
                try
                {
                    //// There is no program assocaited with the file type
                    if (ex1.NativeErrorCode == 1155)
                    {
                        Logging.Log.ClientLog.Warn("No application is associated with file type '" + Path.GetExtension(filename) + "' (NativeErrorCode 1155). Trying to use [rundll32.exe]...");
                        try
                        {
                            System.Diagnostics.Process.Start("rundll32.exe", "shell32.dll,OpenAs_RunDLL " + filename);
                        }
                        catch (Exception ex2)
                        {
                            // A failed fallback is only logged, together with the first Win32
                            // error, and is not published.
                            Logging.Log.ClientLog.Error("Failed to start process [rundll32.exe] to open '" + filename + "'.", ex2);
                            Logging.Log.ClientLog.Error("Previous Win32Exception:", ex1);
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                catch (Exception e)
                {
                    ExceptionManagement.ExceptionHandler.Instance.Publish(e);
                }
            }

        }

        /// <summary>
        /// Returns true only when the view forces a new Word process, the current process is Word,
        /// and the executable associated with the file's extension is the same path as the running
        /// one. For example, inside WINWORD.EXE, opening report.docx whose association resolves to
        /// that same executable returns true.
        /// </summary>
        protected bool ShouldOpenNewWordProcess(string filename)
        {
            if (!this.view.ForceNewWordProcess)
                return false;

            string currentExePath;
            if (!IsWordProcess(out currentExePath))
                return false;


            string msoExePath = Win32.Shlwapi.GetAssociatedExecutablePath(Path.GetExtension(filename));
            return (string.Equals(currentExePath, msoExePath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Checks both the file name of the main module's path and its module name, ignoring case.
        /// The path is returned either way for the comparison in ShouldOpenNewWordProcess.
        /// </summary>
        protected bool IsWordProcess(out string currentExePath)
        {
            System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            currentExePath = currentProcess.MainModule.FileName;

            return (string.Equals(Path.GetFileName(currentExePath), "WINWORD.EXE", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(currentProcess.MainModule.ModuleName, "WINWORD.EXE", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Starts WINWORD.EXE with the file quoted as the last argument. A start failure is
        /// rethrown, wrapped with the file name, and OpenFile catches it.
        /// </summary>
        protected void OpenFileInNewWordProcess(string filename)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = "WINWORD.EXE";
            info.Arguments = string.Format("/foobar /q \"{0}\"", filename);
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo = info;

            try
            {
                p.Start();
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error while trying to open the file '{0}' in a new word process.", filename),
                    e);
            }
        }

        /// <summary>
        /// Adds a /UserID switch to the arguments, then starts either a new Word instance with the
        /// quoted file appended, or the file itself with only the switch. For example, user 15 and
        /// C:\t\a.docx give ' /UserID=15 "C:\t\a.docx"' on the Word route.
        /// </summary>
        protected virtual void OpenActionDocFileOrLink(string fileName)
        {
            try
            {
                StringBuilder stbCommandLineArguments = new StringBuilder();
                stbCommandLineArguments.Append(" /UserID=");
                stbCommandLineArguments.Append(this.UserID); //add userID on command line argument when open attachment 13.3.2007

                // A rooted path that does not exist stops here with a message to the user.
                if (CanOpenFile(fileName))
                {
                    bool isNewInstanceRequired = LogicUtils.WordInstanceHelper.isNewInstanceOfWordRequired();
                    bool isECM = ClientProxy.Instance.ABSettings.Document.IsECM;
                    // ECM documents always use the file's own program, even when a new Word
                    // instance would be required.
                    if (isNewInstanceRequired && !isECM)
                    {
                        Logging.Log.ClientLog.Info("Entered OpenActionDocFileOrLink - open new instance, FileName: " + fileName);
                        stbCommandLineArguments.Append(String.Format(" \"{0}\"", fileName));

                        System.Diagnostics.Process.Start(SelraNia.Client.Logic.Properties.Settings.Default.WinWordProcessName, stbCommandLineArguments.ToString());
                    }
                    else
                    {
                        Logging.Log.ClientLog.Info("Entered OpenActionDocFileOrLink - open default program");
                        System.Diagnostics.Process.Start(fileName, stbCommandLineArguments.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and published, never rethrown to the caller.
                Logging.Log.ClientLog.Error(ex.Message, ex);
                ExceptionManagement.ExceptionHandler.Instance.Publish(ex);
            }
        }

        /// <summary>
        /// An empty FileName is reported as an invalid link, using the original name. Types in the
        /// ActionMail context open through OpenActionDocFileOrLink; all other types go through
        /// OpenFile.
        /// </summary>
        protected virtual void OpenLinkOrURL(AttachmentDownloadEventArgs args)
        {
            if (string.IsNullOrEmpty(args.FileName))
            {
                Exception ex = new Exception(string.Format(Messages.Errors.InvalidLinkOrUrl, args.OrigFileName));
                Logging.Log.ClientLog.Error(ex.Message, ex);
                ExceptionManagement.ExceptionHandler.Instance.Publish(ex);
                return;
            }

            if (AttachmentInfo.GetContext((AttachmentTypeEnum)args.AttachmentRow.AttachType) == AttachmentContextEnum.ActionMail)
            {
                if (string.IsNullOrEmpty(args.FileName) == false) //For DOCTAL may be skipped
                    OpenActionDocFileOrLink(args.FileName);
            }
            else
            {
                OpenFile(args.FileName, args.OrigFileName, args.AttachmentRow.AttachID);
            }
        }

        /// <summary>
        /// For an EMBEDDED open request whose tracked local copy still exists, it reopens that copy
        /// instead of downloading and sets Cancel on the arguments. Otherwise it downloads either
        /// asynchronously with progress or on a background thread.
        /// </summary>
        protected virtual void DownloadAttachment(AttachmentDownloadEventArgs args)
        {
            ClientDataSets.CDocDataSet.AttachmentsRow row = args.AttachmentRow;

            // Only EMBEDDED rows reuse copies. A copy deleted from disk falls through to a fresh
            // download, which then replaces the map entry.
            if (row.AttachType == (int)AttachmentTypeEnum.EMBEDDED && args.Open && _openAttachments.ContainsKey(row.AttachID))
            {
                OpenAttachment oa = _openAttachments[row.AttachID];
                if (fileHelper.Exists(oa.Path))
                {
                    OpenFile(oa);
                    args.Cancel = true;
                    return;
                }
            }

            if (args.SendProgressNotifications)
            {
                //download async
                BeginGetFileBinaryData(row, args.FileName, args.Open, args.IsTempFile, args.DownloadRequestErrorHandler);
            }
            else
            {
                //download sync
                StartDownloadThread(args);
            }
        }

        /// <summary>
        /// Runs as a background thread, so it does not keep the process alive. The arguments object
        /// is the only state passed to it.
        /// </summary>
        private void StartDownloadThread(AttachmentDownloadEventArgs args)
        {
            ParameterizedThreadStart ts = new ParameterizedThreadStart(DownloadFileInThread);
            new Thread(ts) { Name = "AttachmentDownload", IsBackground = true }.Start(args);
        }

        /// <summary>
        /// Fetches the bytes, captures any exception instead of throwing, and hands both to
        /// EndGetFileBinaryData, so success and failure are reported through one path.
        /// </summary>
        private void DownloadFileInThread(object state)
        {
            AttachmentDownloadEventArgs args = null;
            ClientDataSets.CDocDataSet.AttachmentsRow row = null;
            // Default type used if reading the row fails before the real type is known.
            AttachmentTypeEnum attachType = AttachmentTypeEnum.EMBEDDED;

            Exception ex = null;
            byte[] bytes = null;
            try
            {
                args = (AttachmentDownloadEventArgs)state;
                row = args.AttachmentRow;
                attachType = (AttachmentTypeEnum)row.AttachType;
                bytes = GetFileBinaryData(row);
            }
            catch (Exception e)
            {
                ex = e;
            }
            finally
            {
                EndGetFileBinaryData(ex, bytes, args.OrigFileName, args.FileName, attachType, args.Open, args.IsTempFile,
                    args.DownloadRequestErrorHandler, row.AttachID);
            }
        }

        #region Internal Methods

        /// <summary>
        /// Offline mode turns off every command set here except CanEdit, which it leaves as it was.
        /// Online, each flag is recomputed from the document rules, the primary document and the
        /// current selection.
        /// </summary>
        internal virtual void ToggleCommands()
        {
            if (this.view.IsOfflineMode)
            {
                this.view.CanAttach = this.view.CanPermission =
                    this.view.CanOpen = this.view.CanRemove = this.view.CanSave =
                    this.view.CanAddDescription = this.view.CanAddDisplayText = false;
            }
            else
            {
                // The Add rule is queried once and reused for CanAttach and CanAddDisplayText.
                bool isAllowAttachments = DocumentRuleHelper.Instance.GetIsAllowAttachments(this.UserID, "Add", this.Data, this.Template);

                List<ClientDataSets.CDocDataSet.AttachmentsRow> selectedRows = this.view.SelectedAttachments;
                this.view.CanAttach = (this.Data != null
              && this.Data.PrimaryDoc != null && this.Data.PrimaryDoc.CanAddAttachment) && isAllowAttachments;
                // Only the creator of the primary document may change permissions. Like
                // CanAttach, this line checks data.PrimaryDoc for null.
                this.view.CanPermission = this.data.PrimaryDoc != null && this.data.PrimaryDoc.CreatedBy == this.userID;

                // Open, description and display text need exactly one selected row. For example,
                // two selected rows turn off all three.
                bool selectionIsEmpty = (selectedRows == null || selectedRows.Count == 0);
                bool selectionHasSingleRow = selectedRows != null && selectedRows.Count == 1;
                this.view.CanOpen = selectionHasSingleRow;
                this.view.CanAddDescription = selectionHasSingleRow;
                // Display text is allowed only for a URL or LINK row, and only when the Add rule
                // permits attachments.
                this.view.CanAddDisplayText = selectionHasSingleRow && isAllowAttachments && selectedRows.TrueForAll(
                  delegate(ClientDataSets.CDocDataSet.AttachmentsRow row)
                  {
                      if (row == null || row.IsAttachTypeNull())
                          return false;

                      if (row.AttachType != (int)AttachmentTypeEnum.URL &&
                        row.AttachType != (int)AttachmentTypeEnum.LINK &&
                        row.AttachType != (int)AttachmentTypeEnum.URL)
                      {
                          return false;
                      }

                      return true;
                  }
                );

                // Every selected row must pass the check, so one row that cannot be deleted turns
                // off Remove for the whole selection.
                this.view.CanRemove = DocumentRuleHelper.Instance.GetIsAllowAttachments(this.UserID, "Delete", this.Data, this.Template) &&
                    !selectionIsEmpty && selectedRows.TrueForAll(
                  delegate(ClientDataSets.CDocDataSet.AttachmentsRow row)
                  {
                      // Rows whose delete flag is unknown or false, or whose type is unknown, cannot
                      // be removed. DOCTAL, URL and MEETING rows can be removed only in the email context.
                      if (row == null || row.IsCanDeleteNull() || row.IsAttachTypeNull())
                          return false;

                      if (!row.CanDelete)
                          return false;

                      if (row.AttachType == (int)AttachmentTypeEnum.DOCUMENT_EMBEDDED ||
                        row.AttachType == (int)AttachmentTypeEnum.URL ||
                        row.AttachType == (int)AttachmentTypeEnum.MEETING)
                      {
                          if (!_isEmail)
                              return false;
                      }

                      return true;
                  }
                );

                // Save is offered only for a single EMBEDDED, DOCUMENT_EMBEDDED or MEETING row.
                this.view.CanSave = selectionHasSingleRow && selectedRows.TrueForAll(
                  delegate(ClientDataSets.CDocDataSet.AttachmentsRow row)
                  {
                      return
                        row != null
                        ? row.AttachType == (int)AttachmentTypeEnum.EMBEDDED || row.AttachType == (int)AttachmentTypeEnum.DOCUMENT_EMBEDDED ||
                        row.AttachType == (int)AttachmentTypeEnum.MEETING
                        : false;
                  }
                );

                // Edit needs the view to allow editing and a single row whose type belongs to the
                // ActionMail context.
                this.view.CanEdit = view.AllowEdit && selectionHasSingleRow && selectedRows[0] != null
                  && AttachmentInfo.GetContext((AttachmentTypeEnum)selectedRows[0].AttachType) == AttachmentContextEnum.ActionMail;
            }
        }

        /// <summary>
        /// A rooted path that does not exist shows a not-found message and returns false. Relative
        /// paths are accepted without a check, and a null path throws.
        /// </summary>
        private bool CanOpenFile(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (Path.IsPathRooted(path) && !File.Exists(path))
            {
                string msg = string.Format(Messages.Errors.FileNotFound, path);
                MessageBoxExLib.LocalizedMessageBox.Show(
                  view.GetParentForm(), msg, Captions.SelraNia, MessageBoxExLib.MessageBoxExButtons.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as any tracked local copy reports a change. An empty map gives
        /// false.
        /// </summary>
        public bool HasModifiedAttachments()
        {
            foreach (KeyValuePair<long, OpenAttachment> pair in _openAttachments)
            {
                if (pair.Value.IsModified())
                    return true;
            }

            return false;
        }

        public void UpdateOpenAttachmentData(bool alwaysUseModifiedAttachments)
        {
            Actions.ModifiedAttachmentAction action;
            Dictionary<long, OpenAttachment> updatedAttachments;
            UpdateOpenAttachmentData(out action, out updatedAttachments, alwaysUseModifiedAttachments);
        }

        /// <summary>
        /// Collects the modified copies, decides how to apply them, then applies them. Without the
        /// Add rule the action stays Ignore and the map is cleared. Ids above zero prompt the user
        /// unless the flag is set, while copies with no such id are replaced silently. For example,
        /// ids 12 and -1 with the flag false show the prompt with a count of 2.
        /// </summary>
        public void UpdateOpenAttachmentData(out Actions.ModifiedAttachmentAction action,
         out Dictionary<long, OpenAttachment> updatedAttachments, bool alwaysUseupdatedAttachments)
        {
            action = Actions.ModifiedAttachmentAction.Ignore;    //initialize

            updatedAttachments = GetModifiedAttachments();
            // With no modified copies the map, including its unmodified entries, is left as it
            // was.
            if (updatedAttachments.Count < 1)
            {
                return;
            }

            if (DocumentRuleHelper.Instance.GetIsAllowAttachments(this.UserID, "Add", this.Data, this.Template))
            {
                if (alwaysUseupdatedAttachments == false && ContainsExistingAttachment(updatedAttachments))
                {
                    action = view.ShowModifiedAttachmentPrompt(updatedAttachments.Count);
                }
                else
                {
                    action = Actions.ModifiedAttachmentAction.Replace;
                }
            }

            // Ignore, whether the user chose it or the rule forced it, drops tracking for every
            // copy, modified or not.
            if (action != Actions.ModifiedAttachmentAction.Ignore)
            {
                ProcessUpdatedAttachments(action, updatedAttachments);
            }
            else
            {
                _openAttachments.Clear();
            }
        }

        /// <summary>
        /// Returns a Dictionary containing all the modified attachments for the current document.
        /// </summary>
        /// <returns></returns>
        private Dictionary<long, OpenAttachment> GetModifiedAttachments()
        {
            // The capacity is the full map size, since at most every entry can be modified.
            Dictionary<long, OpenAttachment> list = new Dictionary<long, OpenAttachment>(this._openAttachments.Count);
            foreach (KeyValuePair<long, OpenAttachment> pair in _openAttachments)
            {
                if (pair.Value.IsModified())
                {
                    list.Add(pair.Value.AttachID, pair.Value);
                }
            }

            return list;
        }

        private bool ContainsExistingAttachment(Dictionary<long, OpenAttachment> dict)
        {
            foreach (KeyValuePair<long, OpenAttachment> pair in dict)
            {
                // Only positive ids count as attachments that already exist; zero and negative ids
                // count as new.
                if (pair.Key > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Replace overwrites the original row's bytes; AddAsNew appends a new row with the copy's
        /// bytes; any other action throws. Each processed copy is removed from the map, so
        /// unmodified copies stay tracked. If one copy fails, the earlier ones are already applied
        /// and removed, and the later ones remain.
        /// </summary>
        private void ProcessUpdatedAttachments(Actions.ModifiedAttachmentAction action, Dictionary<long, OpenAttachment> list)
        {
            Action<OpenAttachment> actionToPerform;

            if (action == Actions.ModifiedAttachmentAction.Replace)
            {
                actionToPerform = ReplaceEmbeddedAttachment;
            }
            else if (action == Actions.ModifiedAttachmentAction.AddAsNew)
            {
                actionToPerform = DuplicateEmbeddedAttachment;
            }
            else
            {
                throw new InvalidOperationException();
            }

            foreach (KeyValuePair<long, OpenAttachment> pair in list)
            {
                actionToPerform(pair.Value);
                this._openAttachments.Remove(pair.Value.AttachID);
            }
        }

        private void DuplicateEmbeddedAttachment(OpenAttachment oa)
        {
            // The original row supplies the type and display text for the new row. A missing row
            // throws.
            ClientDataSets.CDocDataSet.AttachmentsRow originalRow = data.Attachments.FindByAttachID(oa.AttachID);
            if (originalRow == null)
                throw new Exception(string.Format("Cannot find original row with ID {0}.", oa.AttachID));

            // Reads the edited local file. Read errors propagate to the caller.
            byte[] bytes = File.ReadAllBytes(oa.Path);

            CommonUtils.Attachments.CDocAttachmentAppender appender = new CommonUtils.Attachments.CDocAttachmentAppender(
              this.data, this.userID);
            // The new row takes the copy's original file name rather than its local path.
            appender.AddAttachmentRow(oa.OriginalFilename, (AttachmentTypeEnum)originalRow.AttachType, bytes, originalRow.IsDisplayTextNull() ? null : originalRow.DisplayText);
        }

        private void ReplaceEmbeddedAttachment(OpenAttachment oa)
        {
            ClientDataSets.CDocDataSet.AttachmentsRow originalRow = data.Attachments.FindByAttachID(oa.AttachID);
            if (originalRow == null)
                throw new Exception(string.Format("Cannot find row with ID {0}.", oa.AttachID));

            // Only the bytes are replaced; the row's name and display text stay as they were.
            originalRow.BinaryData = File.ReadAllBytes(oa.Path);

            // A row added in this session and an existing row both keep their id. The id is
            // assigned again after the binary data is replaced.
            originalRow.AttachID = oa.AttachID;
        }

        /// <summary>
        /// Any earlier entry for the same id is replaced, so the map always points to the most
        /// recently written path.
        /// </summary>
        private void AddOpenAttachment(string fileName, string origFileName, long attachId)
        {
            OpenAttachment oa = new OpenAttachment(fileName, origFileName, attachId);
            if (_openAttachments.ContainsKey(attachId))
                _openAttachments.Remove(attachId);

            _openAttachments.Add(attachId, oa);
        }

        private void ClearOpenAttachments()
        {
            _openAttachments.Clear();
        }

        /// <summary>
        /// This public refresh only forgets tracked local copies; the dataset and the view are left
        /// as they are.
        /// </summary>
        public void RefreshData()
        {
            ClearOpenAttachments();
        }
        #endregion
        #endregion
    }
}
