using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.View;

namespace SelraNia.Client.View.Document
{
    /// <summary>
    /// Tells which item failed to publish and why, and asks whether to retry it, skip it, or stop
    /// publishing. Skip and stop can be taken away while the publish can no longer be stopped.
    /// </summary>
    public class ItemPublishErrorDialog : Form, IItemPublishErrorDialog
    {
        private readonly Button m_btnSkip;
        private readonly Button m_btnStop;
        private readonly CheckBox m_chkSkipAll;

        public ItemPublishErrorDialog(string subject, string error)
        {
            Text = subject;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 160);

            var message = new TextBox { Text = error, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Location = new Point(12, 12), Size = new Size(396, 80) };
            m_chkSkipAll = new CheckBox { Text = "Skip all items that fail", Location = new Point(12, 98), AutoSize = true };
            var btnRetry = new Button { Text = "Retry", DialogResult = DialogResult.Retry, Location = new Point(168, 125), Size = new Size(75, 25) };
            m_btnSkip = new Button { Text = "Skip", DialogResult = DialogResult.Ignore, Location = new Point(250, 125), Size = new Size(75, 25) };
            m_btnStop = new Button { Text = "Stop", DialogResult = DialogResult.Abort, Location = new Point(333, 125), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { message, m_chkSkipAll, btnRetry, m_btnSkip, m_btnStop });
        }

        /// <summary>
        /// True when later failing items are to be skipped without asking.
        /// </summary>
        public bool IsSkipProblematicItems
        {
            get { return m_chkSkipAll.Enabled && m_chkSkipAll.Checked; }
        }

        public void DisableStopAndSkipOptions()
        {
            m_btnSkip.Enabled = m_btnStop.Enabled = m_chkSkipAll.Enabled = false;
        }
    }
}
