/*
 * Wraps Activator.GetObject so callers get a typed proxy for a URL; being virtual, the call can be
 * overridden.
 */
using System;

namespace SelraNia.Client.Common.IPC
{
    public class ActivatorWrapper
    {
        #region Public methods

        public virtual T GetObject<T>(string ObjectUrl)
        {
            return (T) Activator.GetObject(typeof (T), ObjectUrl);
        }

        #endregion
    }
}
