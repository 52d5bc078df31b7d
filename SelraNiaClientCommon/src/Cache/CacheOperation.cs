/*
 * Three kinds of cache change, numbered from 1, so the default value 0 matches none of them.
 */
namespace SelraNia.Client.Common.Cache
{
    public enum CacheOperation
    {
        Added = 1,
        Updated = 2,
        Deleted = 3,
    }
}
