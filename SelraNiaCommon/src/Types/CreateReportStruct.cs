/*
 * Mutable value type that bundles a report's name, criteria, owner, layout, user lists, favorites
 * flag, field list and column options.
 */
namespace SelraNia.Common.Types
{
    public struct CreateReportStruct
    {
        public string Name, Criterias;
        public long OwnerID;
        public LayoutType Layout;
        public long[] RegularUsers, AdminUsers;
        public bool AddToFavorites;
        public string Fields;
        public bool ResponseColumn, StatusColumn;
    }
}
