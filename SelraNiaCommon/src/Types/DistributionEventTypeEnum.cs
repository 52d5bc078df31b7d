namespace SelraNia.Common.Types
{
    /// <summary>
    /// Enumeration to clasify the type of distribution event for a distribution.
    /// </summary>
    public enum DistributionEventTypeEnum
    {
        /// <summary>
        /// NONE is 0, so an unset event type reads as no event.
        /// </summary>
        NONE = 0,
        NEW = 1,
        REMOVE = 2,
        UPDATE = 3,
        COMPLETE = 4,
        FOLDER_CHANGE = 5
    }
}
