using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.Enums;

namespace SelraNia.Client.View.Dialogs
{
    /// <summary>
    /// Asks what to do with attachments that were changed after they were opened.
    /// </summary>
    public class ModifiedAttachmentDialog : Form
    {
        private readonly Label m_message;

        public ModifiedAttachmentDialog()
        {
            Text = "Modified attachments";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 120);
            Cancelled = true;
            m_message = new Label { Location = new Point(12, 12), Size = new Size(376, 60) };
            Controls.Add(m_message);

            int left = 12;
            foreach (var action in new[] { ModifiedAttachmentAction.Replace, ModifiedAttachmentAction.AddAsNew, ModifiedAttachmentAction.Ignore })
            {
                var chosen = action;
                var button = new Button { Text = action == ModifiedAttachmentAction.AddAsNew ? "Add as new" : action.ToString(), Location = new Point(left, 84), Size = new Size(90, 25) };
                button.Click += delegate { SelectedAction = chosen; Cancelled = false; Close(); };
                Controls.Add(button);
                left += 96;
            }
        }

        /// <summary>
        /// True until the user picks an action.
        /// </summary>
        public bool Cancelled { get; private set; }

        public ModifiedAttachmentAction SelectedAction { get; private set; }

        public void SetMessage(string message)
        {
            m_message.Text = message;
        }
    }
}
