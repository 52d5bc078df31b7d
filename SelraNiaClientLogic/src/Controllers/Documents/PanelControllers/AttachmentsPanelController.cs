/*
 * Drives the document's attachments panel by turning the panel's row events into dialogs, changes
 * to the dataset's Attachments table, or file operations. A new attachment starts as a detached
 * row and is edited in an AttachmentDialog. It joins the table only after its file exists, passes
 * the size check and, if embedded, is read into BinaryData. Opening or saving an embedded
 * attachment packs the row, target path and the caller's cultures into a SaveEmbeddedFileAsArgs
 * and queues the write on the thread pool. For opening, a callback then starts the written file.
 * Delete, edit and save-to-disk states follow the selected row.
 */
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.UI.MessageBoxExLib;
using System.Diagnostics;
using System.IO;
using SelraNia.Common.Logging;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Process.Proxy;
using System.Windows.Forms;
using CDocDataSet = SelraNia.Common.ClientDataSets.CDocDataSet;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.ServiceAgents;
using Messages = SelraNia.Shared.Resources.Messages;
using AttachmentTypeEnum = SelraNia.Common.Types.AttachmentTypeEnum;
using AttachmentImplementationEnum = SelraNia.Common.Types.AttachmentImplementationEnum;
using AttachmentInfo = SelraNia.Common.Types.AttachmentInfo;

namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
    /// <summary>
    /// Contains the methods and events responsible for the handling of the Attachments Panel.
    /// </summary>
    internal class AttachmentsPanelController : BaseDocumentPanelController
    {
        #region Internal Methods

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="userID">ID of the user.</param>
        /// <param name="panel">UI panel.</param>
        internal AttachmentsPanelController(long userID, AttachmentsPanel panel)
            : base(userID, panel)
        {
        }

        #endregion

        #region Private Proprieties
        /// <summary>
        /// Attachment Panel.
        /// </summary>
        private AttachmentsPanel AttachmentsPanel
        {
            get
            {
                // Returns null when the base control is not an AttachmentsPanel; every handler
                // below relies on this cast.
                return m_userControl as AttachmentsPanel;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Registers the events of the controller.
        /// </summary>
        protected override void RegisterEvents()
        {
            // Base registration runs first. Panel_Edit and Panel_AfterPanelEdit both subscribe to
            // Edit, and handlers run in subscription order, so the dialog has closed and the row
            // is updated before the button states are recomputed.
            base.RegisterEvents();   
            AttachmentsPanel.NewAttachment += new EventHandler<EventArgs<AttachmentTypeEnum>>(Panel_NewAttachment);
            AttachmentsPanel.Open += new EventHandler<DataRowEventArgs>(Panel_Open);
            AttachmentsPanel.Save += new EventHandler<DataRowEventArgs>(Panel_Save);
            AttachmentsPanel.Edit += new EventHandler<DataRowEventArgs>(Panel_Edit);
            AttachmentsPanel.Edit += new EventHandler<DataRowEventArgs>(Panel_AfterPanelEdit);
            // Execute and Open lead to the same OpenFileInAnotherProcess call.
            AttachmentsPanel.Execute += new EventHandler<DataRowEventArgs>(AttachmentsPanel_Exec);
            AttachmentsPanel.Delete += new EventHandler<DataRowEventArgs>(Panel_Delete);
            AttachmentsPanel.GridSelectionChanged +=new EventHandler<DataRowEventArgs>(AttachmentsPanel_GridSelectionChanged);
        }
        
        /// <summary>
        /// Executes when the pane event, stast the process.
        /// </summary>
        /// <param name="sender">Pane.</param>
        /// <param name="e">Args.</param>
        private void AttachmentsPanel_Exec(object sender, DataRowEventArgs e)
        {
            OpenFileInAnotherProcess(e.Row as CDocDataSet.AttachmentsRow);
        }

        /// <summary>
        /// Called after the edit is done, i.e. updates the UI CanSaveSate.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Panel_AfterPanelEdit(object sender, DataRowEventArgs e)
        {
            // Reuses the selection handler so the Delete, Edit and Save-to-disk states reflect the
            // row after the dialog's changes.
            AttachmentsPanel_GridSelectionChanged(sender, e);
        }

        /// <summary>
        /// Deletes selected row.
        /// </summary>
        /// <param name="attachmentsRow">Selected attachment.</param>
        private void DeleteAttachment(CDocDataSet.AttachmentsRow attachmentsRow)
        {
            // Confirmation is asked only for a non-null row; any answer other than Yes leaves the
            // row untouched.
            if (attachmentsRow != null && MessagesHandler.Instance.AskYesNo(Messages.Confirmations.DeleteAttachment) == DialogResultEx.Yes)
            {
                // A row added since the last accept is removed from the table outright; a row
                // loaded from the dataset is only marked Deleted for change tracking.
                attachmentsRow.Delete();
            }
        }

        /// <summary>
        /// Opens a new AttachmentDialog for the selected attahcment.
        /// </summary>
        /// <param name="selectedAttachment">Selected attachment.</param>
        private void OpenAttachmentDetails(CDocDataSet.AttachmentsRow selectedAttachment)
        {
            if (selectedAttachment == null) return;

            // The dialog is built for the row's stored attachment type, cast back from its int
            // column.
            AttachmentDialog dlgAttachmentDetails = new AttachmentDialog((AttachmentTypeEnum)selectedAttachment.AttachType);

            // A detached row is a new attachment not yet in the table. Any other state means an
            // existing attachment, whose file cannot be swapped, so the choose-file button is
            // turned off.
            if (selectedAttachment.RowState != DataRowState.Detached)
            {
                dlgAttachmentDetails.EnablebtnChooseFile = false;
            }

            // Any result but OK discards the edits; for a new row this means it is never added to
            // the table.
            if (openDialog(dlgAttachmentDetails, selectedAttachment) != DialogResult.OK) return;

            updateDataRow(dlgAttachmentDetails, selectedAttachment);
        }

        /// <summary>
        /// Validates the size of the attachment to be added. If the size is too big, message will be shown and method will return
        /// with false, if not it will return with true.
        /// </summary>
        /// <param name="cdoc"></param>
        /// <param name="selectedAttachment"></param>
        /// <returns></returns>
        private static bool ValidateAttachmentSize(CDocDataSet cdoc, CDocDataSet.AttachmentsRow selectedAttachment)
        {
            // Only embedded attachments carry their content in the document, so links and URLs
            // always pass.
            if (selectedAttachment.Implementation == AttachmentImplementationEnum.Embedded)
            {
                // Name holds the chosen path; a bare file name is resolved against the current
                // directory, which CreateNewAttachment may have set.
                FileInfo f = new FileInfo(selectedAttachment.Name);
                // The setting is in megabytes: a setting of 10 gives a limit of 10 * 1024 * 1024 =
                // 10,485,760 bytes.
                if ((f.Length) > (ClientProxy.Instance.ABSettings.FilesAndFolders.MaximumAttachmentSize * 1024 * 1024))
                {
                    MessagesHandler.Instance.ShowMessage(Messages.Validations.AttachmentSizeLimit);
                    return false;
                }

                // The limit also applies to this file plus every attachment added but not yet
                // saved, that is Added rows with binary data; rows loaded earlier are not counted.
                // With a 10 MB limit, 6 MB pending and a 5 MB file, the total is 11 MB and the
                // file is refused.
                long totalSize = f.Length;
                foreach (CDocDataSet.AttachmentsRow attach in cdoc.Attachments)
                {
                    if (attach.RowState == DataRowState.Added && !attach.IsBinaryDataNull())
                    {
                        totalSize += attach.BinaryData.Length;
                    }
                }
                if (totalSize > (ClientProxy.Instance.ABSettings.FilesAndFolders.MaximumAttachmentSize * 1024 * 1024))
                {
                    MessagesHandler.Instance.ShowMessage(Messages.Validations.AttachmentSizeLimit);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the data row of the selected attachment data row based on the changes made in the dialog.
        /// </summary>
        /// <param name="dlgAttachmentDetails">AttachmentDialog.</param>
        /// <param name="selectedAttachment">Selected attachment.</param>
        private void updateDataRow(AttachmentDialog dlgAttachmentDetails, CDocDataSet.AttachmentsRow selectedAttachment)
        {
            // A detached row comes from CreateNewAttachment and still has to be checked and added;
            // an attached row is an edit of an existing attachment.
            if (selectedAttachment.RowState == DataRowState.Detached)
            {
                // If an embedded file no longer exists at the chosen path, the new row is dropped
                // without a message.
                if (selectedAttachment.Implementation == AttachmentImplementationEnum.Embedded && !File.Exists(dlgAttachmentDetails.FileName)) return;
                
                selectedAttachment.Notes = dlgAttachmentDetails.FileDescription;
                selectedAttachment.Name = dlgAttachmentDetails.FileName;
                selectedAttachment.AttachType = selectedAttachment.AttachType;
               
                // The size check runs after Name is set because it reads the file length from that
                // path.
                if (!ValidateAttachmentSize(DocDataSource, selectedAttachment)) return;

                if (selectedAttachment.Implementation == AttachmentImplementationEnum.Embedded)
                {
                    try
                    {
                        // The content is copied into the row now, so the attachment no longer
                        // depends on the file on disk; a read failure is published and the row is
                        // not added.
                        selectedAttachment.BinaryData = File.ReadAllBytes(selectedAttachment.Name);
                    }
                    catch (Exception e)
                    {
                        ExceptionHandler.Instance.Publish(e);
                        return;
                    }
                }
                // Only here, after every check has passed, does the new row join the Attachments
                // table.
                if (selectedAttachment.RowState == DataRowState.Detached)
                {
                    ((CDocDataSet)DataSource).Attachments.AddAttachmentsRow(selectedAttachment);
                }
            }
            else
            {
                // For existing attachments only the notes can change, plus the name for URL
                // attachments, matching the address field the dialog enables.
                selectedAttachment.Notes = dlgAttachmentDetails.FileDescription;
                if (selectedAttachment.AttachType == (int)AttachmentTypeEnum.URL)
                {
                    selectedAttachment.Name = dlgAttachmentDetails.FileName;
                }
            }
        }

        /// <summary>
        /// Opens a dialog.
        /// </summary>
        /// <returns>Return value of the dialog.</returns>
        private DialogResult openDialog(AttachmentDialog dlgAttachmentDetails, CDocDataSet.AttachmentsRow selectedAttachment)
        {
            BaseController.SetDelegateBar(dlgAttachmentDetails, UserID);
            // The dialog is filled from the row and shown modally; the row itself is changed only
            // afterwards by updateDataRow.
            dlgAttachmentDetails.FileDescription = selectedAttachment.Notes;
            dlgAttachmentDetails.FileName = selectedAttachment.Name;
            // The address field is editable only for URL attachments.
            dlgAttachmentDetails.EnableURLEdit = (selectedAttachment.AttachType == (int)AttachmentTypeEnum.URL);
            dlgAttachmentDetails.ShowDialog();

            return dlgAttachmentDetails.DialogResult;
        }
    
        /// <summary>
        /// Creates a new attachment.
        /// </summary>
        /// <param name="attachmentType">Attachment type.</param>
        private void CreateNewAttachment(AttachmentTypeEnum attachmentType)
        {  
            // URL attachments skip the file picker, so fileName stays empty and result stays
            // Cancel for them.
            string fileName = "";
             DialogResult result = DialogResult.Cancel; 
            AttachmentImplementationEnum implementation = AttachmentInfo.GetImplementation(attachmentType);

            if (implementation != AttachmentImplementationEnum.Url)
            { 
                OpenFileDialog fileDlg = new OpenFileDialog();
                fileDlg.Filter = "All files (*.*)|*.*";

                result = fileDlg.ShowDialog();

                // Links keep the full chosen path, while embedded files keep only the file name.
                // If the user cancels, FileName is empty and no row is created.
                fileName = implementation == AttachmentImplementationEnum.Link ? fileDlg.FileName : Path.GetFileName(fileDlg.FileName);
                // Because the embedded name has no folder, later size checks and reads resolve it
                // against the current directory. When IsRunOnVista is true, that directory is set
                // to the chosen file's folder.
                if (implementation == AttachmentImplementationEnum.Embedded && IsRunOnVista())
                {
                    ChangeCurrentDirectory(fileDlg.FileName);
                }
            }
  
            // URL attachments go on without a picked file; every other type needs OK from the file
            // dialog.
            if (result == DialogResult.OK || attachmentType == AttachmentTypeEnum.URL)
            {
                // NewAttachmentsRow gives a detached row with the table's schema; updateDataRow
                // adds it only after the details dialog succeeds.
                CDocDataSet.AttachmentsRow newAttach = ((CDocDataSet)DataSource).Attachments.NewAttachmentsRow();
                newAttach.Notes = string.Empty;
                newAttach.AttachedBy = UserID;
                newAttach.AttachType = (int)attachmentType;
                newAttach.Name = fileName;
                OpenAttachmentDetails(newAttach);
            }
        }

        /// <summary>
        /// Adds the given files as embedded attachments to the document.
        /// Stops when a file exceeds the attachment size limit.
        /// </summary>
        /// <param name="cDocDataSet"></param>
        /// <param name="userID"></param>
        /// <param name="list"></param>
        internal static void AddAttachments(CDocDataSet cDocDataSet, long userID, List<string> list)
        {
            // Each file is also checked against rows added earlier in this loop, since those are
            // Added rows with binary data.
            foreach (string file in list)
            {
                CDocDataSet.AttachmentsRow newAttach = cDocDataSet.Attachments.NewAttachmentsRow();
                newAttach.Notes = string.Empty;
                newAttach.AttachedBy = userID;
                newAttach.AttachType = (int)AttachmentTypeEnum.EMBEDDED;
                // The full path is stored so the size check and the read do not depend on the
                // current directory.
                newAttach.Name = Path.GetFullPath(file);

                // An oversized file ends the whole loop: files already added stay in the table and
                // later files are skipped.
                if (!ValidateAttachmentSize(cDocDataSet, newAttach)) return;

                try
                {
                    newAttach.BinaryData = File.ReadAllBytes(file);
                    cDocDataSet.Attachments.AddAttachmentsRow(newAttach);
                }
                catch (Exception ex)
                {
                    // A read failure is published and the loop goes on with the next file, leaving
                    // this row unadded.
                    ExceptionHandler.Instance.Publish(ex);
                }   
            }
        }

        /// <summary>
        /// Starts the process and opens the attached file with the associated application 
        /// </summary>
        /// <param name="row">AttachmentsRow</param>
        private void OpenFileInAnotherProcess(CDocDataSet.AttachmentsRow row)
        {
            try
            {
                string fileName = row.Name;
                // Embedded content lives only in the dataset or on the server, so it is first
                // written to a temporary file. Links and URLs are opened directly from Name.
                if ((AttachmentInfo.GetImplementation((AttachmentTypeEnum)row.AttachType) == AttachmentImplementationEnum.Embedded))
                {
                    fileName = Path.GetFileName(fileName);
                    // A random folder keeps the original file name, so the right application is
                    // picked by extension, while separate opens of same-named attachments do not
                    // collide; a row named report.pdf is written to <temp>\<random>\report.pdf.
                    fileName = Path.Combine(Path.GetRandomFileName(), fileName);
                    fileName = Path.Combine(Path.GetTempPath(), fileName);

                    SaveEmbeddedFileAsArgs args = new SaveEmbeddedFileAsArgs();
                    args.row = row;
                    args.fileName = fileName;
                    args.readOnly = false;
                    // StartProcess runs on the pool thread after the file is written, so the
                    // external application starts only once the copy is complete.
                    args.callback = StartProcess;
                    // Pool threads do not take the caller's culture, so it is carried in the args
                    // and applied before any message is shown.
                    args.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    args.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    saveEmbeddedFileThread(args);
                }
                else
                {
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    // The shell Open verb hands the path or address to its associated handler.
                    startInfo.Verb = "Open";
                    startInfo.FileName = fileName;
                    process.StartInfo = startInfo;
                    process.Start();
                }
            }
            catch (Exception e)
            {
                // Only errors raised before the work is queued reach this handler; failures in the
                // background write are handled in saveEmbeddedFileAs.
                ExceptionHandler.Instance.Publish(e, Messages.Errors.FileEditingFailed);
            }
        }

        /// <summary>
        /// This method is to start the file in another process
        /// </summary>
        /// <param name="fileName"></param>
        private void StartProcess(string fileName)
        {
            // UseShellExecute lets the shell open the file with the application registered for its
            // type.
            System.Diagnostics.Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }

        /// <summary>
        /// Saves the embedded attachment in a folder selected by the user.
        /// </summary>
        /// <param name="row">AttachmentsRow</param>
        private void SaveAttachedFileOnDisk(CDocDataSet.AttachmentsRow row)
        {
            try
            {
                string fileName = row.Name;

                // Only embedded attachments have content to save; for any other kind the user gets
                // an information message.
                if ((AttachmentInfo.GetImplementation((AttachmentTypeEnum)row.AttachType) != AttachmentImplementationEnum.Embedded))
                {
                    MessagesHandler.Instance.ShowInformation(Messages.Errors.SaveFailedFileNotEmbedded);
                    return;
                }

                // The save dialog starts from the attachment name; null means the user cancelled.
                fileName = AttachmentsPanel.ShowSaveFileDialog(fileName);
                if (fileName == null)
                    return;

                // No callback is set, so the background work only writes the file.
                SaveEmbeddedFileAsArgs args = new SaveEmbeddedFileAsArgs();
                args.row = row;
                args.fileName = fileName;
                args.readOnly = false;
                args.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                args.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                saveEmbeddedFileThread(args);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
                ExceptionHandler.Instance.Publish(ex);
            }
        }

        /// <summary>
        /// Carries what the background save needs: the row with its data or ID, the target path,
        /// whether to mark the file read-only, and an optional action run with the path after
        /// writing. The cultures come through the ThreadArgs base.
        /// </summary>
        internal class SaveEmbeddedFileAsArgs : ThreadArgs
        {
            internal CDocDataSet.AttachmentsRow row;
            internal string fileName;
            internal bool readOnly;
            internal Action<string> callback;
        }

        private void saveEmbeddedFileAs(object saveEmbeddedFileAsArgs)
        {
            // The pool thread is named only if it has none yet, since a thread's name can be set
            // only once.
            if (System.Threading.Thread.CurrentThread.Name == null) System.Threading.Thread.CurrentThread.Name = "saveEmbeddedFileAs";
            SaveEmbeddedFileAsArgs args = saveEmbeddedFileAsArgs as SaveEmbeddedFileAsArgs;
            // An argument of the wrong type ends the work silently.
            if (args == null) return;
            try
            {
                saveEmbeddedFileAs(args);
            }catch(Exception e)
            {
                // Exceptions escaping the save, such as rethrown logic errors, are only logged so
                // they do not end the process from a pool thread.
                Log.ClientLog.Error(e.Message, e);
            }
        }

        private void saveEmbeddedFileThread(SaveEmbeddedFileAsArgs args)
        {
            // The write runs asynchronously, so callers return before the file exists.
            System.Threading.ThreadPool.QueueUserWorkItem(saveEmbeddedFileAs, args);
        }
        /// <summary>
        /// Saves the file as an embedded attachment on a specified location.
        /// </summary>
        /// <param name="args">Save arguments.</param>
        private bool saveEmbeddedFileAs(SaveEmbeddedFileAsArgs args)
        {
            // Returns false when no data could be obtained or the write failed; the object
            // overload that calls it ignores the result.
            byte[] data = null;
            
            // we have not worked out how to copy files in another processsmart enough to keep the culture so far, start thread to handle this thread which ensures right language settings.
            System.Threading.Thread.CurrentThread.CurrentCulture = args.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = args.CurrentUICulture;
            // The panel's parent form is locked while the data is fetched and released on every
            // path before the disk write.
            BaseForm baseForm = ((ContainerControl)AttachmentsPanel).ParentForm as BaseForm;
            BaseController.LockUI(baseForm);
            // Rows not yet saved hold their bytes in BinaryData; otherwise the content is
            // downloaded by AttachID.
            if (!args.row.IsBinaryDataNull())
            {
                data = args.row.BinaryData;
            }
            else
            {
                try
                {
                    data = AttachmentFactory.GetAttachmentData(UserID, args.row.AttachID);
                }
                catch(LogicException lx)
                {
                    BaseController.ReleaseUI(baseForm);
                    // A hash mismatch is reported to the user and falls through with data still
                    // null, so the method returns false below. Any other logic error is rethrown
                    // to the object overload, which logs it.
                    if (lx.ErrorCode == ServerErrorCodes.ATTACHMENT_HASH_MISMATCH)
                        ExceptionHandler.Instance.Publish(Messages.Errors.ErrorAttachmentHashMismatch);
                    else
                        throw;
                }
                catch (Exception ex)
                {
                    BaseController.ReleaseUI(baseForm);
                    ExceptionHandler.Instance.Publish(ex, Messages.Errors.UnexpectedError);
                    return false;
                }   
            }
             
            // some attachments can be empty, so here we want to check if the data is null, 
            // it might not actually be null if it is length 0, and we don't want this throwing errors
            if ( data == null )
            {
                BaseController.ReleaseUI(baseForm);
                return false;
            } 

            BaseController.ReleaseUI(baseForm);

            try
            {
                // The parent folder is created first, which the random temp folder needs.
                // FileMode.Create overwrites an existing file.
                Directory.CreateDirectory(Directory.GetParent(args.fileName).FullName);
                using (FileStream fs = new FileStream(args.fileName, FileMode.Create))
                {
                    fs.Write(data, 0, data.Length);
                    fs.Close();
                }

                if (args.readOnly)
                {
                    // Neither caller in this class sets readOnly to true, so written files stay
                    // writable.
                    File.SetAttributes(args.fileName, FileAttributes.ReadOnly);
                }

                if (args.callback != null)
                {
                    // The callback runs only after the stream is closed, so the file it opens is
                    // complete.
                    args.callback(args.fileName);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.Publish(e, Messages.Errors.UnexpectedError);
                return false;
            }

            return true;

        }

        /// <summary>
        /// This method disables and enables the buttons, Save button
        /// Only attachments created by the user can be deleted or edited, if the document allows adding attachments.
        /// Also, the only Save attachment is the embedded attachment
        /// </summary>
        private void GridSelectionChanged(CDocDataSet.AttachmentsRow attachmentsRow)
        {
            // Delete and Edit share one rule: the current user attached the row, and the
            // document's first Docs row allows adding attachments.
            bool canDelete = false;

            // Opening is always allowed.
            AttachmentsPanel.CanOpen = true;

            if (attachmentsRow != null)
            {
                canDelete = (attachmentsRow.AttachedBy == UserID && (DataSource as CDocDataSet).Docs[0].CanAddAttachment);
            }
                                                      
            AttachmentsPanel.CanDelete = canDelete;
            AttachmentsPanel.CanEdit = canDelete;
            // Saving to disk is offered only for the EMBEDDED attachment type.
            AttachmentsPanel.CanSaveToDisk = attachmentsRow.AttachType == (int)AttachmentTypeEnum.EMBEDDED;
        }

        /// <summary>
        /// Determines whether this application is run on Vista.
        /// </summary>
        /// <returns>True, if it is running on Vista; otherwise False.</returns>
        private bool IsRunOnVista()
        {
            // True for any operating system whose major version number is 6.
            return (Environment.OSVersion.Version.Major == 6);
        }

        /// <summary>
        ///  Sets the current directory to the folder where the attachment is saved/should be saved.
        /// </summary>
        /// <param name="fileName">The filename of the attachment.</param>
        private void ChangeCurrentDirectory(string fileName)
        {
            // Relative names of embedded attachments resolve against this directory, and the
            // change applies to the whole process.
            Environment.CurrentDirectory = Path.GetDirectoryName(fileName);
        }
        
        /// <summary>
        /// Called when the panel deletes the selected attachment.
        /// </summary>
        /// <param name="sender">Panel.</param>
        /// <param name="e">Event args.</param>
        private void Panel_Delete(object sender, DataRowEventArgs e)
        {
            if (e.Row != null)
            {
                DeleteAttachment(e.Row as CDocDataSet.AttachmentsRow);
            }
        }

        /// <summary>
        /// Called when the panel grid selection is changed.
        /// </summary>
        /// <param name="sender">Panel.</param>
        /// <param name="e">Event args.</param>
        private void AttachmentsPanel_GridSelectionChanged(object sender, DataRowEventArgs e)
        {
            // A row is passed on only when one is selected, so the button states keep their
            // previous values when the selection becomes empty.
            if (e.Row != null)
            {
                GridSelectionChanged(e.Row as CDocDataSet.AttachmentsRow);
            }
        }
        
        /// <summary>
        /// Called when the panel adds the new attachment.
        /// </summary>
        /// <param name="sender">Panel.</param>
        /// <param name="e">Event args.</param>
        private void Panel_NewAttachment(object sender, SelraNia.Client.Common.EventArgs<AttachmentTypeEnum> e)
        {
            // The panel supplies the attachment type the user chose to add.
            CreateNewAttachment(e.Argument);
        }

        /// <summary>
        /// Called when the panel opens the selected attachment.
        /// </summary>
        /// <param name="sender">Panel.</param>
        /// <param name="e">Event args.</param>
        private void Panel_Open(object sender, DataRowEventArgs e)
        {
            if (e.Row != null)
            {
                OpenFileInAnotherProcess(e.Row as CDocDataSet.AttachmentsRow);
            }
        }

        /// <summary>
        /// Called when the panel edits the selected attachment.
        /// </summary>
        /// <param name="sender">Panel.</param>
        /// <param name="e">Event args.</param>
        private void Panel_Edit(object sender, DataRowEventArgs e)
        {
            if (e.Row != null)
            {
                // The same dialog serves new and existing rows; for an existing row only the
                // notes, and the name of a URL, are written back.
                OpenAttachmentDetails(e.Row as CDocDataSet.AttachmentsRow);
            }
        }

        /// <summary>
        /// Called when the panel saves the selected attachment.
        /// </summary>
        /// <param name="sender">Panel.</param>
        /// <param name="e">Event args.</param>
        private void Panel_Save(object sender, DataRowEventArgs e)
        {
            if (e.Row != null)
            {
                SaveAttachedFileOnDisk(e.Row as CDocDataSet.AttachmentsRow);
            }
        }
        #endregion
    }
}
