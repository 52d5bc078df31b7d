using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Templates.Dialogs
{
    /// <summary>
    /// Chooses when the recipients of a template's items may change the item's dates: a lookup
    /// field of the template and the values of it that allow the change.
    /// </summary>
    public class AllowModifyDateDialog : BaseOkCancelDialog
    {
        private readonly CTemplateDataset m_template;
        private ComboBox cmbField;
        private CheckedListBox lstValues;

        public AllowModifyDateDialog(CTemplateDataset template)
        {
            m_template = template;
            InitializeComponent();
            ShowDelegateBar = false;

            foreach (CTemplateDataset.FieldsRow field in template.Fields)
            {
                if (field.RowState != DataRowState.Deleted && template.LookupValues.Select("FieldID = " + field.FieldID).Length > 0)
                    cmbField.Items.Add(new IDValue(field.FieldID, field.Name));
            }
            cmbField.DisplayMember = "Value";
            if (cmbField.Items.Count > 0)
                cmbField.SelectedIndex = 0;
        }

        /// <summary>
        /// Allowed, with the chosen field and checked values (Field -1 when none was chosen).
        /// </summary>
        public AllowModifyDates AllowModifyDates
        {
            get
            {
                AllowModifyDates result = new AllowModifyDates();
                result.Allow = true;
                IDValue field = cmbField.SelectedItem as IDValue;
                if (field != null)
                {
                    result.Field = field.ID;
                    foreach (IDValue value in lstValues.CheckedItems)
                        result.Values.Add(value.ID);
                }
                return result;
            }
        }

        private void cmbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            lstValues.Items.Clear();
            IDValue field = cmbField.SelectedItem as IDValue;
            if (field == null)
                return;
            foreach (DataRow row in m_template.LookupValues.Select("FieldID = " + field.ID, "SortOrder"))
            {
                CTemplateDataset.LookupValuesRow value = (CTemplateDataset.LookupValuesRow)row;
                lstValues.Items.Add(new IDValue(value.LookupID, value.Value));
            }
            lstValues.DisplayMember = "Value";
        }

        private void InitializeComponent()
        {
            this.cmbField = new ComboBox();
            this.lstValues = new CheckedListBox();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            this.cmbField.Dock = DockStyle.Top;
            this.cmbField.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbField.Name = "cmbField";
            this.cmbField.SelectedIndexChanged += new EventHandler(this.cmbField_SelectedIndexChanged);
            this.lstValues.CheckOnClick = true;
            this.lstValues.Dock = DockStyle.Fill;
            this.lstValues.Name = "lstValues";
            this.mainPanel.Controls.Add(this.lstValues);
            this.mainPanel.Controls.Add(this.cmbField);
            this.mainPanel.Padding = new Padding(8);
            this.ClientSize = new Size(300, 280);
            this.Name = "AllowModifyDateDialog";
            this.Text = "Allow changing dates";
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
