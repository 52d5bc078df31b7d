/*
 * Edits one template: its name, its description, a document type picked with two radio buttons,
 * and its fields. The fields appear in two grids that are both views over the same Fields table,
 * split by the USAGE column. Bind loads the first Template row and builds the two filtered views
 * ordered by SortIndex; after that, grid focus and selection turn the field toolbar buttons on and
 * off. Most toolbar actions change no data themselves: they raise an event carrying the selected
 * DataRow, two FieldIDs or a new field type, and the listener does the work. Grid edits are
 * committed through UpdateGridData before saving, opening or closing, and a validation failure in
 * CellEdited sets _errorOccured, which stops the next save or close once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Resources.Graphics;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Utils;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using Janus.Windows.GridEX;
using Graphics = SelraNia.Client.Resources.Graphics;

namespace SelraNia.Client.UI.Templates.Forms
{
    /// <summary>
    /// Implements the <see cref="SelraNia.Client.UI.CommonControls.BaseForm"/>
    /// includes toolbar buttons for create and modify templates
    /// </summary>
    public partial class TemplateForm : BaseForm
    {
        /// <summary>
        /// DataView for creator fields
        /// </summary>
        private DataView m_dvCreatorFields;

        /// <summary>
        /// DataView for response fields
        /// </summary>
        private DataView m_dvResponseFields;

        /// <summary>
        /// Both views filter the same Fields table, so a row appears in the creator grid when its
        /// USAGE is 1 or 2 and in the response grid when it is 3 or 4. A row with any other USAGE
        /// value appears in neither grid. gridFields_CellEdited also appends the grid's filter to
        /// its duplicate-name query.
        /// </summary>
        private const string CREATOR_FIELDS_FILTER = "USAGE = 1 OR USAGE = 2";
        private const string RESPONSE_FIELDS_FILTER = "USAGE = 3 OR USAGE = 4";

        /// <summary>
        /// Each flag is set the first time its grid is entered, so grid_SelectionChanged is
        /// attached to that grid only once, however often focus returns to it. Nothing in this
        /// class resets the flags.
        /// </summary>
        private bool ResponseGrid_registredToSelectionChange = false;
        private bool CreatorGrid_registredToSelectionChange = false;

        /// <summary>
        /// Canedit the template data
        /// </summary>
        private bool m_canEdit = true;

        /// <summary>
        /// Global fields added to the template that may still be deleted
        /// </summary>
        private List<long> addedGlobalFields = new List<long>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateForm"/> class.
        /// </summary>
        public TemplateForm()
        {
            // The designer method must run first, because every later step reads or changes the
            // controls it creates.
            InitializeComponent();

            // The designer code gives only the creator grid a design-time layout. The response
            // grid copies that layout here so it has the same columns before initGridValueLists
            // looks up its DataType column.
            gridResponseFields.LoadLayout(gridCreatorFields.GetLayout());

            initImages();

            initGridValueLists();

            ShowIcon = false;
        }
        /// <summary>
        /// Initalizes the images for the form using the embedded resources for images
        /// </summary>
        private void initImages()
        {
            // The toolbar and menu images are assigned in code from the shared graphics resources,
            // after InitializeComponent has applied the resx values.
            cSaveClose.Image = Graphics.ImagesByContext.ToolbarIcons16x16.Save;
            cOptions.Image = Graphics.ImagesByContext.ToolbarIcons16x16.Options;
            cPermissions.Image = Graphics.ImagesByContext.ToolbarIcons16x16.Permissions;

            dropAddFields.Image = Graphics.ImagesByContext.ToolbarIcons16x16.FieldNew;
            btnAddText.Image = Graphics.ImagesByContext.TemplateIcons16x16.FieldText;
            btnAddNumeric.Image = Graphics.ImagesByContext.TemplateIcons16x16.FieldNumeric;
            btnAddDate.Image = Graphics.ImagesByContext.TemplateIcons16x16.FieldDate;
            btnAddBoolean.Image = Graphics.ImagesByContext.TemplateIcons16x16.FieldBoolean;
            btnAddLookup.Image = Graphics.ImagesByContext.TemplateIcons16x16.FieldLookup;
            btnAddMultiLookup.Image = Graphics.ImagesByContext.TemplateIcons16x16.FieldMulti;
            btnAddUser.Image = Graphics.ImagesByContext.TemplateIcons16x16.FieldUser;

            btnDuplicate.Image = Graphics.ImagesByContext.ToolbarIcons16x16.Duplicate;
            btnDelete.Image = Graphics.ImagesByContext.ToolbarIcons16x16.Delete;
            btnUp.Image = Graphics.ImagesByContext.ToolbarIcons16x16.ArrowUp;
            btnDown.Image = Graphics.ImagesByContext.ToolbarIcons16x16.ArrowDown;
            btnOpen.Image = Graphics.ImagesByContext.ToolbarIcons16x16.Open;
        }

        /// <summary>
        /// Init the grids ValueLists
        /// </summary>
        private void initGridValueLists()
        {
            // Both grids share the form's ilGridImages list, so the image indexes that
            // addValuesToColumnItemList stores in the value-list items are valid in either grid.
            gridCreatorFields.ImageList = ilGridImages;
            gridResponseFields.ImageList = ilGridImages;

            // Any exception raised while building the value lists, for example when a root table
            // has no DataType column, is swallowed and leaves the column without type names and
            // icons. If the first call throws, the second call is skipped as well.
            try
            {
                createValueListForFieldType(gridCreatorFields.RootTable.Columns["DataType"]);
                createValueListForFieldType(gridResponseFields.RootTable.Columns["DataType"]);                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns a column into a lookup of FieldUsageEnum values, using the Key and Value members
        /// of the translation pairs as the stored value and the displayed text. Clearing the list
        /// first keeps a repeated call from adding every entry twice.
        /// </summary>
        private void createValueListForUsageColumn(GridEXColumn gridEXColumn)
        {
            gridEXColumn.HasValueList = true;
            gridEXColumn.ValueList.Clear();

            gridEXColumn.ValueList.PopulateValueList(ResourceHelper.GetEnumTranslations<FieldUsageEnum>(SelraNia.Shared.Resources.Enums.FieldUsageEnum.ResourceManager),
                                                     "Key",
                                                     "Value"); 
        }

        /// <summary>
        /// Makes the DataType column show a localized name and an icon for each of the seven field
        /// types instead of the stored integer. The column is set to NoEdit, so a field's type
        /// cannot be changed in the grid. Clearing first lets the method run again on a column that
        /// already has items.
        /// </summary>
        private void createValueListForFieldType(GridEXColumn gridEXColumn)
        {
            gridEXColumn.HasValueList = true;
            gridEXColumn.ValueList.Clear();

            GridEXValueListItemCollection VLIC = gridEXColumn.ValueList;

            gridEXColumn.EditType = Janus.Windows.GridEX.EditType.NoEdit;

            addValuesToColumnItemList(VLIC, FieldDataTypeEnum.BOOL, Graphics.ImagesByContext.GridIcons16x16.FieldType.FieldBoolean);

            addValuesToColumnItemList(VLIC, FieldDataTypeEnum.DATE, Graphics.ImagesByContext.GridIcons16x16.FieldType.FieldDate);

            addValuesToColumnItemList(VLIC, FieldDataTypeEnum.FLOAT, Graphics.ImagesByContext.GridIcons16x16.FieldType.FieldNumeric);

            addValuesToColumnItemList(VLIC, FieldDataTypeEnum.LOOKUP, Graphics.ImagesByContext.GridIcons16x16.FieldType.FieldLookup);

            addValuesToColumnItemList(VLIC, FieldDataTypeEnum.MULTILOOKUP, Graphics.ImagesByContext.GridIcons16x16.FieldType.FieldMulti);

            addValuesToColumnItemList(VLIC, FieldDataTypeEnum.TEXT, Graphics.ImagesByContext.GridIcons16x16.FieldType.FieldText);

            addValuesToColumnItemList(VLIC, FieldDataTypeEnum.USER, Graphics.ImagesByContext.GridIcons16x16.FieldType.FieldUser);
        }

        /// <summary>
        /// Each item stores the enum's integer value, the text found in the FieldDataTypeEnum
        /// resources under the member's name, and the index of its icon. The image key comes from
        /// the shared counter on BaseForm, which is incremented before use, so every call adds the
        /// image under a new key, even when the same icon was already added for the other grid.
        /// IndexOfKey then turns that key back into the index the item needs.
        /// </summary>
        private void addValuesToColumnItemList(GridEXValueListItemCollection VLIC, FieldDataTypeEnum enumValue, Image image)
        {
            BaseForm.nonRepeatingRandomNumber++;
            string key = BaseForm.nonRepeatingRandomNumber.ToString();
            ilGridImages.Images.Add(key, image);

            VLIC.Add(new GridEXValueListItem((int)enumValue, SelraNia.Shared.Resources.Enums.FieldDataTypeEnum.ResourceManager.GetString(enumValue.ToString()), ilGridImages.Images.IndexOfKey(key)));
        }

        /// <summary>
        /// Releases the resources for this instance of the class.
        /// </summary>
        /// <param name="disposing">Flag fromt the Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components. It is disposed only when disposing
            // is true, and the base class then releases the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Members

        /// <summary>
        /// Defines the help topic
        /// </summary>
        protected override string HelpTopic
        {
            get
            {
                // A relative help page path returned to BaseForm for this window.
                return "working_with_selrania_in_outlook/entity_types.html";
            }
        }

        #endregion

        #region Visual Properties

        /// <summary>
        /// Flag to enable moving a field up
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool canMoveUpField
        {
            get
            {
                // Each can... property maps directly onto the Enabled state of one toolbar item,
                // so reading it reports exactly what the user currently sees.
                return btnUp.Enabled;
            }
            set
            {
                btnUp.Enabled = value;
            }
        }

        /// <summary>
        /// Flag to enable moving a field down
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool canMoveDownField
        {
            get
            {
                return btnDown.Enabled;
            }
            set
            {
                btnDown.Enabled = value;
            }
        }

        /// <summary>
        /// Flag to enable moving a field
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool canMoveField
        {
            set
            {
                // This property is write-only and switches up and down together.
                // gridSelectionChanged later sets them separately through canMoveUpField and
                // canMoveDownField.
                btnUp.Enabled = btnDown.Enabled = value;
            }
        }

        /// <summary>
        /// Flag to enable opening a field
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool canOpenField
        {
            get
            {
                return btnOpen.Enabled;
            }
            set
            {
                btnOpen.Enabled = value;
            }
        }

        /// <summary>
        /// Flag to enable duplicating a field
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool canDuplicateField
        {
            get
            {
                return btnDuplicate.Enabled;
            }
            set
            {
                btnDuplicate.Enabled = value;
            }
        }

        /// <summary>
        /// Flag to enable deleting a field
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool canDeleteField
        {
            get
            {
                return btnDelete.Enabled;
            }
            set
            {
                btnDelete.Enabled = value;
            }
        }

        /// <summary>
        /// Flag to enable adding fields
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool canAddField
        {
            get
            {
                return dropAddFields.Enabled;
            }
            set
            {
                dropAddFields.Enabled = value;
            }
        }

        /// <summary>
        /// Flag to enable editing the field grids and saving
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool canEditLookupValues
        {
            get
            {
                // Returns true if any one of the two grids or the save button is enabled, so it
                // can still read true after only some of them were disabled directly.
                return gridCreatorFields.Enabled || gridResponseFields.Enabled || cSaveClose.Enabled;
            }
            set
            {
                // The setter, by contrast, gives all three controls the same value.
                gridResponseFields.Enabled = cSaveClose.Enabled = gridCreatorFields.Enabled = value;
            }
        }

        /// <summary>
        /// Gets the template name
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string TemplateName
        {
            get
            {
                return txtTemplateName.Text;
            }
        }

        /// <summary>
        /// Flag to enable permissions
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool CanPermissions
        {
            get
            {
                return cPermissions.Enabled;
            }
            set
            {
                cPermissions.Enabled = value;
            }
        }

        /// <summary>
        /// Flag to enable options
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool CanOptions
        {
            get
            {
                return cOptions.Enabled;
            }
            set
            {
                cOptions.Enabled = value;
            }
        }

        /// <summary>
        /// Flag to allow editing
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool CanEdit
        {
            get
            {
                return m_canEdit;
            }
            set
            {
                // AllowEdit takes Janus's InheritableBoolean, so the bool is mapped explicitly to
                // True or False rather than left at Default.
                gridCreatorFields.AllowEdit
                    = gridResponseFields.AllowEdit
                    = value ? InheritableBoolean.True : InheritableBoolean.False;
                // Disabling grbxDetails disables the name, description and document type controls
                // inside it. Disabling toolStrip2 disables every field button at once, whatever
                // the individual can... flags say.
                grbxDetails.Enabled
                    = toolStrip2.Enabled
                    = value;
                // Permissions and options follow the same value, so setting CanEdit to true turns
                // them back on even if they were switched off earlier.
                CanPermissions
                    = CanOptions
                    = value;
                // The backing field only records the last value set; the getter does not read the
                // controls.
                m_canEdit = value;
            }
        }

        public bool CanAddOrModify
        {
            set
            {
                // The chained assignment runs right to left. CanEdit is set first and already sets
                // CanOptions and CanPermissions; those two are then set again, and finally
                // duplicate and add. canDeleteField, canOpenField and the move flags stay as they
                // are.
                canAddField
                    = canDuplicateField
                    = CanOptions
                    = CanPermissions
                    = CanEdit
                    = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string TemplateDescription
        {
            get
            {
                return richTextBox1.Text;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public DocTypeEnum SelectedDocType
        {
            get
            {
                // radioButton1 stands for Task; every other state is reported as Meeting.
                return radioButton1.Checked ? DocTypeEnum.Task : DocTypeEnum.Meeting;
            }
        }
        #endregion

        #region Behavior

        /// <summary>
        /// Set a fieldID to dirty state (this means that the system may try to delete this filed)
        /// </summary>
        /// <param name="fieldID">the fieldID that must be set as dirty</param>
        public void SetGlobalFieldDirty(long fieldID)
        {
            // Keeps the list free of duplicates, so one SetGlobalFieldClean call always removes
            // the ID. gridSelectionChanged allows deleting a field with a positive FieldID only
            // while its ID is in this list.
            if (addedGlobalFields.Contains(fieldID) == false)
            {
                addedGlobalFields.Add(fieldID);
            }
        }

        /// <summary>
        /// Set a fieldID to clean state (this means that the system will not try to delete this filed)
        /// </summary>
        /// <param name="fieldID">THe fieldID that must be set as clean</param>
        public void SetGlobalFieldClean(long fieldID)
        {
            // Removing an ID that was never added does nothing. The change reaches the delete
            // button at the next selection evaluation, not at once.
            if (addedGlobalFields.Contains(fieldID))
            {
                addedGlobalFields.Remove(fieldID);
            }
        }

        /// <summary>
        /// Binds the form
        /// </summary>
        /// <param name="dataSource">The UI data source</param>
        public override void Bind(Object dataSource)
        {
            // Anything other than a CTemplateDataset with at least one Template row leaves the
            // form untouched. Only row 0 is ever read.
            CTemplateDataset templateDataset = dataSource as CTemplateDataset;
            if (templateDataset == null || templateDataset.Template.Count == 0)
            {
                return;
            }
            CTemplateDataset.TemplateRow template = templateDataset.Template[0];


            txtTemplateName.Text = templateDataset.Template[0].Name;
            richTextBox1.Text = templateDataset.Template[0].Description;
            // A DocType equal to Task checks radioButton1; any other value checks radioButton2. In
            // that second case, checking radioButton2 raises its CheckedChanged, so listeners that
            // are already attached receive DocTypeChanged during Bind. For Task no event fires,
            // because the designer already checks radioButton1.
            if (templateDataset.Template[0].DocType == (int)DocTypeEnum.Task)
            {
                radioButton1.Checked = true;
            }
            else
            {
                radioButton2.Checked = true;
            }
            // A positive TemplateID locks the document type. Only a template whose ID is zero or
            // below can still switch between the two types.
            if (templateDataset.Template[0].TemplateID > 0)
            {
                radioButton1.Enabled = radioButton2.Enabled = false;
            }
            // A negative ID shows as ---, while zero or a positive ID shows the number; for
            // example, 17 is shown as "17".
            lblCreator.Text = template.TemplateID < 0 ? "---" : template.TemplateID.ToString();

            // Both views sit over the one Fields table, so changing a row's USAGE moves it from
            // one grid to the other without copying any data.
            m_dvCreatorFields = new DataView(templateDataset.Fields);
            m_dvResponseFields = new DataView(templateDataset.Fields);

            m_dvCreatorFields.RowFilter = CREATOR_FIELDS_FILTER;
            m_dvResponseFields.RowFilter = RESPONSE_FIELDS_FILTER;

            // Rows in each grid follow SortIndex, so the grid order changes only when SortIndex
            // values in the table change.
            m_dvCreatorFields.Sort = "SortIndex";
            m_dvResponseFields.Sort = "SortIndex";

            gridCreatorFields.DataSource = m_dvCreatorFields;
            gridResponseFields.DataSource = m_dvResponseFields;

            // set controls enabled/disabled
            templateControlsAuthorization(templateDataset.Template[0]);

            // Right after binding, no row counts as selected. gridSelectionChanged turns the
            // buttons back on once a grid is entered.
            canDuplicateField = false;
            canDeleteField = false;
            canMoveField = false;
            canOpenField = false;

            // The Enter handlers attach SelectionChanged on first entry and evaluate the current
            // selection. These subscriptions are added each time Bind runs.
            gridCreatorFields.Enter += CreatorGrid_Enter;
            gridResponseFields.Enter += ResponseGrid_Enter;
        }

        private void templateControlsAuthorization(CTemplateDataset.TemplateRow templateRow)
        {
            // The template row's CanEdit flag drives saving, the name box, the add menu and the
            // grids. Other toolbar items keep their current state.
            cSaveClose.Enabled = templateRow.CanEdit;
            txtTemplateName.ReadOnly = !templateRow.CanEdit;
            canAddField = templateRow.CanEdit;
            // canEditLookupValues also sets cSaveClose, so the assignment two lines above is
            // repeated here with the same value.
            canEditLookupValues = templateRow.CanEdit;
        }

        private void CreatorGrid_Enter(object sender, EventArgs e)
        {
            try
            {
                // Only the first entry subscribes. Later entries skip the subscription but still
                // refresh the buttons for the current selection.
                if (!CreatorGrid_registredToSelectionChange)
                {
                    CreatorGrid_registredToSelectionChange = true;
                    gridCreatorFields.SelectionChanged += new EventHandler(grid_SelectionChanged);
                }
                gridSelectionChanged(gridCreatorFields);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void ResponseGrid_Enter(object sender, EventArgs e)
        {
            try
            {
                if (!ResponseGrid_registredToSelectionChange)
                {
                    ResponseGrid_registredToSelectionChange = true;
                    gridResponseFields.SelectionChanged += new EventHandler(grid_SelectionChanged);
                }
                gridSelectionChanged(gridResponseFields);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Leaving a grid commits the pending cell edits of both grids, which can run
        /// gridFields_CellEdited validation. It then turns off every field action, because the
        /// button state belongs to the grid that just lost focus.
        /// </summary>
        private void grid_Leave(object sender, EventArgs e)
        {
            try
            {
                UpdateGridData();
                canDuplicateField = false;
                canDeleteField = false;
                canOpenField = false;
                canMoveField = false;
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void gridSelectionChanged(GridEX grid)
        {
            // grid_SelectionChanged passes sender as GridEX, which gives null for any other sender
            // type.
            if (grid == null)
            {
                return;
            }

            // A selection whose Position is negative is treated the same as no selection.
            if (grid.SelectedItems.Count > 0 && grid.SelectedItems[0].Position >= 0)
            {
                GridEXSelectedItem selectedItem = grid.SelectedItems[0];
                // The DataRowView cast relies on the grid being bound to a DataView, as Bind sets
                // it up.
                DataRow dr = (selectedItem.GetRow().DataRow as DataRowView).Row;
                CTemplateDataset.FieldsRow field = (dr as CTemplateDataset.FieldsRow);
                // Fields whose CanEdit is false fall through to the reset at the end, so none of
                // the field actions stays on for them.
                if (field.CanEdit)
                {
                    canOpenField = true;
                    // The move limits depend on the row. With RowCount 5, Row 0 enables only down,
                    // Row 4 enables only up, and Row 2 enables both.
                    canMoveDownField = grid.Row != grid.RowCount - 1;
                    canMoveUpField = grid.Row != 0;
                    // Duplicating requires both CanUpdateList and CanUse.
                    canDuplicateField = field.CanUpdateList && field.CanUse;
                    // A field with FieldID -3 (not yet saved) can be deleted. FieldID 42 can be
                    // deleted only after SetGlobalFieldDirty(42) was called. FieldID 0 can never
                    // be deleted.
                    canDeleteField = (field.FieldID < 0 || (field.FieldID > 0 && addedGlobalFields.Contains(field.FieldID)));
                    return;
                }
            }
            canDuplicateField = false;
            canDeleteField = false;
            canOpenField = false;
            canMoveField = false;
        }

        public override void Refresh()
        {
            // Refetch reloads each grid from its DataView, so changes made to the Fields table
            // outside the grids are shown before the base refresh runs.
            gridCreatorFields.Refetch();
            gridResponseFields.Refetch();
            base.Refresh();
        }

        /// <summary>
        /// Set by gridFields_CellEdited when validation rejects an edit. cSaveClose_Click and
        /// TemplateForm_FormClosing each clear it when they find it true and then abort, so one
        /// failure blocks exactly one save or one close.
        /// </summary>
        private bool _errorOccured = false;

        /// <summary>
        /// Share events handler
        /// </summary>
        private EventHandler m_TemplateSave;

        private void cSaveClose_Click(object sender, EventArgs e)
        {
            try
            {
                // Pending cell edits are committed first. This can run CellEdited, which may set
                // _errorOccured.
                UpdateGridData();
                if (_errorOccured == true)
                {
                    _errorOccured = false;
                    return;
                }

                // If a grid has focus, moving focus to the name box raises grid_Leave, which
                // commits again and disables the field buttons before the save listeners run.
                txtTemplateName.Focus();
                lblCreator.Focus();
                OnTemplateSave(e);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Events with explicit accessors only forward to a private delegate field. Raising goes
        /// through the matching On... method, which does nothing when there are no subscribers.
        /// </summary>
        public event EventHandler TemplateSave
        {
            add
            {
                m_TemplateSave += value;
            }
            remove
            {
                m_TemplateSave -= value;
            }
        }

        private void OnTemplateSave(EventArgs e)
        {
            if (m_TemplateSave != null)
            {
                m_TemplateSave(this, e);
            }
        }

        /// <summary>
        /// Share events handler
        /// </summary>
        private EventHandler m_TemplatePermissions;

        private void cPermissions_Click(object sender, EventArgs e)
        {
            try
            {
                OnTemplatePermissions(e);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        public event EventHandler TemplatePermissions
        {
            add
            {
                m_TemplatePermissions += value;
            }
            remove
            {
                m_TemplatePermissions -= value;
            }
        }

        private void OnTemplatePermissions(EventArgs e)
        {
            if (m_TemplatePermissions != null)
            {
                m_TemplatePermissions(this, e);
            }
        }

        /// <summary>
        /// Backing delegate for TemplateOptions, raised by OnOptions when cOptions is clicked.
        /// </summary>
        private EventHandler m_Options;

        private void cOptions_Click(object sender, EventArgs e)
        {
            try
            {
                OnOptions(e);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        public event EventHandler TemplateOptions
        {
            add
            {
                m_Options += value;
            }
            remove
            {
                m_Options -= value;
            }
        }

        private void OnOptions(EventArgs e)
        {
            if (m_Options != null)
            {
                m_Options(this, e);
            }
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            try
            {
                moveFieldUp();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Get actual grid depending on the focus and move the selected field up.
        /// </summary>
        private void moveFieldUp()
        {
            // Works on whichever grid has focus. If neither grid has focus, the click does
            // nothing.
            GridEX grid = GetActiveGrid();
            if (grid == null)
            {
                return;
            }
            int i = grid.Row;
            // Only rows 1 through RowCount-1 can move up, because row 0 has no row above it.
            if (i <= grid.RowCount - 1 && i > 0)
            {
                // The form does not change SortIndex itself. It sends the selected FieldID and the
                // FieldID of the row above (rows 2 and 1, for example), then moves the grid cursor
                // to row i-1 so the selection follows the field.
                long fieldIDSelected = (long)grid.GetRow().Cells["FieldID"].Value;
                long fieldIDinTheTarget = (long)grid.GetRow(i - 1).Cells["FieldID"].Value;
                OnReorder(new SortChangeEventArgs(fieldIDSelected, fieldIDinTheTarget));
                grid.Row = i - 1;
            }
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            try
            {
                moveFieldDown();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void moveFieldDown()
        {
            GridEX grid = GetActiveGrid();
            if (grid == null)
            {
                return;
            }
            int i = grid.Row;
            // This mirrors moveFieldUp: the last row and a negative Row stop here. With RowCount
            // 5, rows 0 through 3 can move down.
            if (i >= grid.RowCount - 1 || i < 0)
            {
                return;
            }
            long fieldIDSelected = (long)grid.GetRow().Cells["FieldID"].Value;
            long fieldIDinTheTarget = (long)grid.GetRow(i + 1).Cells["FieldID"].Value;
            OnReorder(new SortChangeEventArgs(fieldIDSelected, fieldIDinTheTarget));
            grid.Row = i + 1;
        }

        /// <summary>
        /// Backing delegate for TemplateFieldReorder. Its arguments carry the two FieldIDs whose
        /// positions are to be swapped.
        /// </summary>
        private SortEventHandler m_Reorder;

        public event SortEventHandler TemplateFieldReorder
        {
            add
            {
                m_Reorder += value;
            }
            remove
            {
                m_Reorder -= value;
            }
        }

        private void OnReorder(SortChangeEventArgs e)
        {
            if (m_Reorder != null)
            {
                m_Reorder(this, e);
            }
        }

        /// <summary>
        /// Subscribers receive the DataRow of the current row in the grid that was clicked or has
        /// focus.
        /// </summary>
        public event EventHandler<DataRowEventArgs> TemplateFieldOpen;

        /// <summary>
        /// Fire the control event who had click
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event args</param>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                getCurrentRowAndRaiseOpenFieldEvent(GetActiveGrid());
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void grid_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Committing first gives open listeners the row's edited values rather than the
                // values from before the edit.
                UpdateGridData();
                getCurrentRowAndRaiseOpenFieldEvent(sender as GridEX);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void getCurrentRowAndRaiseOpenFieldEvent(GridEX clickedGrid)
        {
            DataRow dr = null;
            // Nothing is raised when the grid is null or has no current row.
            if (clickedGrid != null && clickedGrid.GetRow() != null)
            {
                dr = (clickedGrid.GetRow().DataRow as DataRowView).Row;
                OnOpenField(new DataRowEventArgs(dr));
            }
        }

        private void OnOpenField(DataRowEventArgs e)
        {
            if (TemplateFieldOpen != null)
            {
                TemplateFieldOpen(this, e);
            }
        }

        public event EventHandler<DataRowEventArgs> TemplateFieldDuplicate;

        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            try
            {
                // GetActiveDataRow returns null when no grid has focus, and in that case no event
                // is raised.
                DataRow dataRow = GetActiveDataRow();
                if (dataRow != null)
                {
                    OnDuplicateField(new DataRowEventArgs(dataRow));
                }
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void OnDuplicateField(DataRowEventArgs e)
        {
            if (TemplateFieldDuplicate != null)
            {
                TemplateFieldDuplicate(this, e);
            }
        }

        public event EventHandler<DataRowEventArgs> TemplateFieldDelete;

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // As with duplicate, the row comes from the focused grid. The listener decides
                // whether and how the field is removed.
                DataRow dataRow = GetActiveDataRow();
                if (dataRow != null)
                {
                    OnDeleteField(new DataRowEventArgs(dataRow));
                }
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void OnDeleteField(DataRowEventArgs e)
        {
            if (TemplateFieldDelete != null)
            {
                TemplateFieldDelete(this, e);
            }
        }

        /// <summary>
        /// Share events handler
        /// </summary>
        public event EventHandler TemplateFieldAddExisting;

        private void btnAddExisting_Click(object sender, EventArgs e)
        {
            try
            {
                OnAddExistingField(e);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void OnAddExistingField(EventArgs e)
        {
            if (TemplateFieldAddExisting != null)
            {
                TemplateFieldAddExisting(this, e);
            }
        }

        private void btnAddText_Click(object sender, EventArgs e)
        {
            try
            {
                RaiseNewFieldEvent(FieldDataTypeEnum.TEXT);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void btnAddNumeric_Click(object sender, EventArgs e)
        {
            try
            {
                RaiseNewFieldEvent(FieldDataTypeEnum.FLOAT);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void btnAddDate_Click(object sender, EventArgs e)
        {
            try
            {
                RaiseNewFieldEvent(FieldDataTypeEnum.DATE);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void btnAddBoolean_Click(object sender, EventArgs e)
        {
            try
            {
                RaiseNewFieldEvent(FieldDataTypeEnum.BOOL);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void btnAddLookup_Click(object sender, EventArgs e)
        {
            try
            {
                RaiseNewFieldEvent(FieldDataTypeEnum.LOOKUP);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void btnAddMultiLookup_Click(object sender, EventArgs e)
        {
            try
            {
                RaiseNewFieldEvent(FieldDataTypeEnum.MULTILOOKUP);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            try
            {
                RaiseNewFieldEvent(FieldDataTypeEnum.USER);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The add-menu handlers all come here. Only the field type differs between them.
        /// </summary>
        private void RaiseNewFieldEvent(FieldDataTypeEnum fieldType)
        {

            CreateFieldEventArgs args = new CreateFieldEventArgs(fieldType);
            // New fields get RECIPIENTS_PUBLIC usage only while the response grid has focus. In
            // every other case, including when no grid has focus, they get CREATOR_ONLY.
            args.FieldUsage = gridResponseFields.Focused ? FieldUsageEnum.RECIPIENTS_PUBLIC : FieldUsageEnum.CREATOR_ONLY;

            OnAddNewField(args);
        }

        public event CreateFieldEventHandler TemplateFieldAddNew;

        private void OnAddNewField(CreateFieldEventArgs e)
        {
            if (TemplateFieldAddNew != null)
            {
                TemplateFieldAddNew(this, e);
            }
        }

        private void grid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            try
            {
                // Only record rows are forwarded; group and other row types are skipped.
                if (e.Row.RowType == RowType.Record)
                {
                    DataRow dr = e.Row.DataRow != null ? (e.Row.DataRow as DataRowView).Row : null;

                    if (dr != null)
                    {
                        // The GridEXRow itself is passed as sender, so listeners can hand it back
                        // to SetDefaultValueTextForLoadedDataRow.
                        OnRowLoad(e.Row, new DataRowEventArgs(dr));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures while formatting a row are logged as warnings rather than shown to the
                // user, since this handler runs once for each formatted row.
                Log.GetLog().Warn(ex.Message, ex);
            }
        }

        public event EventHandler<DataRowEventArgs> TemplateFieldRowLoad;

        private void OnRowLoad(object sender, DataRowEventArgs e)
        {
            if (TemplateFieldRowLoad != null)
            {
                TemplateFieldRowLoad(sender, e);
            }
        }

        /// <summary>
        /// Writes display text only into the DefaultValueColumn cell of the row passed as sender.
        /// It expects the GridEXRow that was given to TemplateFieldRowLoad listeners.
        /// </summary>
        public void SetDefaultValueTextForLoadedDataRow(object sender, string defaultValue)
        {
            (sender as GridEXRow).Cells["DefaultValueColumn"].Text = defaultValue;
        }

        private void tsbDuplicate_Click(object sender, EventArgs e)
        {
            // Raises DuplicateTemplate with empty arguments.
            OnDuplcate(EventArgs.Empty);
        }

        public event EventHandler DuplicateTemplate;

        private void OnDuplcate(EventArgs e)
        {
            if (DuplicateTemplate != null)
            {
                DuplicateTemplate(this, e);
            }
        }

        /// <summary>
        /// A handler type that receives the selected DocTypeEnum directly rather than inside an
        /// EventArgs.
        /// </summary>
        public delegate void DocTypeEventHandler(object sender, DocTypeEnum docType);

        public event DocTypeEventHandler DocTypeChanged;
        protected void OnDocTypeChanged()
        {
            if (DocTypeChanged != null)
            {
                // SelectedDocType reads the radio buttons at call time, so it reports the button
                // that has just been checked.
                DocTypeChanged(this, SelectedDocType);
            }
        }

        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                gridSelectionChanged(sender as GridEX);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        // GET ActiveGrid
        // This method allows you to determine who got focus
        private GridEX GetActiveGrid()
        {
            GridEX gridFocused = null;
            // The creator grid takes precedence if both grids report focus. When neither does,
            // callers get null and skip their action.
            if (gridCreatorFields.Focused)
            {
                gridFocused = gridCreatorFields;
            }
            else if (gridResponseFields.Focused)
            {
                gridFocused = gridResponseFields;
            }
            return gridFocused;
        }

        private DataRow GetActiveDataRow()
        {
            DataRow dataRow = null;
            GridEX gridFocused = GetActiveGrid();
            if (gridFocused != null)
            {
                dataRow = GetDataRow(gridFocused.GetRow());
            }
            return dataRow;
        }

        /// <summary>
        /// Takes a grid row and retrieves its datarow
        /// </summary>
        /// <param name="row">the row to retrieve the datarow</param>
        /// <returns>a DataRow. If the process fail return null</returns>
        private DataRow GetDataRow(GridEXRow row)
        {
            // The DataRowView cast relies on the grids being bound to DataViews.
            if (row != null)
            {
                return (row.DataRow as DataRowView).Row;
            }
            return null;
        }

        /// <summary>
        /// Tasks to update an entity attributes.
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event args</param>
        private void gridFields_CellEdited(object sender, ColumnActionEventArgs e)
        {
            try
            {
                ABJanusGrid grid = sender as ABJanusGrid;

                // Validates the first selected row after an edit, in either grid. The Enabled and
                // Required cells are read as bool.
                if (grid.SelectedItems != null && grid.SelectedItems.Count > 0)
                {
                    GridEXRow currentGridRow = grid.SelectedItems[0].GetRow();

                    // A field cannot be required while disabled. The edit is undone by clearing
                    // Required and keeping Enabled false, the change is committed with UpdateData,
                    // and _errorOccured stops the next save or close.
                    if ((bool)currentGridRow.Cells["Enabled"].Value == false && (bool)currentGridRow.Cells["Required"].Value == true)
                    {
                        LocalizedMessageBox.Show(Messages.Errors.ErrorFieldRequiredDisabled,
                                                 Captions.SelraNia);

                        _errorOccured = true;

                        currentGridRow.BeginEdit();
                        currentGridRow.Cells["Required"].Value = false;
                        currentGridRow.Cells["Enabled"].Value = false;
                        currentGridRow.EndEdit();
                        grid.UpdateData();
                        return;
                    }

                    if ((bool)currentGridRow.Cells["Enabled"].Value == true)
                    {
                        // Searches for other enabled fields with the same DataType and Name. A
                        // quote in the name is doubled to fit the filter syntax, so O'Neil is
                        // searched as 'O''Neil'.
                        string filter =
                            String.Format("(DataType={0} AND Name='{1}' AND Enabled=true)",
                                          currentGridRow.Cells["DataType"].Value.ToString(),
                                          currentGridRow.Cells["Name"].Value.ToString().Replace("'", "''"));

                        DataView dataView = grid.DataSource as DataView;

                        // The query runs over the whole table but adds the view's RowFilter, so
                        // only fields in the same grid count. A creator field and a response field
                        // may therefore share a name.
                        DataRow[] rows = dataView.Table.Select(filter + "AND(" + dataView.RowFilter + ")");
                        bool repeated = false;
                        foreach (DataRow row in rows)
                        {
                            // Rows are compared by their FieldID text, so the edited row matches
                            // the filter but never counts as a repeat of itself.
                            if (row["FieldID"].ToString() != currentGridRow.Cells["FieldID"].Value.ToString())
                            {
                                repeated = true;
                            }
                        }
                        if (repeated)
                        {
                            LocalizedMessageBox.Show(
                                string.Format(Messages.Validations.TemplateFieldRepeatedField,
                                currentGridRow.Cells["Name"].Value));

                            _errorOccured = true;

                            // The repeated field is disabled rather than renamed, the change is
                            // committed, and the flag stops the next save or close.
                            currentGridRow.BeginEdit();
                            currentGridRow.Cells["Enabled"].Value = false;
                            currentGridRow.EndEdit();
                            grid.UpdateData();

                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// CheckedChanged fires on both buttons when the choice moves. Raising the event only for
        /// the button that became checked gives one DocTypeChanged per switch.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton1.Checked)
            {
                OnDocTypeChanged();
            }
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton2.Checked)
            {
                OnDocTypeChanged();
            }
        }

        /// <summary>
        /// Force to update the grids datasources
        /// </summary>
        public void UpdateGridData()
        {
            // Pushes the pending cell edits of both grids into the Fields table. This may raise
            // CellEdited and so set _errorOccured.
            gridCreatorFields.UpdateData();
            gridResponseFields.UpdateData();
        }

        private void TemplateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing commits edits the same way saving does. A validation failure cancels this
            // close once and clears the flag, so a second close attempt with no new failure goes
            // through.
            UpdateGridData();

            if (_errorOccured == true)
            {
                _errorOccured = false;
                e.Cancel = true;
                return;
            }           
        }

        #endregion

    }
}
