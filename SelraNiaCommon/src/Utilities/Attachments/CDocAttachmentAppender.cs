/*
 * Adds attachment rows to a CDocDataSet and keeps the names of embedded attachments unique among
 * its live rows. BaseAttachmentAppender holds the naming logic and calls back into the abstract
 * EmbeddedAttachmentExists, which CDocAttachmentAppender answers by scanning its Attachments
 * table. AddAttachmentRow and ImportAttachmentRow first pick a free name for embedded attachments
 * and only then fill a new row and append it, so the row being added is never counted as a clash.
 * GetExistingAttachmentSize totals the binary data already held.
 */
using System.Data;

using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Utilities.Attachments
{
    public abstract class BaseAttachmentAppender : IAttachmentAppender
    {
        /// <summary>
        /// Returns the name unchanged when no live embedded attachment uses it, otherwise a
        /// numbered variant from CreateUniqueEmbeddedAttachmentName.
        /// </summary>
        public string GetUniqueEmbeddedAttachmentName(string fileName)
        {
            if (EmbeddedAttachmentExists(fileName))
                return CreateUniqueEmbeddedAttachmentName(fileName);

            return fileName;
        }

        protected string CreateUniqueEmbeddedAttachmentName(string fileName)
        {
            string fileExtension = System.IO.Path.GetExtension(fileName);
            string filenameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(fileName);

            int sequenceNumber;
            // A trailing "(n)" is removed and counting resumes after n: "Report (2).pdf" gives
            // base "Report" and tries "Report (3).pdf" first, while a name with no suffix, or with
            // "(0)", starts at "Report (1).pdf".
            StripSequenceNumber(ref filenameWithoutExtension, out sequenceNumber);
            if (sequenceNumber < 1) sequenceNumber = 1;
            else sequenceNumber++;

            // Tries successive numbers until one is free; the table holds finitely many rows, so
            // the loop ends.
            while (true)
            {
                string newFileName = string.Format("{0} ({1}){2}", filenameWithoutExtension, sequenceNumber, fileExtension);
                if (!EmbeddedAttachmentExists(newFileName))
                    return newFileName;

                sequenceNumber++;
            }
        }

        private void StripSequenceNumber(ref string filenameWithoutExtension, out int seqNum)
        {
            seqNum = 0;
            // Matches only a parenthesised run of digits at the very end, and Trim then drops the
            // space before it; a digit run too large for int makes int.Parse throw
            // OverflowException.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\((?<num>\d+)\)$");
            var match = regex.Match(filenameWithoutExtension);
            if (match.Success)
            {
                filenameWithoutExtension = filenameWithoutExtension.Substring(0, match.Index).Trim();
                seqNum = int.Parse(match.Groups["num"].Value);
            }
        }

        protected abstract bool EmbeddedAttachmentExists(string fileName);

        public abstract long GetExistingAttachmentSize();

        public abstract void AddAttachmentRow(string fileName, AttachmentTypeEnum attachmentType, byte[] binaryData, string displayText);
    }

    public class CDocAttachmentAppender : BaseAttachmentAppender
    {
        private CDocDataSet _cDoc;
        private long _userID;
       
        #region Constructors

        public CDocAttachmentAppender(CDocDataSet cDoc, long userId)
        {
            // Construction fails when no data set is given; userId is stamped as AttachedBy on
            // each row this instance adds.
            ExceptionHelper.ThrowIfArgumentNull(cDoc, "cdoc");
            _cDoc = cDoc;
            _userID = userId;
        }

        #endregion

        /// <summary>
        /// Gets existing attachment size
        /// </summary>
        /// <returns></returns>
        public override long GetExistingAttachmentSize()
        {
            long attachmentTotalSize = 0L;

            foreach (CDocDataSet.AttachmentsRow attach in _cDoc.Attachments)
            {
                try
                {
                    // Deleted rows are skipped because their fields can't be read, and a row whose
                    // typed access throws StrongTypingException adds nothing to the total.
                    if (attach.RowState != DataRowState.Deleted)
                    {
                        int binarySize = 0;
                        if (!attach.IsBinaryDataNull())
                            binarySize = attach.BinaryData.Length;

                        attachmentTotalSize += binarySize; 
                    }
                }
                catch (StrongTypingException)
                {}
            }

            return attachmentTotalSize;
        }

        /// <summary>
        /// Adds an attachment 
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="attachmentType"></param>
        /// <returns></returns>
        public override void AddAttachmentRow(string fileName, AttachmentTypeEnum attachmentType, byte[] binaryData, string displayText)
        {
            CDocDataSet.AttachmentsRow row = _cDoc.Attachments.NewAttachmentsRow();

            // Only embedded attachments are renamed on a clash; other types keep the given name
            // even if it repeats.
            if (attachmentType == AttachmentTypeEnum.EMBEDDED)
                fileName = GetUniqueEmbeddedAttachmentName(fileName);

            row.AttachedBy = _userID;
            row.AttachType = (int)attachmentType;
            row.Name = fileName;
            row.DisplayText = displayText;
            row.CanDelete = true;
            row.CanEdit = true;
            row.AttachedOn = System.DateTime.Now;
            
            // Implementation is read from the new row after the fields above are set; binaryData
            // is required only when it reports Embedded and is otherwise not stored.
            if (row.Implementation == (int)AttachmentImplementationEnum.Embedded)
            {
                ExceptionHelper.ThrowIfArgumentNull(binaryData, "binaryData");
                row.BinaryData = binaryData;
            }

            _cDoc.Attachments.AddAttachmentsRow(row);
        }
        
        protected override bool EmbeddedAttachmentExists(string fileName)
        {
            foreach (CDocDataSet.AttachmentsRow attachment in _cDoc.Attachments)
            {
                // The comparison ignores case under the current culture and considers only live,
                // named, embedded rows, so "a.PDF" clashes with "A.pdf".
                if (   attachment.RowState != DataRowState.Deleted
                    && !attachment.IsNameNull()
                    && attachment.AttachType == (int)AttachmentTypeEnum.EMBEDDED
                    && fileName.Equals(attachment.Name, System.StringComparison.CurrentCultureIgnoreCase) )
                {
                    return true;
                }
            }
            return false;
        }

        public void ImportAttachmentRow(CDocDataSet.AttachmentsRow rowToInsert)
        {
            // Copies a row from another data set: AttachID and type are kept, while AttachedBy,
            // the flags and AttachedOn are reset for this user, and a null DisplayText becomes
            // empty.
            string uniqueFilename = rowToInsert.Name;

            CDocDataSet.AttachmentsRow row = _cDoc.Attachments.NewAttachmentsRow();

            if (rowToInsert.AttachType == (int)AttachmentTypeEnum.EMBEDDED)
                uniqueFilename = GetUniqueEmbeddedAttachmentName(rowToInsert.Name);

            row.AttachID = rowToInsert.AttachID;
            row.AttachedBy = _userID;
            row.AttachType = rowToInsert.AttachType;
            row.Name = uniqueFilename;
            row.DisplayText = rowToInsert.IsDisplayTextNull()? string.Empty: rowToInsert.DisplayText;
            row.CanDelete = true;
            row.CanEdit = true;
            row.AttachedOn = System.DateTime.Now;

            // Binary data is copied only for embedded rows with a negative AttachID; for other ids
            // BinaryData is left unset on the new row.
            if (row.Implementation == (int)AttachmentImplementationEnum.Embedded && row.AttachID < 0)
            {
                ExceptionHelper.ThrowIfArgumentNull(rowToInsert.BinaryData, "binaryData");
                row.BinaryData = rowToInsert.BinaryData;
            }
            
            _cDoc.Attachments.AddAttachmentsRow(row);
        }
    }
}
