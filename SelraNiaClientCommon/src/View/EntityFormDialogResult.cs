namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents the tasks form dialog result.
    /// </summary>
    public enum EntityFormDialogResult
    {
        /// <summary>
        /// The Save* values save first and then do the action named after them.
        /// </summary>
        None,
        SaveAndClose,
        Delete,
        SendNow,
        OpenInOutlook,
        SaveAndNextItem,
        NextItem,
        SaveAndPreviousItem,
        PreviousItem,
        Refresh,
        Duplicate,
        SaveAndDuplicate
    }
}
