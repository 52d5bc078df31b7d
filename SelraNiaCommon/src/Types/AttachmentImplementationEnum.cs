namespace SelraNia.Common.Types
{
    /// <summary>
    /// The type implementation of the Attachment
    /// </summary>
    public enum AttachmentImplementationEnum
    {
        /// <summary>
        /// The contents of the attachment is Embedded directly into the Action Stream
        /// </summary>
        Embedded = 0,
        /// <summary>
        /// The attachment is a Link
        /// </summary>
        Link = 1,
        /// <summary>
        /// The attachment is a Url
        /// </summary>
        Url = 2,
        Binary = 3,
        File = 4,
        FileLink = 5,
        InternetLink = 6,
        LinkCopyContent = 7,
        LinkDownload = 8
    }
}
