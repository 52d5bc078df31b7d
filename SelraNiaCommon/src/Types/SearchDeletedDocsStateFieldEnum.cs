/*
 * Search filter on deletion state: deleted is 0, undeleted is 1.
 */
namespace SelraNia.Common.Types
{
    public enum SearchDeletedDocsStateFieldEnum
    {
        Deleted = 0,
        Undeleted = 1,
    }
}
