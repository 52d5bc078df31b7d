namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Modal "please wait" window shown while a status report is generated on another thread; the report
    /// thread closes it (DocumentLogic.CloseStatusReportDialog).
    /// </summary>
    public class StatusReportProgressDialog : ProgressDialog
    {
        public StatusReportProgressDialog()
        {
            this.SetText(Properties.Resources.StatusReport);
        }
    }
}
