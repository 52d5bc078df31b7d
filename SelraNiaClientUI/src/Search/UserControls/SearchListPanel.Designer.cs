namespace SelraNia.Client.UI.Search.UserControls
{
    partial class SearchListPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Method for Designer support - this method cannot be changed.
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchListPanel));
            Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.btnNew = new System.Windows.Forms.ToolStripButton();
            this.btnOpen = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnFavorite = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnPermissions = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.ddbShow = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiFilterAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFilterFavorites = new System.Windows.Forms.ToolStripMenuItem();
            this.ilFavorite = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextGroupByBox = new System.Windows.Forms.ToolStripMenuItem();
            this.contextFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.contextSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.contextOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.contextDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.contextFavorite = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.contextPermissions = new System.Windows.Forms.ToolStripMenuItem();
            this.gridItemsView = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridItemsView)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSearch,
            this.btnNew,
            this.btnOpen,
            this.btnDelete,
            this.toolStripSeparator1,
            this.btnFavorite,
            this.toolStripSeparator2,
            this.btnRefresh,
            this.btnPermissions,
            this.toolStripLabel1,
            this.ddbShow});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnSearch
            // 
            this.btnSearch.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Search;
            this.btnSearch.Name = "btnSearch";
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Click += new System.EventHandler(this.runSearch);
            // 
            // btnNew
            // 
            this.btnNew.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.NewSearch;
            this.btnNew.Name = "btnNew";
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Click += new System.EventHandler(this.newSearch);
            // 
            // btnOpen
            // 
            this.btnOpen.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Open;
            this.btnOpen.Name = "btnOpen";
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Click += new System.EventHandler(this.openSearch);
            // 
            // btnDelete
            // 
            this.btnDelete.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.Outlook16x16Icons.Delete;
            this.btnDelete.Name = "btnDelete";
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Click += new System.EventHandler(this.deleteSearch);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnFavorite
            // 
            this.btnFavorite.CheckOnClick = true;
            this.btnFavorite.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Favorite;
            this.btnFavorite.Name = "btnFavorite";
            resources.ApplyResources(this.btnFavorite, "btnFavorite");
            this.btnFavorite.Click += new System.EventHandler(this.toggleFavoriteSearch);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Refresh;
            this.btnRefresh.Name = "btnRefresh";
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Click += new System.EventHandler(this.btnRefreshList_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnPermissions
            // 
            this.btnPermissions.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Permissions;
            this.btnPermissions.Name = "btnPermissions";
            resources.ApplyResources(this.btnPermissions, "btnPermissions");
            this.btnPermissions.Click += new System.EventHandler(this.searchPermissions);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // ddbShow
            // 
            this.ddbShow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddbShow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFilterAll,
            this.tsmiFilterFavorites});
            this.ddbShow.Name = "ddbShow";
            resources.ApplyResources(this.ddbShow, "ddbShow");
            this.ddbShow.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ddbShow_DropDownItemClicked);
            // 
            // tsmiFilterAll
            // 
            this.tsmiFilterAll.Name = "tsmiFilterAll";
            resources.ApplyResources(this.tsmiFilterAll, "tsmiFilterAll");
            // 
            // tsmiFilterFavorites
            // 
            this.tsmiFilterFavorites.Name = "tsmiFilterFavorites";
            resources.ApplyResources(this.tsmiFilterFavorites, "tsmiFilterFavorites");
            // 
            // ilFavorite
            // 
            this.ilFavorite.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilFavorite, "ilFavorite");
            this.ilFavorite.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextGroupByBox,
            this.contextFilter,
            this.toolStripSeparator3,
            this.contextSearch,
            this.contextOpen,
            this.contextDelete,
            this.toolStripSeparator4,
            this.contextFavorite,
            this.toolStripSeparator5,
            this.contextPermissions});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // contextGroupByBox
            // 
            this.contextGroupByBox.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Group;
            this.contextGroupByBox.Name = "contextGroupByBox";
            resources.ApplyResources(this.contextGroupByBox, "contextGroupByBox");
            this.contextGroupByBox.Click += new System.EventHandler(this.showGroupByBox);
            // 
            // contextFilter
            // 
            this.contextFilter.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Filter;
            this.contextFilter.Name = "contextFilter";
            resources.ApplyResources(this.contextFilter, "contextFilter");
            this.contextFilter.Click += new System.EventHandler(this.showFilter);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // contextSearch
            // 
            this.contextSearch.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Search;
            this.contextSearch.Name = "contextSearch";
            resources.ApplyResources(this.contextSearch, "contextSearch");
            this.contextSearch.Click += new System.EventHandler(this.runSearch);
            // 
            // contextOpen
            // 
            this.contextOpen.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Open;
            this.contextOpen.Name = "contextOpen";
            resources.ApplyResources(this.contextOpen, "contextOpen");
            this.contextOpen.Click += new System.EventHandler(this.openSearch);
            // 
            // contextDelete
            // 
            this.contextDelete.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.Outlook16x16Icons.Delete;
            this.contextDelete.Name = "contextDelete";
            resources.ApplyResources(this.contextDelete, "contextDelete");
            this.contextDelete.Click += new System.EventHandler(this.deleteSearch);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // contextFavorite
            // 
            this.contextFavorite.CheckOnClick = true;
            this.contextFavorite.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Favorite;
            this.contextFavorite.Name = "contextFavorite";
            resources.ApplyResources(this.contextFavorite, "contextFavorite");
            this.contextFavorite.Click += new System.EventHandler(this.contextToggleFavoriteSearch);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // contextPermissions
            // 
            this.contextPermissions.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Permissions;
            this.contextPermissions.Name = "contextPermissions";
            resources.ApplyResources(this.contextPermissions, "contextPermissions");
            this.contextPermissions.Click += new System.EventHandler(this.searchPermissions);
            // 
            // gridItemsView
            // 
            this.gridItemsView.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.True;
            this.gridItemsView.ColumnAutoResize = true;
            this.gridItemsView.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(gridEXLayout1, "gridEXLayout1");
            this.gridItemsView.DesignTimeLayout = gridEXLayout1;
            resources.ApplyResources(this.gridItemsView, "gridItemsView");
            this.gridItemsView.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
            this.gridItemsView.GroupByBoxVisible = false;
            this.gridItemsView.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
            this.gridItemsView.Name = "gridItemsView";
            this.gridItemsView.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.gridItemsView.SelectionChanged += new System.EventHandler(this.selectionChanged);
            this.gridItemsView.DoubleClick += new System.EventHandler(this.openSearch);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridItemsView);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SearchListPanel";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridItemsView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnSearch;
        private System.Windows.Forms.ToolStripButton btnNew;
        private System.Windows.Forms.ToolStripButton btnOpen;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnFavorite;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnPermissions;
        private System.Windows.Forms.ImageList ilFavorite;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem contextGroupByBox;
        private System.Windows.Forms.ToolStripMenuItem contextFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem contextSearch;
        private System.Windows.Forms.ToolStripMenuItem contextOpen;
        private System.Windows.Forms.ToolStripMenuItem contextDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem contextFavorite;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem contextPermissions;
        private CommonControls.ABJanusGrid gridItemsView;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripDropDownButton ddbShow;
        private System.Windows.Forms.ToolStripMenuItem tsmiFilterAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiFilterFavorites;
    }
}
