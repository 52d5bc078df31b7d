/*
 * Moves meeting data between documents, their attachment rows, and compressed or serialized forms.
 * GetMeetingAttachment and SetMeetingAttachment read and write rows of a CDocDataSet's Attachments
 * table. RemoveCustomization strips the VSTO customization from a document's bytes through a
 * temporary file, and the compress and decompress methods wrap ObjectCompressor and
 * ObjectSerializer for DocumentData. The methods share no state; every deserialization goes
 * through the binder from GetBinder, and failures are rethrown with a user-facing message from the
 * Errors resources while the technical detail stays in an inner exception.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.ReportService;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using System.IO.Compression;
using System.IO;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities.Compressors;
using SelraNia.Common.Utilities;
using System.Runtime.Serialization;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Meeting
{
    public static class MeetingHelper
    {
        #region Fields

        /// <summary>
        /// Attachment type value that GetMeetingAttachment filters the Attachments table on.
        /// </summary>
        private const int MeetingAttachmentType = -1;

        #endregion

        #region Methods

		/// <summary>
		/// Gets the meeting attachment.
		/// </summary>
		/// <param name="doc">The document.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="doc"/> is null</exception>
		public static byte[] GetMeetingAttachment(CDocDataSet doc, long userID)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            byte[] result = null;

            // Builds a DataTable.Select expression that compares the attachment type column to
            // MeetingAttachmentType; only the first matching row is used, and the method returns
            // null when no row matches.
            string filter = doc.Attachments.AttachTypeColumn.ColumnName + " = " + MeetingAttachmentType;
            CDocDataSet.AttachmentsRow[] attachments = (CDocDataSet.AttachmentsRow[])doc.Attachments.Select(filter);

            if (attachments.Length > 0)
            {
                CDocDataSet.AttachmentsRow attachment = attachments[0];
                // The data is fetched by attachment ID for the given user rather than read from
                // the row. It is decompressed only when ABCompressor recognizes it as compressed,
                // so uncompressed stored data is returned as it is.
                result = GlobalSettings.Logic.DocLogic.GetAttachmentData(attachment.AttachID, userID);

                if (ABCompressor.Instance.IsCompressed(result))
                {
                    result = ABCompressor.Instance.Decompress(result);
                }
            }

            return result;
        }

		/// <summary>
		/// Sets the meeting attachment.
		/// </summary>
		/// <param name="userID">The current user ID.</param>
		/// <param name="delegateID">The delegate ID, should be -1 if not a delegate.</param>
		/// <param name="attachment">The attachment.</param>
		/// <param name="doc">The doc.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="doc"/> is null</exception>
		/// <exception cref="ArgumentException">Throw if <paramref name="userID"/> is negative</exception>
        public static void SetMeetingAttachment(long userID, long delegateID, byte[] attachment, CDocDataSet doc, string fileName)
        {
            if (userID < 0)
            {
                throw new ArgumentException("UserId cannot be negative", "userID");
            }

            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            CDocDataSet.AttachmentsRow attachmentRow;

            // Finds an existing document row of either the embedded or the link type, so one row
            // is reused whichever way the document was stored before.
            CDocDataSet.AttachmentsRow[] attachments = (CDocDataSet.AttachmentsRow[])doc.Attachments.Select(
                doc.Attachments.AttachTypeColumn.ColumnName + " = " + (int)AttachmentTypeEnum.DOCUMENT_EMBEDDED + 
                " OR " +
                doc.Attachments.AttachTypeColumn.ColumnName + " = " + (int)AttachmentTypeEnum.DOCUMENT_LINK);

            if (attachments.Length == 0)
            {
                attachmentRow = doc.Attachments.NewAttachmentsRow();
            }
            else
            {
                attachmentRow = attachments[0];
            }

            // A null attachment turns the row into a link with no binary data; a non-null one
            // makes it embedded and stores the bytes.
            attachmentRow.AttachType = (attachment == null) ? (int)AttachmentTypeEnum.DOCUMENT_LINK : (int)AttachmentTypeEnum.DOCUMENT_EMBEDDED;
            attachmentRow.AttachedBy = userID;
            attachmentRow.AttachedByDelegate = delegateID;
			attachmentRow.Notes = string.Empty;
			attachmentRow.Name = fileName;

            if (attachment != null)
            {
                attachmentRow.BinaryData = attachment;
            }
            else
            {
                attachmentRow.SetBinaryDataNull();
            }

            // A new row is added only after all its fields are set; a reused row is already in the
            // table and is edited in place.
            if (attachments.Length == 0)
            {
                doc.Attachments.AddAttachmentsRow(attachmentRow);
            }
        }

        /// <summary>
        /// Removes the customization.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public static byte[] RemoveCustomization(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                throw new ArgumentException("Argument can't be null ar empty.", "data");
            }

            byte[] result = null;

            // ServerDocument is called with a file path here, so the bytes are round-tripped
            // through a temporary file.
            string tempDocFile = TempFile.GetPath("doc");

            File.WriteAllBytes(tempDocFile, data);

            if (ServerDocument.IsCustomized(tempDocFile))
            {
                // The customization is removed from the file on disk, and the file is then read
                // back as the result.
                ServerDocument.RemoveCustomization(tempDocFile);
                result = File.ReadAllBytes(tempDocFile);
            }
            else
            {
                // An uncustomized document is returned as a new copy, so the result is never the
                // caller's own array.
                result = new byte[data.Length];

                data.CopyTo(result, 0);
            }

            // A failed delete is ignored, so it never fails a call whose result has already been
            // read.
            try
            {
                File.Delete(tempDocFile);
            }
            catch
            {/*Don't worry about deleting the file, best effort.*/}

            return result;
        }

        /// <summary>
        /// Compresses the document data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Compressed data stream.</returns>
        public static Stream CompressDocumentDataToStream(DocumentData data)
        {
            // Only ObjectTooLargeException is translated: it becomes a message suggesting
            // attachments as links, with the original kept two levels down as an inner exception.
            // Any other exception passes through unchanged.
            try
            {
                return ObjectCompressor.CompressObjectToStream(data);
            }
            catch (ObjectTooLargeException ex)
            {
                Exception parsedException = new Exception("Error while trying to compress document data to stream.", ex);
                throw new Exception(Errors.DocumentTooLarge + " " + Errors.ConsiderAddingAttachmentsAsLinks, parsedException);
            }
        }

        /// <summary>
        /// Compresses the document data and writes it to the given file path.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="path">The path.</param>
        /// <param name="fileMode">The file mode.</param>
        public static void CompressDocumentDataToFile(DocumentData data, string path, FileMode fileMode)
        {
            try
            {
                // Same translation as CompressDocumentDataToStream, with the target path added to
                // the inner message.
                ObjectCompressor.CompressObjectToFile(data, path, fileMode);
            }
            catch (ObjectTooLargeException ex)
            {
                Exception parsedException = new Exception(string.Format("Error while trying to compress document data to the file '{0}'.", path), ex);
                throw new Exception(Errors.DocumentTooLarge + " " + Errors.ConsiderAddingAttachmentsAsLinks, parsedException);
            }
        }

        /// <summary>
        /// Decompresses the document data.
        /// </summary>
        /// <param name="compressedBytes">The compressed bytes.</param>
        /// <returns></returns>
        public static DocumentData DecompressDocumentData(byte[] compressedBytes)
        {
            // Any failure, including a bad cast when the payload is not a DocumentData, is logged
            // and rethrown with the generic unexpected-error message; the inner exception records
            // the input size in bytes.
            try
            {
                return (DocumentData)ObjectCompressor.DecompressObject(compressedBytes, GetBinder());
            }
            catch (Exception ex)
            {
                string message = string.Format("Error while trying to read document data from bytes (size: {0}).", compressedBytes.Length);
                Log.GetLog().Error(message, ex);
                Exception parsedException = new Exception(message, ex);
                throw new Exception(Errors.UnexpectedError, parsedException);
            }
        }

        /// <summary>
        /// Decompresses the document data.
        /// </summary>
        /// <param name="base64String">The compressed data as a base-64 string.</param>
        /// <returns></returns>
        public static DocumentData DecompressDocumentData(string base64String)
        {
            try
            {
                // Same handling as the byte-array overload, but the reported size is the string
                // length in characters.
                return (DocumentData)ObjectCompressor.DecompressObject(base64String, GetBinder());
            }
            catch (Exception ex)
            {
                string message = string.Format("Error while trying to read document data from base-64 string (size: {0}).", base64String.Length);
                Log.GetLog().Error(message, ex);
                Exception parsedException = new Exception(message, ex);
                throw new Exception(Errors.UnexpectedError, parsedException);
            }
        }

        public static DocumentData DeserializeDocumentData(string base64String)
        {
            // Unlike the DecompressDocumentData overloads, this reads a serialized base-64 string
            // through ObjectSerializer with no decompression step, using the same binder and error
            // handling.
            try
            {
                return (DocumentData)ObjectSerializer.DeserializeObjectFromString(base64String, GetBinder());
            }
            catch (Exception ex)
            {
                string message = string.Format("Error while trying to read document data from base-64 string (size: {0}).", base64String.Length);
                Log.GetLog().Error(message, ex);
                Exception parsedException = new Exception(message, ex);
                throw new Exception(Errors.UnexpectedError, parsedException);
            }
        }

        /// <summary>
        /// Decompresses the document data from a file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public static DocumentData DecompressDocumentDataFromFile(string path)
        {
            try
            {
                // Reads and decompresses directly from the file; the logged message names the path
                // instead of a size.
                return (DocumentData)ObjectCompressor.DecompressObjectFromFile(path, GetBinder());
            }
            catch (Exception ex)
            {
                string message = string.Format("Error while trying to read document data from the file '{0}'.", path);
                Log.GetLog().Error(message, ex);
                Exception parsedException = new Exception(message, ex);
                throw new Exception(Errors.UnexpectedError, parsedException);
            }
        }

        /// <summary>
        /// Returns a new binder on each call, and every deserializing method here uses it, so the
        /// type mapping for DocumentData payloads is set in this one place.
        /// </summary>
        private static SerializationBinder GetBinder()
        {
            return new DocumentDataSerializationBinder();
        }
        #endregion
    }
}
