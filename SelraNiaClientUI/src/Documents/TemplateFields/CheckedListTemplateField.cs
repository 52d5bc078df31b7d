using System;
using System.Windows.Forms;
using System.Data;

namespace SelraNia.Client.UI.Documents.TemplateFields
{
    /// <summary>
    /// Represents a checked list box on a document template.
    /// </summary>
    public class CheckedListTemplateField : BaseTemplateField
    {
        #region Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Local Types

        /// <summary>
        /// Pairs a lookup ID with its display name; ToString returns the name so a list control
        /// shows it.
        /// </summary>
        private struct ListItem
        {
            public long ID;
            public string Name;

            public ListItem(string name, long id)
            {
                this.ID = id;
                this.Name = name;
            }

            public override string ToString()
            {
                return this.Name;
            }
        }

        #endregion

        // The lookup values shown by this field, cached when the list is populated.
        private DataTable m_tblListValues;

        protected UI.CommonControls.MultiListDisplay multiList;

        #endregion

        /// <summary>
        /// Constructor needed by Designer
        /// </summary>
        public CheckedListTemplateField()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Creates an instance of a checked listbox template field.
        /// </summary>
        /// <param name="dsTemplate">The template represented by this field.</param>
        /// <param name="fieldId">The unique ID of this field (on its containing template).</param>
        public CheckedListTemplateField(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldId)
            : base(dsTemplate, fieldId)
        {
            InitializeComponent();

            this.DataMember = "StringValue";
            this.FieldControl = this.multiList;

            this.PopulateList(dsTemplate, fieldId);

            this.multiList.SelectedValuesChanged += this.multiList_SelectedValuesChanged;
        }

        /// <summary>
        /// Regenerates the list items, also including the selected lookup IDs regardless of enabled status.
        /// </summary>
        /// <param name="dsTemplate"></param>
        /// <param name="fieldID"></param>
        /// <param name="selectedLookupIDs"></param>
        public void RePopulateList(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldID, string selectedLookupIDs)
        {
            // The filter selects lookup rows for this field. Disabled rows are kept only if their
            // IDs appear in selectedLookupIDs, so a saved choice still shows after its value is
            // disabled.
            string rowFilter = "FieldId = " + fieldID.ToString();
            if (string.IsNullOrEmpty(selectedLookupIDs))
                rowFilter += " AND Enabled = true";
            else
                rowFilter += " AND (Enabled = true OR LookupID IN (" + selectedLookupIDs + "))";

            this.PopulateList(dsTemplate, fieldID, rowFilter);
        }

        private void PopulateList(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldID)
        {
            string rowFilter = "FieldId = " + fieldID.ToString() + " AND Enabled = true";
            this.PopulateList(dsTemplate, fieldID, rowFilter);
        }

        private void PopulateList(SelraNia.Common.ClientDataSets.CTemplateDataset dsTemplate, long fieldID, string rowFilter)
        {
            DataView dv = new DataView(dsTemplate.LookupValues);
            dv.RowFilter = rowFilter;
            dv.Sort = "SortOrder";

            // ToTable takes a snapshot, so later changes to dsTemplate.LookupValues do not show
            // until the list is populated again.
            this.m_tblListValues = dv.ToTable();
        }

        protected override void FormatDataObject(object sender, ConvertEventArgs e)
        {
            // Binding happens here rather than in the constructor, because the selected keys are
            // known only once the stored value arrives.
            if (this.m_tblListValues != null && e.Value != null)
            {
                long[] keyValue = null;
                if (e.Value.ToString() != string.Empty)
                {
                    // The stored value is a comma-separated list of lookup IDs: "3,7" gives keys 3
                    // and 7. long.Parse throws on blanks or text, so "3,,7" fails.
                    string[] ids = e.Value.ToString().Split(',');

                    keyValue = new long[ids.Length];
                    for (int i = 0; i < ids.Length; i++)
                        keyValue[i] = long.Parse(ids[i]);
                }

                this.multiList.Bind(m_tblListValues, m_tblListValues.Columns["LookupID"], m_tblListValues.Columns["Value"], keyValue, true);
            }
        }

        protected override void ParseDataObject(object sender, ConvertEventArgs e)
        {
            // Stores the selection in the same comma-separated form that FormatDataObject reads.
            e.Value = this.multiList.SelectedKeysCSV;
        }

        private void multiList_SelectedValuesChanged(object sender, EventArgs e)
        {
            this.multiList.DataBindings[this.DisplayMember].WriteValue();
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckedListTemplateField));
            this.multiList = new UI.CommonControls.MultiListDisplay();
            this.SuspendLayout();
            // 
            // multiList
            // 
            this.multiList.AccessibleDescription = resources.GetString("multiList.AccessibleDescription");
            this.multiList.AccessibleName = resources.GetString("multiList.AccessibleName");
            resources.ApplyResources(this.multiList, "multiList");
            this.multiList.BackColor = System.Drawing.Color.Transparent;
            this.multiList.BackgroundImage = (System.Drawing.Image)resources.GetObject("multiList.BackgroundImage");
            this.multiList.DisplayText = "";
            this.multiList.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("multiList.ImeMode");
            this.multiList.Name = "multiList";
            // 
            // DummyControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = (System.Drawing.Image)resources.GetObject("$this.BackgroundImage");
            this.Controls.Add(this.multiList);
            this.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("$this.ImeMode");
            this.Name = "CheckedListTemplateField";
            this.ResumeLayout(false);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Properties

        /// <summary>
        /// Gets the display member for the data bindings for this field.
        /// </summary>
        /// <value></value>
        [System.ComponentModel.Browsable(false)]
        protected override string DisplayMember
        {
            get { return "DisplayText"; }
            set { }
        }

        /// <summary>
        /// Gets the value of this field as an HTML-safe string.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string ValueDisplayString
        {
            get
            {
                return this.multiList.DisplayText;
            }
        }

        /// <summary>
        /// Gets the raw value of this field, suitable for subsequent YORM entity setting.
        /// Returns a string representing Primary keys of items selected, formatted as csv.
        /// </summary>
        /// <remarks>The concrete implementation is expected to know how to return
        /// the value from the bound control as a raw string.</remarks>
        [System.ComponentModel.Browsable(false)]
        public override string ValueAsString
        {
            get { return this.multiList.SelectedKeysCSV; }
        }

        /// <summary>
        /// Sets up intial state for the field.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override object DataSource
        {
            set 
            {
                // A null StringValue is replaced with an empty string before binding, so
                // FormatDataObject gets "" and shows no selection.
                if (value != null && ((DataRow)value).IsNull(this.DataMember))
                    ((DataRow)value)[this.DataMember] = string.Empty;

                base.DataSource = value;
            }
            get
            {
                return base.DataSource;
            }
        }

        #endregion
    }
}
