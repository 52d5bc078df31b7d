// Stand-in for NetOffice's core (NetOffice.dll): the base of every wrapped Office object. The stand-in objects
// live in memory, so there is no COM proxy to release.
using System;

namespace NetOffice
{
    public class COMObject : IDisposable
    {
        public COMObject()
        {
        }

        /// <summary>NetOffice's wrapping constructor; the stand-in keeps no COM proxy.</summary>
        public COMObject(COMObject parentObject, object comProxy)
        {
        }

        public bool IsDisposed { get; private set; }

        public virtual void Dispose()
        {
            this.IsDisposed = true;
        }
    }
}
