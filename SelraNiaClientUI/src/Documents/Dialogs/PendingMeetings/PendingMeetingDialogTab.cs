namespace SelraNia.Client.UI.Documents.Dialogs.PendingMeetings
{
    /// <summary>
    /// The tabs of the pending meetings dialog.
    /// </summary>
    public enum PendingMeetingDialogTab
    {
        /// <summary>
        /// Meeting files saved locally but not published.
        /// </summary>
        PendingMeetings,

        /// <summary>
        /// Meeting files recovered after Word closed unexpectedly.
        /// </summary>
        RecoveredMeetings
    }
}
