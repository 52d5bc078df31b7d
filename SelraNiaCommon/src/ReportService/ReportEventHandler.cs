/*
 * Handler for report events, taking the sender and ReportEventArgs.
 */
namespace SelraNia.Common.ReportService
{
    public delegate void ReportEventHandler(object sender, ReportEventArgs args);
}
