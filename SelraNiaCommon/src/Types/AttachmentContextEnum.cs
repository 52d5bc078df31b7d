namespace SelraNia.Common.Types
{
    /// <summary>
    /// The Context in which the Attachment is opened
    /// </summary>
    public enum AttachmentContextEnum
    {
        /// <summary>
        /// The attachment is opened in the Action Mail or Outlook
        /// </summary>
        ActionMail = 0,
        /// <summary>
        /// The attachment is opened in the Action Doc
        /// </summary>
        ActionDoc = 1,
        /// <summary>
        /// The attachment is opened in the Template designed
        /// </summary>
        DotTemplate = 2,
        /// <summary>
        /// Lowercase names, unlike the members above; the stored values are 3 and 4.
        /// </summary>
        printPreview = 3,
        notification = 4,
        ActionTypeDotTemplate = 5,
        FileTemplate = 6,
        Hidden = 7,
        Recipient = 8,
        UnifiedFile = 9,
        UnifiedFileHidden = 10,
        Locale = 11
    }
}
