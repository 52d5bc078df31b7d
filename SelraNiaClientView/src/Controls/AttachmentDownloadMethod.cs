namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// What is done with an attachment once it has been downloaded.
    /// </summary>
    public enum AttachmentDownloadMethod
    {
        /// <summary>
        /// Opened from a new temporary copy.
        /// </summary>
        Open,

        /// <summary>
        /// Opened from a temporary copy with a stable name, so edits to it can be found again.
        /// </summary>
        SaveAndOpen,

        /// <summary>
        /// Saved where the user chooses.
        /// </summary>
        Save
    }
}
