namespace SelraNia.Common.Types
{
    /// <summary>
    /// enum to indicate the type of message
    /// </summary>
    /// <remarks>Do not change values</remarks>
    public enum NotificationActionType
    {
        /// <summary>
        /// Implicit values 0 to 4; do not reorder them.
        /// </summary>
        NEW,
        MODIFY,
        COMPLETED,
        CANCELLED,
        REMINDER
    }
}
