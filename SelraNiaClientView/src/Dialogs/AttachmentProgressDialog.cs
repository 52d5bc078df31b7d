using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.View.Dialogs
{
    /// <summary>
    /// Shows how far the download of an attachment has come.
    /// </summary>
    public class AttachmentProgressDialog : Form
    {
        private readonly ProgressBar m_progress;

        public AttachmentProgressDialog(string fileName, string descriptivePath)
        {
            Text = Properties.Resources.ATTACH_PROGRESS_DIALOG_SIMPLE_TITLE_CAPTION;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 80);
            Controls.Add(new Label { Location = new Point(12, 10), Size = new Size(336, 32), Text = string.Format("{0}\n{1}", fileName, descriptivePath) });
            m_progress = new ProgressBar { Location = new Point(12, 48), Size = new Size(336, 18), Maximum = 100 };
            Controls.Add(m_progress);
        }

        /// <summary>
        /// Sets the percentage done; values outside 0 to 100 are held at the nearer end.
        /// </summary>
        public void SetProgress(int percent)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { SetProgress(percent); }));
                return;
            }
            m_progress.Value = percent < 0 ? 0 : percent > 100 ? 100 : percent;
        }
    }
}
