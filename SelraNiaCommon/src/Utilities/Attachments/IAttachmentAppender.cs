using SelraNia.Common.Types;

namespace SelraNia.Common.Utilities.Attachments
{
    /// <summary>
    /// Adds attachment rows to an item's or a template's DataSet.
    /// </summary>
    public interface IAttachmentAppender
    {
        /// <summary>
        /// Returns the name unchanged when it is free, otherwise a numbered variant.
        /// </summary>
        string GetUniqueEmbeddedAttachmentName(string fileName);

        /// <summary>
        /// Total size in bytes of the attachments already there.
        /// </summary>
        long GetExistingAttachmentSize();

        void AddAttachmentRow(string fileName, AttachmentTypeEnum attachmentType, byte[] binaryData, string displayText);
    }
}
