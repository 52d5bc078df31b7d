namespace SelraNia.Common.Types
{
    
    /// <summary>
    /// Enumeration to defining the mail types
    /// </summary>
    // DO NOT CHANGE!!! values, used on the server side
    public enum ABMailType
    {
        /// <summary>
        /// Values are used on the server side, so keep each number fixed when adding members.
        /// </summary>
        NonAB = 0,
        Task = 1,
        Meeting = 2,
        Decision = 3,
        MTD = 4,
        Template = 5,
        DeleteTemplate = 6,
        DeleteMTD = 7,
        RemindersLocalStorage = 8
    }
}
