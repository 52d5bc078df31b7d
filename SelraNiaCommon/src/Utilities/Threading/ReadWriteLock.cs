/*
 * Wraps a ReaderWriterLock so that a reader or writer lock can be held in a using block: ReadLock
 * or WriteLock acquires it with the configured timeout and returns this object, whose Dispose
 * releases it.
 */
using System;
using System.Threading;

namespace SelraNia.Common.Utilities.Threading
{
    /// <summary>
    /// Read/Write lock
    /// </summary>
    public class ReadWriteLock : IDisposable
	{
		#region enum LockType
		private enum LockType
		{
			Read,
			Write
		}
		#endregion

		readonly ReaderWriterLock _lock;
		/// <summary>
		/// Shared by the whole instance and set on each acquisition; Dispose releases whichever
		/// kind the latest ReadLock or WriteLock call recorded.
		/// </summary>
		LockType _lastLockType;
		TimeSpan _readLockTimeout;
		TimeSpan _writeLockTimeout;
		
		private ReadWriteLock()
		{
			_lock = new ReaderWriterLock();
		}

		/// <summary>
		/// Constructor takes timeout in milliseconds
		/// </summary>
		public ReadWriteLock(int readLockTimeout, int writeLockTimeout) : this()
		{
			// Milliseconds are turned into TimeSpans, so 500 becomes half a second.
			_readLockTimeout = TimeSpan.FromMilliseconds(readLockTimeout);
			_writeLockTimeout = TimeSpan.FromMilliseconds(writeLockTimeout);
		}

		/// <summary>
		/// Constructor takes time spans
		/// </summary>
		public ReadWriteLock(TimeSpan readLockTimeout, TimeSpan writeLockTimeout) : this()
		{
			_readLockTimeout = readLockTimeout;
			_writeLockTimeout = writeLockTimeout;
		}
		
		public TimeSpan ReadLockTimeout
		{
			get { return _readLockTimeout; }
			set { _readLockTimeout = value; }
		}

		public TimeSpan WriteLockTimeout
		{
			get { return _writeLockTimeout; }
			set { _writeLockTimeout = value; }
		}

		/// <returns>This</returns>
		public IDisposable ReadLock()
		{
			// If the timeout passes first, ReaderWriterLock throws ApplicationException and no
			// lock type is recorded.
			_lock.AcquireReaderLock(_readLockTimeout);
			_lastLockType = LockType.Read;
			return this;
		}
		
		/// <returns>This</returns>
		public IDisposable WriteLock()
		{
			_lock.AcquireWriterLock(_writeLockTimeout);
			_lastLockType = LockType.Write;
			return this;
		}

		public void Dispose()
		{
			if (_lastLockType == LockType.Read)
				_lock.ReleaseReaderLock();
			else
				_lock.ReleaseWriterLock();
		}
	}
}
