using System;
using System.Collections;
using System.Collections.Generic;

namespace SelraNia.Office.Common
{
    /// <summary>
    /// A dictionary that tells when an entry comes in or goes out, so that an owner can keep a second
    /// structure (such as the ribbon's tab list) in step with it. Replacing a value raises ItemRemoved for
    /// the old entry, then ItemAdded for the new one.
    /// </summary>
    public class EventDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        /// <summary>
        /// The entry that came in or went out.
        /// </summary>
        public class ItemEventArgs : EventArgs
        {
            public ItemEventArgs(KeyValuePair<TKey, TValue> item)
            {
                Item = item;
            }

            public KeyValuePair<TKey, TValue> Item { get; private set; }
        }

        public event EventHandler<ItemEventArgs> ItemAdded;

        public event EventHandler<ItemEventArgs> ItemRemoved;

        #region IDictionary<TKey, TValue>

        public TValue this[TKey key]
        {
            get { return _items[key]; }
            set
            {
                TValue old;
                if (_items.TryGetValue(key, out old))
                {
                    _items.Remove(key);
                    OnItemRemoved(new KeyValuePair<TKey, TValue>(key, old));
                }
                Add(key, value);
            }
        }

        public ICollection<TKey> Keys
        {
            get { return _items.Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return _items.Values; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(TKey key, TValue value)
        {
            _items.Add(key, value);
            OnItemAdded(new KeyValuePair<TKey, TValue>(key, value));
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public bool Remove(TKey key)
        {
            TValue value;
            if (!_items.TryGetValue(key, out value))
            {
                return false;
            }
            _items.Remove(key);
            OnItemRemoved(new KeyValuePair<TKey, TValue>(key, value));
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return Contains(item) && Remove(item.Key);
        }

        public void Clear()
        {
            foreach (KeyValuePair<TKey, TValue> item in new List<KeyValuePair<TKey, TValue>>(_items))
            {
                Remove(item.Key);
            }
        }

        public bool ContainsKey(TKey key)
        {
            return _items.ContainsKey(key);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)_items).Contains(item);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _items.TryGetValue(key, out value);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)_items).CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        private void OnItemAdded(KeyValuePair<TKey, TValue> item)
        {
            if (ItemAdded != null)
            {
                ItemAdded(this, new ItemEventArgs(item));
            }
        }

        private void OnItemRemoved(KeyValuePair<TKey, TValue> item)
        {
            if (ItemRemoved != null)
            {
                ItemRemoved(this, new ItemEventArgs(item));
            }
        }
    }
}
