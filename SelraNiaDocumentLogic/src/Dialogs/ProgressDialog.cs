using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Modal "please wait" window shown while the add-in works on another thread (refresh, carry forward,
    /// table conversion). LoadWaitHandle is set once the window has loaded, so the working thread knows it
    /// can close it.
    /// </summary>
    public class ProgressDialog : Form
    {
        private readonly Label _label;
        private readonly ProgressBar _progressBar;
        private readonly ManualResetEvent _loadWaitHandle = new ManualResetEvent(false);

        public ProgressDialog()
        {
            _label = new Label();
            _progressBar = new ProgressBar();

            _label.Dock = DockStyle.Top;
            _label.Height = 32;
            _label.TextAlign = ContentAlignment.MiddleCenter;
            _progressBar.Dock = DockStyle.Bottom;
            _progressBar.Style = ProgressBarStyle.Marquee;

            this.ClientSize = new Size(320, 60);
            this.Controls.Add(_label);
            this.Controls.Add(_progressBar);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SelraNia";
        }

        /// <summary>
        /// Set once the window has loaded.
        /// </summary>
        public WaitHandle LoadWaitHandle
        {
            get { return _loadWaitHandle; }
        }

        /// <summary>
        /// Sets the text shown above the progress bar.
        /// </summary>
        public void SetText(string text)
        {
            _label.Text = text;
        }

        /// <summary>
        /// Closes the window from any thread.
        /// </summary>
        public void SafeClose()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.Close));
            }
            else
            {
                this.Close();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _loadWaitHandle.Set();
        }
    }
}
