namespace SelraNia.Common.Types
{
    /// <summary>
    /// Describes the CP User status.
    /// </summary>
    public enum SaasUserStatus
    {
        /// <summary>
        /// Implicit values 0 to 3.
        /// </summary>
        None,

        Invited,

        Joined,

        Activated
    }
}
