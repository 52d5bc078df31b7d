/*
 * Edits the lookup values of a combo-box template field in a grid, with an optional parent field
 * whose selected value filters which lookup rows are shown and stamped onto new rows. Bind must
 * run first: it takes a DataView filtered as "FieldID = n", sets column defaults for new rows and
 * attaches the grid handlers that number new rows, block duplicates, drop new rows left empty and
 * keep one row as default. Parent selection runs as a chain: checkbox, then the list of parent
 * fields, then the parent field's values, then the grid filter. Programmatic changes along this
 * chain set the _disable* flags so the matching event handlers do not run again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Templates.UserControls;
using SelraNia.Common.API;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SharedResources = SelraNia.Shared.Resources;
using SelraNia.Client.UI.Properties;
using SelraNia.Common.Config;
using Janus.Windows.GridEX;

namespace SelraNia.Client.UI.Templates.Dialogs
{
    /// <summary>
    /// Adds the lookup grid (fieldLookup1), the parent-lookup selectors and the influencing and
    /// key-value controls to FieldDialog. m_field, IsSaved, Initializing, IsCreatorField, the group
    /// boxes and HandleException are inherited members used here.
    /// </summary>
    public class ComboFieldDialog : FieldDialog
    {
        /// <summary>
        /// Signature of the callback LoadMissingLookupValues uses to fetch lookup values for a
        /// field that has none in the local template dataset.
        /// </summary>
        public delegate LookupValueDataSet LoadLookupValuesDelegate(long userId, CTemplateDataset.FieldsRow field);

        #region Constructors

        /// <summary>
        /// Creates a single-select dialog.
        /// </summary>
        public ComboFieldDialog()
            : this(false)
        {
        }

        #region Fields, Properties

        private const long NO_PARENT = 0;
        private const string PARENT_LOOKUP_ID = "ParentLookupID";
        private IContainer components;
        private FieldLookup fieldLookup1;
        /// <summary>
        /// Set while HandleDefaultRowChange and SetDefaultRow rewrite IsDefault cells, so
        /// getGrid_CellValueChanged does not react to its own edits.
        /// </summary>
        private bool _disableCellValueChangeHandler;
        private bool m_isMultiSelect;
        /// <summary>
        /// Stays 0 until Grid_GetNewRow first runs, then holds the last SortIndex given out.
        /// Grid_SelectionChanged treats 0 as "no row added yet".
        /// </summary>
        private int m_sortIndex;
        /// <summary>
        /// Indicates the previous last selected row position
        /// </summary>
        private int m_lastSelectedPos = -1;
        /// <summary>
        /// Holds the number of stored rows in the grid
        /// </summary>
        private int m_storedRowsCount;
        private CheckBox chkParentLookup;
        private ComboBox cbParentLookup;
        private Label lblParentValue;
        private ComboBox cbParentValue;
        /// <summary>
        /// The three _disable* flags are raised only around programmatic changes to the parent
        /// checkbox and the two combo boxes. They are cleared in finally blocks so an exception
        /// cannot leave a handler switched off.
        /// </summary>
        private bool _disableChkParentLookupChangeHandler;
        private bool _disableParentLookupChangeHandler;
        private Button btnInfluencing;
        private CheckBox chkInfluencing;
        private Button btnKeyValue;
        private CheckBox cbKeyValue;
        private bool _disableParentValueChangeHandler;
        /// <summary>
        /// Starts true. OnUsageChanged updates it, and while it is false getGrid_CellEdited clears
        /// any Lock cell the user checks.
        /// </summary>
        private bool _isCreatorField = true;

        /// <summary>
        /// Used by the constructor to read the multi-select title; InitializeComponent declares its
        /// own local manager.
        /// </summary>
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(ComboFieldDialog));


        [Browsable(false)]
        public DataView DataSource
        {
            // Passes straight through to the lookup control. Grid_AddingRecord, Grid_GetNewRow and
            // getNextLowestLookupID query DataSource.Table, so they need Bind to have set it.
            get { return fieldLookup1.DataSource; }
            set { fieldLookup1.DataSource = value; }
        }

        [Browsable(false)]
        public bool IsMultiSelect
        {
            get { return m_isMultiSelect; }
            set { m_isMultiSelect = value; }
        }
        /// <summary>
        /// Only the setter is overridden, so reading AllowEdit (as Bind does) uses the base getter.
        /// Setting it also switches the grid's edit mode and both influencing controls.
        /// </summary>
        [Browsable(false)]
        public override bool AllowEdit
        {
            set
            {
                base.AllowEdit = value;
                fieldLookup1.AllowEdit = value;
                chkInfluencing.Enabled = btnInfluencing.Enabled = value;
            }
        }

        /// <summary>
        /// Checking the box runs chkInfluencing_CheckedChanged, which may show a message and
        /// uncheck it again.
        /// </summary>
        [Browsable(false)]
        public bool IsInfluencing { set { chkInfluencing.Checked = value; } }

        /// <summary>
        /// Keeps btnKeyValue enabled only while the key-value box is checked;
        /// cbKeyValue_CheckedChanged keeps the same rule for user clicks.
        /// </summary>
        [Browsable(false)]
        public bool IsKeyValue
        {
            set
            {
                cbKeyValue.Checked = value;
                btnKeyValue.Enabled = value;
            }
        }

        /// <summary>
        /// Defines whether to sort lookup values per parent alphabetically or not
        /// </summary>
        [Browsable(false)]
        public bool SortAllValuesAlphaBetically
        {
            get { return fieldLookup1.SortAllValuesAlphaBetically; }
            set { fieldLookup1.SortAllValuesAlphaBetically = value; }
        }
        #endregion

        #endregion
        /// <summary>
        /// Gets the number of rows from the grid
        /// </summary>
        [Browsable(false)]
        public int GridRowCount
        {
            // Counts the grid's rows, so rows hidden by the parent-value filter are not included.
            get { return this.fieldLookup1.Grid.RowCount; }
        }
        [Browsable(false)]
        public bool IsParentFieldEnabled
        {
            get
            {
                // False when the field is saved, is multi-select or has no parent candidates; see
                // ToggleParentLookup.
                return this.chkParentLookup.Enabled;
            }
        }
        [Browsable(false)]
        public bool IsParentFieldSet
        {
            get { return chkParentLookup.Checked; }
        }

        public override long? ParentLookupID
        {
            // Returns the FieldID of the selected parent field only when the parent checkbox is
            // checked and an item is selected; otherwise null.
            get
            {
                if (IsParentFieldSet)
                {
                    var parentId = GetSelectedParentID();
                    if (parentId.HasValue)
                    {
                        return parentId;
                    }
                }
                return null;
            }
            set
            {
                // A value turns the parent lookup on and preselects the field with that ID; null
                // turns it off and clears both combo boxes.
                var switchValue = value.HasValue;
                ToggleParentLookup(switchValue, value);
            }
        }

        /// <summary>
        /// Optional. When null, PopulateParentValues shows only values already present in the
        /// template dataset.
        /// </summary>
        public LoadLookupValuesDelegate LoadLookupValuesMethod { get; set; }
        public long UserID { get; set; }

        /// <summary>
        /// For a multi-select field the title comes from the "$this.Multi.Text" resource. The
        /// closing handler is attached here so it runs however the dialog is closed.
        /// </summary>
        public ComboFieldDialog(bool isMultiLookUp)
        {
            InitializeComponent();

            this.IsMultiSelect = isMultiLookUp;

            if(isMultiLookUp)
                this.Text = this.resources.GetString("$this.Multi.Text");
            FormClosing += new FormClosingEventHandler(ComboFieldDialog_FormClosing);
        }

        /// <summary>
        /// With disable set, the dialog is read-only: the group boxes, panel, parent checkbox and
        /// influencing controls are disabled and the description cannot be edited.
        /// </summary>
        public ComboFieldDialog(bool isMultiLookUp, bool disable): this(isMultiLookUp)
        {
            if(disable)
            {
               this.groupBox1.Enabled = this.groupBox2.Enabled
                      = this.chkParentLookup.Enabled = this.panel1.Enabled = this.groupBox3.Enabled = false;
                this.chkInfluencing.Enabled = this.btnInfluencing.Enabled=false;
                txtDescription.ReadOnly = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; the controls are disposed by the
            // base form through its control collection.
            if (disposing && (components != null)) this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls this dialog adds and reapplies resources to the
        /// inherited ones. Each SetChildIndex(x, 0) moves x to the front of the z-order, so the
        /// last control set this way ends frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ComboFieldDialog));
            this.fieldLookup1 = new FieldLookup();
            this.chkParentLookup = new CheckBox();
            this.cbParentLookup = new ComboBox();
            this.cbParentValue = new ComboBox();
            this.lblParentValue = new Label();
            this.chkInfluencing = new CheckBox();
            this.btnInfluencing = new Button();
            this.cbKeyValue = new CheckBox();
            this.btnKeyValue = new Button();
            this.panel1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            // 
            // ckIsGlobal
            // 
            resources.ApplyResources(this.ckIsGlobal, "ckIsGlobal");
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.btnKeyValue);
            this.mainPanel.Controls.Add(this.cbKeyValue);
            this.mainPanel.Controls.Add(this.btnInfluencing);
            this.mainPanel.Controls.Add(this.chkInfluencing);
            this.mainPanel.Controls.Add(this.lblParentValue);
            this.mainPanel.Controls.Add(this.cbParentValue);
            this.mainPanel.Controls.Add(this.chkParentLookup);
            this.mainPanel.Controls.Add(this.fieldLookup1);
            this.mainPanel.Controls.Add(this.cbParentLookup);
            this.mainPanel.Controls.SetChildIndex(this.txtDescription, 0);
            this.mainPanel.Controls.SetChildIndex(this.cbParentLookup, 0);
            this.mainPanel.Controls.SetChildIndex(this.fieldLookup1, 0);
            this.mainPanel.Controls.SetChildIndex(this.chkParentLookup, 0);
            this.mainPanel.Controls.SetChildIndex(this.groupBox3, 0);
            this.mainPanel.Controls.SetChildIndex(this.groupBox1, 0);
            this.mainPanel.Controls.SetChildIndex(this.groupBox2, 0);
            this.mainPanel.Controls.SetChildIndex(this.cbParentValue, 0);
            this.mainPanel.Controls.SetChildIndex(this.lblParentValue, 0);
            this.mainPanel.Controls.SetChildIndex(this.chkInfluencing, 0);
            this.mainPanel.Controls.SetChildIndex(this.btnInfluencing, 0);
            this.mainPanel.Controls.SetChildIndex(this.cbKeyValue, 0);
            this.mainPanel.Controls.SetChildIndex(this.btnKeyValue, 0);
            // 
            // chkBoxPublic
            // 
            resources.ApplyResources(this.chkBoxPublic, "chkBoxPublic");
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // fieldLookup1
            // 
            resources.ApplyResources(this.fieldLookup1, "fieldLookup1");
            this.fieldLookup1.BackColor = System.Drawing.Color.Transparent;
            this.fieldLookup1.DataSource = null;
            this.fieldLookup1.Name = "fieldLookup1";
            this.fieldLookup1.SortAllValuesAlphaBetically = true;
            // 
            // chkParentLookup
            // 
            resources.ApplyResources(this.chkParentLookup, "chkParentLookup");
            this.chkParentLookup.Name = "chkParentLookup";
            this.chkParentLookup.UseVisualStyleBackColor = true;
            this.chkParentLookup.CheckedChanged += new EventHandler(this.chkParentLookup_CheckedChanged);
            // 
            // cbParentLookup
            // 
            resources.ApplyResources(this.cbParentLookup, "cbParentLookup");
            this.cbParentLookup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbParentLookup.FormattingEnabled = true;
            this.cbParentLookup.Name = "cbParentLookup";
            this.cbParentLookup.SelectedIndexChanged += new EventHandler(this.cbParentLookup_SelectedIndexChanged);
            // 
            // cbParentValue
            // 
            resources.ApplyResources(this.cbParentValue, "cbParentValue");
            this.cbParentValue.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbParentValue.FormattingEnabled = true;
            this.cbParentValue.Name = "cbParentValue";
            this.cbParentValue.SelectedIndexChanged += new EventHandler(this.cbParentValue_SelectedIndexChanged);
            // 
            // lblParentValue
            // 
            resources.ApplyResources(this.lblParentValue, "lblParentValue");
            this.lblParentValue.Name = "lblParentValue";
            // 
            // chkInfluencing
            // 
            resources.ApplyResources(this.chkInfluencing, "chkInfluencing");
            this.chkInfluencing.Name = "chkInfluencing";
            this.chkInfluencing.UseVisualStyleBackColor = true;
            this.chkInfluencing.CheckedChanged += new EventHandler(this.chkInfluencing_CheckedChanged);
            // 
            // btnInfluencing
            // 
            resources.ApplyResources(this.btnInfluencing, "btnInfluencing");
            this.btnInfluencing.Name = "btnInfluencing";
            this.btnInfluencing.UseVisualStyleBackColor = true;
            this.btnInfluencing.Click += new EventHandler(this.btnInfluencing_Click);
            // 
            // cbKeyValue
            // 
            resources.ApplyResources(this.cbKeyValue, "cbKeyValue");
            this.cbKeyValue.Name = "cbKeyValue";
            this.cbKeyValue.UseVisualStyleBackColor = true;
            this.cbKeyValue.CheckedChanged += new EventHandler(this.cbKeyValue_CheckedChanged);
            // 
            // btnKeyValue
            // 
            resources.ApplyResources(this.btnKeyValue, "btnKeyValue");
            this.btnKeyValue.Name = "btnKeyValue";
            this.btnKeyValue.UseVisualStyleBackColor = true;
            this.btnKeyValue.Click += new EventHandler(this.btnKeyValue_Click);
            // 
            // ComboFieldDialog
            // 
            resources.ApplyResources(this, "$this");
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.IsKeyFieldVisible = true;
            this.Name = "ComboFieldDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.ShowIcon = false;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Override Bind, because GridEX field cannot be bound for multi user support
        /// </summary>
        /// <param name="dataSource"></param>
        public override void Bind(object dataSource)
        {
            // For a non-DataView argument the cast yields null, so DataSource becomes null before
            // the exception below is thrown.
            DataSource = dataSource as DataView;

            DataView dv = dataSource as DataView;
            if (!(dataSource is DataView))
                throw new ArgumentException("Argument 'dataSource' must be of type 'DataView'.");

            // The row filter must have the exact form "FieldID = <number>". For example, "FieldID
            // = 42" drops its first 10 characters to leave "42", which parses to 42. Any other
            // form makes long.Parse throw.
            long fieldID = long.Parse(dv.RowFilter.Substring("FieldID = ".Length).Trim());

            // In read-only mode, opening the field whose ID matches the configured group field
            // shows an information message. Binding still continues.
            if (!AllowEdit && fieldID==GlobalSettings.Logic.SettingsLogic.Read<long>(SettingsKey.GroupFieldID))
            {
                LocalizedMessageBox.Show(Properties.Resources.EditGroup, SharedResources.Captions.SelraNia,
                    MessageBoxExButtons.OK, MessageBoxIcon.Asterisk);
            }

            // Multi-select fields cannot influence others, so those controls are hidden. Otherwise
            // the button follows both the checkbox and groupBox1, the same rule
            // chkInfluencing_CheckedChanged applies.
            if (IsMultiSelect)
                btnInfluencing.Visible = chkInfluencing.Visible = false;
            else
                btnInfluencing.Enabled = chkInfluencing.Checked && groupBox1.Enabled;

            this.btnKeyValue.Enabled = this.cbKeyValue.Checked;

			
            // These defaults are applied to rows the user adds. Grid_GetNewRow also sets
            // SortIndex, LookupID and ParentLookupID on the new row.
            fieldLookup1.Grid.RootTable.Columns["FieldID"].DefaultValue = fieldID;
            fieldLookup1.Grid.RootTable.Columns["IsDefault"].DefaultValue = false;
            fieldLookup1.Grid.RootTable.Columns["Enabled"].DefaultValue = true;
            fieldLookup1.Grid.RootTable.Columns["Lock"].DefaultValue = false;
            // The grid's editing logic (numbering, duplicate checks, empty-row cleanup, default
            // handling) is active only after these handlers are attached.
            fieldLookup1.Grid.GetNewRow += new GetNewRowEventHandler(Grid_GetNewRow);
            fieldLookup1.Grid.CellValueChanged += new ColumnActionEventHandler(getGrid_CellValueChanged);
            fieldLookup1.Grid.AddingRecord += new System.ComponentModel.CancelEventHandler(Grid_AddingRecord);
            fieldLookup1.Grid.SelectionChanged += new EventHandler(Grid_SelectionChanged);
            fieldLookup1.Grid.CellEdited += new ColumnActionEventHandler(getGrid_CellEdited);
        }

        private void UpdateGridRowFilter()
        {
            // With no parent, the grid shows only rows whose ParentLookupID is empty, and the 0L
            // value is not used. With a parent, it shows rows equal to the selected parent value's
            // LookupID, or to NO_PARENT (0) when no value is selected.
            object id = 0L;
            var conditionOperator = ConditionOperator.IsEmpty;
            if (IsParentFieldSet)
            {
                id = GetSelectedParentValue();
                conditionOperator = ConditionOperator.Equal;
            }

            var c = new GridEXFilterCondition(fieldLookup1.Grid.RootTable.Columns[PARENT_LOOKUP_ID], conditionOperator, id);
            fieldLookup1.Grid.RootTable.FilterCondition = c;
        }

        private void ClearGridRowFilter()
        {
            // Removes the filter so GetRows covers the lookup rows of every parent value, not only
            // the visible ones.
            fieldLookup1.Grid.RootTable.FilterCondition = null;
        }

        /// <summary>
        /// Retrieves the values for the specified grid row
        /// </summary>
        /// <param name="rowNumber">The row number of the grid</param>
        /// <returns>Values for the row</returns>
        public string GetRowValue(int rowNumber)
        {
            // Cell 0 holds the lookup value's text. rowNumber is a position in the filtered grid.
            return fieldLookup1.Grid.GetRow(rowNumber).Cells[0].Text;
        }

        /// <summary>
        /// Retrieves the enable status value for the specified grid row
        /// </summary>
        /// <param name="rowNumber">The row number of the grid</param>
        /// <returns>true/false</returns>
        public bool GetRowEnabled(int rowNumber)
        {
            // Unboxes the second cell to bool, so a null or non-bool value there throws.
            return (bool)fieldLookup1.Grid.GetRow(rowNumber).Cells[1].Value;
        }

        /// <summary>
        /// Focuses on the cell of the specified grid row
        /// </summary>
        /// <param name="rowNumber">The row number of the grid</param>
        public void FocusOnRow(int rowNumber)
        {
            // Positions the grid cursor before giving it focus, so the user lands on that row.
            fieldLookup1.Grid.Row = rowNumber;
            fieldLookup1.Grid.Focus();
        }

        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Reacts only when the selection moves to a different row after a previous row was
                // recorded.
                if (fieldLookup1.Grid.SelectedItems.Count > 0)
                {
                    int currentRowpos = fieldLookup1.Grid.SelectedItems[0].GetRow().Position;
                    if (m_lastSelectedPos > -1 && currentRowpos != m_lastSelectedPos)
                    {
                        /// Check if the value of the cell from the previous select is empty
                        /// if empty then delete the re-valuate
                        /// else retain the selection and continue to the OK button
                        if (fieldLookup1.Grid.GetRow(m_lastSelectedPos).Cells[0].Text == string.Empty)
                        {
                            /// if this is not the last part of the row
                            /// display error that the cell cannot be empty

                            if (m_sortIndex == 0 || m_lastSelectedPos < m_storedRowsCount)
                            {
                                LocalizedMessageBox.Show(SharedResources.Messages.Errors.ErrorTemplateLookupValueEmpty);
                                fieldLookup1.Grid.Row = m_lastSelectedPos;
                            }
                            else
                            {
                                //recompute position as we are about to remove the last selected row
                                if (currentRowpos > m_lastSelectedPos)
                                {
                                    currentRowpos--;
                                }
                                //Delete
                                fieldLookup1.Grid.SelectedItems.Clear();
                                // Delete removes the selected rows, so the selection is first
                                // narrowed to the empty row. Afterwards it is moved to the row the
                                // user actually picked.
                                fieldLookup1.Grid.SelectedItems.Add(m_lastSelectedPos);
                                fieldLookup1.Grid.Delete();
                                fieldLookup1.Grid.Row = m_lastSelectedPos = currentRowpos;
                                fieldLookup1.Grid.SelectedItems.Clear();
                                fieldLookup1.Grid.SelectedItems.Add(currentRowpos);
                            }
                        }
                        else
                        {
                            m_lastSelectedPos = currentRowpos;
                            OKButtonEnabled = true;
                        }
                    }
                    else
                    {
                        // First selection, or the same row again: record its position and allow
                        // OK.
                        m_lastSelectedPos = fieldLookup1.Grid.SelectedItems[0].GetRow().Position;
                        OKButtonEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions go to the base dialog's handler, not to the grid.
                HandleException(ex);
            }
        }

        /// <summary>
        /// Method validates grid entries during on addition of a new record.
        /// Checks for duplicate (LookupValues AND fieldID AND ParentLookupID),
        /// which is not allowed. Also, since (LookupValues AND fieldID) becomes
        /// the primary key of the datarow, then ParentLookupID must form part of
        /// that primary key. 
        /// Note: not validating for duplicate LookupValues or check on the datatype itself
        ///       since this is done by the dataserver during commit request
        /// </summary>
        /// <param name="sender">
        /// Grid sender object
        /// </param>
        /// <param name="e">
        /// A System.ComponentModel.CancelEventArgs that contains the event data.
        /// </param> 
        private void Grid_AddingRecord(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Reads the new row's value (cell 0) and FieldID (cell 5) by position. A null cell
                // throws here and is reported through HandleException, so the record is not
                // cancelled.
                string value = ((sender as GridEX).GetRow().Cells[0].Value).ToString();
                string fieldId = ((sender as GridEX).GetRow().Cells[5].Value).ToString();
                string sParentLookupID;
                if (IsParentFieldSet)
                {
                    // With a parent, the duplicate check is limited to values under the selected
                    // parent value. Without one, it covers values whose ParentLookupID is null.
                    sParentLookupID = string.Format("{0} = {1}", PARENT_LOOKUP_ID, GetSelectedParentValue());
                }
                else
                {
                    sParentLookupID = string.Format("{0} IS NULL", PARENT_LOOKUP_ID);
                }
                //Check for duplicates i.e value AND fieldId are  in the datasource generated earlier
                if (DataSource.Table.Select("Value='" + value.Replace("'", "''") + "' AND FieldID=" + fieldId + " AND " + sParentLookupID).Length > 0)
                {
                    LocalizedMessageBox.Show(string.Format(SharedResources.Messages.Errors.ErrorLookupFieldValueDuplicate, value));
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void Grid_GetNewRow(object sender, GetNewRowEventArgs e)
        {
            try
            {
                GridEXRow row = (sender as GridEX).GetRow();
                // Runs once: RecordCount is taken on the first new row and m_sortIndex starts one
                // past it.
                if (m_sortIndex == 0) //if it is the first add
                {
                    //store the number of rows stored already in the grid records
                    m_storedRowsCount = (sender as GridEX).RecordCount;
                    m_sortIndex = m_storedRowsCount + 1;
                }
                //First set of record sthat the user added
                if (DataSource.Count == 0)
                {
                    row.Cells["SortIndex"].Value = m_sortIndex;
                }
                else
                {
                    //incremental increase-compute for succeeding sorting
                    m_sortIndex++;
                    //update the cells
                    row.Cells["SortIndex"].Value = m_sortIndex;
                }
                (sender as GridEX).RootTable.Columns["LookupID"].DefaultValue = getNextLowestLookupID();
                if (IsParentFieldSet)
                {
                    // Stamps the new row with the selected parent value, so it stays visible under
                    // the current filter and belongs to that parent value.
                    row.Cells[PARENT_LOOKUP_ID].Value = GetSelectedParentValue();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private long GetSelectedParentValue()
        {
            // Returns the LookupID of the selected parent value, or NO_PARENT (0) when nothing is
            // selected.
            return cbParentValue.SelectedItem == null ? NO_PARENT : ((ComboBoxItem)cbParentValue.SelectedItem).ID;
        }

        private long getNextLowestLookupID()
        {
            // Sorting ascending puts the most negative LookupID first. For example, existing IDs
            // -1, -2 and -5 give -6; with no negative IDs the result is -1.
            DataRow[] rowsWithLookupIDLT0 = DataSource.Table.Select("LookupID < 0", "LookupID ASC");
            long nextLowestLookupID = -1;
            if (rowsWithLookupIDLT0.Length > 0 && !rowsWithLookupIDLT0[0].IsNull("LookupID"))
            {
                nextLowestLookupID = (long)rowsWithLookupIDLT0[0]["LookupID"] - 1;
            }
            return nextLowestLookupID;
        }

        private long getNextLowestLookupID(CTemplateDataset.LookupValuesDataTable table)
        {
            DataView dv = new DataView(table, "", table.LookupIDColumn.ColumnName + " desc", DataViewRowState.CurrentRows);
            if (dv.Count == 0 || (dv[0].Row as CTemplateDataset.LookupValuesRow).LookupID >= 0)
            {
                return -1;
            }
            else
            {
                return (dv[0].Row as CTemplateDataset.LookupValuesRow).LookupID - 1;
            }
        }

        private void getGrid_CellValueChanged(object sender, ColumnActionEventArgs e)
        {
            // Reacts only to IsDefault or Lock edits in single-select mode, and not while this
            // dialog is rewriting defaults itself.
            if (_disableCellValueChangeHandler ||
                !(e.Column == this.fieldLookup1.Grid.RootTable.Columns["IsDefault"] || e.Column == this.fieldLookup1.Grid.RootTable.Columns["Lock"]) ||
                IsMultiSelect)
                return;
            // This will update the "IsDefault" with the new rows
            fieldLookup1.Grid.MoveNext();
            // The move forward and back must stay paired so the cursor ends on the edited row,
            // which HandleDefaultRowChange reads with GetRow().
            fieldLookup1.Grid.MovePrevious();
            
            if (e.Column == this.fieldLookup1.Grid.RootTable.Columns["IsDefault"])
                HandleDefaultRowChange();
        }

        /// <summary>
        /// Unchecking a default changes nothing else. Checking one clears IsDefault on every row of
        /// the field, across all parent values, then sets it on the rows with the chosen LookupId,
        /// so at most that value remains default.
        /// </summary>
        private void HandleDefaultRowChange()
        {
            GridEXRow row = this.fieldLookup1.Grid.GetRow();
            if (!(bool)row.Cells["IsDefault"].Value)
                return;

            // Read before the other rows are changed, because clearing and restoring the filter
            // can move the current row.
            long defaultLookupId = Convert.ToInt64(row.Cells["LookupId"].Value);

            //grid UpdateData will call the getGrid_CellValueChanged again
            _disableCellValueChangeHandler = true;
            try
            {
                // The filter is restored in finally, so the grid's visible rows return to the
                // selected parent value even if clearing fails.
                ClearGridRowFilter();
                try
                {
                    foreach (GridEXRow gridRow in this.fieldLookup1.Grid.GetRows())
                    {
                        if ((bool)gridRow.Cells["IsDefault"].Value)
                            SetRowDefaultValue(gridRow, false);
                    }
                }
                finally
                {
                    UpdateGridRowFilter();
                }
                // Runs after the filter is restored, so it searches only visible rows. The row
                // just edited is among them.
                SetDefaultRow(defaultLookupId);
            }
            finally
            {
                _disableCellValueChangeHandler = false;
            }
        }

        private void SetDefaultRow(long defaultRowId)
        {
            _disableCellValueChangeHandler = true;
            try
            {
                foreach (GridEXRow gridRow in this.fieldLookup1.Grid.GetRows())
                {
                    if (Convert.ToInt64(gridRow.Cells["LookupId"].Value) == defaultRowId)
                    {
                        SetRowDefaultValue(gridRow, true);
                    }
                }
            }
            finally
            {
                _disableCellValueChangeHandler = false;
            }
        }

        /// <summary>
        /// Writes the grid cell and the typed data row together. AcceptChanges then marks the data
        /// row Unchanged, so this edit does not appear among the table's pending changes.
        /// </summary>
        private static void SetRowDefaultValue(GridEXRow row, bool isDefault)
        {
            CTemplateDataset.LookupValuesRow lvrow = (row.DataRow as DataRowView).Row as CTemplateDataset.LookupValuesRow;
            
            row.BeginEdit();
            row.Cells["IsDefault"].Value = isDefault;
            lvrow.IsDefault = isDefault;
            lvrow.AcceptChanges();
            row.EndEdit();
        }

        /// <summary>
        /// Same pattern as SetRowDefaultValue, applied to the Lock column.
        /// </summary>
        private static void SetRowLockValue(GridEXRow row, bool locked)
        {
            CTemplateDataset.LookupValuesRow lvrow = (row.DataRow as DataRowView).Row as CTemplateDataset.LookupValuesRow;

            row.BeginEdit();
            row.Cells["Lock"].Value= locked;
            lvrow.Lock = locked;
            lvrow.AcceptChanges();
            row.EndEdit();
        }

        private void getGrid_CellEdited(object sender, ColumnActionEventArgs e)
        {
            GridEX grid = sender as GridEX;
            if (grid.SelectedItems.Count > 0)
            {
                GridEXRow row = null;
                try
                {
                    row = grid.SelectedItems[0].GetRow();
                    /// if EnabledValue is false, but is IsDefault, allow to check
                    /// if EnableValue is false, allow user to reset checkbox back to false

                    if ((bool)row.Cells["Enabled"].Value == false)
                    {
                        if ((bool)row.Cells["IsDefault"].Value || (bool)row.Cells["Lock"].Value)
                        {
                            row.BeginEdit();
                            row.Cells["IsDefault"].Value = false;
                            row.Cells["Enabled"].Value = false;
                            row.Cells["Lock"].Value = false;
                            row.EndEdit();
                            grid.UpdateData();
                        }
                    }

                    // Only a creator-usage field may lock values, so a Lock set on any other usage
                    // is undone.
                    if (!_isCreatorField && (bool)row.Cells["Lock"].Value)
                    {
                        row.Cells["Lock"].Value = false;
                        grid.UpdateData();
                    }

                    // Trims the value text. A trimmed text that cannot be assigned back to the
                    // cell is ignored.
                    if (row.Cells[0].Value != null)
                    {
                        try
                        {
                            row.Cells[0].Value = row.Cells[0].Text.Trim();
                        }
                        catch (Exception)
                        {}
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged, with the row's value text when a row was read.
                    Log.ClientLog.Error("Failed while setting value in lookup grid!!! " + (row != null ? row.Cells[0].Text.Trim() : string.Empty), ex);
                }
            }
        }

        private void ComboFieldDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Without the key-value option the field's format is cleared when the dialog closes,
            // however it is closed.
            if (!cbKeyValue.Checked)
                m_field.SetFormatNull();
        }

        private void chkParentLookup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // A user toggle passes no preferred parent, so PopulateFieldParents selects the
                // first candidate.
                if (!_disableChkParentLookupChangeHandler)
                    ToggleParentLookup(IsParentFieldSet, null);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void SelectedParentLookupChanged()
        {
            // Parent values are loaded only while the checkbox is checked. After
            // ClearParentLookups with the box unchecked, this does nothing.
            if (IsParentFieldSet)
                PopulateParentValues();
        }

        private void cbParentLookup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_disableParentLookupChangeHandler)
                    SelectedParentLookupChanged();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void cbParentValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_disableParentValueChangeHandler)
                    SelectedParentValueChanged();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void SelectedParentValueChanged()
        {
            // Grid positions change with the filter, so the stored position is dropped and
            // Grid_SelectionChanged does not validate a stale row.
            ResetLastSelectedPos();
            UpdateGridRowFilter();
        }

        private void ResetLastSelectedPos()
        {
            m_lastSelectedPos = -1;
        }

        /// <summary>
        /// In case this field is being used to Influence another field's lookup values
        /// we set the IsInfluencing property. User should not be allowed to:
        /// * Edit, Delete or Replace with another field, any Lookup Values.
        /// * Change 'Data Type' or 'Allow Multiple Select' property.
        /// * Change 'Usage' if another field is being influenced.
        /// </summary>
        private void chkInfluencing_CheckedChanged(object sender, EventArgs e)
        {
            if (chkInfluencing.Checked)
            {
                //there should only be one defined row w/ fieldids equal to field and customfieldid but not fieldid = -1 (since -1 is the default value for all templates)
                var influencingFieldsDefaults = m_field.Template.FieldsDefaults.Where(f => f.CustomFieldID == m_field.FieldID && f.FieldID != -1).ToList();
                if(influencingFieldsDefaults != null && influencingFieldsDefaults.Count>0)
                {
                    LocalizedMessageBox.Show(Properties.Resources.InfluencingFieldExists, SharedResources.Captions.SelraNia);
                    chkInfluencing.Checked = false;
                    return;
                }
            }
            // The button needs both the checkbox and an enabled groupBox1, matching Bind and
            // OnUsageChanged.
            btnInfluencing.Enabled = chkInfluencing.Checked && groupBox1.Enabled;
            m_field.IsInfluencing = chkInfluencing.Checked;
        }

        private void cbKeyValue_CheckedChanged(object sender, EventArgs e)
        {
            btnKeyValue.Enabled = cbKeyValue.Checked;
        }

        private void ToggleParentLookup(bool @switch, long? selectedParentId)
        {
            List<CTemplateDataset.FieldsRow> candidates = null;
            // Multi-select fields cannot have a parent: the controls are hidden and, with no
            // candidates, the switch is forced off.
            if (IsMultiSelect)
            {
                ToggleParentLookupVisibility(false);
            }
            else
            {
                // Candidates come from m_field, with the flag set for non-creator usage, and are
                // sorted by full name for display.
                candidates = m_field.GetParentFieldCandidates(!IsCreatorField);
                candidates.Sort(FieldsRowComparisonByName);
            }

            var canBeParented = candidates != null && candidates.Count >= 1;
            if (!canBeParented) @switch = false;

            // Changing the parent is allowed only before the field is saved. The checkbox state is
            // set with its handler suppressed so this method is not re-entered.
            chkParentLookup.Enabled = !IsSaved & canBeParented;
            cbParentLookup.Enabled = !IsSaved & @switch;
            SetParentLookupCheckBoxState(@switch);

            if (@switch)
                PopulateFieldParents(selectedParentId, candidates);
            else
                ClearParentLookups();

            // Runs after the parent list is filled or cleared, because PopulateParentValues reads
            // the selected parent field.
            ToggleParentValue(@switch);
        }

        private void ToggleParentLookupVisibility(bool visible)
        {
            cbParentValue.Visible = lblParentValue.Visible = cbParentLookup.Visible = chkParentLookup.Visible = visible;
        }

        private void SetParentLookupCheckBoxState(bool @checked)
        {
            // Sets the box only when its state differs, with its handler suppressed so
            // ToggleParentLookup is not called again.
            if (chkParentLookup.Checked != @checked)
            {
                _disableChkParentLookupChangeHandler = true;
                try
                {
                    chkParentLookup.Checked = @checked;
                }
                finally
                {
                    _disableChkParentLookupChangeHandler = false;
                }
            }
        }

        private void ClearParentLookups()
        {
            _disableParentLookupChangeHandler = true;
            try
            {
                cbParentLookup.Items.Clear();
            }
            finally
            {
                _disableParentLookupChangeHandler = false;
            }

            // Called after clearing so that, if the checkbox is still checked, the value list is
            // refreshed against the now empty parent list.
            SelectedParentLookupChanged();
        }

        private void ToggleParentValue(bool @switch)
        {
            // Both branches end in SelectedParentValueChanged, which refilters the grid, except
            // when PopulateParentValues returns early.
            cbParentValue.Enabled = lblParentValue.Enabled = @switch;

            if(@switch)
                PopulateParentValues();
            else
                ClearParentValues();
        }

        private void ClearParentValues()
        {
            _disableParentValueChangeHandler = true;
            try
            {
                cbParentValue.Items.Clear();
            }
            finally
            {
                _disableParentValueChangeHandler = false;
            }

            SelectedParentValueChanged();
        }

        /// <summary>
        /// Fills the value list from the selected parent field, sorted by full value. If the parent
        /// field is saved (FieldID &gt; 0) but has no values locally, they are loaded through
        /// LoadLookupValuesMethod first.
        /// </summary>
        private void PopulateParentValues()
        {
            _disableParentValueChangeHandler = true;
            cbParentValue.BeginUpdate();
            try
            {
                cbParentValue.Items.Clear();

                var selectedParentID = GetSelectedParentID();
                // With no parent field selected, the return exits after the finally block, so
                // SelectedParentValueChanged is skipped and the grid filter stays as it was.
                if (!selectedParentID.HasValue) return;

                CTemplateDataset.FieldsRow parentLookupField = m_field.Template.GetFieldByID(selectedParentID.Value);

                var parentValues = parentLookupField.GetLookupValues();
                if(parentLookupField.FieldID > 0 && parentValues.Length == 0)
                {
                    LoadMissingLookupValues(parentLookupField);
                    parentValues = parentLookupField.GetLookupValues();
                }

                Array.Sort(parentValues, LookupValuesRowComparisonByValue);
                
                foreach (CTemplateDataset.LookupValuesRow parentValue in parentValues)
                {
                    // When the parent field has its own parent, only values linked to a value of
                    // that grandparent field are listed.
                    if (parentLookupField.FieldsRowParent == null || 
                        (!parentValue.IsParentLookupIDNull() && parentLookupField.FieldsRowParent.FieldID == parentValue.LookupValuesRowParent.FieldID))
                    {
                        cbParentValue.Items.Add(new ComboBoxItem() { ID = parentValue.LookupID, Name = parentValue.GetFullValue() });
                    }
                }

                // The first value is selected while the handler is suppressed; the single grid
                // refilter happens at the end of this method.
                AutoSelectFirstItem(cbParentValue);
            }
            finally
            {
                cbParentValue.EndUpdate();
                _disableParentValueChangeHandler = false;
            }

            SelectedParentValueChanged();
        }

        private void LoadMissingLookupValues(CTemplateDataset.FieldsRow field)
        {
            // Loads ancestors first, top-down, stopping at a field without a parent or whose
            // parent already has values. Each fetched row is copied into the template's
            // LookupValues table and accepted, so it is not marked as a new row. A null result
            // adds nothing.
            if (LoadLookupValuesMethod != null)
            {
                var parentLookupField = field.GetParentLookupRow();
                if(parentLookupField != null && parentLookupField.GetLookupValues().Length == 0)
                {
                    LoadMissingLookupValues(parentLookupField);
                }

                var lookupValuesDataSet = LoadLookupValuesMethod(UserID, field);
                if (lookupValuesDataSet != null)
                {
                    foreach (var lookupRow in lookupValuesDataSet.ABLookupValues)
                    {
                        var newRow = m_field.Template.LookupValues.CreateRow(lookupRow);

                        m_field.Template.LookupValues.Rows.Add(newRow);
                        newRow.AcceptChanges();
                    }
                }
            }
        }

        private static void AutoSelectFirstItem(ComboBox cb)
        {
            // An empty list leaves the selection unset.
            if (cb.Items.Count >= 1)
                cb.SelectedItem = cb.Items[0];
        }

        public long? GetSelectedParentID()
        {
            // Returns the FieldID of the selected parent field, not a lookup value.
            if (cbParentLookup.SelectedItem == null)
            {
                return null;
            }
            return ((ComboBoxItem)cbParentLookup.SelectedItem).ID;
        }

        /// <summary>
        /// Struct equality compares ID and Name, so Empty (ID 0, Name null) marks "no match". This
        /// equality also lets SelectedItem find an item with equal fields. ToString supplies the
        /// text shown in the combo box.
        /// </summary>
        private struct ComboBoxItem
        {
            public long ID;
            public string Name;

            public override string ToString()
            {
                return Name;
            }

            public static ComboBoxItem Empty
            {
                get { return new ComboBoxItem(); }
            }
        }

        private void PopulateFieldParents(long? selectedParentId, List<CTemplateDataset.FieldsRow> candidates)
        {
            _disableParentLookupChangeHandler = true;
            try
            {
                cbParentLookup.BeginUpdate();
                cbParentLookup.Items.Clear();

                var currentBestFit = ComboBoxItem.Empty;
                foreach (var candidate in candidates)
                {
                    // The template ID is read from the first row of the candidate's template
                    // table.
                    var templateId = (long)candidate.Template.Template.Rows[0]["TemplateID"];
                    var item = new ComboBoxItem() { ID = candidate.FieldID, Name = candidate.GetFullName() };

                    // The requested parent is remembered before the -1 check, so it is found by ID
                    // and name equality.
                    if (selectedParentId.HasValue &&
                        item.ID == selectedParentId.Value)
                    {
                        currentBestFit = item;
                    }
                    // A candidate with FieldID -1 is listed only when its template's ID is
                    // negative.
                    if (item.ID != -1 || templateId < 0)
                    {
                        cbParentLookup.Items.Add(item);
                    }
                }

                if (currentBestFit.Equals(ComboBoxItem.Empty))
                {
                    AutoSelectFirstItem(cbParentLookup);
                }
                else
                {
                    cbParentLookup.SelectedItem = currentBestFit;
                }
            }
            finally
            {
                cbParentLookup.EndUpdate();
                _disableParentLookupChangeHandler = false;

                // No listable parents: an error is shown and the box is unchecked. Because its
                // handler is active here, unchecking runs ToggleParentLookup(false, null), which
                // clears both combo boxes.
                if(cbParentLookup.Items.Count == 0)
                {
                    LocalizedMessageBox.Show(SharedResources.Messages.Errors.ErrorTemplateFieldNoParents);
                    chkParentLookup.Checked = false;
                }
            }
        }

        private static int FieldsRowComparisonByName(CTemplateDataset.FieldsRow x, CTemplateDataset.FieldsRow y)
        {
            // CompareTo uses the current culture's string ordering.
            return x.GetFullName().CompareTo(y.GetFullName());
        }

        private static int LookupValuesRowComparisonByValue(CTemplateDataset.LookupValuesRow x, CTemplateDataset.LookupValuesRow y)
        {
            try
            {
                // Failures from GetFullValue during Array.Sort are wrapped with a message naming
                // the comparison.
                return x.GetFullValue().CompareTo(y.GetFullValue());
            }
            catch(Exception ex)
            {
                throw new Exception("Error while trying to compare LookupValueRow objects.", ex);
            }
        }

        protected override void OnUsageChanged(bool isCreatorField)
        {
            base.OnUsageChanged(isCreatorField);
            // Outside initialization a usage change turns the parent lookup off through
            // ParentLookupID.
            if(!Initializing)
                ParentLookupID = null;

            chkInfluencing.Enabled = btnInfluencing.Enabled = isCreatorField && groupBox1.Enabled;
            // Only a creator-usage field may influence others. The existing flag is kept only when
            // usage is creator and the flag was already true.
            m_field.IsInfluencing = isCreatorField && 
                        !m_field.IsIsInfluencingNull() && m_field.IsInfluencing;
            _isCreatorField = isCreatorField;

            // Locks are cleared on the rows GetRows returns under the current filter. Errors are
            // logged rather than shown.
            if (!_isCreatorField)
            {
                try
                {
                    foreach (GridEXRow gridRow in this.fieldLookup1.Grid.GetRows())
                    {
                        if ((bool)gridRow.Cells["Lock"].Value)
                            SetRowLockValue(gridRow, false);
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed clearing Lock property in Lookup value on Usage change!!!", ex);  
                }
            }
        }

        private void btnInfluencing_Click(object sender, EventArgs e)
        {
            // The base dialog opens the influencing-field dialog for m_field.
            OnOpenInfluencingFieldDialog(new DataRowEventArgs(m_field));
        }

        private void btnKeyValue_Click(object sender, EventArgs e)
        {
            // The base dialog opens the key-value dialog for m_field.
            OnOpenKeyValueFieldDialog(new DataRowEventArgs(m_field));
        }
    }
}
