/*
 * Report event severity as bit values 1, 2 and 4.
 */
namespace SelraNia.Common.ReportService
{
    public enum EventType
    {
        Error = 1,
        Warning = 2,
        Information = 4
    }
}
