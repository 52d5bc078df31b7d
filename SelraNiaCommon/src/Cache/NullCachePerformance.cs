/*
 * Implements ICachePerformance with empty methods, so a cache can be given a performance object
 * that records nothing.
 */
namespace SelraNia.Common.Cache
{
    public class NullCachePerformance : ICachePerformance
    {
        public void IncCompactCount()
        { }

        public void IncHit()
        { }

        public void IncInvalid()
        { }

        public void IncMiss()
        { }

        public void IncRequests()
        { }

        public void SetCount(int entityCount)
        { }
    }
}
