/*
 * Wraps a Dictionary, or a SortedDictionary when sorted is true, behind a ReadWriteLock: queries
 * take the read lock and changes take the write lock. Each member holds the lock only for its own
 * single call, so a check followed by a separate change is not atomic. SafeAdd and SafeRemove do
 * their check and change under one write lock. Keys and Values return snapshots and enumeration
 * throws, so callers list entries through those copies or CopyTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelraNia.Common.Utilities.Threading;
using System.Diagnostics;

namespace SelraNia.Common.MultiThreading
{
    public class ThreadSafeDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        #region Fields

        protected readonly IDictionary<TKey, TValue> _dictionary;
        protected readonly ReadWriteLock _lock;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// The timeouts are passed unchanged to ReadWriteLock. When sorted is true, storage is
        /// ordered by key, so Keys and Values come back in key order.
        /// </summary>
        public ThreadSafeDictionary(bool sorted, int readTimeout, int writeTimeout)
        {
            _dictionary = sorted ? (IDictionary<TKey, TValue>) new SortedDictionary<TKey, TValue>() : new Dictionary<TKey, TValue>();
            _lock = new ReadWriteLock(readTimeout, writeTimeout);
        }

        /// <summary>
        /// Converts the spans to whole milliseconds by truncation, e.g. 1.5 s becomes 1500 and 0.9
        /// ms becomes 0.
        /// </summary>
        public ThreadSafeDictionary(bool sorted, TimeSpan readTimeout, TimeSpan writeTimeout) :
            this(sorted, (int)readTimeout.TotalMilliseconds, (int)writeTimeout.TotalMilliseconds)
        {}

        #endregion // Constructor

        #region Lock

        /// <summary>
        /// Exposes the lock that the other members take.
        /// </summary>
        public ReadWriteLock Lock
        {
            [DebuggerNonUserCode]
            get { return _lock; }
        }

        #endregion // Lock

        #region IDictionary<TKey, TValue>

        /// <summary>
        /// Throws on a duplicate key, as the inner dictionary does; use SafeAdd to insert or
        /// replace.
        /// </summary>
        public void  Add(TKey key, TValue value)
        {
            using (_lock.WriteLock())
            {
                _dictionary.Add(key, value);
            }
        }

        public bool ContainsKey(TKey key)
        {
            using (_lock.ReadLock())
            {
                return _dictionary.ContainsKey(key);
            }
        }

        /// <summary>
        /// Returns a read-only copy of the keys taken under the read lock, so later changes are
        /// not reflected in it.
        /// </summary>
        public ICollection<TKey> Keys
        {
            [DebuggerNonUserCode]
            get
            {
                using (_lock.ReadLock())
                {
                    return new List<TKey>(_dictionary.Keys).AsReadOnly();
                }
            }
        }

        public bool Remove(TKey key)
        {
            using (_lock.WriteLock())
            {
                return _dictionary.Remove(key);
            }
        }

        /// <summary>
        /// Leaves value as the type's default when the key is absent.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            using (_lock.ReadLock())
            {
                return _dictionary.TryGetValue(key, out value);
            }
        }

        /// <summary>
        /// As with Keys, the returned collection is a read-only copy taken under the lock.
        /// </summary>
        public ICollection<TValue> Values
        {
            [DebuggerNonUserCode]
            get
            {
                using (_lock.ReadLock())
                {
                    return new List<TValue>(_dictionary.Values).AsReadOnly();
                }
            }
        }

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException from the inner dictionary, while
        /// setting inserts or overwrites.
        /// </summary>
        public TValue this[TKey key]
        {
            [DebuggerNonUserCode]
            get
            {
                using (_lock.ReadLock())
                {
                    return _dictionary[key];
                }
            }
            [DebuggerNonUserCode]
            set
            {
                using (_lock.WriteLock())
                {
                    _dictionary[key] = value;
                }
            }
        }

        #endregion // IDictionary<TKey, TValue>

        #region ICollection<KeyValuePair<TKey, TValue>>

        /// <summary>
        /// Throws on a duplicate key, like Add(key, value).
        /// </summary>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            using (_lock.WriteLock())
            {
                _dictionary.Add(item);
            }
        }

        public void Clear()
        {
            using (_lock.WriteLock())
            {
                _dictionary.Clear();
            }
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            using (_lock.ReadLock())
            {
                return _dictionary.Contains(item);
            }
        }

        /// <summary>
        /// Copies all pairs under the read lock; with a sorted dictionary they come out in key
        /// order.
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            using (_lock.ReadLock())
            {
                _dictionary.CopyTo(array, arrayIndex);
            }
        }

        public int Count
        {
            [DebuggerNonUserCode]
            get
            {
                using (_lock.ReadLock())
                {
                    return _dictionary.Count;
                }
            }
        }

        public bool IsReadOnly
        {
            [DebuggerNonUserCode]
            get
            {
                using (_lock.ReadLock())
                {
                    return _dictionary.IsReadOnly;
                }
            }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            using (_lock.WriteLock())
            {
                return _dictionary.Remove(item);
            }
        }

        #endregion // ICollection<KeyValuePair<TKey, TValue>>


        #region IEnumerable<KeyValuePair<TKey, TValue>>

        /// <summary>
        /// Throws NotSupportedException, so foreach and LINQ over this object fail at run time; use
        /// Keys, Values or CopyTo instead.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            throw new NotSupportedException("Thread-safe dictionary doesn't support enumeration.");
        }

        #endregion // IEnumerable<KeyValuePair<TKey, TValue>>

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException("Thread-safe dictionary doesn't support enumeration.");
        }
        
        #endregion
        

        #region Safe Methods

        /// <summary>
        /// Inserts or overwrites under one write lock and returns true only when the key was new.
        /// For example, calling it twice with the same key returns true, then false, and leaves the
        /// second value stored.
        /// </summary>
        public bool SafeAdd(TKey key, TValue value)
        {
            using (_lock.WriteLock())
            {
                bool added = !_dictionary.ContainsKey(key);
                if (added)
                {
                    _dictionary.Add(key, value);
                }
                else
                {
                    _dictionary[key] = value;
                }
                return added;
            }
        }

        /// <summary>
        /// Returns whether the key was present, with the check and the removal done under one write
        /// lock.
        /// </summary>
        public bool SafeRemove(TKey key)
        {
            using (_lock.WriteLock())
            {
                bool contained = _dictionary.ContainsKey(key);
                if (contained)
                {
                    _dictionary.Remove(key);
                }
                return contained;
            }
        }

        #endregion
    }
}
