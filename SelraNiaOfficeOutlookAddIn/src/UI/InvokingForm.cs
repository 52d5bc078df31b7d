/*
 * Hooks the host process's main window so that a query-end-session message is noticed before the
 * host handles it. The constructor builds a hidden, borderless 10x10 form with zero opacity. Only
 * when AddInManager reports a host older than Outlook 2016 does it swap the main window's
 * procedure for MyWndProc. MyWndProc sets the notifier's SessionEnding flag on that message and
 * then passes every message on to the procedure saved in oldWndProc.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;
using SelraNia.Common.Logging;

namespace SelraNia.Office.OutlookAddIn.UI
{
    public class InvokingForm : Form
    {
        private const int WM_QUERYENDSESSION = 17;

        private IContainer components;
        private IntPtr oldWndProc = IntPtr.Zero;
        /// <summary>
        /// Holding the delegate in a field keeps it from being garbage-collected while native code
        /// still calls through the pointer that SetWindowLong received.
        /// </summary>
        private Win32ApiHelper.Win32WndProc newWndProc;

        public InvokingForm()
        {
            InitializeComponent();
            if(!AddInManager.Instance.IsOutlook2016OrLater)
            {
                IntPtr hOutlook = Process.GetCurrentProcess().MainWindowHandle;

                SubclassHWnd(hOutlook);
            }
        }

        private void SubclassHWnd(IntPtr hWnd)
        {
            newWndProc = new Win32ApiHelper.Win32WndProc(MyWndProc);

            oldWndProc = Win32ApiHelper.SetWindowLong(hWnd, -4, newWndProc);
        }

        private int MyWndProc(IntPtr hWnd, int Msg, int wParam, int lParam)
        {
            try
            {
                if (Msg == WM_QUERYENDSESSION)
                {
                    Log.ClientLog.Debug("------> SessionEnded");
                    AddInManager.Instance.Notifier.SessionEnding = true;

                    Application.DoEvents();
                }
                // Every message, including the session-end query, goes on to the previous
                // procedure; if anything above throws, the message is not forwarded and 0 is
                // returned.
                return Win32ApiHelper.CallWindowProc(oldWndProc, hWnd, Msg, wParam, lParam);
            }
            catch (Exception e)
            {
                Log.ClientLog.Error("Msg: " + Msg + "\r\n" + e);
            }

            return 0;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(10, 10);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InvokingForm";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "InvokingForm";
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
