namespace SelraNia.Common.Types
{
    /// <summary>
    /// Link Types
    /// </summary>
    public enum LinkFieldTypeEnum
    {
        /// <summary>
        /// [value:1]
        /// </summary>
        LEADING = 1,

        /// <summary>
        /// [value:2]
        /// </summary>
        LED = 2
    }
}
