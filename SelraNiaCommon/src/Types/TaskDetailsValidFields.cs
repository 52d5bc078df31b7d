namespace SelraNia.Common.Types
{

    /// <summary>
    /// The valid fields used for PublishTask and UpdateTask
    /// </summary>
    /// <remarks><para>Do not delete the values as they are stored in the db</para></remarks>
    [System.Flags]
    public enum TaskDetailsValidFields
    {
        /// <summary>
        /// Bit flags; ALL is 33554431, so every field bit is set.
        /// </summary>
        NONE = 0,
        SUBJECT = 1,
        DESCRIPTION_TEXT = 2,
        DESCRIPTION_HTML = 4,
        TO_RECIPIENTS = 8,
        CC_RECIPIENTS = 16,
        DATE_START = 32,
        DATE_PLANNED_COMPLETE = 64,
        PRIORITY = 128,
        REFERENCE = 256,
        FOLDER_ID = 512,
        TEMPLATE_ID = 1024,
        STATUS = 2048,
        FLAGS = 4096,
        DELEGATE_PRIVACY = 8192,
        DOC_PARENT_IDS = 16384,
        MAIL_OPTIONS_KEYS = 32768,
        FROM = 65536,
        REMINDER_ME = 131072,
        REMINDER_RECIPIENTS = 262144,
        NOTIFY_TYPES = 524288,
        NOTIFY_MODIFIED = 1048576,
        NOTIFY_CLOSED = 2097152,
        NOTIFY_CLOSED_BY_OTHER_RECIPIENT = 4194304,
        HIDE_FROM_ANCESTORS = 8388608,
        HIDE_FROM_PARENT_RECIPIENT = 16777216,
        ALL = 33554431
    }
}
