namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Transfers account information to exit point module.
    /// Should contain almost all the information that exit point module (and probably the administrator as well)
    /// might be interested in.
    /// </summary>
    public struct ExitPointAccount
    {
        /// <summary>
        /// Gets real user account identifier.
        /// </summary>
        public long UserId;

        /// <summary>
        /// Gets identifier of the account that is currently acting on behalf of actual user account
        /// rather than the actual user account itself.
        /// </summary>
        public long DelegateId;

        /// <summary>
        /// Gets whether account is delegate rather than the actual account.
        /// </summary>
        public bool IsDelegate
        {
            get
            {
                // The account acts as a delegate whenever the two IDs differ. With both left at
                // their default of 0, it is not a delegate.
                return (UserId != DelegateId);
            }
        }
    }
}
