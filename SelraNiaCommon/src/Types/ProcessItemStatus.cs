namespace SelraNia.Common.Types
{

    /// <remarks>Do not remove values as they are used on the client side</remarks>
    public enum ProcessItemStatus
    {
        /// <summary>
        /// Values 0 to 4; keep them because the client relies on them.
        /// </summary>
        Draft = 0,
        Active = 1,
        Completed = 2,
        Suppressed = 3,
        Sent = 4
    }
}
