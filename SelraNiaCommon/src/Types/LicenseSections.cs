namespace SelraNia.Common.Types
{
    /// <summary>
    /// License
    /// </summary>
    [System.Serializable]
    public enum LicenseSectionsEnum
    {
        /// <summary>
        /// Serializable section indexes 0 to 4.
        /// </summary>
        COMPANY = 0,
        PERIOD = 1,
        USERS = 2,
        ADDINS = 3,
        SIGNATURE = 4
    }

    /// <summary>
    /// Represents the types of available license settings.
    /// </summary>
    /// <remarks>All fields should be of base 2 in order to support flag operations.</remarks>
    [System.Flags]
    public enum LicenseSettingsEnum
    {
        /// <summary>
        /// SIGNATURE is 0, so as a flag it is always contained; test it by equality.
        /// </summary>
        SIGNATURE = 0,
        DOMAIN = 1,
        EMAIL_DOMAIN = 2,
        VALID_FROM = 4,
        VALID_TILL = 8,
        INTERNAL_PROCESS_BRIDGE = 16,
        EXTERNAL_PROCESS_BRIDGE = 32,
        RULE_ENGINE = 64,
        EXCEL = 128,
        API = 256,
        DASHBOARD = 512,
        STATISTICS = 1024,
        REPORTING = 2048,
        IS_SUB_DOMAIN = 4096,
        EXTERNAL_FORMS = 8192,

        /// <summary>
        /// 8111 is not a power of two, so it overlaps several of the bits above; it is marked
        /// obsolete.
        /// </summary>
        [System.Obsolete]
        DELEGATION = 8111
    }
}
