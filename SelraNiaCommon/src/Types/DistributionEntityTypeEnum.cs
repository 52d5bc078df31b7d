namespace SelraNia.Common.Types
{

    /// <summary>
    /// Enumeration to clasify messages for the purpose of the Distribution Entity.
    /// </summary>
    /// <remarks>Do not change any values as they are used in the DB.</remarks>
    public enum DistributionEntityTypeEnum
    {
        /// <summary>
        /// Used in the DB; the values start at 1 and must stay fixed.
        /// </summary>
        DOC = 1,
        TEMPLATE = 2,
        ALERT = 3,
        REMINDER = 4,
        AUTOREMINDER = 5
    }
}
