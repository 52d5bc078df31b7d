namespace SelraNia.Common.ServerAvailability
{
    using System;

    /// <summary>
    /// Enum indicating Repsonse Status of Services available for Offline Client
    /// </summary>
    [Flags]
    public enum ResponseStatus
    {
        /// <summary>
        /// Flags: each value is its own bit, so several statuses can be combined in one response.
        /// </summary>
        Connected = 1,
        AccessDenied = 2,
        LicenseWrong = 4,
        LicenseExpired = 8,
        ClientIncompatible = 16,
        /// <summary>
        /// Value 128 skips 32 and 64; any new status should take a free power of two.
        /// </summary>
        UnexpectedError = 128,
        FallbackToAppServer = 32,
        WrongAppServer = 64,
        UserInactive = 256,
        NoSw2Login = 512,
    }
}
