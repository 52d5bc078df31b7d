namespace SelraNia.Common.Cache
{
    public sealed class CacheDefaults
    {
        /// <summary>
        /// Also serves as EntityList capacity, so trimming starts when this many entries are held.
        /// </summary>
        public const int MaxEntries = 1000; // 1000 entities can be cached at a time.
        public const int EntryTimeout = 5; // after 5 minutes since previous check, a client entity is suspected to be expired. 'Timestamp' field is used to validate the validiy of local entity.
        /// <summary>
        /// With 1000 entries, 10% gives a reserve of 100 dropped per trim.
        /// </summary>
        public const int CompactPercent = 10; // 10% of the most 'stale' entities are removed while cache is compacting.
    }
}
