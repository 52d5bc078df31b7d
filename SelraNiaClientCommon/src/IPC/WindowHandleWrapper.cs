using System;
using System.Windows.Forms;

namespace SelraNia.Client.Common.IPC
{
    /// <summary>
    /// Lets a bare window handle be passed, as a serializable object, wherever an IWin32Window
    /// owner is expected. The handle is not checked.
    /// </summary>
    [Serializable]
    public class WindowHandleWrapper : IWin32Window
    {
        #region Members

        private IntPtr m_handle;

        #endregion

        #region Properties

        public IntPtr Handle { get { return m_handle; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="WindowHandleWrapper"/>
        /// class to wrap an arbitrary window handle.
        /// </summary>
        public WindowHandleWrapper(IntPtr handle)
        {
            m_handle = handle;
        }
        #endregion
    }
}
