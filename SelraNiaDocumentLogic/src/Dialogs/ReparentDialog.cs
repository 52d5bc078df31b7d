using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Common.Meeting;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Lets the user make an item of the document a sub-item of an item above it. The items are listed in
    /// document order; on OK every new parent is linked both ways and the moved item is marked for publishing.
    /// </summary>
    public class ReparentDialog : Form
    {
        private readonly ListBox m_lstItems;
        private readonly ComboBox m_cmbParent;
        private readonly Dictionary<DocumentItem, DocumentItem> m_newParents = new Dictionary<DocumentItem, DocumentItem>();
        private List<DocumentItem> m_items = new List<DocumentItem>();
        private long m_userID;

        public ReparentDialog()
        {
            Text = "Reparent";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 260);

            m_lstItems = new ListBox { Location = new Point(12, 12), Size = new Size(336, 160) };
            m_cmbParent = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(70, 182), Size = new Size(278, 21) };
            m_lstItems.SelectedIndexChanged += new EventHandler(lstItems_SelectedIndexChanged);
            m_cmbParent.SelectionChangeCommitted += new EventHandler(cmbParent_SelectionChangeCommitted);

            var ok = new Button { Text = "OK", Location = new Point(192, ClientSize.Height - 34), Size = new Size(75, 25) };
            ok.Click += new EventHandler(btnOK_Click);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, ClientSize.Height - 34), Size = new Size(75, 25) };
            Controls.Add(new Label { Text = "Parent:", Location = new Point(12, 185), AutoSize = true });
            Controls.AddRange(new Control[] { m_lstItems, m_cmbParent, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Lists the items, in document order (the first one, the header, cannot get a parent).
        /// </summary>
        public void Init(long userID, List<DocumentItem> orderedItems)
        {
            m_userID = userID;
            m_items = orderedItems;
            m_lstItems.Items.Clear();
            foreach (DocumentItem item in orderedItems)
            {
                m_lstItems.Items.Add(item.Datasource.PrimaryDoc.Subject);
            }
        }

        /// <summary>
        /// The parents an item can get: the items above it other than the header.
        /// </summary>
        private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_cmbParent.Items.Clear();
            int index = m_lstItems.SelectedIndex;
            for (int i = 1; i < index; i++)
            {
                m_cmbParent.Items.Add(m_items[i].Datasource.PrimaryDoc.Subject);
            }

            DocumentItem parent;
            if (index > 0 && m_newParents.TryGetValue(m_items[index], out parent))
            {
                m_cmbParent.SelectedIndex = m_items.IndexOf(parent) - 1;
            }
        }

        private void cmbParent_SelectionChangeCommitted(object sender, EventArgs e)
        {
            m_newParents[m_items[m_lstItems.SelectedIndex]] = m_items[m_cmbParent.SelectedIndex + 1];
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            foreach (KeyValuePair<DocumentItem, DocumentItem> pair in m_newParents)
            {
                if (RelationHelper.AddDocumentAsParent(pair.Key.Datasource, pair.Value.Datasource))
                {
                    RelationHelper.AddSubItemToDocument(pair.Value.Datasource, pair.Key.Datasource);
                    pair.Key.Status = DocumentItemStatus.Dirty;
                }
            }

            DialogResult = m_newParents.Count > 0 ? DialogResult.OK : DialogResult.Cancel;
        }
    }
}
