using System;
using System.Windows.Forms;
using System.Data;
using SelraNia.Client.UI.CommonControls;

namespace SelraNia.Client.UI.Documents.TemplateFields
{
    /// <summary>
    /// Represents a combo box on a document template.
    /// </summary>
    public class ComboTemplateField : BaseTemplateField
    {
        #region Variables

        private const long NULL_VALUE = -9999;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private ABComboBox cmbField;

        #endregion

        /// <summary>
        /// Constructor needed by Designer
        /// </summary>
        public ComboTemplateField()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates an instance of a combo box template field.
        /// </summary>
        /// <param name="dsTemplate">The template represented by this field.</param>
        /// <param name="fieldId">The unique ID of this field (on its containing template).</param>
        public ComboTemplateField(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldId)
            : base(dsTemplate, fieldId)
        {
            InitializeComponent();

            DataMember = "IntValue";
            this.FieldControl = cmbField;

            PopulateList(dsTemplate, fieldId);
            // Clears the text so the combo opens with nothing selected until a value is bound.
            this.cmbField.Text = string.Empty;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComboTemplateField));
            this.cmbField = new SelraNia.Client.UI.CommonControls.ABComboBox();
            this.SuspendLayout();
            // 
            // cmbField
            // 
            this.cmbField.AccessibleDescription = null;
            this.cmbField.AccessibleName = null;
            resources.ApplyResources(this.cmbField, "cmbField");
            this.cmbField.BackgroundImage = null;
            this.cmbField.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cmbField.ImageList = null;
            this.cmbField.Name = "cmbField";
            this.cmbField.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            // 
            // DummyControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.cmbField);
            this.Name = "ComboTemplateField";
            this.ResumeLayout(false);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the display member for the data bindings for this field.
        /// </summary>
        /// <value></value>
        [System.ComponentModel.Browsable(false)]
        protected override string DisplayMember
        {
            get { return "SelectedValue"; }
        }

        /// <summary>
        /// Gets the value of this field as an HTML-safe string.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string ValueDisplayString
        {
            get { return this.cmbField.Text; }
        }

        /// <summary>
        /// Gets the raw value of this field, suitable for subsequent YORM entity setting.
        /// </summary>
        /// <remarks>The concrete implementation is expected to know how to return
        /// the value from the bound control as a raw string.</remarks>
        [System.ComponentModel.Browsable(false)]
        public override string ValueAsString
        {
            get { return this.cmbField.SelectedValue.ToString(); }
        }

        /// <summary>
        /// Regenerates the list items based on the specified field ID. Also ensures the selected lookupID is present in the list regardless of enabled
        /// status.
        /// </summary>
        /// <param name="dsTemplate"></param>
        /// <param name="fieldID"></param>
        /// <param name="selectedLookupID"></param>
        public void RePopulateList(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldID, long? selectedLookupID)
        {
            if(!selectedLookupID.HasValue)
            {
                this.PopulateList(dsTemplate, fieldID);
                return;
            }

            // Reloads only when the saved ID is not already an item; otherwise the current list is
            // kept.
            if(!cmbField.Items.Contains(selectedLookupID))
            {
                // Adds the one saved lookup ID even if it is disabled, so an old choice can still
                // be shown.
                string rowFilter = "FieldId = " + fieldID.ToString() + " AND (Enabled = true OR LookupID = " + selectedLookupID + ")";
                this.PopulateList(dsTemplate, fieldID, rowFilter);
            }
        }

        private void PopulateList(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldID)
        {
            string rowFilter = "FieldId = " + fieldID.ToString() + " AND Enabled = true";
            this.PopulateList(dsTemplate, fieldID, rowFilter);
        }

        private void PopulateList(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldID, string rowFilter)
        {
            DataTable listTable = new DataTable();
            listTable.Columns.Add("DISPLAYMEMBER", Type.GetType("System.String"));
            listTable.Columns.Add("VALUEMEMBER", Type.GetType("System.Int64"));

            SelraNia.Common.ClientDataSets.CTemplateDataset.LookupValuesRow[] lookupRows =
                dsTemplate.LookupValues.Select(rowFilter, "SortOrder") as SelraNia.Common.ClientDataSets.CTemplateDataset.LookupValuesRow[];

            // The blank row always comes first, so the user can pick an empty value.
            listTable.Rows.Add(" ", NULL_VALUE);
            foreach (SelraNia.Common.ClientDataSets.CTemplateDataset.LookupValuesRow lookupRow in lookupRows)
                listTable.Rows.Add(lookupRow.Value, lookupRow.LookupID);

            this.cmbField.DataSource = listTable;
            this.cmbField.DisplayMember = "DISPLAYMEMBER";
            this.cmbField.ValueMember = "VALUEMEMBER";
        }

        protected override void ParseDataObject(object sender, ConvertEventArgs e)
        {
            if (e.Value == null || e.Value is DBNull)
            {
                this.SetNullDataSource();
                return;
            }

            // Picking the blank entry clears IntValue on the row. Any other value is left for the
            // binding to write.
            if (System.Convert.ToInt64(e.Value) == NULL_VALUE)
            {
                this.SetNullDataSource();
                return;
            }
        }

        private void SetNullDataSource()
        {
            // Only a CustomFieldsRow source can be cleared; with any other source nothing is
            // changed.
            if (this.DataSource is SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow)
            {
                SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow ds = this.DataSource as 
                    SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow;

                if (ds != null)
                    ds.SetIntValueNull();
            }
        }

        protected override void FormatDataObject(object sender, ConvertEventArgs e)
        {
            long parsedVal = 0;
            // DBNull, null and any negative number all show as the blank entry. For example, -1 is
            // shown blank.
            if (e.Value is DBNull || e.Value == null || (long.TryParse(e.Value.ToString(), out parsedVal) 
                && parsedVal < 0))
                e.Value = NULL_VALUE;
        }
        #endregion
    }
}
