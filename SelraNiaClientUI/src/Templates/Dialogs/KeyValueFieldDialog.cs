using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.UI.Templates.Dialogs
{
    /// <summary>
    /// Lists the values of a list field with the key each one has in an outside system, and lets
    /// the keys be edited. OK writes the keys to the template's lookup values.
    /// </summary>
    public class KeyValueFieldDialog : BaseOkCancelDialog
    {
        private DataGridView grid;
        private CTemplateDataset m_template;

        public KeyValueFieldDialog()
        {
            this.grid = new DataGridView();
            this.grid.Dock = DockStyle.Fill;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.RowHeadersVisible = false;
            this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.grid.Columns.Add("Value", "Value");
            this.grid.Columns.Add("Key", "Key");
            this.grid.Columns[0].ReadOnly = true;
            this.mainPanel.Controls.Add(this.grid);
            this.ClientSize = new Size(360, 300);
            this.Name = "KeyValueFieldDialog";
            this.Text = "Keys of the list values";
        }

        /// <summary>
        /// Shows the values (lookup ID and text) with their current keys.
        /// </summary>
        public void BindData(List<KeyValuePair<long, string>> values, long fieldID, CTemplateDataset template)
        {
            m_template = template;
            this.grid.Rows.Clear();
            foreach (KeyValuePair<long, string> value in values)
            {
                CTemplateDataset.LookupValuesRow row = template.LookupValues.FindByLookupID(value.Key);
                int index = this.grid.Rows.Add(value.Value, row == null || row.IsExternalKeyNull() ? string.Empty : row.ExternalKey);
                this.grid.Rows[index].Tag = value.Key;
            }
        }

        protected override void CloseDialog(object sender, System.EventArgs e)
        {
            if (this.DialogResult == DialogResult.OK && m_template != null)
            {
                this.grid.EndEdit();
                foreach (DataGridViewRow gridRow in this.grid.Rows)
                {
                    CTemplateDataset.LookupValuesRow row = m_template.LookupValues.FindByLookupID((long)gridRow.Tag);
                    if (row != null)
                    {
                        row.ExternalKey = System.Convert.ToString(gridRow.Cells[1].Value);
                    }
                }
            }
            base.CloseDialog(sender, e);
        }
    }
}
