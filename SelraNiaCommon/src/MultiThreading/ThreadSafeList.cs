/*
 * Wraps a List<T> behind a ReadWriteLock. Lookups and reads take the read lock, and every change
 * takes the write lock. The using block releases the lock as soon as each single call returns.
 * Enumeration is refused, so the list cannot be used in a foreach loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using SelraNia.Common.Utilities.Threading;

namespace SelraNia.Common.MultiThreading {

    /// <summary>
    /// This class is a wrapper around the generic List[T] class, but it's
    /// thread-safe.
    /// </summary>
	/// <typeparam name="T"></typeparam>
    public class ThreadSafeList<T> : IList<T>
	{
		/// <summary>
		/// The inner list is reached only through the lock.
		/// </summary>
		protected readonly IList<T> _list;
        protected readonly ReadWriteLock _lock;

		/// <summary>
		/// Constructs a thread safe list.
		/// </summary>
		public ThreadSafeList(int capacity, int readTimeout, int writeTimeout)
		{
			// The capacity only sizes the starting storage, and the list still grows past it.
			_list = new List<T>(capacity);
			// The read and write timeouts are handed to the lock unchanged.
			_lock = new ReadWriteLock(readTimeout, writeTimeout);
		}		

		#region IList<T> Members

		public int IndexOf(T item)
		{
			using (_lock.ReadLock())
				return _list.IndexOf(item);
		}

		public void Insert(int index, T item)
		{
			using (_lock.WriteLock())
				_list.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			using (_lock.WriteLock())
				_list.RemoveAt(index);
		}

		/// <summary>
		/// A get and a later set each take their own lock, so a read followed by a write is two
		/// separate locked steps.
		/// </summary>
		public T this[int index]
		{
			// DebuggerNonUserCode makes the debugger treat this accessor as non-user code and step
			// over it.
			[DebuggerNonUserCode]
			get
            {
			    using (_lock.ReadLock())
				    return _list[index];
            }
			[DebuggerNonUserCode]
			set
            {
				using (_lock.WriteLock())
					_list[index] = value;
			}
		}

		#endregion

		#region ICollection<T> Members

		public void Add(T item)
		{
			using (_lock.WriteLock())
				_list.Add(item);
		}

		public void Clear()
		{
			using (_lock.WriteLock())
				_list.Clear();
		}

		public bool Contains(T item)
		{
			using (_lock.ReadLock())
				return _list.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			using (_lock.ReadLock())
				_list.CopyTo(array, arrayIndex);
		}

		public int Count
		{
            [DebuggerNonUserCode]
            get
            {
			    using (_lock.ReadLock())
				    return _list.Count;
            }
		}

		public bool IsReadOnly
		{
            [DebuggerNonUserCode]
            get
            {
			    using (_lock.ReadLock())
				    return _list.IsReadOnly;
            }
		}

		public bool Remove(T item)
		{
			using (_lock.WriteLock())
				return _list.Remove(item);
		}

		#endregion

		#region IEnumerable<T> Members

		public IEnumerator<T> GetEnumerator()
		{
            // Not supporting enumerations
            throw new System.NotSupportedException();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
            throw new System.NotSupportedException();
		}

		#endregion
    }
}
