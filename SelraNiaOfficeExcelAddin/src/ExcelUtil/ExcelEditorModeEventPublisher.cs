/*
 * Watches one Excel child window by subclassing it and raises EditModeOn or EditModeOff when it
 * judges that cell editing has started or stopped. The Application constructor reads Excel's
 * EditDirectlyInCell setting and uses it to choose the window to watch. With the setting off, it
 * looks for a direct child of the main window with class "EXCEL<". With it on, it looks for
 * "EXCEL6" inside "XLDESK". InitObservation attaches the handle and runs a first check, after
 * which WndProc passes focus, position and style messages to CheckWindowState. That method keeps
 * one active flag and raises an event only when the flag changes. Dispose or the finalizer
 * releases the handle once.
 */
using NetOffice.ExcelApi;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ExcelUtil
{
    /// <summary>
    /// As a NativeWindow, this class sees every message of the assigned window in WndProc before
    /// Excel's own window procedure handles it.
    /// </summary>
    public class ExcelEditorModeEventPublisher : NativeWindow, IDisposable
    {
        /// <summary>
        /// User32 Window Api.
        /// </summary>
        private class Win32
        {
            /// <summary>
            /// Standard Windows message ids: position changed, style changed, got focus and lost
            /// focus.
            /// </summary>
            public enum WM
            {
                WM_WINDOWPOSCHANGED = 0x47,
                WM_STYLECHANGED = 0x7D,
                WM_SETFOCUS = 0x7,
                WM_KILLFOCUS = 0x8
            }

            // Define function signature using DllImport attribute.
            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern IntPtr FindWindowEx(IntPtr hWnd, IntPtr hChild, string strClassName, string strName);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern bool IsWindowVisible(IntPtr hWnd);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern bool IsWindowEnabled(IntPtr hWnd);

        }


        #region Private fields
        /// <summary>
        /// Captured once in the Application constructor and never changed afterwards; it selects
        /// which rule CheckWindowState uses.
        /// </summary>
        private bool _EditDirectlyInCell = false;
        private object _lock = new object();
        /// <summary>
        /// Set only inside the _lock in Disposing, so the handle is released once even if Dispose
        /// and the finalizer both run.
        /// </summary>
        private volatile bool _isDisposed = false;
        /// <summary>
        /// Last reported edit state. Events fire only when this changes, and IsExcelInEditMode
        /// returns it.
        /// </summary>
        private bool _isEditorWindowActive;
        #endregion

        #region Protected events
        /// <summary>
        /// Kept as event fields so OnRaiseSafetyEvent can take the delegate and walk its invocation
        /// list; the public EditModeOn/EditModeOff only forward add and remove.
        /// </summary>
        protected event EventHandler _editModeOn;
        protected event EventHandler _editModeOff;

        #endregion
        #region Constructor 

        /// <summary>
        /// A zero handle leaves the object unattached, so WndProc never runs and no event is
        /// raised.
        /// </summary>
        internal ExcelEditorModeEventPublisher(IntPtr editorWindow)
        {
            if (editorWindow == IntPtr.Zero)
                return;
            this.InitObservation(editorWindow);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null application and a plain Exception when no editor
        /// window is found under either setting.
        /// </summary>
        internal ExcelEditorModeEventPublisher(NetOffice.ExcelApi.Application excelApp)
        {
            if (excelApp == null)
                throw new ArgumentNullException("excelApp");
            IntPtr editorWindow = IntPtr.Zero;
            this._EditDirectlyInCell = excelApp.EditDirectlyInCell;
            if (!this._EditDirectlyInCell)
            {
                // With in-cell editing off, the watched window is a direct child of Excel's main
                // window.
                editorWindow = ExcelEditorModeEventPublisher.Win32.FindWindowEx(new IntPtr(excelApp.Hwnd), IntPtr.Zero, "EXCEL<", string.Empty);
                if (editorWindow != IntPtr.Zero)
                {
                    this.InitObservation(editorWindow);
                    return;
                }
            }
            else
            {
                // With in-cell editing on, the watched window is two levels down: "EXCEL6" inside
                // "XLDESK".
                editorWindow = this.FindEditorHandle(excelApp.Hwnd, "XLDESK", "EXCEL6");
                if (editorWindow != IntPtr.Zero)
                {
                    this.InitObservation(editorWindow);
                    return;
                }
            }

            // Reached only when the search in the chosen branch returned IntPtr.Zero.
            throw new Exception("Unfortunatelly, Excel editor window cannot be detected!");

        }

        /// <summary>
        /// Two-step lookup. It first finds the child of the Excel main window with class
        /// mainWindowName, then searches that window for class editorWindow. It returns IntPtr.Zero
        /// if either step finds nothing.
        /// </summary>
        private IntPtr FindEditorHandle(int excelAppHwnd, string mainWindowName, string editorWindow)
        {
            IntPtr parentWindow = ExcelEditorModeEventPublisher.Win32.FindWindowEx(new IntPtr(excelAppHwnd), IntPtr.Zero, mainWindowName, string.Empty);
            IntPtr foundEditor = IntPtr.Zero;
            if (parentWindow != IntPtr.Zero)
            {
                foundEditor = ExcelEditorModeEventPublisher.Win32.FindWindowEx(parentWindow, IntPtr.Zero, editorWindow, string.Empty);
            }
            return foundEditor;
        }

        private void InitObservation(IntPtr editorWindow)
        {
            this.AssignHandle(editorWindow);
            // The first check passes false. In focus mode this can only switch the state off, and
            // the flag starts false, so nothing is raised. In in-cell mode it reads the window's
            // current visibility and enabled state.
            this.CheckWindowState(false);
        }

        /// <summary>
        /// Releases the handle if Dispose was never called.
        /// </summary>
        ~ExcelEditorModeEventPublisher()
        {
            this.Disposing();
        }
        #endregion



        #region Protected methods
        protected void Disposing()
        {
            lock (this._lock)
            {
                if (!this._isDisposed)
                {
                    this.ReleaseHandle();
                    this._isDisposed = true;
                }
            }

        }
        #endregion

        #region Public methods
        /// <summary>
        /// SuppressFinalize stops the finalizer from running Disposing a second time after the
        /// handle is already released.
        /// </summary>
        public void Dispose()
        {
            this.Disposing();
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Window eventes
        /// <summary>
        /// Only WM_SETFOCUS passes true; the other three messages pass false. base.WndProc is
        /// always called, so Excel still handles every message.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)Win32.WM.WM_WINDOWPOSCHANGED:
                    this.CheckWindowState();
                    break;
                case (int)Win32.WM.WM_STYLECHANGED:
                    this.CheckWindowState();
                    break;
                case (int)Win32.WM.WM_SETFOCUS:
                    this.CheckWindowState(true);
                    break;
                case (int)Win32.WM.WM_KILLFOCUS:
                    this.CheckWindowState();
                    break;
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Decision rule: with in-cell editing off, the isEnabled argument alone decides. For
        /// example, WM_SETFOCUS while inactive gives EditModeOn, and a later WM_KILLFOCUS or
        /// WM_WINDOWPOSCHANGED gives EditModeOff. With in-cell editing on, the argument is ignored
        /// and the window must be both visible and enabled to count as active.
        /// </summary>
        private void CheckWindowState(bool isEnabled = false)
        {
            try
            {
                if (!this._EditDirectlyInCell & isEnabled)
                {
                    if (!this._isEditorWindowActive)
                    {
                        // The flag is set before raising, so a handler that reads
                        // IsExcelInEditMode already sees the new state.
                        this._isEditorWindowActive = true;
                        OnRaiseSafetyEvent(this._editModeOn, new object[]{
                            this,
                            System.EventArgs.Empty}
                        );
                    }
                }
                else if (!this._EditDirectlyInCell & !isEnabled)
                {
                    if (this._isEditorWindowActive)
                    {
                        this._isEditorWindowActive = false;
                        OnRaiseSafetyEvent(this._editModeOff, new object[]{
                                                    this,
                                                    System.EventArgs.Empty}
                        );
                    }
                }
                else if (ExcelEditorModeEventPublisher.Win32.IsWindowVisible(this.Handle) && ExcelEditorModeEventPublisher.Win32.IsWindowEnabled(this.Handle))
                {
                    // Raising only on the inactive-to-active change means repeated messages while
                    // visible do not fire EditModeOn again.
                    if (!this._isEditorWindowActive)
                    {
                        this._isEditorWindowActive = true;
                        OnRaiseSafetyEvent(this._editModeOn, new object[]{
                            this,
                            System.EventArgs.Empty}
                        );
                    }
                }
                else if (this._isEditorWindowActive)
                {
                    // In in-cell mode, a window that is hidden or disabled while active switches
                    // the state off once.
                    this._isEditorWindowActive = false;
                    OnRaiseSafetyEvent(this._editModeOff, new object[]{
                        this,
                        System.EventArgs.Empty}
                    );
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the Win32 calls are written to the console and not rethrown, so
                // WndProc still reaches base.WndProc. Handler exceptions are already caught in
                // OnRaiseSafetyEvent.
                Console.WriteLine("Eating exception: : " + ex.ToString());
            }
        }

        /// <summary>
        /// A null delegate means no subscribers, so it returns at once.
        /// </summary>
        protected static void OnRaiseSafetyEvent(Delegate eventHandler, object[] args)
        {
            if (eventHandler == null)
                return;
            // Each listener is invoked separately, so one that throws does not stop the rest. Any
            // failure from DynamicInvoke is discarded.
            Delegate[] listeners = eventHandler.GetInvocationList();
            if (listeners != null)
            {
                Delegate[] arr = listeners;
                foreach (Delegate listener in arr)
                {
                    try
                    {
                        listener.DynamicInvoke(args);
                    }
                    catch
                    {
                    }
                }
            }
        }





        #endregion


        public event EventHandler EditModeOn
        {
            add
            {
                this._editModeOn += value;
            }
            remove
            {
                this._editModeOn -= value;
            }
        }

        public event EventHandler EditModeOff
        {
            add
            {
                this._editModeOff += value;
            }
            remove
            {
                this._editModeOff -= value;
            }
        }

        /// <summary>
        /// Returns the last state computed by CheckWindowState rather than querying the window
        /// again.
        /// </summary>
        public bool IsExcelInEditMode
        {
            get
            {
                return this._isEditorWindowActive;
            }
        }
    }

}
