using SelraNia.Common.JobScheduler;

namespace SelraNia.Common.Cache
{
    /// <summary>
    /// Lets the cache defer re-reading an entity until the active transaction commits, because data
    /// read earlier may not be visible yet.
    /// </summary>
    public interface ITransactionManager
    {
        /// <summary>
        /// Determines whether there's an active transaction
        /// in progress.
        /// </summary>
        bool InTransaction { get; }
        
        /// <summary>
        /// This cached entity will be set for recaching
        /// when the active transaction is committed.
        /// A reason for using this is when an entity read
        /// consequences in a cache add, the data might not
        /// yet be available, so for this purpose,
        /// a post - commit cache is conducted.
        /// </summary>
        void EntityCached(IEntityCache cache, long entityID);
    }
}
