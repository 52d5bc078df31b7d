/*
 * Lets the user pick template fields from a grid and returns their IDs with each field's parent
 * ahead of it. Bind copies ID, parent ID, data type and full name of each field in a FieldDataSet
 * into a new table, skipping IDs in UnavailableFields. It also keeps the data set for parent
 * lookups. GetSelectedFields walks each selected row up its parent chain, and IsCreatorField
 * reports the radio choice.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Common.DataSets;
using SelraNia.Client.Resources.Graphics;
using SelraNia.Common.Types;

using Janus.Windows.GridEX;

namespace SelraNia.Client.UI.Templates.Dialogs {
    public class PublicTemplateFields : BaseOkCancelDialog {

        private const string COL_FIELD_ID = "FieldID";
        private const string COL_DATA_TYPE = "DataType";
        private const string COL_PARENT_ID = "LookupParentID";
        private const string COL_NAME = "Name";

        private ABJanusGrid abJanusGrid1;
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private RadioButton rbCreator;
        private RadioButton rbRecipients;
        private BaseTabularDocPanel panelMain;

        private FieldDataSet _fieldDataSet;

        /// <summary>
        /// InitializeComponent must run first so the grid and its DataType column exist.
        /// ShowDelegateBar is set afterwards because the designer code turns it on.
        /// </summary>
        public PublicTemplateFields() {
            InitializeComponent();
            CreateValueListForFieldType();
            ShowDelegateBar = false;
        }

        /// <summary>
        /// The image list is attached before items are added so their image indexes resolve.
        /// Clearing drops any designer entries, leaving only the seven types below, and NoEdit
        /// makes the column read-only.
        /// </summary>
        private void CreateValueListForFieldType() {
            this.abJanusGrid1.ImageList = this.ilGridImages;
            GridEXColumn col = this.abJanusGrid1.RootTable.Columns[COL_DATA_TYPE];
            col.HasValueList = true;
            col.ValueList.Clear();
            GridEXValueListItemCollection itemCollection = col.ValueList;
            col.EditType = EditType.NoEdit;
            
            addValuesToColumnItemList(itemCollection, FieldDataTypeEnum.BOOL, ImagesByContext.TemplateIcons16x16.FieldBoolean);
            addValuesToColumnItemList(itemCollection, FieldDataTypeEnum.DATE, ImagesByContext.TemplateIcons16x16.FieldDate);
            addValuesToColumnItemList(itemCollection, FieldDataTypeEnum.FLOAT, ImagesByContext.TemplateIcons16x16.FieldNumeric);
            addValuesToColumnItemList(itemCollection, FieldDataTypeEnum.LOOKUP, ImagesByContext.TemplateIcons16x16.FieldLookup);
            addValuesToColumnItemList(itemCollection, FieldDataTypeEnum.MULTILOOKUP, ImagesByContext.TemplateIcons16x16.FieldMulti);
            addValuesToColumnItemList(itemCollection, FieldDataTypeEnum.TEXT, ImagesByContext.TemplateIcons16x16.FieldText);
            addValuesToColumnItemList(itemCollection, FieldDataTypeEnum.USER, ImagesByContext.TemplateIcons16x16.FieldUser);
        }

        private void addValuesToColumnItemList(GridEXValueListItemCollection VLIC, FieldDataTypeEnum enumValue, System.Drawing.Image image) {
            // Incrementing the counter on BaseForm gives each image a new key, and the value list
            // item stores the index found by that key. The display text is the localized resource
            // named after the enum member.
            BaseForm.nonRepeatingRandomNumber++;
            string key = BaseForm.nonRepeatingRandomNumber.ToString();
            this.ilGridImages.Images.Add(key, image);
            VLIC.Add(new GridEXValueListItem(enumValue, Shared.Resources.Enums.FieldDataTypeEnum.ResourceManager.GetString(enumValue.ToString()), this.ilGridImages.Images.IndexOfKey(key)));
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Anything that is not a FieldDataSet becomes null, which the typed overload ignores, so
        /// the grid stays as it was.
        /// </summary>
        public override void Bind(object dataSource) {
            Bind(dataSource as FieldDataSet);
        }

        /// <summary>
        /// Adjusts the datasource of the grid to include all field from the fieldDataSet
        /// </summary>
        /// <param name="ds">A field data set that contains all fields used in the template</param>
        public void Bind(FieldDataSet ds) {
            // A null set leaves both the grid and _fieldDataSet unchanged.
            if (ds == null) {
                return;
            }

            _fieldDataSet = ds;

            DataView newDataSource = CreateDataSource(ds);

            // Re-bind the grid to contain all fields in the templte
            abJanusGrid1.DataSource = newDataSource;
        }

        /// <summary>
        /// Creates a datasource object that contains fields used in the template
        /// </summary>
        /// <param name="fds">The original field dataset containing all fields in the template</param>
        /// <returns>A datasource object for the janus grid</returns>
        private DataView CreateDataSource(FieldDataSet fds) {
            // A fresh table is built on each call, so grid edits never reach the FieldDataSet
            // rows. UnavailableFields is applied only here, so it must be set before Bind.
            DataTable dt = new DataTable("Fields");
            dt.Columns.Add(COL_FIELD_ID, typeof(long));
            dt.Columns.Add(COL_PARENT_ID, typeof(long));
            dt.Columns.Add(COL_DATA_TYPE, typeof(int));
            dt.Columns.Add(COL_NAME, typeof(string));

            // Create the field list according to the template's fields
            foreach (FieldDataSet.ABFieldsRow item in fds.ABFields.Rows) {
                DataRow row = dt.NewRow();

                // If specific fields are unavailable then do not add them
                if (this.UnavailableFields != null && this.UnavailableFields.Contains((long)item[COL_FIELD_ID])) {
                    continue;
                }

                row[COL_FIELD_ID] = item[COL_FIELD_ID];

                // A missing parent stays DBNull; AppendFieldToListRecursive treats DBNull and 0
                // alike as no parent.
                if (!item.IsNull(COL_PARENT_ID)) {
                    row[COL_PARENT_ID] = item[COL_PARENT_ID];
                }

                row[COL_DATA_TYPE] = item[COL_DATA_TYPE];
                row[COL_NAME] = item.GetFullName();
                dt.Rows.Add(row);
            }
            return new DataView(dt);
        }

        /// <summary>
        /// Bind must have set a DataView as the grid's source, otherwise dv is null. filterString
        /// uses DataView expression syntax over FieldID, LookupParentID, DataType and Name.
        /// </summary>
        public void FilterForResults(string filterString) {
            DataView dv = (abJanusGrid1.DataSource as DataView);
            dv.RowFilter = filterString;
        }

        /// <summary>
        /// Gets the selected fields for the template
        /// </summary>
        /// <returns></returns>
        public List<long> GetSelectedFields() {
            // Take field 30, whose parent is 20, whose parent is 10, which has no parent.
            // Selecting 30 gives [10, 20, 30], and also selecting 20 adds nothing.
            List<long> selectedFieldsList = new List<long>();

            // Sort the selected fields according to their level to maintain proper dependancy order
            foreach (GridEXSelectedItem eachItem in this.abJanusGrid1.SelectedItems) {
                AppendFieldToListRecursive(ref selectedFieldsList, ((eachItem.GetRow().DataRow as DataRowView).Row));
            }

            return selectedFieldsList;
        }

        /// <summary>
        /// Works depth-first, appending a parent before its child, and an ID already in the list
        /// stops the walk, so shared parents appear once. Parents come from the whole bound data
        /// set, including rows that UnavailableFields kept out of the grid.
        /// </summary>
        private void AppendFieldToListRecursive(ref List<long> list, DataRow row) {
            long fieldID = (long)row[COL_FIELD_ID];
            if (list.Contains(fieldID)) {
                return;
            }

            if (!row.IsNull(COL_PARENT_ID)) {
                long parentID = (long)row[COL_PARENT_ID];
                if (parentID != 0) {
                    DataRow parentRow = GetRowById(parentID);
                    AppendFieldToListRecursive(ref list, parentRow);
                }
            }

            list.Add(fieldID);
        }

        /// <summary>
        /// Scans the bound FieldDataSet row by row and returns null when no row has the ID.
        /// </summary>
        private DataRow GetRowById(long id) {
            foreach (DataRow dr in this._fieldDataSet.ABFields.Rows) {
                if (id == (long)dr[COL_FIELD_ID]) {
                    return dr;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets whether hte fields to create are creator fields or not
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsCreatorField {
            // rbCreator starts checked, so this is true until the user picks rbRecipients, the
            // other button in groupBox1.
            get { return this.rbCreator.Checked; }
        }

        /// <summary>
        /// Gets or sets the ids of fields that cannot be added to the dependency list since they are already added.
        /// </summary>
        public List<long> UnavailableFields { get; set; }

        /// <summary>
        /// The radio group goes into the inherited mainPanel and the grid goes into panelMain. The
        /// constructor overrides the ShowDelegateBar value set here.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublicTemplateFields));
            GridEXLayout gridLayout = new GridEXLayout();
            this.panelMain = new BaseTabularDocPanel();
            this.abJanusGrid1 = new ABJanusGrid();
            this.groupBox1 = new GroupBox();
            this.rbRecipients = new RadioButton();
            this.rbCreator = new RadioButton();
            this.mainPanel.SuspendLayout();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.abJanusGrid1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelMain.Controls.Add(this.abJanusGrid1);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.GridControl = null;
            this.panelMain.Name = "panelMain";
            // 
            // abJanusGrid1
            // 
            resources.ApplyResources(this.abJanusGrid1, "abJanusGrid1");
            this.abJanusGrid1.ColumnAutoResize = true;
            resources.ApplyResources(gridLayout, "abJanusGrid1_DesignTimeLayout");
            this.abJanusGrid1.DesignTimeLayout = gridLayout;
            this.abJanusGrid1.EditorsControlStyle.ButtonAppearance = ButtonAppearance.Regular;
            this.abJanusGrid1.GridLineStyle = GridLineStyle.Solid;
            this.abJanusGrid1.GroupByBoxVisible = false;
            this.abJanusGrid1.HideSelection = HideSelection.HighlightInactive;
            this.abJanusGrid1.Name = "abJanusGrid1";
            this.abJanusGrid1.VisualStyle = VisualStyle.VS2005;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbRecipients);
            this.groupBox1.Controls.Add(this.rbCreator);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rbRecipients
            // 
            resources.ApplyResources(this.rbRecipients, "rbRecipients");
            this.rbRecipients.Name = "rbRecipients";
            this.rbRecipients.UseVisualStyleBackColor = true;
            // 
            // rbCreator
            // 
            resources.ApplyResources(this.rbCreator, "rbCreator");
            this.rbCreator.Checked = true;
            this.rbCreator.Name = "rbCreator";
            this.rbCreator.TabStop = true;
            this.rbCreator.UseVisualStyleBackColor = true;
            // 
            // PublicTemplateFields
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelMain);
            this.Name = "PublicTemplateFields";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.Controls.SetChildIndex(this.mainPanel, 0);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.mainPanel.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.abJanusGrid1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        protected override string HelpTopic
        {
            get { return "working_with_selrania_in_outlook/entity_types.html"; }
        }
    }
}
