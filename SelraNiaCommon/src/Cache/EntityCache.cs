/*
 * Caches entities of one DataSet type for one user ID across three tiers: an in-memory EntityList,
 * an ICacheStorage, and an IEntityReader that reads from the database. GetEntities looks up each
 * ID in memory first and then in storage, copying storage hits into memory. It drops entries whose
 * timestamp is older than the caller's or whose verification has timed out, then reads the rest in
 * a single reader call. The results are added to both memory and storage. Add also reports cached
 * IDs to a transaction manager while a transaction is open. Logging is switched on per DataSet
 * name from a setting that is read once for each type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.LocalDatabase;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Common.Cache
{
    public class EntityCache<TDataSet> : IEntityCache where TDataSet : DataSet, new()
    {
        /// <summary>
        /// A DataSet name found in this list turns on logging for caches of that DataSet type.
        /// </summary>
        private static readonly string[] _logTypes;

        private readonly long _userID;
        private readonly int _maxEntries;
        private readonly int _entryTimeout;
        private readonly int _compactPercent;

        private readonly IEntityReader _reader;
        private readonly ICacheStorage _storage;

        private readonly bool _validateTimestamps;
        private readonly EntityList _entities;
        private readonly TDataSet _emptyDataset;
        private readonly bool _logEnabled;

        private ITransactionManager _transactionManager;

        /// <summary>
        /// Runs once for each closed generic type. If the setting cannot be read, the error is
        /// logged and rethrown, so type initialization fails and this cache type cannot be used.
        /// </summary>
        static EntityCache()
        {
            try
            {
                _logTypes = GlobalSettings.Logic.SettingsLogic.Read<string[]>(SettingsKey.LogEntityCacheTypes);
            }
            catch (Exception ee)
            {
                Log.GetLog().Error(ee.Message, ee);
                throw;
            }
        }

        public EntityCache(long userID, int maxEntries, int entryTimeout, int compactPercent,
            IEntityReader reader, ICachePerformance performance, ICacheStorage storage, bool validateTimestamps)
        {
            ExceptionHelper.ThrowIfArgumentNegative(userID, "userID"); // 0 is allowed for server-side caching.
            ExceptionHelper.ThrowIfArgumentNegative(maxEntries, "maxEntries"); // 0 is allowed for no-limit.
            ExceptionHelper.ThrowIfArgumentNegative(entryTimeout, "entryTimeout"); // 0 is allowed for no-timeout.
            // compactPercent sets how many entries a compaction removes, so it must lie between 1
            // and 100.
            if (compactPercent < 1 || compactPercent > 100)
            {
                throw new ArgumentException("Value should be between 1 and 100.", "compactPercent");
            }
            ExceptionHelper.ThrowIfArgumentNull(reader, "reader"); // Reader may be Null Object.
            ExceptionHelper.ThrowIfArgumentNull(performance, "performance"); // Performance may be Null Object.
            ExceptionHelper.ThrowIfArgumentNull(storage, "storage"); // Storage may be Null Object.

            LogIfNeeded("Max entries: {0}.", maxEntries);
            LogIfNeeded("Entry timeout: {0}.", entryTimeout);
            LogIfNeeded("Compact percent: {0}.", compactPercent);
            LogIfNeeded("Entity reader: {0}.", reader.GetType().Name);
            LogIfNeeded("Cache performance: {0}.", performance.GetType().Name);
            LogIfNeeded("Cache storage: {0}.", storage.GetType().Name);

            this._userID = userID; // Zero is allowed here - may be a transaction on serside.
            this._maxEntries = maxEntries;
            this._entryTimeout = entryTimeout;
            this._compactPercent = compactPercent;
            this._reader = reader;
            this._storage = storage;
            this._validateTimestamps = validateTimestamps;
            // Example: 1000 entries at 10 percent gives 1000*10/100 = 100 entries dropped per
            // compaction. 5 entries at 10 percent gives 0, which is raised to 1. With maxEntries 0
            // the list never reaches capacity, so the reserve goes unused.
            int reserve = Math.Max(1, _maxEntries * _compactPercent / 100); // Always reserve at least one entry in the list.
            this._entities = new EntityList(_maxEntries, reserve);
            this._entities.OnChange += OnEntitiesListChange;

            this._emptyDataset = new TDataSet();
            // The name comes from a freshly created TDataSet, which also supplies the prefix of
            // every log message.
            this._logEnabled = Array.Exists(_logTypes, delegate(string x) { return x.Equals(_emptyDataset.DataSetName); });
        }

        public long UserID
        {
            [DebuggerNonUserCode]
            get { return _userID; }
        }

        public int MaxEntries
        {
            [DebuggerNonUserCode]
            get { return _maxEntries; }
        }

        public int EntryTimeout
        {
            [DebuggerNonUserCode]
            get { return _entryTimeout; }
        }

        public int CompactPercent
        {
            [DebuggerNonUserCode]
            get { return _compactPercent; }
        }

        public ICacheStorage Storage
        {
            [DebuggerNonUserCode]
            get { return _storage; }
        }

        public ITransactionManager TransactionManager
        {
            [DebuggerNonUserCode]
            get { return _transactionManager; }
            [DebuggerNonUserCode]
            set { _transactionManager = value; }
        }

        public int Count
        {
            [DebuggerNonUserCode]
            get { return _entities.Count; }
        }

        /// <summary>
        /// Adds a new DataSet to cache.
        /// </summary>
        /// <returns> True if entry is newly cached. False if entry already exists.</returns>
        public bool Add(DataSet ds)
        {
            return Add(ds, true);
        }

        /// <summary>
        /// Adds a new DataSet to cache.
        /// <param name="saveToStorage">Setting of True will save DataSet to Storage.</param>
        /// </summary>
        /// <returns> True if entry is newly cached. False if entry already exists.</returns>
        public bool Add(DataSet ds, bool saveToStorage)
        {
            // EntityList.Add reads the entry's ID from the DataSet's first row, so ds must hold at
            // least one row.
            CacheEntry entry = new CacheEntry(ds);
            return Add(entry, saveToStorage);
        }

        public bool Remove(long entityID)
        {
            bool removed = _entities.Remove(entityID);
            if (removed)
            {
                LogIfNeeded("Entity #{0} removed from memory.", entityID);
            }
            else
            {
                LogIfNeeded("Entity #{0} not found in memory.", entityID);
            }

            // Storage is touched also when the entity is not in memory, as compaction leaves one
            // held only in storage.
            int itemsRemoved = _storage.Remove<TDataSet>(_userID, entityID);
            LogIfNeeded(itemsRemoved > 0 ? "Entity #{0} removed from storage." : "Entity #{0} not found in storage.", entityID);

            // Only the in-memory result is returned, so an entity removed only from storage
            // reports false.
            return removed;
        }

        public void Remove(long[] entityIDs)
        {
            LogIfNeeded("Removing {0} entities.", entityIDs.Length);

            bool removed = false;
            for (int i = 0; i < entityIDs.Length; ++i)
            {
                // The |= operator still calls Remove for each ID after one has succeeded.
                removed |= Remove(entityIDs[i]);
            }

            if (removed)
            {
                // A full collection is forced only when at least one entity actually left memory.
                GC.Collect();
            }
        }

        public void Clear()
        {
            // The IDs are copied out before any removal, so the list is not changed while it is
            // being enumerated.
            long[] ids = _entities.GetIDs();
            Remove(ids);
            // This second pass removes entities held only in storage, such as those that
            // compaction dropped from memory.
            Remove(_storage.GetEntitiyIds<TDataSet>(_userID));
        }

        public List<Entity> GetEntities(long[] entityIDs)
        {
            return GetEntities(entityIDs, false);
        }

        public List<Entity> GetEntities(long[] entityIDs, bool forceReread)
        {
            LogIfNeeded("Getting {0} entities without timestamps.", entityIDs.Length);

            List<Entity> entities = new List<Entity>(entityIDs.Length);
            // Empty input returns an empty list without calling the reader.
            if (entityIDs.Length == 0)
            {
                return entities;
            }

            if (_validateTimestamps)
            {
                LogIfNeeded("Validating timestamps for {0} entities.", entityIDs.Length);
                // The reader returns the current timestamp for each ID, and the timestamp-based
                // overload decides which entities to reread; forceReread is passed along.
                EntityIDDataSet ids = _reader.ValidateTimeStamps(entityIDs, _emptyDataset);
                return GetEntities(ids, forceReread);
            }

            // First, try to obtain from memory and from local storage.
            List<long> readIDs = new List<long>(entityIDs.Length);
            foreach (long id in entityIDs)
            {
                // Timestamp 0 means no version is known, so only the timeout can reject an entry.
                // int.MaxValue exceeds any stored timestamp, so a forced reread evicts the memory
                // entry and reads it again.
                CacheEntry entry = Get(id, forceReread ? int.MaxValue : 0);
                if (entry != null)
                {
                    entities.Add(entry.CachedEntity);

                    // Create preview.
                    IPreviewDataSet preview = entry.CachedDataSet as IPreviewDataSet;
                    if (preview != null)
                    {
                        LogIfNeeded("Creating preview for entity #{0}.", entry.EntityID);
                        // The preview is set from the dataset's own GetPreview result each time
                        // the entity is served from the cache.
                        preview.SetPreview(((IPreviewDataSet)entry.CachedDataSet).GetPreview());
                    }
                }
                else
                {
                    readIDs.Add(id);
                }
            }

            // All entities are in cache
            if (readIDs.Count == 0)
            {
                return entities;
            }

            // Then read the unreturned ones from database and store them localy.
            if (readIDs.Count == entityIDs.Length)
            {
                // No reason to create temporary rearray.
                entities.AddRange(ReadEntities(entityIDs));
            }
            else
            {
                entities.AddRange(ReadEntities(readIDs.ToArray()));
            }

            // Cached entities come first and database reads follow, so the order can differ from
            // entityIDs. IDs that the reader does not return are simply absent.
            return entities;
        }

        public List<Entity> GetEntities(EntityIDDataSet ids)
        {
            return GetEntities(ids, false);
        }

        public List<Entity> GetEntities(EntityIDDataSet ids, bool forceReread)
        {
            LogIfNeeded("Getting {0} entities with timestamps.", ids.IDS.Rows.Count);

            List<Entity> entities = new List<Entity>(ids.IDS.Rows.Count);
            if (ids.IDS.Rows.Count == 0)
            {
                return entities;
            }

            // First, try to obtain from memory or from local storage.
            List<long> readIDs = new List<long>(ids.IDS.Rows.Count);
            foreach (EntityIDDataSet.IDSRow row in ids.IDS.Rows)
            {
                // Example: with a cached TStamp of 7, a row TStamp of 9 evicts and rereads the
                // entity. A row TStamp of 7 returns it and refreshes its verification time, and a
                // row TStamp of 0 falls back to the timeout check.
                CacheEntry entry = Get(row.EntityID, forceReread ? int.MaxValue : row.TStamp);
                if (entry != null)
                {
                    entities.Add(entry.CachedEntity);

                    // Create preview.
                    IPreviewDataSet preview = entry.CachedDataSet as IPreviewDataSet;
                    if (preview != null)
                    {
                        LogIfNeeded("Creating preview for entity #{0}.", entry.EntityID);
                        preview.SetPreview(((IPreviewDataSet)entry.CachedDataSet).GetPreview());
                    }
                }
                else
                {
                    readIDs.Add(row.EntityID);
                }
            }

            // Then read the unreturned ones from database and store them localy.
            entities.AddRange(ReadEntities(readIDs.ToArray()));

            return entities;
        }

        public bool Add(CacheEntry entry)
        {
            return Add(entry, true);
        }

        /// <param name="saveToStorage">Setting of True will save CacheEntry to Storage.</param>
        public bool Add(CacheEntry entry, bool saveToStorage)
        {
            // An entry with the same ID is replaced, so a reread version overwrites the stale one.
            // Adding can also trigger compaction of the memory list.
            bool added = _entities.Add(entry);
            LogIfNeeded(added ? "Entity #{0} added to memory." : "Entity #{0} updated in memory.", entry.EntityID);

            if (saveToStorage)
            {
                // First try to update storage timestamp.
                int copiesUpdated = _storage.Update<TDataSet>(_userID, entry.EntityID, (TDataSet)entry.CachedDataSet);

                // If update fails, try to add new entry.
                if (copiesUpdated == 0)
                {
                    // Update followed by Add acts as an upsert, because Add runs only when no
                    // stored copy was updated.
                    int copiesAdded = _storage.Add<TDataSet>(_userID, entry.EntityID, (TDataSet)entry.CachedDataSet);
                    LogIfNeeded(copiesAdded > 0 ? "Entity #{0} added to storage." : "Entity #{0} not added to storage.", entry.EntityID);
                }
                else
                {
                    LogIfNeeded("Entity #{0} updated in storage.", entry.EntityID);
                }
            }

            // Only entities cached while the manager reports an open transaction are reported, and
            // the report comes after the memory and storage writes.
            if (TransactionManager != null && TransactionManager.InTransaction)
            {
                LogIfNeeded("Entity #{0} belongs to transaction.", entry.EntityID);
                TransactionManager.EntityCached(this, entry.EntityID);
            }

            return added;
        }
       
        private CacheEntry Get(long entityID, int timestamp)
        {
            CacheEntry entry = _entities.Get(entityID); // from Memory.
            if (entry == null)
            {
                LogIfNeeded("Entity #{0} not found in memory.", entityID);

                // From Local Storage.
                TDataSet entityDS = _storage.Get<TDataSet>(_userID, entityID);
                if (entityDS == null)
                {
                    LogIfNeeded("Entity #{0} not found in storage.", entityID);
                }
                else
                {
                    LogIfNeeded("Entity #{0} found in storage.", entityID);
                    // The entity is copied into memory without writing it back to storage, and the
                    // new entry's access time is the current time.
                    Add(entityDS, false); // remember for future usage.

                    // Get it from memory to set access time as actual.
                    entry = _entities.Get(entityID);
                } 
            }
            else
            {
                LogIfNeeded("Entity #{0} found in memory.", entityID);
            }

            // MarkAccessed refreshes the verification time only when the caller's timestamp equals
            // the cached one. Entries served with timestamp 0 therefore keep aging toward expiry
            // unless their own timestamp is also 0.
            if (entry != null)
            {
                // A caller timestamp above the cached one means a newer version exists, and 0
                // leaves the decision to the timeout. A lower caller timestamp is accepted as
                // current.
                if (timestamp > entry.Timestamp || (timestamp == 0 && IsExpired(entry)))
                {
                    // Entry is dirty - get rid of it.
                    if (timestamp > entry.Timestamp)
                    {
                        // Only a known newer version evicts the memory entry. An expired entry
                        // stays in place and is overwritten when the reread result is added.
                        _entities.Remove(entityID);
                    }
                    return null; // no entity found in Memory or Local Storage.
                }

                // This version of entity is up-to-date.
                entry.MarkAccessed((timestamp == entry.Timestamp));
                return entry;
            }

            return null;
        }

        private bool IsExpired(CacheEntry entry)
        {
            if (_entryTimeout == 0)
            {
                // 0 is allowed - just don't bother to validate the entry.
                return false;
            }

            // 600000000 ticks make one minute (10,000,000 ticks per second times 60), and integer
            // division counts whole minutes. Example: with a 5-minute timeout, 5 min 30 s gives 5,
            // which is expired, while 4 min 59 s gives 4, which is not.
            bool yes = (DateTime.Now.Ticks - entry.TimestampVerified.Ticks) / 600000000 >= _entryTimeout;
            LogIfNeeded(yes ? "Entity #{0} is expired." : "Entity #{0} is up-to-date.", entry.EntityID);
            return yes;
        }

        private List<Entity> ReadEntities(long[] readIDs)
        {
            List<Entity> entities = new List<Entity>(readIDs.Length);
            // An empty ID list returns at once, without a reader call.
            if (readIDs.Length == 0)
            {
                return entities;
            }

            TDataSet freshDs = new TDataSet();
            LogIfNeeded("Reading {0} entities from database.", readIDs.Length);
            // One reader call fills a single TDataSet with the rows for all requested IDs.
            _reader.GetEntities(_userID, readIDs, freshDs);

            if (GlobalSettings.IsServer)
            {
                foreach (long id in readIDs)
                {
                    // Get only unmodified rows, for the cache to serve unmodified originals for other clients.
                    DataTable table = freshDs.Tables[0];
                    // Rows.Find needs a primary key on the first table; IDs that the reader did
                    // not return are skipped.
                    DataRow row = table.Rows.Find(id);

                    if (row != null)
                    {                        
                        // Create temporary dataset to keep original rows.
                        TDataSet origDs = new TDataSet();
                        // Constraints stay off while the parent and child rows are imported table
                        // by table, and they are checked once all rows are in.
                        origDs.EnforceConstraints = false;
                        origDs.Tables[0].ImportRow(row);
                        
                        // Copy child rows.
                        foreach (DataRelation relation in table.ChildRelations)
                        {
                            DataRow[] childRows = row.GetChildRows(relation);
                            DataTable childTable = origDs.Tables[relation.ChildTable.TableName];
                            foreach (DataRow childRow in childRows)
                            {
                                childTable.ImportRow(childRow);
                            }
                        }

                        // Validate new data set.
                        SelraNia.Common.Helpers.DataSetHelper.EnforceConstraints(origDs);
                        // AcceptChanges marks the copied rows unchanged, so the cached DataSet
                        // carries no pending edits.
                        origDs.AcceptChanges();

                        // Save data set copy to Storage and add reference to the list (for further encapsulation).
                        CacheEntry entry = new CacheEntry(origDs);
                        // Each ID becomes its own entry and is written to storage as well as
                        // memory.
                        Add(entry);
                        entities.Add(entry.CachedEntity);
                    }
                }
            }
            else
            {
                // On a client the whole result stays as one DataSet, held in one entry whose ID
                // comes from the first row; nothing is added when no rows came back.
                if (freshDs.Tables[0].Rows.Count > 0)
                {
                    IPreviewDataSet preview = freshDs as IPreviewDataSet;
                    if (preview != null)
                    {
                        // The preview is ensured before caching, so copies in memory and storage
                        // both carry it.
                        preview.EnsurePreview(_userID);
                    }

                    CacheEntry entry = new CacheEntry(freshDs);
                    Add(entry);
                    entities.Add(entry.CachedEntity);
                }
            }

            return entities;
        }
        
        private void LogIfNeeded(string format, params object[] args)
        {
            if (!_logEnabled)
            {
                return;
            }

            string body = String.Format(format, args);
            // Example: a DataSet named Orders logs "Orders Cache - Entity #5 found in memory.".
            string message = String.Format("{0} Cache - {1}", _emptyDataset.DataSetName, body);
            Log.GetLog().Info(message);
        }

        private void OnEntitiesListChange(object sender, EntityListEventArgs e)
        {
            EntityListEvent @event = e.Event;
            if (@event == EntityListEvent.Compact)
            {
                // The first number is the configured maximum, and e.Count is the number of entries
                // left after the trim.
                LogIfNeeded("Compacting from {0} to {1}.", _maxEntries, e.Count);
            }
        }
    }
}
