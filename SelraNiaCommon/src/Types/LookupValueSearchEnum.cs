namespace SelraNia.Common.Types
{
    
    /// <summary>
    /// Enum that is used for serching in custom list lookups
    /// </summary>
    public enum LookupValueSearchEnum
    {
        /// <summary>
        /// [value:1]
        /// </summary>
        CONTAINS = 1,

        /// <summary>
        ///  [value:2]
        /// </summary>
        STARTS_WITH = 2
    }
}
