/*
 * Adds attachment rows to a template dataset and reports the size of the ones it already holds.
 * For embedded files, AddAttachmentRow calls the base class's GetUniqueEmbeddedAttachmentName,
 * which calls back into EmbeddedAttachmentExists here until it finds a free numbered name. The row
 * is then filled in and added to TemplateAttachments. GetExistingAttachmentSize adds up the binary
 * lengths of rows that are not deleted.
 */
using System;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Utilities.Attachments
{
    public class CTemplateAttachmentAppender : BaseAttachmentAppender
    {
        private CTemplateDataset _templateDS;

        public CTemplateAttachmentAppender(CTemplateDataset ds)
        {
            ExceptionHelper.ThrowIfArgumentNull(ds, "ds");
            _templateDS = ds;
        }

        public override long GetExistingAttachmentSize()
        {
            long attachmentTotalSize = 0L;

            foreach (CTemplateDataset.TemplateAttachmentsRow attach in _templateDS.TemplateAttachments)
            {
                // Reading BinaryData on a typed row where it is null throws StrongTypingException.
                // The exception is swallowed, so that row adds nothing to the total.
                try
                {
                    if (attach.RowState != System.Data.DataRowState.Deleted)
                    {
                        //  Check for Hyperlink...Byte Count will be 0
                        attachmentTotalSize += attach.BinaryData.Length;
                    }
                }
                catch (System.Data.StrongTypingException)
                { }
            }

            return attachmentTotalSize;
        }

        public override void AddAttachmentRow(string fileName, AttachmentTypeEnum attachmentType, byte[] binaryData, string displayText)
        {
            CTemplateDataset.TemplateAttachmentsRow row = _templateDS.TemplateAttachments.NewTemplateAttachmentsRow();

            if (attachmentType == AttachmentTypeEnum.EMBEDDED)
                fileName = GetUniqueEmbeddedAttachmentName(fileName);
            
            // The template's ID is taken from its first row, so Template must not be empty or this
            // throws.
            row.TemplateID = _templateDS.Template[0].TemplateID;
            // Every template attachment gets a fresh key from the factory.
            row.AttachID = GeneralFactory.NextKey();
            row.AttachType = (int)attachmentType;
            row.Name = fileName;
            row.DisplayText = displayText;
            
            // Implementation is never set in this method, so this test depends on the row's
            // default value or on what the AttachType setter does.
            if (row.Implementation == (int)AttachmentImplementationEnum.Embedded)
            {
                ExceptionHelper.ThrowIfArgumentNull(binaryData, "binaryData");
                row.BinaryData = binaryData;
            }

            _templateDS.TemplateAttachments.AddTemplateAttachmentsRow(row);
        }

        protected override bool EmbeddedAttachmentExists(string fileName)
        {
            foreach (CTemplateDataset.TemplateAttachmentsRow attachment in _templateDS.TemplateAttachments)
            {
                // The name comparison is ordinal and case-sensitive, unlike the CDoc appender,
                // which ignores case. So "a.txt" and "A.txt" count as different names here and can
                // both be stored.
                if (attachment.RowState != System.Data.DataRowState.Deleted
                    && !attachment.IsNameNull()
                    && attachment.AttachType == (int)AttachmentTypeEnum.EMBEDDED
                    && fileName.Equals(attachment.Name))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
