using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.UI.Progress
{
    /// <summary>
    /// A "please wait" window for work done elsewhere (for example a report the server builds):
    /// a caption, a moving bar, the number of items once known, and a Cancel button.
    /// </summary>
    public class WorkingDialog : Form
    {
        private readonly Label m_label;
        private readonly ProgressBar m_bar;
        private readonly Button m_btnCancel;
        private readonly string m_info;

        public WorkingDialog(string title, string info)
        {
            m_info = info;
            m_label = new Label();
            m_bar = new ProgressBar();
            m_btnCancel = new Button();

            m_label.Location = new Point(12, 12);
            m_label.Size = new Size(360, 32);
            m_label.Text = info;
            m_bar.Location = new Point(12, 48);
            m_bar.Size = new Size(360, 20);
            m_bar.Style = ProgressBarStyle.Marquee;
            m_btnCancel.Location = new Point(297, 80);
            m_btnCancel.Size = new Size(75, 23);
            m_btnCancel.Text = "Cancel";
            m_btnCancel.Click += (s, e) =>
            {
                if (Cancel != null)
                {
                    Cancel();
                }
            };

            Text = title;
            ClientSize = new Size(384, 112);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.AddRange(new Control[] { m_label, m_bar, m_btnCancel });
        }

        public event Interrupter Cancel;

        /// <summary>
        /// Shows how many items the work covers; may be called from any thread.
        /// </summary>
        public void SetNumItems(int count)
        {
            Action show = () => m_label.Text = m_info + " (" + count + ")";
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(show);
            }
            else
            {
                show();
            }
        }

        /// <summary>
        /// The work that ends may dispose the window from its own thread; the window is then
        /// disposed on its thread.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action(Dispose));
                return;
            }
            base.Dispose(disposing);
        }
    }
}
