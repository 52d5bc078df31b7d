namespace SelraNia.Client.Web.Availability
{
    /// <summary>
    /// Status of the card in the reader prior to the operation.
    /// </summary>
    public enum CardStatus
    {
        /// <summary>
        /// Card is in the reader.
        /// </summary>
        InReader,
        /// <summary>
        /// Card is out of the reader.
        /// </summary>
        OutOfReader
    }
}
