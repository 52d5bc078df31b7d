/*
 * A stored report's ID with its name, criteria, owner, layout, field list and column flags.
 */
namespace SelraNia.Common.Types
{
    public struct ReportDetailsStruct
    {
        public long ReportID;
        public string Name, Criterias;
        public long OwnerID;
        public LayoutType Layout;
        public string Fields;
        public bool ResponseColumn, StatusColumn;
    }
}
