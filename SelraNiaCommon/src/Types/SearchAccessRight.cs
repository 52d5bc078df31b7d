/*
 * Access level on a saved search, using the same 0 to 2 values as ReportAccessRight.
 */
namespace SelraNia.Common.Types
{
    public enum SearchAccessRight
    {
        None = 0,
        RegularUser = 1,
        Administrator = 2
    }
}
