/*
 * Regular (0) or advanced (1) search; the default zero means regular.
 */
namespace SelraNia.Common.Types
{
    public enum SearchType
    {
        Regular = 0,
        Advanced = 1
    }
}
