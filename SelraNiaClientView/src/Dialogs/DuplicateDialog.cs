using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Logic.Managers;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.Dialogs
{
    /// <summary>
    /// Asks what a duplicate of an item takes over: its content, attachments, parents and
    /// sub-items, whether it starts active, and for a document the action table format. When an
    /// item and its duplicate are bound, accepting opens the duplicate.
    /// </summary>
    public class DuplicateDialog : Form
    {
        private readonly CheckBox m_chkActive;
        private readonly CheckBox m_chkContent;
        private readonly CheckBox m_chkAttachments;
        private readonly CheckBox m_chkParents;
        private readonly ComboBox m_cmbSubItems;
        private readonly ComboBox m_cmbTableFormat;
        private string[] m_tableFormat = new string[0];
        private long m_userID;
        private CDocDataSet m_data;
        private CDocDataSet m_duplicateData;

        /// <param name="isDocument">True for a Word document, which also chooses its action table format.</param>
        /// <param name="canDuplicateActive">True when the duplicate may start active.</param>
        public DuplicateDialog(bool isDocument, bool canDuplicateActive)
        {
            Text = "Duplicate";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, isDocument ? 210 : 180);

            m_chkContent = new CheckBox { Text = "Content", Checked = true, Location = new Point(12, 12), AutoSize = true };
            m_chkAttachments = new CheckBox { Text = "Attachments", Checked = true, Location = new Point(12, 36), AutoSize = true };
            m_chkParents = new CheckBox { Text = "Parent items", Location = new Point(12, 60), AutoSize = true };
            m_chkActive = new CheckBox { Text = "Active", Location = new Point(12, 84), AutoSize = true, Enabled = canDuplicateActive };
            Controls.Add(new Label { Text = "Sub-items:", Location = new Point(12, 114), AutoSize = true });
            m_cmbSubItems = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 111), Size = new Size(198, 21) };
            foreach (SubItemsEnum subItems in Enum.GetValues(typeof(SubItemsEnum)))
            {
                m_cmbSubItems.Items.Add(subItems);
            }
            m_cmbSubItems.SelectedItem = SubItemsEnum.None;
            m_cmbTableFormat = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 141), Size = new Size(198, 21), Visible = isDocument };
            if (isDocument)
            {
                Controls.Add(new Label { Text = "Table format:", Location = new Point(12, 144), AutoSize = true });
            }

            var ok = new Button { Text = "OK", Location = new Point(152, ClientSize.Height - 34), Size = new Size(75, 25) };
            ok.Click += new EventHandler(btnOK_Click);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, ClientSize.Height - 34), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { m_chkContent, m_chkAttachments, m_chkParents, m_chkActive, m_cmbSubItems, m_cmbTableFormat, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The action table formats to choose from; once accepted, the chosen one alone.
        /// </summary>
        public string[] TableFormat
        {
            get { return m_tableFormat; }
            set
            {
                m_tableFormat = value ?? new string[0];
                m_cmbTableFormat.Items.Clear();
                m_cmbTableFormat.Items.AddRange(m_tableFormat);
                if (m_tableFormat.Length > 0)
                {
                    m_cmbTableFormat.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Binds the item and its duplicate; accepting then opens the duplicate.
        /// </summary>
        public void DataBind(long userID, CDocDataSet data, CDocDataSet duplicateData)
        {
            m_userID = userID;
            m_data = data;
            m_duplicateData = duplicateData;
        }

        public DuplicateResult GetDuplicateResult()
        {
            return new DuplicateResult
            {
                IsActive = m_chkActive.Enabled && m_chkActive.Checked,
                Content = m_chkContent.Checked,
                Attachments = m_chkAttachments.Checked,
                ParentItems = m_chkParents.Checked,
                SubItems = (SubItemsEnum)m_cmbSubItems.SelectedItem
            };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_cmbTableFormat.Visible && m_cmbTableFormat.SelectedItem != null)
            {
                m_tableFormat = new[] { (string)m_cmbTableFormat.SelectedItem };
            }
            DialogResult = DialogResult.OK;

            if (m_duplicateData != null)
            {
                if (m_data.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting)
                {
                    CDocManager.Instance.DuplicateQuickDoc(m_userID, m_data, m_duplicateData, GetDuplicateResult());
                }
                else
                {
                    CDocManager.Instance.Open(m_userID, m_duplicateData);
                }
            }
            Close();
        }
    }
}
