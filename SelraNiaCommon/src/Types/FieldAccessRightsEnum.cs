namespace SelraNia.Common.Types
{

    /// <summary>
    /// Access rights to fields
    /// </summary>
    [System.Flags]
    public enum FieldAccessRightsEnum
    {
        /// <summary>
        /// ALL is 7, which is ADMINISTRATOR | SUPERVISOR | REGULAR.
        /// </summary>
        NONE = 0,
        ADMINISTRATOR = 1,
        SUPERVISOR = 2,
        REGULAR = 4,
        ALL = 7
    }
}
