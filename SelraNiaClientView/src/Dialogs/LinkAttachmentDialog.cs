using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.Dialogs
{
    /// <summary>
    /// Takes the addresses of linked files or web pages, one a line, and the text shown for them.
    /// Given an attachment, only its display text can be changed.
    /// </summary>
    public class LinkAttachmentDialog : Form
    {
        private readonly TextBox m_addresses;
        private readonly TextBox m_displayText;
        private readonly CheckBox m_isUrl;

        public LinkAttachmentDialog(CDocDataSet.AttachmentsRow attachment)
        {
            Text = "Link";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 190);

            Controls.Add(new Label { Text = "Addresses:", Location = new Point(12, 12), AutoSize = true });
            m_addresses = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(12, 30), Size = new Size(376, 60) };
            m_isUrl = new CheckBox { Text = "Web addresses", Location = new Point(12, 94), AutoSize = true };
            Controls.Add(new Label { Text = "Display text:", Location = new Point(12, 120), AutoSize = true });
            m_displayText = new TextBox { Location = new Point(100, 117), Size = new Size(288, 20) };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(232, 155), Size = new Size(75, 25) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(313, 155), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { m_addresses, m_isUrl, m_displayText, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;

            if (attachment != null)
            {
                m_addresses.Text = attachment.Name;
                m_addresses.ReadOnly = true;
                m_isUrl.Checked = attachment.AttachType == (int)AttachmentTypeEnum.URL;
                m_isUrl.Enabled = false;
                m_displayText.Text = attachment.IsDisplayTextNull() ? string.Empty : attachment.DisplayText;
            }
        }

        public string[] Addresses
        {
            get { return m_addresses.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries); }
        }

        public string DisplayText
        {
            get { return m_displayText.Text; }
        }

        public bool IsUrl
        {
            get { return m_isUrl.Checked; }
        }
    }
}
