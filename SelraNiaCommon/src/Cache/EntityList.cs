/*
 * Keeps cache entries in a Hashtable keyed by entity ID, guarded by a read-write lock, and
 * compacts the table when it is full. When an Add brings the count up to capacity, all entries are
 * sorted by last access time. The reserve count of oldest entries is then dropped, and OnChange is
 * raised with a Compact event that EntityCache logs. Reads take the read lock and changes take the
 * write lock; Trim relies on its caller already holding the write lock.
 */
using System;
using System.Collections;
using SelraNia.Common.Utilities.Threading;
using System.Diagnostics;

namespace SelraNia.Common.Cache
{
    internal class EntityListEventArgs : EventArgs
    {
        private readonly int _count;
        private readonly EntityListEvent _event;

        public EntityListEventArgs(int count, EntityListEvent @event)
        {
            _count = count;
            _event = @event;
        }

        public int Count
        {
            [DebuggerNonUserCode]
            get { return _count; }
        }

        internal EntityListEvent Event
        {
            [DebuggerNonUserCode]
            get { return _event; }
        }
    }

    internal class EntityList
    {
        private readonly ReadWriteLock _lock;
        private readonly int _capacity;
        private readonly int _reserve;
        private readonly Hashtable _hashtable;
        /// <summary>
        /// Sized to capacity, because Trim runs only when the table holds exactly that many
        /// entries, so the copy fills it exactly.
        /// </summary>
        private readonly object[] _buffer;

        public EntityList(int capacity, int reserve)
        {
            _capacity = capacity;
            _reserve = reserve;
            _lock = new ReadWriteLock(-1, -1);
            _hashtable = new Hashtable(capacity);
            _buffer = new object[capacity];
        }

        public int Count
        {
            [DebuggerNonUserCode]
            get
            {
                using (_lock.ReadLock())
                {
                    return _hashtable.Count;
                }
            }
        }

        public event EventHandler<EntityListEventArgs> OnChange;

        /// <summary>
        /// Adds cache entry and returns true if new.
        /// </summary>
        public bool Add(CacheEntry entry)
        {
            using (_lock.WriteLock())
            {
                bool exists = _hashtable.Contains(entry.EntityID);
                _hashtable[entry.EntityID] = entry;
                // The count rises by at most one per Add, so reaching capacity triggers the trim.
                // Example: capacity 1000 with reserve 100 leaves 900 entries. With capacity 0 the
                // count after an Add is never 0, so the list never trims.
                if (_hashtable.Count == _capacity)
                {
                    Trim(_reserve);
                }

                return !exists;
            }
        }

        public CacheEntry Get(long entityID)
        {
            using (_lock.ReadLock())
            {
                return (CacheEntry)_hashtable[entityID];
            }
        }

        public bool Remove(long entityID)
        {
            using (_lock.WriteLock())
            {
                // Reports whether the ID was present, so callers can tell a real removal apart
                // from a miss.
                bool exists = _hashtable.Contains(entityID);
                if (exists)
                {
                    _hashtable.Remove(entityID);
                }

                return exists;
            }
        }
        
        public bool Contains(long entityID)
        {
            using (_lock.ReadLock())
            {
                return _hashtable.Contains(entityID);
            }
        }

        public void Clear()
        {
            using (_lock.WriteLock())
            {
                _hashtable.Clear();
            }
        }

        public long[] GetIDs()
        {
            using (_lock.ReadLock())
            {
                long[] ids = new long[_hashtable.Count];
                // The keys are copied under the read lock, so callers get a snapshot they can
                // iterate while the list changes.
                _hashtable.Keys.CopyTo(ids, 0);
                return ids;
            }
        }

        /// <summary>
        /// UNLOCKED!
        /// </summary>
        private void Trim(int count)
        {
            _hashtable.Values.CopyTo(_buffer, 0);
            // After sorting, the least recently accessed entries sit at the front of the buffer,
            // so the loop removes the oldest entries first.
            Array.Sort(_buffer, new CacheEntryComparer());
            for (int i = 0; i < count; ++i)
            {
                CacheEntry entry = (CacheEntry)_buffer[i];
                long id = entry.EntityID;
                _hashtable.Remove(id);
            }

            // Handlers run while the caller still holds the write lock, and the count they receive
            // is the count after removal.
            FireOnChange(EntityListEvent.Compact);
        }

        private void FireOnChange(EntityListEvent @event)
        {
            if (OnChange != null)
            {
                OnChange(this, new EntityListEventArgs(_hashtable.Count, @event));
            }
        }
    }
}
