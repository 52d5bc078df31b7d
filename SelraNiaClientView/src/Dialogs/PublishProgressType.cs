namespace SelraNia.Client.View.Dialogs
{
    /// <summary>
    /// The stage the publish dialog shows.
    /// </summary>
    public enum PublishProgressType
    {
        Sending,
        Completed,
        CompletedWithErrors,
        Refreshing
    }
}
