namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents the forms view
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// The explicit values keep 0 for Outlook and 1 for Word, which must stay stable if the
        /// values are stored.
        /// </summary>
        Outlook = 0,
        Word = 1
    }
}
