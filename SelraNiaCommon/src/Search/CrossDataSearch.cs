/*
 * Scope of a search across other users' data, with explicit values 0 to 3.
 */
namespace SelraNia.Common.Search
{
    public enum CrossDataSearch
    {
        None = 0,
        CrossOrganization = 1,
        MyDirectEmployees = 2,
        SpecificEmployees = 3
    }
}
