/*
 * Deleted-state filter for searches; All is 0, the default.
 */
namespace SelraNia.Common.Search
{
    public enum DeletedState
    {
        All = 0,
        Undeleted = 1,
        Deleted = 2
    }
}
