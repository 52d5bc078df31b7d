namespace SelraNia.Common.Types
{

    /// <summary>
    /// Options for notification of Outlook and Browser Client
    /// </summary>
    /// <remarks>Do not change any values because this values are used in the database!</remarks>
    [System.Flags]
    public enum NotificationOptionsEnum
    {
        /// <summary>
        /// Stored in the database; SYSTEM_DEFAULT is NEW | MODIFY | CLOSED, which is 7.
        /// </summary>
        NONE = 0,
        NEW = 0x01,
        MODIFY = 0x02,
        CLOSED = 0x04,
        CLOSED_OTHER_RECIPIENT = 0x08,
        AS_CC = 0x10,
        SYSTEM_DEFAULT = NEW | MODIFY | CLOSED
    }
}
