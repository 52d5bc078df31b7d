using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// A small borderless window with a message and a moving strip, shown while the client loads
    /// something.
    /// </summary>
    public class LoadingDialog : Form
    {
        private readonly Label m_label;
        private readonly ProgressBar m_bar;

        public LoadingDialog()
        {
            m_label = new Label();
            m_bar = new ProgressBar();

            m_label.Dock = DockStyle.Fill;
            m_label.TextAlign = ContentAlignment.MiddleCenter;
            m_bar.Dock = DockStyle.Bottom;
            m_bar.Height = 12;
            m_bar.Style = ProgressBarStyle.Marquee;

            ClientSize = new Size(320, 72);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Controls.Add(m_label);
            Controls.Add(m_bar);
        }

        /// <summary>
        /// The message shown.
        /// </summary>
        public string DisplayedMessage
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }
    }
}
