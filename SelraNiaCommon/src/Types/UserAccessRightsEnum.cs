namespace SelraNia.Common.Types
{
    /// <summary>
    /// Rights one principal has on another. Bit flags, so several rights can be tested at once.
    /// </summary>
    /// <remarks><para>Do not change the values as they are stored in the db</para></remarks>
    [System.Flags]
    [System.Serializable]
    public enum UserAccessRightsEnum
    {
        NONE = 0,
        ADMINISTRATOR = 1,
        VIEWER = 2,
        FORWARD_TO = 4
    }
}
