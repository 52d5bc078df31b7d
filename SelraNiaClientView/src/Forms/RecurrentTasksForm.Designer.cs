namespace SelraNia.Client.View.Forms
{
    using System.ComponentModel;

    partial class RecurrentTasksForm
    {
        private IContainer components;


        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::SelraNia.Client.View.Forms.RecurrentTasksForm));
            Janus.Windows.GridEX.GridEXLayout grid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.btnOk = new Janus.Windows.EditControls.UIButton();
            this.grid = new Janus.Windows.GridEX.GridEX();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.gridDS = new System.Data.DataSet();
            this.dataTable1 = new System.Data.DataTable();
            this.colName = new System.Data.DataColumn();
            this.colTo = new System.Data.DataColumn();
            this.colFrom = new System.Data.DataColumn();
            this.colActive = new System.Data.DataColumn();
            this.colReference = new System.Data.DataColumn();
            this.ribbonGroup1 = new Janus.Windows.Ribbon.RibbonGroup();
            this.dropDownNew = new Janus.Windows.Ribbon.DropDownCommand();
            this.btnDisable = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnDelete = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnDuplicate = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnRefresh = new Janus.Windows.Ribbon.ButtonCommand();
            this.uiPanelManager1 = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.uiPanelDelegate = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanelDelegateContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.delegateControl1 = new SelraNia.Client.View.CommonControls.DelegateControl();
            ((System.ComponentModel.ISupportInitialize)(this.officeFormAdorner1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelDelegate)).BeginInit();
            this.uiPanelDelegate.SuspendLayout();
            this.uiPanelDelegateContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon1
            // 
            this.ribbon1.ControlBoxIcon = ((System.Drawing.Icon)(resources.GetObject("ribbon1.ControlBoxIcon")));
            this.ribbon1.ControlBoxMenu.SuperTipSettings.ImageListProvider = this.ribbon1.ControlBoxMenu;
            this.ribbon1.ShowCustomizeButton = false;
            resources.ApplyResources(this.ribbon1, "ribbon1");
            this.ribbon1.SuperTipComponent.AutoPopDelay = 2000;
            this.ribbon1.SuperTipComponent.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.ribbon1.SuperTipComponent.ImageList = null;
            this.ribbonTab1.Groups.AddRange(new Janus.Windows.Ribbon.RibbonGroup[] {
            this.ribbonGroup1});
            this.ribbonTab1.Visible = false;
            this.grpProperties.DialogButtonSuperTipSettings.ImageListProvider = this.grpProperties;
            this.grpProperties.SuperTipSettings.ImageListProvider = this.grpProperties;
            this.grpProperties.Visible = false;
            this.btnOptions.Image = null;
            this.btnOptions.SuperTipSettings.ImageListProvider = this.btnOptions;
            //
            //btnHighPriority
            //
            this.btnHighPriority.Image = null;
            this.btnHighPriority.SuperTipSettings.ImageListProvider = this.btnHighPriority;
            //
            //btnLowPriority
            //
            this.btnLowPriority.Image = null;
            this.btnLowPriority.SuperTipSettings.ImageListProvider = this.btnLowPriority;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            // 
            // grid
            // 
            this.grid.AllowColumnDrag = false;
            this.grid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.grid.AlternatingColors = true;
            this.grid.AlternatingRowFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.grid.AutomaticSort = false;
            resources.ApplyResources(this.grid, "grid");
            this.grid.BackgroundImageDrawMode = Janus.Windows.GridEX.BackgroundImageDrawMode.Tile;
            this.grid.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.grid.ColumnAutoResize = true;
            resources.ApplyResources(grid_DesignTimeLayout, "grid_DesignTimeLayout");
            this.grid.DesignTimeLayout = grid_DesignTimeLayout;
            this.grid.GroupByBoxVisible = false;
            this.grid.HeaderFormatStyle.BackColor = System.Drawing.Color.White;
            this.grid.HeaderFormatStyle.BackColorAlphaMode = Janus.Windows.GridEX.AlphaMode.UseAlpha;
            this.grid.HeaderFormatStyle.BackColorGradient = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(195)))), ((int)(((byte)(98)))));
            this.grid.HeaderFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.ForwardDiagonal;
            this.grid.HeaderFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(73)))), ((int)(((byte)(125)))));
            this.grid.ImageList = this.imageList;
            this.grid.Name = "grid";
            this.grid.DoubleClick += new System.EventHandler(this.grid_DoubleClick);
            this.grid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.grid_FormattingRow);
            this.grid.ColumnHeaderClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.grid_ColumnHeaderClick);
            this.grid.SelectionChanged += new System.EventHandler(this.grid_SelectionChanged);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Active.png");
            this.imageList.Images.SetKeyName(1, "Empty.png");
            // 
            // gridDS
            // 
            this.gridDS.DataSetName = "RecurrentTasks";
            this.gridDS.Tables.AddRange(new System.Data.DataTable[] {
            this.dataTable1});
            // 
            // dataTable1
            // 
            this.dataTable1.Columns.AddRange(new System.Data.DataColumn[] {
            this.colName,
            this.colTo,
            this.colFrom,
            this.colActive,
            this.colReference});
            this.dataTable1.TableName = "Items";
            // 
            // colName
            // 
            this.colName.ColumnName = "Name";
            // 
            // colTo
            // 
            this.colTo.ColumnName = "To";
            // 
            // colFrom
            // 
            this.colFrom.ColumnName = "From";
            // 
            // colActive
            // 
            this.colActive.ColumnName = "Active";
            // 
            // colReference
            // 
            this.colReference.ColumnName = "Ref";
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.dropDownNew,
            this.btnDisable,
            this.btnDelete,
            this.btnDuplicate,
            this.btnRefresh});
            this.ribbonGroup1.DialogButtonSuperTipSettings.ImageListProvider = this.ribbonGroup1;
            this.ribbonGroup1.Key = "ribbonGroup1";
            this.ribbonGroup1.Name = "ribbonGroup1";
            this.ribbonGroup1.SuperTipSettings.ImageListProvider = this.ribbonGroup1;
            // 
            // dropDownNew
            // 
            resources.ApplyResources(this.dropDownNew, "dropDownNew");
            this.dropDownNew.Key = "dropDownNew";
            this.dropDownNew.Name = "dropDownNew";
            this.dropDownNew.SuperTipSettings.ImageListProvider = this.dropDownNew;
            // 
            // btnDisable
            // 
            resources.ApplyResources(this.btnDisable, "btnDisable");
            this.btnDisable.Key = "buttonCommand1";
            this.btnDisable.Name = "btnDisable";
            this.btnDisable.SuperTipSettings.ImageListProvider = this.btnDisable;
            this.btnDisable.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnDisable_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Key = "buttonCommand1";
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.SuperTipSettings.ImageListProvider = this.btnDelete;
            this.btnDelete.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnDelete_Click);
            // 
            // btnDuplicate
            // 
            resources.ApplyResources(this.btnDuplicate, "btnDuplicate");
            this.btnDuplicate.Key = "btnDuplicate";
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.SuperTipSettings.ImageListProvider = this.btnDuplicate;
            this.btnDuplicate.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnDuplicate_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Key = "btnRefresh";
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.SuperTipSettings.ImageListProvider = this.btnRefresh;
            this.btnRefresh.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnRefresh_Click);
            // 
            // uiPanelManager1
            // 
            this.uiPanelManager1.ContainerControl = this;
            // 
            // 
            // 
            this.uiPanelManager1.DefaultPanelSettings.BorderPanel = false;
            this.uiPanelManager1.DefaultPanelSettings.CaptionFormatStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiPanelManager1.DefaultPanelSettings.MinimumSize = ((System.Drawing.Size)(resources.GetObject("uiPanelManager1.DefaultPanelSettings.MinimumSize")));
            this.uiPanelManager1.PanelPadding.Bottom = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Bottom")));
            this.uiPanelManager1.PanelPadding.Left = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Left")));
            this.uiPanelManager1.PanelPadding.Right = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Right")));
            this.uiPanelManager1.PanelPadding.Top = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Top")));
            this.uiPanelManager1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Standard;
            this.uiPanelDelegate.Id = new System.Guid("ede387b5-782d-4c0a-9a44-6220c0c32622");
            this.uiPanelManager1.Panels.Add(this.uiPanelDelegate);
            this.uiPanelManager1.BeginPanelInfo();
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("ede387b5-782d-4c0a-9a44-6220c0c32622"), Janus.Windows.UI.Dock.PanelDockStyle.Top, new System.Drawing.Size(503, 19), true);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("ede387b5-782d-4c0a-9a44-6220c0c32622"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.EndPanelInfo();
            // 
            // uiPanelDelegate
            // 
            this.uiPanelDelegate.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelDelegate.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelDelegate.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelDelegate.InnerContainer = this.uiPanelDelegateContainer;
            resources.ApplyResources(this.uiPanelDelegate, "uiPanelDelegate");
            this.uiPanelDelegate.Name = "uiPanelDelegate";
            this.uiPanelDelegate.TabStop = false;
            // 
            // uiPanelDelegateContainer
            // 
            this.uiPanelDelegateContainer.Controls.Add(this.delegateControl1);
            resources.ApplyResources(this.uiPanelDelegateContainer, "uiPanelDelegateContainer");
            this.uiPanelDelegateContainer.Name = "uiPanelDelegateContainer";
            // 
            // delegateControl1
            // 
            this.delegateControl1.BackColor = System.Drawing.SystemColors.Info;
            this.delegateControl1.BackgroundBorderStyle = SelraNia.Client.View.CommonControls.IconWithLableControl.BackgroundBorderStyleEnum.Underline;
            this.delegateControl1.BackGroundStyle = SelraNia.Client.View.CommonControls.IconWithLableControl.BackgroundStyleEnum.GradientColor;
            this.delegateControl1.DistanceFromImage = 2;
            resources.ApplyResources(this.delegateControl1, "delegateControl1");
            this.delegateControl1.FullHeightBackground = true;
            this.delegateControl1.HoverBackColor = System.Drawing.Color.DarkGray;
            this.delegateControl1.HoverChangeColor = false;
            this.delegateControl1.HoverTextColor = System.Drawing.Color.White;
            this.delegateControl1.Image = null;
            this.delegateControl1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.delegateControl1.LineColor = System.Drawing.Color.LightSteelBlue;
            this.delegateControl1.MaximumSize = new System.Drawing.Size(0, 16);
            this.delegateControl1.MinimumSize = new System.Drawing.Size(0, 16);
            this.delegateControl1.Name = "delegateControl1";
            this.delegateControl1.TabStop = false;
            this.delegateControl1.TextBackColor = System.Drawing.Color.Transparent;
            this.delegateControl1.TextColor = System.Drawing.Color.Black;
            this.delegateControl1.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.delegateControl1.Type = SelraNia.Client.View.CommonControls.BarType.Delegate;
            // 
            // RecurrentTasksForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.Controls.Add(this.grid);
            this.Controls.Add(this.uiPanelDelegate);
            this.KeyPreview = true;
            this.Name = "RecurrentTasksForm";
            this.Load += new System.EventHandler(this.RecurrentTasksForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RecurrentTasksForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RecurrentTasksForm_FormClosing);
            this.Controls.SetChildIndex(this.ribbon1, 0);
            this.Controls.SetChildIndex(this.uiPanelDelegate, 0);
            this.Controls.SetChildIndex(this.grid, 0);
            ((System.ComponentModel.ISupportInitialize)(this.officeFormAdorner1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelDelegate)).EndInit();
            this.uiPanelDelegate.ResumeLayout(false);
            this.uiPanelDelegateContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        private Janus.Windows.EditControls.UIButton btnOk;
        private Janus.Windows.GridEX.GridEX grid;
        private Janus.Windows.Ribbon.RibbonGroup ribbonGroup1;
        private Janus.Windows.Ribbon.DropDownCommand dropDownNew;
        private Janus.Windows.Ribbon.ButtonCommand btnDisable;
        private Janus.Windows.Ribbon.ButtonCommand btnDelete;
        private System.Data.DataTable dataTable1; 
        private System.Data.DataSet gridDS;
        private System.Data.DataColumn colName;
        private System.Data.DataColumn colTo;
        private System.Data.DataColumn colFrom;
        private System.Data.DataColumn colActive;
        private System.Data.DataColumn colReference;
        private global::Janus.Windows.Ribbon.ButtonCommand btnDuplicate;
        private global::System.Windows.Forms.ImageList imageList;
        private global::Janus.Windows.UI.Dock.UIPanelManager uiPanelManager1;
        private global::Janus.Windows.UI.Dock.UIPanel uiPanelDelegate;
        private global::Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanelDelegateContainer;
        private global::SelraNia.Client.View.CommonControls.DelegateControl delegateControl1;
        private Janus.Windows.Ribbon.ButtonCommand btnRefresh;        
        #endregion
    }
}
