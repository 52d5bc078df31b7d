using System;
using System.Runtime.InteropServices;

namespace SelraNia.Client.Common.Unmanaged {
    /// <summary>
    /// Exception that can occur when releasing an COM object instance
    /// </summary>
    public class ComObjectReleaseException : Exception {
        public ComObjectReleaseException()
            : base() { }

        public ComObjectReleaseException(string message)
            : base(message) { }

        public ComObjectReleaseException(string message, Exception inner)
            : base(message, inner) { }
    }
    /// <summary>
    /// Base class for types that hold unmanaged resources. Subclasses must implement
    /// ReleaseUnmanagedResources and may override ReleaseManagedResources.
    /// </summary>
    public abstract class UnmanagedResourceHandler : IDisposable {
        protected bool m_disposed;
        protected bool m_disposing;

        #region IDisposable Members

        /// <summary>
        /// Call this to release references to un-managed resources.
        /// </summary>
        public virtual void Dispose () {
		    // Dispose(bool disposing) executes in two distinct scenarios.
		    // If disposing equals true, the method has been called directly
		    // or indirectly by a user's code. Managed and unmanaged resources
		    // can be disposed.
		    // If disposing equals false, the method has been called by the
		    // runtime from inside the finalizer and you should not reference
		    // other objects. Only unmanaged resources can be disposed.
		    Dispose(true);
		    // Take yourself off of the finalization queue
		    // to prevent finalization code for this object
		    // from executing a second time.
		    GC.SuppressFinalize(this);
	    }
	    /// <summary>
	    /// Releases all used resources
	    /// </summary>
	    /// <param name="disposing">True if the object is being disposed, 
	    /// False if it is being finalized</param>
	    private void Dispose(bool disposing) {
		    // This guard makes repeated Dispose calls, and a finalizer run after Dispose, do
		    // nothing.
		    if(!m_disposed) {
                // Set on both the Dispose path and the finalizer path, and never reset.
                m_disposing = true;
                if(disposing) {
			        // Release managed resources like .NET objects or other managed resources
                    ReleaseManagedResources();
		        }
                // Release unmanaged resources like pointers, handles, or other unmanaged resources
                ReleaseUnmanagedResources();
            }
		    m_disposed = true;
	    }
        #endregion

	    /// <summary>
	    /// Called from both Dispose and the finalizer. On the finalizer path, other managed objects
	    /// may already be finalized and must not be used.
	    /// </summary>
	    protected abstract void ReleaseUnmanagedResources();

        /// <summary>
        /// Override this method to release references to your .NET resources.
        /// This method is only called if the class that derives from this class has
        /// explicitly called the Dispose() method, meaning that the class was disposed
        /// from a call to Dispose() and not garbage collection.
        /// </summary>
        protected virtual void ReleaseManagedResources() {
        }

        protected void FinalReleaseComObject(object obj) {
            FinalReleaseComObj(obj);
        }
        /// <summary>
        /// FinalReleaseComObject drops the runtime wrapper's reference count to zero. Any later use
        /// of that COM object through any reference throws.
        /// </summary>
        public static void FinalReleaseComObj(Object obj) {
            if (obj != null) {
                Marshal.FinalReleaseComObject(obj);
                obj = null;
            }
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~UnmanagedResourceHandler() {
		    Dispose (false);
	    }
    }
}
