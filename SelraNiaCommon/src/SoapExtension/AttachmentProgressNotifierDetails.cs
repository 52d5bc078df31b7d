namespace SelraNia.Common.SoapExtension
{
	using SelraNia.Common.Types;
	using System;

	/// <summary>
	/// Progress notifier details
	/// </summary>
	public class AttachmentProgressNotifierDetails : ProgressNotifierDetails
	{
		private AttachmentRequestCompleted attachmentDownloaded;
		private AttachmentRequestFailed attachmentDownloadedError;
		private string fileName;
		private AttachmentTypeEnum attachType;
		private bool open;
		private bool isTempFile;
		private string origFileName;
		private long attachId;

		#region Constructors
		/// <summary>
		/// Constructs the attachement progress notifier details with the specified identifier, notifier handler and completed callback
		/// </summary>
		/// <param name="guid">Request unique identifier</param>
		/// <param name="progressNotifierHandler">Progress notifier handler</param>
		/// <param name="attachmentDownloaded">Attachment downloaded callback</param>
		/// <param name="attachmentDownloadedError">Attachment eneable to download callback</param>
		/// <param name="origFileName">Orig attachment on server side</param>
		/// <param name="fileName">Local file name with full path.</param>
		/// <param name="attachType">Downloaded attachment type</param>
		/// <param name="open">Open file when download finish</param>
		/// <param name="isTempFile">Is attachment download as temp</param>
		public AttachmentProgressNotifierDetails(string guid, ProgressNotifierDelegate progressNotifierHandler, AttachmentRequestCompleted attachmentDownloaded, AttachmentRequestFailed attachmentDownloadedError,  string origFileName, string fileName, AttachmentTypeEnum attachType, bool open, bool isTempFile, long attachId) : base(guid, progressNotifierHandler, null, false, false)
		{
			this.attachmentDownloaded = attachmentDownloaded;
			this.attachmentDownloadedError = attachmentDownloadedError;
			// fileName is the full local path the file is written to, while origFileName is the
			// server-side name; the two are separate and may differ.
			this.fileName = fileName;
			this.origFileName = origFileName;
			this.attachType = attachType;
			this.open = open;
			this.isTempFile = isTempFile;
			// No argument is checked, so either callback may be null and must be tested before it
			// is invoked.
			this.attachId = attachId;
		}
		#endregion


		#region Properties
		/// <summary>
		/// Gets and sets the attachment download finished callback
		/// </summary>
		public AttachmentRequestCompleted AttachmentDownloaded
		{
			get { return this.attachmentDownloaded; }
			// Unlike the base class, the callbacks here can be replaced after construction, for
			// example while a download is already running.
			set { this.attachmentDownloaded = value; }
		}

		/// <summary>
		/// Gets and sets the FileName
		/// </summary>
		public string FileName
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		/// <summary>
		/// Gets nd sets the AttachmentType
		/// </summary>
		public AttachmentTypeEnum AttachmentType
		{
			get { return this.attachType; }
			set { this.attachType = value; }
		}

		/// <summary>
		/// Gets and sets the Open
		/// </summary>
		public bool Open
		{
			get { return this.open; }
			set { this.open = value; }
		}

		/// <summary>
		/// Gtes and sets the IsTempFile
		/// </summary>
		public bool IsTempFile
		{
			get { return this.isTempFile; }
			set { this.isTempFile = value; }
		}

		/// <summary>
		/// Gets and sets the attachment download error callback
		/// </summary>
		public AttachmentRequestFailed AttachmentDownloadedErrorHandler
		{
			get { return this.attachmentDownloadedError; }
			set { this.attachmentDownloadedError = value; }
		}

		/// <summary>
		/// Gets and sets the OrigFileName
		/// </summary>
		public string OrigFileName
		{
			get { return origFileName; }
			set { origFileName = value; }
		}

		public long AttachID
		{
			get { return attachId; }
			set { attachId = value; }
		}
		#endregion
	}
}
