namespace SelraNia.Client.UI.Documents.Dialogs
{
    /// <summary>
    /// This deledate is to handle the Cancel Event of the Background worker process
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void ProgressCancelEventHandler(ProgressBackgroundWorkerInfo progressCancelEventArgs);

    /// <summary>
    /// Kind of progress report sent by the background worker process
    /// </summary>
    public enum ProgressReportType
    {
        /// <summary>
        /// Error, Complete and Cancel are final reports. Increase and Information are reported
        /// while the work is still running.
        /// </summary>
        Error,
        Complete,
        Cancel,
        Increase,
        Information
    }
}
