using System;
using System.Windows.Forms;
using SelraNia.Common.Logging;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SelraNia.Client.Common.Utils;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Form that is used for calling methods from delegates and subclassing of the Word window for message catching.
    /// </summary>
    public class InvokerForm : Form
    {
        private IntPtr oldWndProc = IntPtr.Zero;
        private IntPtr subclassedHWnd = IntPtr.Zero;
        private Win32ApiHelper.Win32WndProc newWndProc;
        /// <summary>
        /// Windows sends this message when the session is ending.
        /// </summary>
        private const int WM_QUERYENDSESSION = 0x0011;
        private AddinLogic _logic;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Creates a new instance of <see cref="InvokerForm"/>.
        /// </summary>
        /// <param name="logic">AddinLogic we want to Invoke. "this" if inside the constructor.</param>
        public InvokerForm(AddinLogic logic)
        {
            if (logic == null)
                throw new ArgumentNullException("logic");
            InitializeComponent();

            // Subclasses the main window of the host process so that it can see
            // WM_QUERYENDSESSION.
            IntPtr hwnd = Process.GetCurrentProcess().MainWindowHandle;
            SubclassHWnd(hwnd);
            _logic = logic;

        }

        /// <summary>
        /// Binds a WndProc handler for MSWord window for catching QUERYENDSESSION
        /// </summary>

        private void SubclassHWnd(IntPtr hWnd)
        {
            // The delegate is kept in a field so the garbage collector does not collect it while
            // native code still calls it.
            newWndProc = new Win32ApiHelper.Win32WndProc(MyWndProc);
            subclassedHWnd = hWnd;
            oldWndProc = Win32ApiHelper.SetWindowLong(
                hWnd,
                Win32ApiHelper.GWL_WNDPROC,
                newWndProc);
        }

        /// <summary>
        /// WndProc handler for windows messages sent by system and other programs
        /// </summary>
        private int MyWndProc(IntPtr hWnd, int Msg, int wParam, int lParam)
        {
            try
            {
                // Marks the session as ending and pumps pending messages before passing the
                // message on to the original window procedure.
                if (Msg == WM_QUERYENDSESSION)
                {
                    Log.ClientLog.Debug("------> SessionEnded");
                    _logic.EventNotifier.SetSessionEnding(true);
                   
                        Application.DoEvents();
                }
                return Win32ApiHelper.CallWindowProc(oldWndProc, hWnd, Msg, wParam, lParam);
            }
            catch (Exception ex)
            {
                // Exceptions must not escape into native code, so they are logged and 0 is
                // returned.
                Log.ClientLog.Error("Msg: " + Msg + "\r\n" + ex);
            }
            return 0;
        }

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern IntPtr SetWindowLong32(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        protected override void Dispose(bool disposing)
        {
            if (oldWndProc != IntPtr.Zero && subclassedHWnd != IntPtr.Zero)
            {
                if (IntPtr.Size == 8)
                    SetWindowLongPtr64(subclassedHWnd, Win32ApiHelper.GWL_WNDPROC, oldWndProc);
                else
                    SetWindowLong32(subclassedHWnd, Win32ApiHelper.GWL_WNDPROC, oldWndProc);
                oldWndProc = IntPtr.Zero;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // InvokerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(10, 10);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InvokerForm";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "InvokerForm";
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
