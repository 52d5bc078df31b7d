using System;
using System.Windows.Forms;

namespace SelraNia.Client.UI
{
    /// <summary>
    /// Keeps a form disabled while a window it opened is open, as a modal dialog would, and tells
    /// when that window has closed. The window is looked up by its handle among the open forms of
    /// this process; a handle of no open form counts as closed at once.
    /// </summary>
    public class ModalDialogManager
    {
        private readonly Form m_parent;
        private readonly IntPtr m_childHandle;

        public ModalDialogManager(Form parent, IntPtr childHandle)
        {
            m_parent = parent;
            m_childHandle = childHandle;
        }

        /// <summary>
        /// Raised once the child window has closed and the parent is enabled again.
        /// </summary>
        public event EventHandler ChildWindowClosed;

        public void Execute()
        {
            Form child = m_childHandle == IntPtr.Zero ? null : Control.FromHandle(m_childHandle) as Form;
            if (child == null || child.IsDisposed)
            {
                OnChildClosed();
                return;
            }

            m_parent.Enabled = false;
            child.FormClosed += (s, e) => OnChildClosed();
        }

        private void OnChildClosed()
        {
            m_parent.Enabled = true;
            if (ChildWindowClosed != null)
            {
                ChildWindowClosed(this, EventArgs.Empty);
            }
        }
    }
}
