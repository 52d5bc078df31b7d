namespace SelraNia.Common.Types
{
    /// <summary>
    /// Represents the different types of finalization for a document
    /// </summary>
    public enum FinalizationType
    {
        /// <summary>
        /// [value:0] - Completion
        /// </summary>
        Completion,

        /// <summary>
        /// [value:1] - Creator Deletion
        /// </summary>
        CreatorDeletion,

        /// <summary>
        /// [value:2] - Recipient Deletion
        /// </summary>
        RecipientDeletion
    }
}
