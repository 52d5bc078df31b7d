namespace SelraNia.Common.Types
{

    /// <summary>
    /// Enumaration defining the Notifition types
    /// </summary>
    public enum NotificationTypeEnum
    {
        /// <summary>
        /// Implicit values SMTP is 0 and SMS is 1.
        /// </summary>
        SMTP,
        SMS
    }
}
