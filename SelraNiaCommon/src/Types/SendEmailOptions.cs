namespace SelraNia.Common.Types
{
    [System.Flags]
    public enum SendEmailOptions
    {
        /// <summary>
        /// Flags; CreateActivity | ReturnUpdatedItem is 3.
        /// </summary>
        None = 0,
        CreateActivity = 1,
        /// <summary>
        /// Indicates that the web service should fill in the SentEmailEntities with
        /// all the new and modified entities in the database after the sent operation.
        /// </summary>
        ReturnUpdatedItem = 2
    }
}
