/*
 * Tabular panel that lists a document's activities in a grid, with a toolbar and the base context
 * menu offering new, open and delete. Bind takes a CDocDataSet, maps the grid columns to the
 * Activities table, and turns ActivityType into images through a value list whose item with value
 * v shows image v - 1 of the image list. It then applies the document's CanAddActivity rule. The
 * panel changes no data itself: new, open, delete and selection changes are raised as events
 * carrying the selected DataRow. The Can* properties keep toolbar buttons and their context menu
 * items enabled together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Shared.Resources;
using SelraNia.Client.Resources.Graphics;
using SelraNia.Common;
using SelraNia.Common.Types;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.Resources.Binaries.Resx;
using SelraNia.Common.ClientDataSets;
namespace SelraNia.Client.UI.Documents.UserControls
{
    public class ActivitiesPanel : BaseTabularDocPanel
    {
        public ActivitiesPanel()
        {            
            InitializeComponent();
            // Hands the grid to the base panel's GridControl right after InitializeComponent has
            // created it.
            GridControl = this.abJanusGrid1;
            //Resources
            imageListActivities.ColorDepth = ColorDepth.Depth32Bit;
            this.cmiNew.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Response;
            // Images are added only after the color depth was raised to 32-bit above, which
            // overrides the 8-bit depth set in InitializeComponent.
            populateImageList();

            this.BaseContextMenuStrip.Items.Insert(2, new ToolStripSeparator());
            // After InitializeComponent the toolbar holds cNew, cOpen and cDelete, so index 1
            // places TSSeparator between cNew and cOpen.
            this.toolStripActivities.Items.Insert(1, TSSeparator);
        }

        private void populateImageList()
        {
            // Order matters: Bind gives each ActivityType value v the image at index v - 1. The
            // first image therefore belongs to value 1 and the third (StatusDone) to value 3, and
            // inserting or removing an entry shifts every later type. Repeated images let several
            // values share one icon.
            this.imageListActivities.Images.AddRange(new Image[]
                                                         {
                                                             ImagesByContext.GridIcons16x16.ActivityType.User,
                                                             ImagesByContext.GridIcons16x16.ActivityType.Forward,
                                                             ImagesByContext.GridIcons16x16.ActivityType.StatusDone,
                                                             ImagesByContext.GridIcons16x16.ActivityType.StatusCancel,
                                                             ImagesByContext.GridIcons16x16.ActivityType.Rejected,
                                                             ImagesByContext.GridIcons16x16.ActivityType.Reopen,
                                                             ImagesByContext.GridIcons16x16.ActivityType.Skipped,
                                                             ImagesByContext.GridIcons16x16.ActivityType.ValuesChanged, 
                                                             ImagesByContext.GridIcons16x16.ActivityType.ChangeCreatorOfTask,
                                                             ImagesByContext.GridIcons16x16.ActivityType.TaskAddToParent, 
                                                             ImagesByContext.GridIcons16x16.ActivityType.TaskRemovedFromParent,
                                                             ImagesByContext.GridIcons16x16.ActivityType.PublishMeeting,
                                                             ImagesByContext.GridIcons16x16.ActivityType.TaskAddToParent,
                                                             ImagesByContext.GridIcons16x16.ActivityType.TaskRemovedFromParent,
                                                             ImagesByContext.GridIcons16x16.ActivityType.Remove,
                                                             ImagesByContext.GridIcons16x16.ActivityType.DecisionAddToParent, 
                                                             ImagesByContext.GridIcons16x16.ActivityType.DecisionRemovedFromParent, 
                                                             ImagesByContext.GridIcons16x16.ActivityType.CancelDecision,
                                                             ImagesByContext.GridIcons16x16.ActivityType.PublishDecision,
                                                             ImagesByContext.GridIcons16x16.ActivityType.DecisionReopen,
                                                             ImagesByContext.GridIcons16x16.ActivityType.DecisionAddToParent,
                                                             ImagesByContext.GridIcons16x16.ActivityType.DecisionRemovedFromParent,
                                                             ImagesByContext.GridIcons16x16.ActivityType.Add,
                                                             ImagesByContext.GridIcons16x16.ActivityType.TextDeleted,
                                                             ImagesByContext.GridIcons16x16.ActivityType.TextChanged,
                                                             ImagesByContext.GridIcons16x16.ActivityType.AttachAdded,
                                                             ImagesByContext.GridIcons16x16.ActivityType.AttachDeleted,
                                                             ImagesByContext.GridIcons16x16.ActivityType.B2BClash,
                                                             ImagesByContext.GridIcons16x16.ActivityType.TaskMail,
                                                             ImagesByContext.GridIcons16x16.ActivityType.PublishTask,
                                                             ImagesByContext.GridIcons16x16.ActivityType.AttachAdded,
                                                             ImagesByContext.GridIcons16x16.ActivityType.Frozen, 
                                                             ImagesByContext.GridIcons16x16.ActivityType.Reopen,
                                                             ImagesByContext.GridIcons16x16.ActivityType.User,
                                                             ImagesByContext.GridIcons16x16.ActivityType.User,
                                                             ImagesByContext.GridIcons16x16.ActivityType.User,
                                                             ImagesByContext.GridIcons16x16.ActivityType.DocumentAddedToParent,
                                                             ImagesByContext.GridIcons16x16.ActivityType.DocumentRemovedFromParent,
                                                             ImagesByContext.GridIcons16x16.ActivityType.User,
                                                             ImagesByContext.GridIcons16x16.ActivityType.User,
                                                             ImagesByContext.GridIcons16x16.ActivityType.User,
                                                             ImagesByContext.GridIcons16x16.ActivityType.User
                                                         });
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivitiesPanel));
            this.abJanusGrid1 = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
            this.imageListActivities = new System.Windows.Forms.ImageList(this.components);
            this.toolStripActivities = new System.Windows.Forms.ToolStrip();
            this.cNew = new System.Windows.Forms.ToolStripButton();
            this.cOpen = new System.Windows.Forms.ToolStripButton();
            this.cDelete = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.abJanusGrid1)).BeginInit();
            this.toolStripActivities.SuspendLayout();
            this.SuspendLayout();
            // 
            // abJanusGrid1
            // 
            this.abJanusGrid1.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.abJanusGrid1.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.abJanusGrid1.ColumnAutoResize = true;
            this.abJanusGrid1.ContextMenuStrip = this.BaseContextMenuStrip;
            resources.ApplyResources(gridEXLayout1, "gridEXLayout1");
            this.abJanusGrid1.DesignTimeLayout = gridEXLayout1;
            resources.ApplyResources(this.abJanusGrid1, "abJanusGrid1");
            this.abJanusGrid1.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
            this.abJanusGrid1.GroupByBoxVisible = false;
            this.abJanusGrid1.ImageList = this.imageListActivities;
            this.abJanusGrid1.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.abJanusGrid1.Name = "abJanusGrid1";
            this.abJanusGrid1.PreviewRowFormatStyle.ForeColor = System.Drawing.Color.Gray;
            this.abJanusGrid1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.abJanusGrid1.SelectionChanged += new System.EventHandler(this.abJanusGrid1_SelectionChanged);
            this.abJanusGrid1.DoubleClick += new System.EventHandler(this.abJanusGrid1_DoubleClick);
            this.abJanusGrid1.CellToolTip = Janus.Windows.GridEX.CellToolTip.Preview;
            // 
            // imageListActivities
            // 
            imageListActivities.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageListActivities, "imageListActivities");
            this.imageListActivities.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolStripActivities
            // 
            this.toolStripActivities.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cNew,
            this.cOpen,
            this.cDelete});
            resources.ApplyResources(this.toolStripActivities, "toolStripActivities");
            this.toolStripActivities.Name = "toolStripActivities";
            // 
            // cNew
            // 
            this.cNew.Image = SelraNia.Client.Resources.Binaries.Resx.Images.Respond;
            this.cNew.Name = "cNew";
            resources.ApplyResources(this.cNew, "cNew");
            this.cNew.Click += new System.EventHandler(this.cNew_Click);
            // 
            // cOpen
            // 
            this.cOpen.Image = SelraNia.Client.Resources.Binaries.Resx.Images.Open;
            this.cOpen.Name = "cOpen";
            resources.ApplyResources(this.cOpen, "cOpen");
            this.cOpen.Click += new System.EventHandler(this.cOpen_Click);
            // 
            // cDelete
            // 
            this.cDelete.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.StatusCancel;
            this.cDelete.Name = "cDelete";
            resources.ApplyResources(this.cDelete, "cDelete");
            this.cDelete.Click += new System.EventHandler(this.cDelete_Click);
            // 
            // ActivitiesPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.abJanusGrid1);
            this.Controls.Add(this.toolStripActivities);
            this.Name = "ActivitiesPanel";
            ((System.ComponentModel.ISupportInitialize)(this.abJanusGrid1)).EndInit();
            this.toolStripActivities.ResumeLayout(false);
            this.toolStripActivities.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ABJanusGrid abJanusGrid1;
        private System.Windows.Forms.ImageList imageListActivities;
        private System.Windows.Forms.ToolStripButton cNew;
        private ToolStrip toolStripActivities;
        private ToolStripButton cOpen;
        private System.Windows.Forms.ToolStripButton cDelete;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region OVERRIDDEN

        /// <summary>
        /// In each Can* property the getter reads only the toolbar button, while the setter keeps
        /// the button and the inherited context menu item in step.
        /// </summary>
        public bool CanAdd
        {
            get { return this.cNew.Enabled; }
            set { this.cNew.Enabled = this.cmiNew.Enabled = value; }
        }

        public bool CanEdit
        {
            get { return this.cOpen.Enabled; }
            set { this.cOpen.Enabled = this.cmiOpen.Enabled = value; }
        }

        public bool CanDelete
        {
            get { return this.cDelete.Enabled; }
            set { this.cDelete.Enabled = this.cmiDelete.Enabled = value; }
        }

        public override void Bind(object dataSource)
        {
            // Any source that is not a CDocDataSet is ignored, and the grid keeps what it showed
            // before.
            CDocDataSet ds = dataSource as CDocDataSet;

            if (ds != null)
            {
                // Description is shown as a preview row under each activity; InitializeComponent
                // also sets CellToolTip to Preview.
                abJanusGrid1.RootTable.PreviewRowMember = "Description";

                abJanusGrid1.RootTable.Columns["CreatedOn"].DataMember = "CreatedOn";
                abJanusGrid1.RootTable.Columns["ActivityType"].DataMember = "ActivityType";
                abJanusGrid1.RootTable.Columns["SysText"].DataMember = "SysText";

                // The numeric ActivityType is displayed as an image picked through the value list
                // instead of as a number.
                abJanusGrid1.RootTable.Columns["ActivityType"].HasValueList = true;
                abJanusGrid1.RootTable.Columns["ActivityType"].ColumnType = Janus.Windows.GridEX.ColumnType.Image;

                Janus.Windows.GridEX.GridEXValueListItemCollection vl =
                    abJanusGrid1.RootTable.Columns["ActivityType"].ValueList;

                // Fills the list from the translated ActivityTypeEnum names, using each entry's
                // Key as the item value and its Value as the text.
                vl.PopulateValueList(ResourceHelper.GetEnumTranslations<ActivityTypeEnum>(SelraNia.Shared.Resources.Enums.ActivityTypeEnum.ResourceManager),
                                     "Key", "Value");

                for (int i = 0; i < vl.Count; i++)
                {
                    // Example: an item with value 1 gets image index 0 (User), and value 5 gets
                    // index 4 (Rejected). The cast requires each value to be an int.
                    vl[i].ImageIndex = (int)vl[i].Value - 1;
                }

                abJanusGrid1.DataSource = ds.Activities;

                // Runs after the data source is assigned, so the grid's Row is checked against the
                // new data.
                ControlAuthorization(ds);
            }
        }

        private void ControlAuthorization(CDocDataSet ds)
        {
            // Requires at least one row in Docs. When adding is allowed, controls are only
            // narrowed here, never re-enabled: if the grid's Row equals -3, edit and delete are
            // turned off and add is left as it is. When adding is not allowed, all three actions
            // are disabled.
            if (ds.Docs[0].CanAddActivity)
            {
                if (abJanusGrid1.Row == -3)
                {
                    this.DisableRowRelatedControls();
                }
            }
            else
            {
                this.CanAdd = false;
                this.CanEdit = false;
                this.CanDelete = false;
            }
        }

        private void DisableRowRelatedControls()
        {
            // CanAdd is left unchanged, so a new activity can still be started without a selected
            // row.
            this.CanEdit = false;
            this.CanDelete = false;
        }

        private void cNew_Click(object sender, System.EventArgs e)
        {
            ManageOnNewActivity();
        }

        protected override void cmiNewItem()
        {
            ManageOnNewActivity();
        }

        internal void AddActivity()
        {
            ManageOnNewActivity();
        }

        /// <summary>
        /// The toolbar button, the context menu item and AddActivity all end here, so the three
        /// ways of starting a new activity behave alike; the panel only raises NewActivity.
        /// </summary>
        private void ManageOnNewActivity()
        {
            OnNewActivity(EventArgs.Empty);
        }

        private void OnNewActivity(EventArgs e)
        {
            // With no handler attached, nothing happens.
            if (this.NewActivity != null)
            {
                this.NewActivity(this, e);
            }
        }

        public event EventHandler NewActivity;

        private void cOpen_Click(object sender, System.EventArgs e)
        {
            OpenCurrentItem();
        }

        protected override void cmiOpenCurrentItem()
        {
            OpenCurrentItem();
        }

        protected void OpenCurrentItem()
        {
            // With nothing selected the call does nothing; otherwise only the first selected item
            // is used.
            if (abJanusGrid1.SelectedItems.Count == 0)
            {
                return;
            }

            // The grid row must wrap a DataRowView, and handlers receive the underlying table row.
            DataRow row = ((abJanusGrid1.SelectedItems[0].GetRow().DataRow as DataRowView).Row);
            OnOpen(new DataRowEventArgs(row));
        }

        private void OnOpen(DataRowEventArgs e)
        {
            if (this.Open != null)
            {
                this.Open(this, e);
            }
        }

        public event EventHandler<DataRowEventArgs> Open;

        private void cDelete_Click(object sender, EventArgs e)
        {
            ManageOnDelete();
        }

        protected override void cmiDeleteCurrentItem()
        {
            ManageOnDelete();
        }

        private void DeleteCurrentItem(object sender, EventArgs e)
        {
            ManageOnDelete();
        }

        private void ManageOnDelete()
        {
            // Same rule as for opening: no selection means no event, otherwise the first selected
            // item is passed on.
            if (abJanusGrid1.SelectedItems.Count == 0)
            {
                return;
            }

            DataRow row = ((abJanusGrid1.SelectedItems[0].GetRow().DataRow as DataRowView).Row);
            OnDelete(new DataRowEventArgs(row));
        }

        private void OnDelete(DataRowEventArgs e)
        {
            if (this.Delete != null)
            {
                this.Delete(this, e);
                // The grid is refetched only when a handler ran, so it shows the state the handler
                // left behind.
                abJanusGrid1.Refetch();
            }
        }

        public event EventHandler<DataRowEventArgs> Delete;

        private void abJanusGrid1_SelectionChanged(object sender, EventArgs e)
        {
            // No selection, a selected item at a negative position, or a missing data row all
            // count as an empty selection.
            if (abJanusGrid1.SelectedItems.Count == 0 ||
                abJanusGrid1.SelectedItems[0].Position < 0 ||
                abJanusGrid1.SelectedDataRows.Count == 0 || abJanusGrid1.SelectedDataRows[0] == null)
            {
                // Marshals to the UI thread when the event arrives from another thread, since the
                // buttons belong to the thread that created them.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(this.DisableRowRelatedControls));
                }
                else
                {
                    this.DisableRowRelatedControls();
                }
            }
            else
            {
                // This handler never re-enables edit or delete; a valid selection is only reported
                // through GridSelectionChanged.
                DataRow row = ((abJanusGrid1.SelectedItems[0].GetRow().DataRow as DataRowView).Row);
                OnGridSelectionChanged(new DataRowEventArgs(row));
            }
        }

        private void OnGridSelectionChanged(DataRowEventArgs e)
        {
            if (this.GridSelectionChanged != null)
            {
                this.GridSelectionChanged(this, e);
            }
        }

        public event EventHandler<DataRowEventArgs> GridSelectionChanged;

        private void abJanusGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Double-click uses the grid's SelectedDataSourceRow and opens nothing when it is
            // null.
            DataRow row = this.abJanusGrid1.SelectedDataSourceRow;

            if (row != null)
            {
                this.OnOpen(new DataRowEventArgs(row));
            }
        }
        #endregion
    }
}
