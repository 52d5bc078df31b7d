/*
 * Releases COM runtime-callable wrappers. An instance holds one object and releases it on Dispose,
 * so it can be used in a using block; the static helpers release objects passed to them directly.
 * A failure during release is logged as a warning and swallowed, so cleanup does not throw to the
 * caller.
 */
using System;
using System.Runtime.InteropServices;
using SelraNia.Common.Logging;
namespace SelraNia.Office.OutlookAddIn
{
    internal class COMObjectWrapper : IDisposable
    {
        protected readonly object _obj;

        public COMObjectWrapper(object obj)
        {
            _obj = obj;
        }

        public object Object
        {
            get { return _obj; }
        }

        public void Dispose()
        {
            ReleaseObject(_obj);
        }

        public static void ReleaseObject(object obj)
        {
            if (obj != null)
            {
                try
                {
                    // ReleaseComObject decrements the wrapper's reference count and throws
                    // ArgumentException for a non-COM object; that lands in the catch below.
                    Marshal.ReleaseComObject(obj);
                }
                catch (Exception e)
                {
                    Log.ClientLog.Warn(String.Format("Error while trying to release COM object '{0}'.", obj), e);
                }

                obj = null;
            }
        }

        public static void ReleaseObjects(params object[] objects)
        {
            if (objects == null || objects.Length == 0)
                return;

            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i] != null)
                {
                    // Checking first keeps non-COM entries away from ReleaseComObject and its
                    // warning path.
                    if (Marshal.IsComObject(objects[i]))
                    {
                        ReleaseObject(objects[i]);
                    }
                    else
                    {
                        objects[i] = null;
                    }
                }
            }
        }
    }
}
