/*
 * Holds the element and attribute names used in report XML, from the Report root down through
 * Table, Head, Row and Cell. It also covers link and width details.
 */
namespace SelraNia.Common.ReportService
{
    public sealed class ReportTags
    {
        public const string Root	   = "Report";
        public const string Table	   = "Table";
        public const string Depth	 = "Depth";
        public const string Head   = "Head";
        public const string Row    = "Row";
        public const string Cell   = "Cell";
        public const string Name   = "Name";
        public const string Link   = "Link";
        public const string Subclass = "Subclass";
        public const string Width  = "Width";
        public const string LinkStyle   = "LinkStyle";
    }
}
