/*
 * Wraps a List<T> in a serializable class. Callers fill it through AddItem or AddRange, read it
 * through a read-only view or an array copy, and empty it with RemoveAllElements; AddItem and
 * RemoveAllElements lock on the inner list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.IPC {
    [System.Serializable]
    public class ListWrapper<T> {
        /// <summary>
        /// Chains to the collection constructor with an empty list, so the list from the field
        /// initializer is replaced.
        /// </summary>
        public ListWrapper()
            : this(new List<T>()) {

        }
        protected List<T> list = new List<T>();

        public ListWrapper(IEnumerable<T> collection) {
            list = new List<T>(collection);
        }

        public ListWrapper(int capacity) {
            list = new List<T>(capacity);
        }

        /// <summary>
        /// AsReadOnly gives a view over the live list, so later adds show through it; ToArray gives
        /// a snapshot instead.
        /// </summary>
        public ReadOnlyCollection<T> Collection {
            [DebuggerNonUserCode]
            get { return list.AsReadOnly(); }
            private set {
                list.Clear();
                list.AddRange(value);
            }
        }

        public void AddRange(IEnumerable<T> collection) {
            ExceptionHelper.ThrowIfArgumentNull(collection, "collection");
            this.list.AddRange(collection);
        }

        public virtual void AddItem(T item) {
            ExceptionHelper.ThrowIfArgumentNull(item, "item");
            lock (list) {
                list.Add(item);
            }
        }

        public virtual void RemoveAllElements() {
            lock(list) {
                list.ForEach(t => t = default(T));
                list.Clear();
            }
        }

        public T[] ToArray() {
            return list.ToArray();
        }
    }
}
