/*
 * Runs DoWork on a new thread under the Windows identity of the thread that called Start. Start
 * captures that identity and starts a thread at ThreadedStart(object) with the state;
 * ThreadedStart impersonates the captured identity and then calls DoWork. Join blocks until that
 * thread ends.
 */
using System.Security.Principal;
using System.Threading;

namespace SelraNia.Common.Utilities {
	/// <summary>
	/// Executes a block of code in a new thread with additional identity infromation
	/// </summary>
	public abstract class ThreadJob {
		/// <summary>
		/// Gets a current identity to scope for Impersonate work in a thread.
		/// </summary>
		protected WindowsIdentity RequestWindowsIdentity { get; set; }

		/// <summary>
		/// Gets the thread used to perform the work.
		/// </summary>
		protected Thread WorkThread { get; set; }

		/// <summary>
		/// User-defined work to execute.
		/// </summary>
		protected abstract void DoWork(object state);

		/// <summary>
		/// Implementation of the thread start.
		/// </summary>
		public virtual void Start() {
			Start(null);
		}

		/// <summary>
		/// Implementation of the thread start.
		/// </summary>
		/// <param name="state">Work-definided state object. Not required.</param>
		public virtual void Start(object state) {
			// The identity must be read here, on the calling thread, because the new thread would
			// otherwise report its own.
			RequestWindowsIdentity = WindowsIdentity.GetCurrent();

			// ParameterizedThreadStart binds to the ThreadedStart(object) overload, so state
			// reaches DoWork unchanged.
			WorkThread = new Thread(new ParameterizedThreadStart(ThreadedStart));
			WorkThread.Start(state); // send arguments to the all-weapped thread
		}

		/// <summary>
		/// Wait for the thread to complete.
		/// </summary>
		public void Join() {
			// Before Start has run, there is no thread and Join returns immediately.
			if (WorkThread != null) {
				WorkThread.Join();
			}
		}

		/// <summary>
		/// Executes the thread-safe work. Wraps we original request context's WindowsIdentity.
		/// Does not call DoWork directly, as that method should be considered an interface.
		/// </summary>
		public void ThreadedStart() {
			ThreadedStart(null);
		}

		/// <summary>
		/// Executes the thread-safe work. Wraps we original request context's WindowsIdentity.
		/// Does not call DoWork directly, as that method should be considered an interface.
		/// </summary>
		public void ThreadedStart(object state) {
			// When ThreadedStart is called directly without a prior Start, WorkThread is null and
			// DoWork runs on the current thread with no impersonation.
			if (WorkThread != null) {
				// Since this instance object may be on a separate thread that doesn't know anything
				// about the original Request context, we set the context so that the instance
				// can work as though it were a member of the calling thread.
				RequestWindowsIdentity.Impersonate();
			}
			DoWork(state);
		}
	}
}
