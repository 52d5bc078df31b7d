/*
 * Mutable event data for one attachment download: which row, the original and target file names,
 * whether to report progress, open the file or treat it as temporary, and a handler for failed
 * requests.
 */
using System;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.SoapExtension;

namespace SelraNia.Client.Common.View
{
    public class AttachmentDownloadEventArgs : EventArgs
    {
        public CDocDataSet.AttachmentsRow AttachmentRow { get; set; }
        public string FileName { get; set; }
        public bool SendProgressNotifications { get; set; }
        public bool Open { get; set; }
        public bool IsTempFile { get; set; }
        public AttachmentRequestFailed DownloadRequestErrorHandler { get; set; }

        public string OrigFileName { get; set; }
        /// <summary>
        /// Not set by the constructor, so it starts false until a caller or handler sets it.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// The original file name comes before the target file name in the parameter list, the
        /// reverse of the property order above.
        /// </summary>
        public AttachmentDownloadEventArgs(CDocDataSet.AttachmentsRow attachmentRow, string origFileName, string fileName, bool sendProgressNotifications, bool open, bool isTempFile, AttachmentRequestFailed attachmentDownloadErrorHandler)           
        {
            this.AttachmentRow = attachmentRow;
            this.OrigFileName = origFileName;
            this.FileName = fileName;
            this.SendProgressNotifications = sendProgressNotifications;
            this.Open = open;
            this.IsTempFile = isTempFile;
            this.DownloadRequestErrorHandler = attachmentDownloadErrorHandler;
        }
    }
}
