/*
 * Manages the attachment rows of a template dataset inside a WinForms user control: binding,
 * adding files, links and URLs, pasting from the clipboard, removing, opening and saving. DataBind
 * stores the user ID and dataset, recomputes the command flags in EnableCommands, then calls
 * RefreshData. The prompts and Paste collect file names and hand them to OnAttach, which validates
 * them, clears matching rows in single-item mode, drops files not on the user's whitelist, appends
 * the rest and refreshes. Opening and saving get bytes through GetFileBinaryData, taken from the
 * row or downloaded from the server. SelectedAttachments and RefreshData do nothing useful here
 * and are meant to be overridden.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using SelraNia.Client.Common;
using SelraNia.Client.Common.Utils.Attachments;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Templates.Attachments.Helpers;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Common.Utilities.Attachments;
using SelraNia.Common.Utilities.Compressors;
using SelraNia.Shared.Resources;

using Janus.Windows.EditControls;

using AttachmentsRow = SelraNia.Common.ClientDataSets.CTemplateDataset.TemplateAttachmentsRow;

namespace SelraNia.Client.UI.Templates.Attachments
{
	public class BaseAttachmentsView : UserControl
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CTemplateDataset dataset;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string lang;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long userID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]					
		private bool canAttach;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]					
		private bool canOpen;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]					
		private bool canRemove;

		/// <summary>
		/// EnableCommands writes this field directly, so an override of the CanSave setter is not
		/// called from there.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]																
		private bool canSave;
				
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]					
		private bool canAddDisplayText;

		/// <summary>
		/// When true, OnAttach first removes or deletes every existing row that passes
		/// MatchContextFilter, so the new attachment replaces them.
		/// </summary>
		private bool singleItem;

		/// <summary>
		/// Set to false by AddAttachmentPrompt after a unified hidden attachment has been added.
		/// </summary>
		private bool allowLinks = true;
		protected enum AttachmentKind1 { Normal, Link };
		/// <summary>
		/// AddAttachmentPrompt and Paste attach with this type; AddLinkPrompt uses
		/// linkAttachmentType or urlAttachmentType instead.
		/// </summary>
		protected AttachmentTypeEnum mainAttachmentType = AttachmentTypeEnum.File;
		protected AttachmentTypeEnum linkAttachmentType = AttachmentTypeEnum.FileLink;
		protected AttachmentTypeEnum urlAttachmentType = AttachmentTypeEnum.URLLink;
		/// <summary>
		/// When false, AddLinkPrompt rejects an address entered as a URL and shows a message
		/// instead of attaching it.
		/// </summary>
		protected bool allowURLLinks = true;
		/// <summary>
		/// Read by MatchContextFilter; an empty array lets every context through.
		/// </summary>
		protected AttachmentContextEnum[] contextFilter;
		protected string fileDialogFilter;
		protected string linkDialogFilter;
		/// <summary>
		/// Called once per file name before anything is attached; the first exception it throws is
		/// reported and aborts the whole attach.
		/// </summary>
		protected AttachmentValidatorDelegate attachmentValidator;
		
		protected long UserID { [DebuggerNonUserCode] get { return this.userID; } [DebuggerNonUserCode] set { this.userID = value; } }
		/// <summary>
		/// Needs a bound dataset whose Template table has at least one row.
		/// </summary>
		protected long TypeID { get { return this.dataset.Template[0].TemplateID; } }
		
		public virtual bool CanAttach { get { return this.canAttach; } set { this.canAttach = value; } }
		public virtual bool CanOpen { get { return this.canOpen; } set { this.canOpen = value; } }
		public virtual bool CanRemove { get { return this.canRemove; } set { this.canRemove = value; } }
		public virtual bool CanSave { get { return this.canSave; } set { this.canSave = value; } }
		public virtual bool CanAddDisplayText { get { return this.canAddDisplayText; } set { this.canAddDisplayText = value; } }
		
		public CTemplateDataset Type { [DebuggerNonUserCode] get { return this.dataset; } [DebuggerNonUserCode] set { this.dataset = value; } }
		public string Lang { [DebuggerNonUserCode] get { return this.lang; } [DebuggerNonUserCode] set { this.lang = value; } }
		
		protected bool CanAddAttachments { get { return true; } }
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SingleItem { get {return singleItem;} set {singleItem = value;} }				
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool AllowLinks {
			get { return allowLinks; }
			set { allowLinks = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AttachmentTypeEnum MainAttachmentType {
			get { return mainAttachmentType; }
			set { mainAttachmentType = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AttachmentTypeEnum LinkAttachmentType {
			get { return linkAttachmentType; }
			set { linkAttachmentType = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AttachmentTypeEnum UrlAttachmentType {
			get { return urlAttachmentType; }
			set { urlAttachmentType = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual AttachmentContextEnum[] ContextFilter {
			get { return this.contextFilter; }
			set { this.contextFilter = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string FileDialogFilter {
			get { return this.fileDialogFilter; }
			set { this.fileDialogFilter = value; }				
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string LinkDialogFilter {
			get { return this.linkDialogFilter; }
			set { this.linkDialogFilter = value; }				
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool AllowURLLinks {
			get { return allowURLLinks; }
			set { this.allowURLLinks = value; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual AttachmentValidatorDelegate AttachmentValidator {
			get { return this.attachmentValidator; }
			set { this.attachmentValidator = value; }
		}
		
		// Declare events raised by this class
		
		public virtual event EventHandler SelectionChanged;
		
		/// <summary>
		/// Returns null in the base class. EnableCommands and OnRemove treat null the same as an
		/// empty selection.
		/// </summary>
		public virtual List<AttachmentsRow> SelectedAttachments {
			get { 
				return null;
			}
		}
		
		/// <summary>
		/// Returns the row only when exactly one attachment is selected; with none or several it
		/// returns null.
		/// </summary>
		public AttachmentsRow SelectedAttachment {
			get { 
				AttachmentsRow row = null;
				if (this.SelectedAttachments.Count == 1) {
					row = this.SelectedAttachments[0];
				}
				return row;
			}
		}

		public virtual void RefreshData() {}
		
		/// <summary>
		/// Fields are assigned before EnableCommands because CanAttach is derived from whether the
		/// dataset is non-null.
		/// </summary>
		public virtual void DataBind(long userID, CTemplateDataset type) {
			this.UserID = userID;
			this.Type = type;
			this.EnableCommands();
			this.RefreshData();
		}
		
		public virtual void UndoDataBind() {}
		
		protected virtual void OnAttach(AttachmentTypeEnum attachmentType, string[] fileNames, string[] displayTexts) {
			// Validate.
			if (this.attachmentValidator != null) {
				// The implementation depends only on attachmentType, so it is looked up once and
				// reused for every file name.
				var implementation = AttachmentInfo.GetImplementation(attachmentType);
				
				try {
					foreach(var fileName in fileNames) {
						this.attachmentValidator(this.TypeID, fileName, implementation);
					}
				} catch (Exception ex) {
					// Returning here leaves the dataset unchanged and skips RefreshData, because
					// the try/finally below is never reached.
					UIExceptionHandler.HandleException(ex);
					return;
				}
			}
			
			
			
			string generalErrors = "";
			string fileErrors = "";
			string removedAttachments = "";
			bool addedFiles = false;
			bool allNotAllowed = false;
			
			try {
				// In single-item mode, existing rows that pass the context filter are cleared
				// before the new attachment is added.
				if (this.singleItem) {
					// The loop runs backwards because Rows.Remove shifts the later indices. Rows
					// still in the Added state have no stored original, so they are taken out of
					// the table outright.
					for(int i = ((DataTable)this.dataset.TemplateAttachments).Rows.Count - 1; i >= 0; i--) {
						var attachment = (AttachmentsRow)((DataTable)this.dataset.TemplateAttachments).Rows[i];
						if (attachment.RowState == DataRowState.Added) {
							// Don't delete attachments the user don't want to, per MatchContextFilter().
							var attType = (AttachmentTypeEnum) attachment.AttachType;
							if (this.MatchContextFilter(
								AttachmentInfo.GetContext(attType),
								attachment.IsDisplayTextNull() ? null : attachment.DisplayText)
							) {
								((DataTable)this.dataset.TemplateAttachments).Rows.Remove(attachment);	
							}
						}
					}
					// Rows that are left after the first pass were loaded from storage. Delete
					// only marks them Deleted and keeps them in the collection, so the foreach
					// stays valid while the deletion is still tracked.
					foreach(AttachmentsRow attachment in ((DataTable)this.dataset.TemplateAttachments).Rows) {
						// Rows that are already deleted are skipped, because reading AttachType
						// from a deleted DataRow throws.
						if (attachment.RowState != DataRowState.Deleted) {
							if (this.MatchContextFilter(
								AttachmentInfo.GetContext((AttachmentTypeEnum)attachment.AttachType),
								attachment.IsDisplayTextNull() ? null : attachment.DisplayText)
							) {
								attachment.Delete();	
							}
						}
					}
				}
				
				// Kinds of violation checks:
				string whiteList = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(this.UserID).AttachmentsWhiteList.Replace(" ", "").ToLower();
				
				// Only for files the whitelist verification works.
				if ((attachmentType == AttachmentTypeEnum.File)  ||  (attachmentType == AttachmentTypeEnum.FileLink)  ||  (attachmentType == AttachmentTypeEnum.UnifiedFile)  ||  (attachmentType == AttachmentTypeEnum.UnifiedFileLink)) {
					// Something is there to be attached.
					if ((fileNames != null)  &&  (fileNames.Length > 0)) {
						// Remove attachments not allowed. H/F on what remains.
						removedAttachments = AttachmentHelper.RemoveAttachmentsNotInWhiteList(ref fileNames, ref displayTexts, attachmentType, whiteList);
						// Everything was not allowed.
						if (fileNames.Length == 0) {
							// If nothing is left, Attach is skipped, so addedFiles stays false and
							// generalErrors stays empty; the message then lists only the removed
							// files.
							allNotAllowed = true;
						}
					}
				}

				if (!allNotAllowed) {
					// The appender writes new rows into the bound dataset.
					IAttachmentAppender attachmentAppender = new CTemplateAttachmentAppender(this.dataset);
					addedFiles = AttachmentHelper.Attach(fileNames, displayTexts, attachmentType, attachmentAppender, -1, out generalErrors, out fileErrors, out bool overDocSoftLimit);
				}
					
			} finally {
				// Runs even when the whitelist lookup or Attach throws; the exception still
				// propagates after the refresh.
				this.RefreshData();
			}

			// Present errors.
			string toPresent = null;
			// If nothing was added, the general errors are shown; otherwise only the per-file
			// errors, e.g. when two files are picked and one of them fails.
			if (!addedFiles) {
				toPresent = generalErrors;
			}
			else if (!String.IsNullOrEmpty(fileErrors)) {
				toPresent = fileErrors;
			}
			
			// Present removed stuff.
			if (!String.IsNullOrEmpty(removedAttachments)) {
				// The whitelist rejections go on their own line after any earlier errors.
				if (!String.IsNullOrEmpty(toPresent)) {
					toPresent += "\n" + Captions.AttachmentsNotAllowed + " " + removedAttachments;
				} else {
					toPresent = Captions.AttachmentsNotAllowed + " " + removedAttachments;
				}
			}
			
			if (!String.IsNullOrEmpty(toPresent)) {
				LocalizedMessageBox.Show(null, toPresent, Captions.SelraNia);
			}
		}

		/// <summary>
		/// Writes the bytes from GetFileBinaryData as they are; the extra hidden-attachment
		/// decompression done in OnOpen is not applied here.
		/// </summary>
		protected virtual void OnSave(AttachmentsRow attachmentRow, string fileName) {	
			FileHelper fileWriter = new FileHelper();
			byte[] bytes = GetFileBinaryData(attachmentRow);				
			fileWriter.WriteAllBytes(fileName,bytes);
		}
		
		protected virtual void OnRemove() {
			List<AttachmentsRow> rows = this.SelectedAttachments;
			if (rows == null || rows.Count == 0)
				return;
			
			// Delete drops rows that were added in this session and marks stored rows as Deleted;
			// RefreshData then redraws the list.
			foreach (AttachmentsRow row in rows)
				row.Delete();
			
			this.RefreshData();
		}
		
		/// <summary>
		/// Works only when exactly one row is selected.
		/// </summary>
		protected virtual void OnOpen()	{
			AttachmentsRow row = this.SelectedAttachment;
			if (row == null)
				return;
			
			string fileName = row.Name;
			AttachmentTypeEnum type = (AttachmentTypeEnum)row.AttachType;
			AttachmentImplementationEnum implementation = AttachmentInfo.GetImplementation(type);
			if (implementation == AttachmentImplementationEnum.File) {
				// Hidden attachments carry a second layer of compression, so they are decompressed
				// before opening. If that fails, the error is logged and nothing is opened.
				if (AttachmentInfo.GetContext(type) == AttachmentContextEnum.Hidden) {
					byte[] binaryData = GetFileBinaryData(row);
					try {
						binaryData = ABMeetingCompressor.Instance.Decompress(binaryData);
						OpenFile(fileName, binaryData);
					} catch (Exception ex) {
						Log.ClientLog.Error("Failed to decompress hidden attachment of item "+this.dataset.Template[0].TemplateID, ex);
					}
				}
				else {
					byte[] binaryData = GetFileBinaryData(row);
					OpenFile(fileName,binaryData);
				}
			}
			else if (implementation == AttachmentImplementationEnum.FileLink) {
				OpenFile(fileName);
			}
			else {
				OpenFile(fileName);
			}
		}

		protected virtual void OnSelectionChanged() {
			this.EnableCommands();
		}

		protected virtual void OnAddDisplayText() {
			LinkAttachmentDialog displayDialog = new LinkAttachmentDialog(this.SelectedAttachment);
			if (displayDialog.ShowDialog() != DialogResult.OK)
				return;

			// A null display text counts as empty, so the row is written and the view refreshed
			// only when the text really changed, e.g. null against "" leaves the row untouched.
			if (!(this.SelectedAttachment.IsDisplayTextNull() ? string.Empty : this.SelectedAttachment.DisplayText).Equals(displayDialog.DisplayText)) {
				this.SelectedAttachment.DisplayText = displayDialog.DisplayText;
				this.RefreshData();
			}
		}
		
		protected virtual void AddAttachmentPrompt() {
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Multiselect = true;
			if (!String.IsNullOrEmpty(fileDialogFilter)) {
				dialog.Filter = fileDialogFilter;
			}
			if (dialog.ShowDialog() != DialogResult.OK)
				return;
				
			string [] fileNames = dialog.FileNames;
			
			// The one-element display-text array carries the language code that MatchContextFilter
			// later compares against Lang.
			if ((mainAttachmentType == AttachmentTypeEnum.UnifiedHiddenFileLink) || (mainAttachmentType == AttachmentTypeEnum.UnifiedHiddenFile)) { 					// Add special display text with language code.
				this.OnAttach(mainAttachmentType, fileNames, new string[] { this.Lang } );
				this.AllowLinks = false;
			}
			else {
				this.OnAttach(mainAttachmentType, fileNames, null);
			}
		}
		
		protected virtual void AddLinkPrompt() {
			LinkAttachmentDialog dialog = new LinkAttachmentDialog(null);
			dialog.FileDialogFilter = linkDialogFilter;
			// A URL gives a single address; a file link can give several file names but only one
			// display text.
			if (dialog.ShowDialog() == DialogResult.OK)	{
				string [] fileNames = null;
				string [] displayTexts = null;
				AttachmentTypeEnum type;
				if (dialog.IsUrl) {	// URL Link.
					if (allowURLLinks == false) {
						string message = Properties.Resources.URLLinksNotAllowed + 
							" " + Properties.Resources.PleaseSelectFile;
						LocalizedMessageBox.Show(null, message, Captions.SelraNia);
						return;
					}

					fileNames = new string[] {dialog.Address};
					displayTexts = new string[] {dialog.DisplayText};
					type = this.urlAttachmentType;
				} else {	// File link.
					fileNames = dialog.FileNames;
					displayTexts = new string[] {dialog.DisplayText};
					type = this.linkAttachmentType;
				}
				this.OnAttach(type, fileNames, displayTexts);
			}
		}
		
		protected virtual void SaveAttachments()
		{
			// Opens one save dialog per selected row.
			foreach (AttachmentsRow row in this.SelectedAttachments)
			{
				this.SaveAttachment(row);
			}
		}
		
		protected virtual void SaveAttachment(AttachmentsRow row) 
		{					
			SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.FileName = row.Name;
			// The dialog starts in the user's Personal (Documents) folder.
			saveDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);			
			if (saveDialog.ShowDialog() == DialogResult.OK) {
				this.OnSave(row, saveDialog.FileName);
			}
		}
		
		protected virtual void Paste() {
			if (!this.CanAttach)
				return;
			
			// Only a file-drop list is read; any other clipboard content yields an empty
			// collection.
			StringCollection fileNamesCol = System.Windows.Forms.Clipboard.GetFileDropList();
			
			// Clean the attachments bin.
			System.Windows.Forms.Clipboard.Clear();
			
			if ((fileNamesCol == null)  ||  (fileNamesCol.Count == 0)) {
				return;
			}
			
			// The StringCollection is copied into an array because OnAttach takes string[].
			string[] fileNames = new string[fileNamesCol.Count];
			for(int i = 0; i < fileNamesCol.Count; i++) {
				fileNames[i] = fileNamesCol[i];
			}
			
			this.OnAttach(this.mainAttachmentType, fileNames, null);
		}
		
		/// <summary>
		/// Returns the row's own BinaryData when it is present, for example on newly added rows;
		/// otherwise the data is downloaded and decompressed through GetAttachmentData.
		/// </summary>
		protected virtual byte[] GetFileBinaryData(AttachmentsRow row) {
			Dictionary<long, byte []> fileBinaryDataDict = new Dictionary<long, byte []>();
			long attachID = row.AttachID;
			byte [] attachData;
			if (fileBinaryDataDict.ContainsKey(attachID)) {
				attachData = fileBinaryDataDict[attachID];
			} else {
				if (row.IsBinaryDataNull()) {
					attachData = GetAttachmentData(this.userID, attachID);
				} else {
					attachData = row.BinaryData;
				}
				fileBinaryDataDict.Add(attachID, attachData);
			}
			
			return attachData;
		}
		
		/// <summary>
		/// Only the file name is kept and the bytes are written to the temp folder, e.g.
		/// "C:\docs\a.pdf" becomes "%TEMP%\a.pdf", replacing any file of that name. A name with no
		/// file part opens nothing.
		/// </summary>
		protected virtual void OpenFile(string fileName, byte[] bytes) {
			FileHelper fileWriter = new FileHelper();
			string tempName = Path.GetFileName(fileName);
			if (String.IsNullOrEmpty(tempName))
				return;
			string tempPath = Path.Combine(Path.GetTempPath(), tempName);
			fileWriter.WriteAllBytes(tempPath,bytes);
			OpenFile(tempPath);
		}
		
		/// <summary>
		/// Launches the file or URL with its associated shell handler; failures are only logged,
		/// and the user sees no message.
		/// </summary>
		protected virtual void OpenFile(string fileName) {
			try {
				System.Diagnostics.Process.Start(fileName);
			} catch (Exception ex) {
				Log.ClientLog.Error(ex.Message,ex);
			}
		}
		
		/// <summary>
		/// Example: with two rows selected, CanOpen and CanAddDisplayText are false and CanRemove
		/// is true. Display text is allowed only for a single row whose type is one of the link
		/// kinds.
		/// </summary>
		internal virtual void EnableCommands()
		{
			List<AttachmentsRow> selAttachs = this.SelectedAttachments;
			
			this.CanAttach = this.dataset != null;
			bool noSelection = selAttachs == null || selAttachs.Count == 0;
			bool singleSelected = selAttachs != null && selAttachs.Count == 1;
			this.CanOpen = singleSelected;
			this.CanRemove = !noSelection;
			this.canSave = false;
			this.CanAddDisplayText = singleSelected
				&& selAttachs.TrueForAll(row => row.AttachType == 3  // ATTACH_URLLINK
				                         || row.AttachType == 2  // ATTACH_FILELINK
				                         || row.AttachType == 5  // ATTACH_HIDDEN_FILELINK
				                         );
		}

		/// <summary>
		/// The server may return compressed data; it is decompressed only when the compressor
		/// recognises the format, and otherwise returned as it came.
		/// </summary>
		public static byte[] GetAttachmentData(long userID, long attachmentID) {
			byte[] bytes = ClientProxy.Instance.EntityAPI.GetAttachmentData(userID, attachmentID);
			if (ABCompressor.Instance.IsCompressed(bytes)) {
				return ABCompressor.Instance.Decompress(bytes);
			}
			return bytes;
		}

		/// <summary>
		/// Checks run in order: an empty filter accepts everything, language included; unified
		/// contexts must then match Lang exactly; finally the context must be in the filter.
		/// Example: filter [UnifiedFile], Lang "en", a row with context UnifiedFile and text "de"
		/// returns false.
		/// </summary>
		public bool MatchContextFilter(AttachmentContextEnum context, string lang = "") {

			// No filter?
			if (this.contextFilter.Length == 0) {
				return true;
			}
			
			// apply language filter to attachments which have language.
			if (context == AttachmentContextEnum.UnifiedFileHidden  ||  
				context == AttachmentContextEnum.UnifiedFile) {
				if (lang != this.Lang) {
					return false;
				}
			}
			// OK, you need to be in the context filter.
			if (Array.IndexOf(this.contextFilter, context) >= 0) {
				return true;
			}
			
			// Not in filter.
			return false;
		}
	}
}
