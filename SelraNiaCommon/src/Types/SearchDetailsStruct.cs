/*
 * A saved search's ID with its name, criteria string, search type, owner and cross-data setting.
 */
namespace SelraNia.Common.Types
{
    using SelraNia.Common.Search;

    public struct SearchDetailsStruct
    {
        public long SearchID;
        public string Name;
        public string Criteria;
        public SearchType SearchType;
        public long OwnerID;
        public CrossDataSearch CrossData;
    }
}
