/*
 * Data type of a report cell: text, number or date.
 */
namespace SelraNia.Common.ReportService
{
    public enum CellDataType
    {
        Text,
        Number,
        Date
    }
}
