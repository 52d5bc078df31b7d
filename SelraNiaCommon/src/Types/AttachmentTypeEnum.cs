namespace SelraNia.Common.Types
{
    
    /// <summary>
    /// Different types of possible attachments
    /// </summary>
    public enum AttachmentTypeEnum
    {
        NONE = 0,
        /// <summary>
        /// -1 sits outside the 1 to 10 range of visible types, so it cannot clash with them.
        /// </summary>
        HIDDEN = -1,
        
        /// <summary>
        /// [Value:1] - EM
        /// </summary>
        EMBEDDED = 1,
        
        /// <summary>
        /// [Value:2] - L - creates an atttachment in the database
        /// </summary>
        LINK = 2,
        
        /// <summary>
        /// [Value:3] - U
        /// </summary>
        URL = 3,

        /// <summary>
        /// [Value:4] - 
        /// </summary>
        DOCUMENT_EMBEDDED = 4,
        
        /// <summary>
        /// [Value:5] - 
        /// </summary>
        DOCUMENT_LINK = 5,


        /// <summary>
        /// [Value:6] server side letter templates
        /// </summary>
        DOT_TEMPLATE_EMBEDDED = 6,

        /// <summary>
        /// [Value:7] doc template from the share folder
        /// </summary>
        DOT_TEMPLATE_LINK = 7,

        /// <summary>
        /// [Value:8] server side letter templates (localhost)
        /// </summary>
        DOT_TEMPLATE_URL = 8,

        /// <summary>
        /// [Value:9] preview letter templates
        /// </summary>
        DOT_PREVIEW_EMBEDDED = 9,

        /// <summary>
        /// [Value:10] notification HTML pages
        /// </summary>
        DOT_NOTIFICATION_EMBEDDED = 10,
        File = 11,
        FileLink = 12,
        URLLink = 13,
        Url = 14,
        Link = 15,
        Embedded = 16,
        ExtendedLink = 17,
        Document = 18,
        FileTemplate = 19,
        UrlTemplate = 20,
        Notification = 21,
        DocBodyHtmlUtf8 = 22,
        DocBodyHtmlUtf8Link = 23,
        UnifiedFile = 24,
        UnifiedFileLink = 25,
        UnifiedHiddenFile = 26,
        UnifiedHiddenFileLink = 27,
        InternetLink = 28,
        NoLongerUsed1 = 29,
        MEETING = 30,
        Bookmark = 31,
        BookmarkInternal = 32
    }
}
