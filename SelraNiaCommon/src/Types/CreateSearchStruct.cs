/*
 * Mutable value type that groups a search's name, criteria, type, owner, cross-data setting, user
 * lists, directives and favorites flag.
 */
namespace SelraNia.Common.Types
{
    using SelraNia.Common.Search;

    public struct CreateSearchStruct
    {
        public string Name, Criteria;
        public SearchType SearchType;
        public long OwnerID;
        public CrossDataSearch CrossData;
        public long[] RegularUsers, AdminUsers;
        public string UserDirectives;
        public bool AddToFavorites;
    }
}
