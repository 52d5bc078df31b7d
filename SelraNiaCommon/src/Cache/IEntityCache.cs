using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.DataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Offline;
using System.Data;
using SelraNia.Common.LocalDatabase;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Cache
{
    /// <summary>
    /// Per-user entity cache that is compacted by MaxEntries and CompactPercent and backed by the
    /// local database through Storage.
    /// </summary>
    public interface IEntityCache
    {
        /// <summary>
        /// Determines the unqiue identifier of this user cache.
        /// </summary>
        long UserID { get; }

        /// <summary>
        /// Determines the maximum entities, when exceeded, compact occurs.
        /// </summary>
        int MaxEntries { get; }

        /// <summary>
        /// Determines the timeout of an entity, when exceeded, it is evicted.
        /// </summary>
        int EntryTimeout { get; }

        /// <summary>
        /// Determines how much entries to evict (10% slice).
        /// </summary>
        int CompactPercent { get; }

        /// <summary>
        /// Grants access to the local database (ABR Cache storage).
        /// </summary>
        ICacheStorage Storage { get; }

        /// <summary>
        /// Grants write access to set the transaction manager.
        /// </summary>
        ITransactionManager TransactionManager { get; set; }

        /// <summary>
        /// Read only property to retrieve the current entity count
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Accepts an entity dataset and adds it to the cache in a synchronized method.
        /// </summary>
        bool Add(DataSet ds);

        /// <summary>
        /// Accepts an entity dataset and adds it to the cache in a synchronized method.
        /// Can provide whether to save the entity to the disk or not.
        /// </summary>
        bool Add(DataSet ds, bool saveToStorage);

        /// <summary>
        /// Accepts an entity id and removes it from the cache using lazy removal (no compction).
        /// </summary>
        bool Remove(long entityID);

        /// <summary>
        /// Accepts an array of entities and removes it from the cache using lazy removal (no compaction and synchronized).
        /// </summary>
        void Remove(long[] entityIDs);

        /// <summary>
        /// Clears the cache.
        /// </summary>
        void Clear();

        /// <summary>
        /// Accepts an array of ids.
        /// Returns the list of all ids found in the cache.
        /// Misses will cause ABR to update the cache with current values (from web service).
        /// </summary>
        List<Entity> GetEntities(long[] entityIDs);

        /// <summary>
        /// Accepts an array of ids.
        /// Returns the list of all ids found in the cache.
        /// forceReread will force the method to re-update the cached items, even if they are found.
        /// Misses will cause ABR to update the cache with current values (from web service).
        /// </summary>
        List<Entity> GetEntities(long[] entityIDs, bool forceReread);

        /// <summary>
        /// Accepts EntityIDDataset.
        /// Returns the list of all ids found in the cache.
        /// Misses will cause ABR to update the cache with current values (from web service).
        /// </summary>
        List<Entity> GetEntities(EntityIDDataSet ids);

        /// <summary>
        /// Accepts EntityIDDataset.
        /// Returns the list of all ids found in the cache.
        /// forceReread will force the method to re-update the cached items, even if they are found.
        /// Misses will cause ABR to update the cache with current values (from web service).
        /// </summary>
        List<Entity> GetEntities(EntityIDDataSet ids, bool forceReread);
    }
}
