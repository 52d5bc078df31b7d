/*
 * Declares the internal Compact entity-list event and ICachePerformance, whose methods count
 * requests, hits, misses, invalidations and compactions and set the entity count.
 */
using SelraNia.Common.Entities;

namespace SelraNia.Common.Cache
{
    internal enum EntityListEvent
    {
        Compact
    }

    public interface ICachePerformance
    {
        void IncRequests();

        void SetCount(int entityCount);

        void IncCompactCount();

        void IncInvalid();

        void IncHit();
        
        void IncMiss();
    }
}
