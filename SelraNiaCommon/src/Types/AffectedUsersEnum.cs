namespace SelraNia.Common.Types
{

    /// <summary>
    /// The Affected Users types
    /// </summary>
    /// <remarks>Do not change the values as they are stored in the db</remarks>
    public enum AffectedUsersEnum
    {
        /// <summary>
        /// Stored in the db; the numbers must stay fixed.
        /// </summary>
        From = 0,
        TO = 1,
        CC = 2,
        RECIPIENTS_MANAGERS = 3,
        INITIATOR_MANAGER = 4
    }
}
