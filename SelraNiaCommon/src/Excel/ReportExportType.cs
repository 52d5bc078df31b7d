/*
 * Source of a report export, with explicit values 0 to 5.
 */
namespace SelraNia.Common.Excel
{
    public enum ReportExportType
    {
        Client          = 0,
        Dashboard       = 1,
        AdminConsole    = 2,
        Report          = 3,
        Document        = 4,
        WorkItem        = 5
    }
}
