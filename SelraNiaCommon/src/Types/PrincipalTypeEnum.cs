namespace SelraNia.Common.Types
{
    /// <summary>
    /// Principal types.
    /// </summary>
    public enum PrincipalTypeEnum
    {
        /// <summary>
        /// NONE is 0; USER is 1 and GROUP is 2.
        /// </summary>
        NONE = 0,
        USER = 1,
        GROUP = 2
    }
}
