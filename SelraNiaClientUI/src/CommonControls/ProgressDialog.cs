using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// The busy indicator: a small window whose bar moves while StopProgress is set (the flag is
    /// shared by all indicators; clearing it halts the bar).
    /// </summary>
    public class ProgressDialog : Form
    {
        private readonly ProgressBar m_bar;
        private readonly Timer m_timer;

        public ProgressDialog()
        {
            m_bar = new ProgressBar();
            m_timer = new Timer();

            m_bar.Dock = DockStyle.Fill;
            m_bar.Style = ProgressBarStyle.Continuous;
            m_timer.Interval = 100;
            m_timer.Tick += (s, e) =>
            {
                if (!StopProgress)
                {
                    m_timer.Stop();
                    return;
                }
                m_bar.Value = m_bar.Value >= m_bar.Maximum ? m_bar.Minimum : m_bar.Value + 5;
            };

            ClientSize = new Size(240, 24);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Controls.Add(m_bar);
        }

        /// <summary>
        /// While true, a running indicator keeps moving.
        /// </summary>
        public static bool StopProgress { get; set; }

        /// <summary>
        /// Starts moving the bar.
        /// </summary>
        public void RunProgressBar()
        {
            m_timer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
