namespace SelraNia.Common.Types
{
    
    /// <summary>
    /// Enum describering authentication types.
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Any or (AD or Custom)
        /// </summary>
        Any,
        /// <summary>
        /// Authenticate against AD
        /// </summary>
        NT,
        /// <summary>
        /// Authenticate agains DB
        /// </summary>
        Custom
    }
}
