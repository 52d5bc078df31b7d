namespace SelraNia.Common.Types
{
    
    /// <summary>
    /// Enum to decide which rule will be applied.
    /// </summary>
    public enum RulesEnum
    {
        /// <summary>
        /// Values 1 to 7; 0 is not a rule.
        /// </summary>
        HideField = 1,
        AllowChange = 2,
        SendNotifications = 3,
        ClosingTask = 4,
        AllowAttachments = 5,
        RequiredFields = 6,
        SendNotificationToParent = 7
    }
}
