using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Entities;

namespace SelraNia.Client.View.Dialogs
{
    /// <summary>
    /// Creates a label, or renames and moves an existing one, under a chosen parent label. The
    /// label is stored as a user folder when the dialog is accepted.
    /// </summary>
    public class CreateLabelDialog : Form
    {
        /// <summary>
        /// The folder under which top-level labels sit.
        /// </summary>
        private const long RootLabelID = 100;

        private readonly long m_userID;
        private readonly long m_labelID;
        private readonly TextBox m_name;
        private readonly ComboBox m_parent;
        private FolderItem m_label;

        public CreateLabelDialog(long userID, List<IDValue> labels)
            : this(userID, labels, 0, string.Empty, RootLabelID)
        {
        }

        public CreateLabelDialog(long userID, List<IDValue> labels, long labelID, string name, long parentID)
        {
            m_userID = userID;
            m_labelID = labelID;

            Text = labelID > 0 ? "Edit label" : "New label";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 120);

            Controls.Add(new Label { Text = "Name:", Location = new Point(12, 15), AutoSize = true });
            m_name = new TextBox { Text = name, Location = new Point(90, 12), Size = new Size(218, 20) };
            Controls.Add(new Label { Text = "Nest under:", Location = new Point(12, 47), AutoSize = true });
            m_parent = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 44), Size = new Size(218, 21), DisplayMember = "Value" };
            m_parent.Items.Add(new IDValue(RootLabelID, "(None)"));
            foreach (IDValue label in labels)
            {
                m_parent.Items.Add(label);
                if (label.ID == parentID)
                {
                    m_parent.SelectedItem = label;
                }
            }
            if (m_parent.SelectedIndex < 0)
            {
                m_parent.SelectedIndex = 0;
            }

            var ok = new Button { Text = "OK", Location = new Point(152, 85), Size = new Size(75, 25) };
            ok.Click += new EventHandler(btnOK_Click);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 85), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { m_name, m_parent, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The label as stored when the dialog was accepted.
        /// </summary>
        public FolderItem GetNewLabel()
        {
            return m_label;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = m_name.Text.Trim();
            if (name.Length == 0)
            {
                m_name.Focus();
                return;
            }
            long parentID = ((IDValue)m_parent.SelectedItem).ID;
            long folderID = ClientProxy.Instance.FolderAPI.CreateFolder(m_labelID, m_userID, parentID, name);
            m_label = new FolderItem { FolderID = folderID, Name = name, ParentFolderID = parentID, PrincipalID = m_userID };
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
