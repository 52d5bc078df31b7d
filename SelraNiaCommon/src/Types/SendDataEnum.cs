namespace SelraNia.Common.Types
{

    /// <summary>
    /// Enum for what information of the mail account should be sent to the clients.
    /// </summary>
    public enum SendDataEnum
    {
        /// <summary>
        /// Implicit values 0 to 3.
        /// </summary>
        DOMAIN_USERNAME,
        USERNAME,
        EMAIL,
        DISPLAY_NAME
    }
}
