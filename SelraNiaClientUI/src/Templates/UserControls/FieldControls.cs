using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace SelraNia.Client.UI.Templates.UserControls
{
    /// <summary>
    /// Default value of a text template field.
    /// </summary>
    public class FieldText : UserControl
    {
        private TextBox txtDefault;

        public FieldText()
        {
            this.txtDefault = new TextBox();
            this.txtDefault.Dock = DockStyle.Fill;
            this.txtDefault.Multiline = true;
            this.txtDefault.Name = "txtDefault";
            this.txtDefault.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Controls.Add(this.txtDefault);
            this.Name = "FieldText";
            this.Size = new Size(300, 60);
        }

        public bool AllowEdit
        {
            get { return !txtDefault.ReadOnly; }
            set { txtDefault.ReadOnly = !value; }
        }

        /// <summary>
        /// The default text (never null).
        /// </summary>
        public string DefaultText
        {
            get { return txtDefault.Text; }
            set { txtDefault.Text = value ?? string.Empty; }
        }
    }

    /// <summary>
    /// Default value of a date template field: a number of days after the document's creation, or
    /// none (Int32.MinValue).
    /// </summary>
    public class FieldDate : UserControl
    {
        private CheckBox chkDefault;
        private NumericUpDown numDays;
        private Label lblDays;

        public FieldDate()
        {
            this.chkDefault = new CheckBox();
            this.numDays = new NumericUpDown();
            this.lblDays = new Label();
            this.chkDefault.AutoSize = true;
            this.chkDefault.Location = new Point(3, 5);
            this.chkDefault.Name = "chkDefault";
            this.chkDefault.Text = "Default: today +";
            this.chkDefault.CheckedChanged += (s, e) => numDays.Enabled = chkDefault.Checked;
            this.numDays.Enabled = false;
            this.numDays.Location = new Point(120, 3);
            this.numDays.Maximum = 3650;
            this.numDays.Minimum = -3650;
            this.numDays.Name = "numDays";
            this.numDays.Size = new Size(60, 20);
            this.lblDays.AutoSize = true;
            this.lblDays.Location = new Point(186, 6);
            this.lblDays.Name = "lblDays";
            this.lblDays.Text = "days";
            this.Controls.Add(this.chkDefault);
            this.Controls.Add(this.numDays);
            this.Controls.Add(this.lblDays);
            this.Name = "FieldDate";
            this.Size = new Size(240, 28);
        }

        public bool AllowEdit
        {
            get { return chkDefault.Enabled; }
            set
            {
                chkDefault.Enabled = value;
                numDays.Enabled = value && chkDefault.Checked;
            }
        }

        /// <summary>
        /// Days after the creation date, or Int32.MinValue for no default.
        /// </summary>
        public int DefaultValue
        {
            get { return chkDefault.Checked ? (int)numDays.Value : Int32.MinValue; }
            set
            {
                chkDefault.Checked = value != Int32.MinValue;
                if (value != Int32.MinValue)
                    numDays.Value = Math.Max(numDays.Minimum, Math.Min(numDays.Maximum, value));
            }
        }
    }

    /// <summary>
    /// The values of a lookup template field in an editable grid: value, default, enabled and
    /// locked flags (hidden: LookupID, FieldID, sort index, parent value).
    /// </summary>
    public class FieldLookup : UserControl
    {
        private GridEX grid;
        private DataView m_dataSource;
        private bool m_sortAllValuesAlphaBetically;

        public FieldLookup()
        {
            this.grid = new GridEX();
            this.grid.Dock = DockStyle.Fill;
            this.grid.Name = "grid";
            GridEXTable table = new GridEXTable();
            table.Columns.Add(CreateColumn("Value", "Value", ColumnType.Text, true));
            table.Columns.Add(CreateColumn("IsDefault", "Default", ColumnType.CheckBox, true));
            table.Columns.Add(CreateColumn("Enabled", "Enabled", ColumnType.CheckBox, true));
            table.Columns.Add(CreateColumn("Lock", "Lock", ColumnType.CheckBox, true));
            table.Columns.Add(CreateColumn("LookupID", "LookupID", ColumnType.Text, false));
            table.Columns.Add(CreateColumn("FieldID", "FieldID", ColumnType.Text, false));
            GridEXColumn sortIndex = CreateColumn("SortIndex", "SortIndex", ColumnType.Text, false);
            sortIndex.DataMember = "SortOrder";
            table.Columns.Add(sortIndex);
            table.Columns.Add(CreateColumn("ParentLookupID", "ParentLookupID", ColumnType.Text, false));
            this.grid.RootTable = table;
            this.Controls.Add(this.grid);
            this.Name = "FieldLookup";
            this.Size = new Size(300, 150);
            this.AllowEdit = true;
        }

        public GridEX Grid
        {
            get { return grid; }
        }

        /// <summary>
        /// The field's lookup values (rows of CTemplateDataset.LookupValues).
        /// </summary>
        public DataView DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                ApplySort();
                grid.DataSource = value;
            }
        }

        public bool AllowEdit
        {
            get { return grid.AllowEdit == InheritableBoolean.True; }
            set
            {
                InheritableBoolean allow = value ? InheritableBoolean.True : InheritableBoolean.False;
                grid.AllowEdit = allow;
                grid.AllowAddNew = allow;
                grid.AllowDelete = allow;
            }
        }

        /// <summary>
        /// When true the values are listed alphabetically, otherwise in their sort order.
        /// </summary>
        public bool SortAllValuesAlphaBetically
        {
            get { return m_sortAllValuesAlphaBetically; }
            set
            {
                m_sortAllValuesAlphaBetically = value;
                ApplySort();
            }
        }

        private void ApplySort()
        {
            if (m_dataSource != null && m_dataSource.Table != null)
            {
                string column = m_sortAllValuesAlphaBetically ? "Value" : "SortOrder";
                if (m_dataSource.Table.Columns.Contains(column))
                    m_dataSource.Sort = column;
            }
        }

        private static GridEXColumn CreateColumn(string key, string caption, ColumnType type, bool visible)
        {
            GridEXColumn column = new GridEXColumn(key);
            column.Caption = caption;
            column.DataMember = key;
            column.ColumnType = type;
            if (type == ColumnType.CheckBox)
                column.EditType = EditType.CheckBox;
            column.Visible = visible;
            return column;
        }
    }
}
