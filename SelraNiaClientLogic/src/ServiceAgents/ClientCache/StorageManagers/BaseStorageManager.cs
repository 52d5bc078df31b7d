/*
 * Abstract IDictionary base: subclasses supply the storage and key/value access, while the base
 * supplies generic enumeration. GetEnumerator returns a StorageEnumerator that copies the key list
 * once, when it is created. It then reads each value through the subclass indexer every time
 * Current is read. Values are therefore loaded lazily, one step at a time, and keys added after
 * the enumerator was created are not visited.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.Client.Logic.ServiceAgents.ClientCache.StorageManagers
{
    abstract class BaseStorageManager<TKEY, TVALUE> : IDictionary<TKEY, TVALUE>
    {

        #region IDictionary<TKEY,TVALUE> Member

        public abstract void Add(TKEY key, TVALUE value);

        public abstract bool ContainsKey(TKEY key);

        public abstract ICollection<TKEY> Keys
        {
            get;
        }

        public abstract bool Remove(TKEY key);

        public abstract bool TryGetValue(TKEY key, out TVALUE value);

        public abstract ICollection<TVALUE> Values
        {
            get;
        }

        public abstract TVALUE this[TKEY key]
        {
            get;
            set;
        }

        #endregion

        #region ICollection<KeyValuePair<TKEY,TVALUE>> Member

        public abstract void Add(KeyValuePair<TKEY, TVALUE> item);

        public abstract void Clear();

        public abstract bool Contains(KeyValuePair<TKEY, TVALUE> item);

        public virtual void CopyTo(KeyValuePair<TKEY, TVALUE>[] array, int arrayIndex)
        {
            throw new Exception("The method is not implemented.");
        }

        public abstract int Count
        {
            get;
        }

        public virtual bool IsReadOnly
        {
            get { throw new Exception("The method is not implemented."); }
        }

        public abstract bool Remove(KeyValuePair<TKEY, TVALUE> item);

        #endregion

        #region IEnumerable<KeyValuePair<TKEY,TVALUE>> Member

        public IEnumerator<KeyValuePair<TKEY, TVALUE>> GetEnumerator()
        {
            // Each call takes a fresh snapshot of Keys, so two enumerators over the same storage
            // can see different key sets.
            return new StorageEnumerator(this);
        }

        #endregion

        #region IEnumerable Member

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        /// <summary>
        /// Walks a copied key list by index. m_position starts at -1, so the first MoveNext lands
        /// on index 0.
        /// </summary>
        private class StorageEnumerator : IEnumerator<KeyValuePair<TKEY, TVALUE>>
        {
            /// <summary>
            /// Snapshot of the storage keys taken in the constructor; later changes to the storage
            /// do not alter it.
            /// </summary>
            private List<TKEY> m_keys;
            private int m_position;
            private BaseStorageManager<TKEY, TVALUE> m_storageManager;

            public StorageEnumerator(BaseStorageManager<TKEY, TVALUE> storageManager)
            {
                m_storageManager = storageManager;
                // Reset only sets m_position, so calling it before the key list is filled has no
                // effect on the list.
                Reset();
                m_keys = new List<TKEY>();
                IEnumerator<TKEY> storageEnumerator = m_storageManager.Keys.GetEnumerator();
                while (storageEnumerator.MoveNext())
                {
                    m_keys.Add(storageEnumerator.Current);
                }

            }

            #region IEnumerator<KeyValuePair<TKEY,TVALUE>> Member

            public KeyValuePair<TKEY, TVALUE> Current
            {
                // The value is read through the subclass indexer on every access. A key removed
                // from storage after the snapshot fails here with whatever that indexer throws.
                // Reading Current before the first successful MoveNext indexes -1 and throws.
                get { return new KeyValuePair<TKEY, TVALUE>(m_keys[m_position], m_storageManager[m_keys[m_position]]); }
            }

            #endregion

            #region IDisposable Member

            public void Dispose()
            {
            }

            #endregion

            #region IEnumerator Member

            object System.Collections.IEnumerator.Current
            {
                // Unlike the generic Current, this returns only the value, not the key/value pair.
                get { return m_storageManager[m_keys[m_position]]; }
            }
            /// <summary>
            /// Moves the enumerators position to the next object in Storage. If there are no more objects then it returns false.
            /// </summary>
            /// <returns></returns>
            public bool MoveNext()
            {
                // With three keys, the calls move to positions 0, 1 and 2 and return true, then to
                // 3 and return false. Further calls keep raising the position and keep returning
                // false.
                m_position++;
                if (m_position >= m_keys.Count)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            public void Reset()
            {
                // Moves back to before the first element; the key snapshot is kept, not reloaded.
                m_position = -1;
            }

            #endregion
        }
    }
}
