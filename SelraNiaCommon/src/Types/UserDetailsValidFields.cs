namespace SelraNia.Common.Types
{

    /// <summary>
    /// The valid fields used for SetUserDetails
    /// </summary>
    /// <remarks><para>Do not delete the values as they are stored in the db</para></remarks>
    [System.Flags]
    public enum UserDetailsValidFields
    {
        /// <summary>
        /// Bit flags; ALL is 127, so every field bit is set.
        /// </summary>
        NONE = 0,
        PRINCIPAL_DETAILS = 1,
        DEPARTMENT = 2,
        JOB_TITLE = 4,
        USER_TYPE = 8,
        USER_DELEGATES = 16,
        IS_PRIVATE = 32,
        CLIENT_TYPE = 64,
        ALL = 127
    }
}
