namespace SelraNia.Client.UI
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Windows.Forms;

  using SelraNia.Client.UI.MessageBoxExLib;
  using SelraNia.Common.ClientDataSets;
  using Janus.Windows.GridEX;

  using MsgLib = SelraNia.Client.UI.Properties.Resources;

  /// <summary>
  ///   Clase principal de los formularios que administran listas de elementos en aplicaciones SelraNia. Esta clase provee
  ///   campos y propiedades comunes que son necesarias en un formulario para administrar elementos de un listado.
  /// </summary>
  public partial class BaseListViewer : BaseOkCancelDialog
  {
    #region Fields.

    #endregion

    #region Contructor y destructor, Inicialización.

    /// <summary>
    ///   Constructor de la clase. Oculta el panel inferior, inicializa los filtros de vista y copia textos e imágenes de
    ///   los botones de la barra a los botones del menú de contexto.
    /// </summary>
    public BaseListViewer()
    {
      this.InitializeComponent();
      // InitializeComponent turns the bottom panel on. This line hides it for normal list use, and
      // OpenDialogForSingleSelection turns it back on.
      this.ShowBottomPanel = false;
      // This runs after InitializeComponent, which sets the list to 8-bit. Moving it earlier would
      // let the designer value win and the grid icons would lose their alpha.
      this.ilFavorite.ColorDepth = ColorDepth.Depth32Bit;
      this.m_viewFilters = new Dictionary<string, string>();

      // The context items get the toolbar's text and images so both entry points look the same.
      // This must run after InitializeComponent, which assigns its own images to the context
      // items.
      this.btnContextNew.Text = this.btnNew.Text;
      this.btnContextDuplicate.Text = this.btnDuplicate.Text;
      this.btnContextNew.Image = this.btnNew.Image;
      this.btnContextDuplicate.Image = this.btnDuplicate.Image;

      this.btnContextOpen.Text = this.btnOpen.Text;
      this.btnContextOpen.Image = this.btnOpen.Image;

      this.btnContextDelete.Text = this.btnDelete.Text;
      this.btnContextDelete.Image = this.btnDelete.Image;
    }

    /// <summary>
    ///   Libera los recursos empleados por <see cref="BaseListViewer"/>.
    /// </summary>
    /// <param name="disposing">
    /// Indica si se debe forzar la liberación de los recursos administrados fuera de la ejecución.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      // The components container owns the context menu and image list.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.allowEditLookupValues = false;
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseListViewer));
      Janus.Windows.GridEX.GridEXLayout gridItemsView_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.btnNew = new System.Windows.Forms.ToolStripButton();
      this.btnDuplicate = new System.Windows.Forms.ToolStripButton();
      this.btnExcel = new System.Windows.Forms.ToolStripButton();
      this.btnOpen = new System.Windows.Forms.ToolStripButton();
      this.btnDelete = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.btnToggleActive = new System.Windows.Forms.ToolStripButton();
      this.btnToggleFavorite = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.btnRefreshList = new System.Windows.Forms.ToolStripButton();
      this.btnPermissions = new System.Windows.Forms.ToolStripButton();
      this.btnBestPractice = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.ddbShow = new System.Windows.Forms.ToolStripDropDownButton();
      this.tsmiFilterAll = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiFilterFavorites = new System.Windows.Forms.ToolStripMenuItem();
      this.gridItemsView = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
      this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.btnContextShowGroupBox = new System.Windows.Forms.ToolStripMenuItem();
      this.btnContextShowFilter = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.btnContextOpen = new System.Windows.Forms.ToolStripMenuItem();
      this.btnContextNew = new System.Windows.Forms.ToolStripMenuItem();
      this.btnContextDuplicate = new System.Windows.Forms.ToolStripMenuItem();
      this.btnContextDelete = new System.Windows.Forms.ToolStripMenuItem();
      this.btnContextToggleActive = new System.Windows.Forms.ToolStripMenuItem();
      this.btnContextToggleFavorite = new System.Windows.Forms.ToolStripMenuItem();
      this.btnContextPermissions = new System.Windows.Forms.ToolStripMenuItem();
      this.ilFavorite = new System.Windows.Forms.ImageList(this.components);
      this.toolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridItemsView)).BeginInit();
      this.contextMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // mainPanel
      // 
      resources.ApplyResources(this.mainPanel, "mainPanel");
      // 
      // toolStrip
      // 
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNew,
            this.btnDuplicate,
            this.btnExcel,
            this.btnOpen,
            this.btnDelete,
            this.toolStripSeparator2,
            this.btnToggleActive,
            this.btnToggleFavorite,
            this.toolStripSeparator4,
            this.btnRefreshList,
            this.btnPermissions,
            this.btnBestPractice,
            this.toolStripSeparator3,
            this.toolStripLabel1,
            this.ddbShow});
      resources.ApplyResources(this.toolStrip, "toolStrip");
      this.toolStrip.Name = "toolStrip";
      // 
      // btnNew
      // 
      this.btnNew.AccessibleDescription = null;
      this.btnNew.AccessibleName = null;
      resources.ApplyResources(this.btnNew, "btnNew");
      this.btnNew.BackgroundImage = null;
      this.btnNew.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.DocumentPlainNew;
      this.btnNew.Name = "btnNew";
      this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
      // 
      // btnDuplicate
      // 
      resources.ApplyResources(this.btnDuplicate, "btnDuplicate");
      this.btnDuplicate.Name = "btnDuplicate";
      this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
      // 
      // btnExcel
      // 
      this.btnExcel.AccessibleDescription = null;
      this.btnExcel.AccessibleName = null;
      this.btnExcel.BackgroundImage = null;
      this.btnExcel.Name = "btnExcel";
      resources.ApplyResources(this.btnExcel, "btnExcel");
      this.btnExcel.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Excel;
      this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
      // 
      // btnOpen
      // 
      this.btnOpen.AccessibleDescription = null;
      this.btnOpen.AccessibleName = null;
      resources.ApplyResources(this.btnOpen, "btnOpen");
      this.btnOpen.BackgroundImage = null;
      this.btnOpen.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Open;
      this.btnOpen.Name = "btnOpen";
      this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
      // 
      // btnDelete
      // 
      this.btnDelete.AccessibleDescription = null;
      this.btnDelete.AccessibleName = null;
      resources.ApplyResources(this.btnDelete, "btnDelete");
      this.btnDelete.BackgroundImage = null;
      this.btnDelete.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Delete;
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.AccessibleDescription = null;
      this.toolStripSeparator2.AccessibleName = null;
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      // 
      // btnToggleActive
      // 
      this.btnToggleActive.AccessibleDescription = null;
      this.btnToggleActive.AccessibleName = null;
      resources.ApplyResources(this.btnToggleActive, "btnToggleActive");
      this.btnToggleActive.BackgroundImage = null;
      this.btnToggleActive.CheckOnClick = true;
      this.btnToggleActive.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Active;
      this.btnToggleActive.Name = "btnToggleActive";
      this.btnToggleActive.Click += new System.EventHandler(this.btnToggleActive_Click);
      // 
      // btnToggleFavorite
      // 
      this.btnToggleFavorite.AccessibleDescription = null;
      this.btnToggleFavorite.AccessibleName = null;
      resources.ApplyResources(this.btnToggleFavorite, "btnToggleFavorite");
      this.btnToggleFavorite.BackgroundImage = null;
      this.btnToggleFavorite.CheckOnClick = true;
      this.btnToggleFavorite.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Favorite;
      this.btnToggleFavorite.Name = "btnToggleFavorite";
      this.btnToggleFavorite.Click += new System.EventHandler(this.btnToggleFavorite_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.AccessibleDescription = null;
      this.toolStripSeparator4.AccessibleName = null;
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      // 
      // btnRefreshList
      // 
      this.btnRefreshList.AccessibleDescription = null;
      this.btnRefreshList.AccessibleName = null;
      resources.ApplyResources(this.btnRefreshList, "btnRefreshList");
      this.btnRefreshList.BackgroundImage = null;
      this.btnRefreshList.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Refresh;
      this.btnRefreshList.Name = "btnRefreshList";
      this.btnRefreshList.Click += new System.EventHandler(this.btnRefreshList_Click);
      // 
      // btnPermissions
      // 
      this.btnPermissions.AccessibleDescription = null;
      this.btnPermissions.AccessibleName = null;
      resources.ApplyResources(this.btnPermissions, "btnPermissions");
      this.btnPermissions.BackgroundImage = null;
      this.btnPermissions.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Permissions;
      this.btnPermissions.Name = "btnPermissions";
      this.btnPermissions.Click += new System.EventHandler(this.btnPermissions_Click);
      // 
      // btnBestPractice
      // 
      this.btnBestPractice.AccessibleDescription = null;
      this.btnBestPractice.AccessibleName = null;
      resources.ApplyResources(this.btnBestPractice, "btnBestPractice");
      this.btnBestPractice.BackgroundImage = null;
      this.btnBestPractice.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.pBPView_16;
      this.btnBestPractice.Name = "btnBestPractice";
      this.btnBestPractice.Click += new System.EventHandler(this.btnBestPractice_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.AccessibleDescription = null;
      this.toolStripSeparator3.AccessibleName = null;
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.AccessibleDescription = null;
      this.toolStripLabel1.AccessibleName = null;
      resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
      this.toolStripLabel1.BackgroundImage = null;
      this.toolStripLabel1.Name = "toolStripLabel1";
      // 
      // ddbShow
      // 
      this.ddbShow.AccessibleDescription = null;
      this.ddbShow.AccessibleName = null;
      resources.ApplyResources(this.ddbShow, "ddbShow");
      this.ddbShow.BackgroundImage = null;
      this.ddbShow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.ddbShow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFilterAll,
            this.tsmiFilterFavorites});
      this.ddbShow.Name = "ddbShow";
      this.ddbShow.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ddbShow_DropDownItemClicked);
      // 
      // tsmiFilterAll
      // 
      this.tsmiFilterAll.AccessibleDescription = null;
      this.tsmiFilterAll.AccessibleName = null;
      resources.ApplyResources(this.tsmiFilterAll, "tsmiFilterAll");
      this.tsmiFilterAll.BackgroundImage = null;
      this.tsmiFilterAll.Name = "tsmiFilterAll";
      this.tsmiFilterAll.ShortcutKeyDisplayString = null;
      // 
      // tsmiFilterFavorites
      // 
      this.tsmiFilterFavorites.AccessibleDescription = null;
      this.tsmiFilterFavorites.AccessibleName = null;
      resources.ApplyResources(this.tsmiFilterFavorites, "tsmiFilterFavorites");
      this.tsmiFilterFavorites.BackgroundImage = null;
      this.tsmiFilterFavorites.Name = "tsmiFilterFavorites";
      this.tsmiFilterFavorites.ShortcutKeyDisplayString = null;
      // 
      // gridItemsView
      // 
      this.gridItemsView.AccessibleDescription = null;
      this.gridItemsView.AccessibleName = null;
      this.gridItemsView.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
      resources.ApplyResources(this.gridItemsView, "gridItemsView");
      this.gridItemsView.BackgroundImage = null;
      this.gridItemsView.ColumnAutoResize = true;
      this.gridItemsView.ContextMenuStrip = this.contextMenu;
      resources.ApplyResources(gridItemsView_DesignTimeLayout, "gridItemsView_DesignTimeLayout");
      this.gridItemsView.DesignTimeLayout = gridItemsView_DesignTimeLayout;
      this.gridItemsView.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
      this.gridItemsView.GroupByBoxVisible = false;
      this.gridItemsView.Name = "gridItemsView";
      this.gridItemsView.SelectedDataRows = ((System.Collections.Generic.List<object>)(resources.GetObject("gridItemsView.SelectedDataRows")));
      this.gridItemsView.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
      this.gridItemsView.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.gridItemsView_DoubleClick);
      this.gridItemsView.LinkClicked += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridItemsView_LinkClicked);
      this.gridItemsView.SelectionChanged += new System.EventHandler(this.gridItemsView_SelectionChanged);
      // 
      // contextMenu
      // 
      this.contextMenu.AccessibleDescription = null;
      this.contextMenu.AccessibleName = null;
      resources.ApplyResources(this.contextMenu, "contextMenu");
      this.contextMenu.BackgroundImage = null;
      this.contextMenu.Font = null;
      this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnContextShowGroupBox,
            this.toolStripSeparator1,
            this.btnContextOpen,
            this.btnContextNew,
            this.btnContextDuplicate,
            this.btnContextDelete,
            this.btnContextToggleActive,
            this.btnContextToggleFavorite,
            this.btnContextPermissions});
      this.contextMenu.Name = "contextMenu";
      // 
      // btnContextShowGroupBox
      // 
      this.btnContextShowGroupBox.AccessibleDescription = null;
      this.btnContextShowGroupBox.AccessibleName = null;
      resources.ApplyResources(this.btnContextShowGroupBox, "btnContextShowGroupBox");
      this.btnContextShowGroupBox.BackgroundImage = null;
      this.btnContextShowGroupBox.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Group;
      this.btnContextShowGroupBox.Name = "btnContextShowGroupBox";
      this.btnContextShowGroupBox.ShortcutKeyDisplayString = null;
      this.btnContextShowGroupBox.Click += new System.EventHandler(this.btnContextShowGroupBox_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.AccessibleDescription = null;
      this.toolStripSeparator1.AccessibleName = null;
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      // 
      // btnContextOpen
      // 
      this.btnContextOpen.AccessibleDescription = null;
      this.btnContextOpen.AccessibleName = null;
      resources.ApplyResources(this.btnContextOpen, "btnContextOpen");
      this.btnContextOpen.BackgroundImage = null;
      this.btnContextOpen.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Open;
      this.btnContextOpen.Name = "btnContextOpen";
      this.btnContextOpen.ShortcutKeyDisplayString = null;
      this.btnContextOpen.Click += new System.EventHandler(this.btnContextOpen_Click);
      // 
      // btnContextNew
      // 
      this.btnContextNew.AccessibleDescription = null;
      this.btnContextNew.AccessibleName = null;
      resources.ApplyResources(this.btnContextNew, "btnContextNew");
      this.btnContextNew.BackgroundImage = null;
      this.btnContextNew.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.DocumentPlainNew;
      this.btnContextNew.Name = "btnContextNew";
      this.btnContextNew.ShortcutKeyDisplayString = null;
      this.btnContextNew.Click += new System.EventHandler(this.btnContextNew_Click);
      // 
      // btnContextDuplicate
      // 
      this.btnContextDuplicate.AccessibleDescription = null;
      this.btnContextDuplicate.AccessibleName = null;
      resources.ApplyResources(this.btnContextDuplicate, "btnContextDuplicate");
      this.btnContextDuplicate.BackgroundImage = null;
      this.btnContextDuplicate.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Duplicate;
      this.btnContextDuplicate.Name = "btnContextDuplicate";
      this.btnContextDuplicate.ShortcutKeyDisplayString = null;
      this.btnContextDuplicate.Click += new System.EventHandler(this.btnContextDuplicate_Click);
      // 
      // btnContextDelete
      // 
      this.btnContextDelete.AccessibleDescription = null;
      this.btnContextDelete.AccessibleName = null;
      resources.ApplyResources(this.btnContextDelete, "btnContextDelete");
      this.btnContextDelete.BackgroundImage = null;
      this.btnContextDelete.Image = global::SelraNia.Client.Resources.Graphics.ImagesByContext.Outlook16x16Icons.Delete;
      this.btnContextDelete.Name = "btnContextDelete";
      this.btnContextDelete.ShortcutKeyDisplayString = null;
      this.btnContextDelete.Click += new System.EventHandler(this.btnContextDelete_Click);
      // 
      // btnContextToggleActive
      // 
      this.btnContextToggleActive.AccessibleDescription = null;
      this.btnContextToggleActive.AccessibleName = null;
      resources.ApplyResources(this.btnContextToggleActive, "btnContextToggleActive");
      this.btnContextToggleActive.BackgroundImage = null;
      this.btnContextToggleActive.CheckOnClick = true;
      this.btnContextToggleActive.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Active;
      this.btnContextToggleActive.Name = "btnContextToggleActive";
      this.btnContextToggleActive.ShortcutKeyDisplayString = null;
      this.btnContextToggleActive.Click += new System.EventHandler(this.btnContextToggleActive_Click);
      // 
      // btnContextToggleFavorite
      // 
      this.btnContextToggleFavorite.AccessibleDescription = null;
      this.btnContextToggleFavorite.AccessibleName = null;
      resources.ApplyResources(this.btnContextToggleFavorite, "btnContextToggleFavorite");
      this.btnContextToggleFavorite.BackgroundImage = null;
      this.btnContextToggleFavorite.CheckOnClick = true;
      this.btnContextToggleFavorite.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Favorite;
      this.btnContextToggleFavorite.Name = "btnContextToggleFavorite";
      this.btnContextToggleFavorite.ShortcutKeyDisplayString = null;
      this.btnContextToggleFavorite.Click += new System.EventHandler(this.btnContextToggleFavorite_Click);
      // 
      // btnContextPermissions
      // 
      this.btnContextPermissions.AccessibleDescription = null;
      this.btnContextPermissions.AccessibleName = null;
      resources.ApplyResources(this.btnContextPermissions, "btnContextPermissions");
      this.btnContextPermissions.BackgroundImage = null;
      this.btnContextPermissions.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Permissions;
      this.btnContextPermissions.Name = "btnContextPermissions";
      this.btnContextPermissions.ShortcutKeyDisplayString = null;
      this.btnContextPermissions.Click += new System.EventHandler(this.btnContextPermissions_Click);
      // 
      // ilFavorite
      // 
      this.ilFavorite.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      resources.ApplyResources(this.ilFavorite, "ilFavorite");
      this.ilFavorite.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // BaseListViewer
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.BackgroundImage = null;
      this.Controls.Add(this.gridItemsView);
      this.Controls.Add(this.toolStrip);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.Icon = null;
      this.MaximizeBox = true;
      this.MinimizeBox = true;
      this.Name = "BaseListViewer";
      this.ShowBottomPanel = true;
      this.ShowDelegateBar = true;
      this.ShowInTaskbar = true;
      this.Controls.SetChildIndex(this.mainPanel, 0);
      this.Controls.SetChildIndex(this.toolStrip, 0);
      this.Controls.SetChildIndex(this.gridItemsView, 0);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridItemsView)).EndInit();
      this.contextMenu.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    #region API.

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no la visibilidad del botón Duplicar.
    /// </summary>
    [Browsable(false)]
    public bool DuplicateVisiblity
    {
      get { return this.btnDuplicate.Visible; }
      // The toolbar button and the context item change together so the two menus stay in step. The
      // getter reads only the toolbar button.
      set { this.btnDuplicate.Visible = this.btnContextDuplicate.Visible = value; }
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no el botón Abrir.
    /// </summary>
    [Browsable(false)]
    public bool EnableOpen
    {
      get { return this.btnOpen.Enabled; }
      set { this.btnOpen.Enabled = this.btnContextOpen.Enabled = value; }
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no el botón Nuevo.
    /// </summary>
    [Browsable(false)]
    public bool EnableAddNew
    {
      get { return this.btnNew.Enabled; }
      set { this.btnNew.Enabled = this.btnContextNew.Enabled = value; }
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no el botón Duplicar.
    /// </summary>
    [Browsable(false)]
    public bool EnableDuplicate
    {
      get { return this.btnDuplicate.Enabled; }
      set { this.btnDuplicate.Enabled = this.btnContextDuplicate.Enabled = value; }            
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no el botón Eliminar.
    /// </summary>
    [Browsable(false)]
    public virtual bool EnableDelete
    {
      get { return this.btnDelete.Enabled; }
      set { this.btnDelete.Enabled = this.btnContextDelete.Enabled = value; }
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no el botón Activar/Desactivar.
    /// </summary>
    [Browsable(false)]
    public bool EnableToggleActive
    {
      get { return this.btnToggleActive.Enabled; }
      set
      {
        this.btnToggleActive.Enabled = this.btnContextToggleActive.Enabled = value;
        // A grid root table without an IsActive column cannot take this setter. Only the checkbox
        // edit type lets the cell be ticked in place.
        this.gridItemsView.RootTable.Columns["IsActive"].EditType = value ? EditType.CheckBox : EditType.NoEdit;
      }
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no el botón Seleccionar un elemento como Favorito.
    /// </summary>
    [Browsable(false)]
    public bool EnableToggleFavorite
    {
      get { return this.btnToggleFavorite.Enabled; }
      set
      {
        this.btnToggleFavorite.Enabled = this.btnContextToggleFavorite.Enabled = value;
        // A grid root table without an IsFavorite column cannot take this setter.
        this.gridItemsView.RootTable.Columns["IsFavorite"].EditType = value ? EditType.CheckBox : EditType.NoEdit;
      }
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no el combo de elementos.
    /// </summary>
    [Browsable(false)]
    public bool EnableViewFilter
    {
      get { return this.ddbShow.Enabled; }
      set { this.ddbShow.Enabled = value; }
    }

    [Browsable(false)]
    public bool IsActive
    {
      get { return this.btnToggleActive.Checked; }
      // Setting the check state here raises no Click, so no toggle event reaches listeners.
      set { this.btnToggleActive.Checked = this.btnContextToggleActive.Checked = value; }
    }

    [Browsable(false)]
    public bool IsFavorite
    {
      get { return this.btnToggleFavorite.Checked; }
      set { this.btnToggleFavorite.Checked = this.btnContextToggleFavorite.Checked = value; }
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no el botón de Permisos.
    /// </summary>
    [Browsable(false)]
    public bool EnablePermissions
    {
      get { return this.btnPermissions.Enabled; }
      set { this.btnPermissions.Enabled = this.btnContextPermissions.Enabled = value; }
    }

    [Browsable(false)]
    public bool AllowEditLookupValues
    {
      get { return this.allowEditLookupValues; }
      set { this.allowEditLookupValues = value; }
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no el botón de Buenas prácticas.
    /// </summary>
    [Browsable(false)]
    public bool EnableBestPractice
    {
      get { return this.btnBestPractice.Enabled; }
      set { this.btnBestPractice.Enabled = value; }
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si está habilitado o no el botón a ExportToExcel.
    /// </summary>
    [Browsable(false)]
    public bool EnableExcel
    {
      get { return this.btnExcel.Enabled; }
      set { this.btnExcel.Enabled = this.btnExcel.Enabled = value; }
    }

    /// <summary>
    /// Obtiene o establece un valor si el botón Activar/Desactivar es visible o no.
    /// </summary>
    [Browsable(false)]
    public bool ShowToggleActive
    {
      get { return this.btnToggleActive.Visible; }
      set
      {
        this.btnToggleActive.Visible = this.btnContextToggleActive.Visible = value;
        // The IsActive column is shown or hidden together with the buttons.
        this.gridItemsView.RootTable.Columns["IsActive"].Visible = value;
      }
    }

    /// <summary>
    /// Obtiene o establece un valor si el botón Buenas prácticas es visible o no.
    /// </summary>
    [Browsable(false)]
    public bool ShowBestPractice
    {
      get { return this.btnBestPractice.Visible; }
      set { this.btnBestPractice.Visible = value; }
    }

    /// <summary>
    ///   Obtiene el identificador del elemento seleccionado.
    /// </summary>
    [Browsable(false)]
    public long SelectedItemID
    {
      get
      {
        // -1 is returned when there is no selection or the selected item has a negative position.
        // EntityID must hold a boxed long for the cast.
        return (this.gridItemsView.SelectedItems.Count != 0 && this.gridItemsView.SelectedItems[0].Position >= 0)
               ? (long)(this.gridItemsView.SelectedItems[0].GetRow()).Cells["EntityID"].Value
               : -1;
      }
    }

    public virtual string FilterComboText
    {
      get { return this.ddbShow.Text; }
      set { this.ddbShow.Text = value; }
    }

    /// <summary>
    /// Obtiene o establece el filtro de la vista seleccionado.
    /// </summary>
    [Browsable(false)]
    public virtual string SelectedViewFilter
    {
      get
      {
        // This combines the chosen view filter with the active-only condition, e.g. "IsFavorite =
        // True" becomes "IsFavorite = True and IsActive = True". An unknown combo text gives "",
        // and with active-only on that yields just "IsActive = True".
        string result = (this.m_viewFilters.ContainsKey(this.FilterComboText)) ? this.m_viewFilters[this.FilterComboText] : "";
        if (this.m_showOnlyActive)
        {
          if (result.Trim() != string.Empty)
          {
            result += " and ";
          }
          result += "IsActive = True";
        }

        return result;
      }
      // The setter takes a filter key, which is a combo caption, not a filter expression. The
      // getter looks that key up.
      set { this.FilterComboText = value; }
    }

    /// <summary>
    /// Obtiene o establece los filtros de vista usados en el combo.
    /// </summary>
    [Browsable(false)]
    public Dictionary<string, string> ViewFilters
    {
      set
      {
        // The dictionary is kept by reference, not copied. The value must not be null, since Count
        // is read below.
        this.m_viewFilters = value;
        // Clearing also removes the designer items for all and favourites, so only the given keys
        // remain.
        this.ddbShow.DropDownItems.Clear();
        if (value.Count > 0)
        {
          foreach (string key in value.Keys)
          {
            this.ddbShow.DropDownItems.Add(key);
          }

          // The first key in the dictionary's enumeration order becomes the initial view.
          this.ddbShow.Text = this.ddbShow.DropDownItems[0].Text;
        }

        // With no filters the label, separator and drop-down are all hidden.
        this.ddbShow.Visible = this.toolStripLabel1.Visible = this.toolStripSeparator3.Visible = (value.Count > 0);
      }
    }

    [Browsable(false)]
    public CEntityList.ListRow SelectedRow { get { return this.gridItemsView.SelectedDataSourceRow as CEntityList.ListRow; } }

    [Browsable(false)]
    public CEntityList.ListDataTable GridDataSource
    {
      // The cast throws if the grid is bound to anything other than a ListDataTable.
      get { return (CEntityList.ListDataTable)this.GridList.DataSource; }
      set { this.GridList.DataSource = value; }
    }

    [Browsable(false)]
    protected GridEX GridList
    {
      get { return this.gridItemsView; }
    }

    /// <summary>
    /// Obtiene o establece un valor con la colección de filas seleccionadas del grid <see cref="BaseListViewer.gridItemsView"/>.
    /// </summary>
    [Browsable(false)]
    public List<object> SelectedDataRows
    {
      get { return this.gridItemsView.SelectedDataRows; }
      set { this.gridItemsView.SelectedDataRows = value; }
    }

    /// <summary>
    /// Obtiene o establece un valor que indica si el botón <see cref="BaseListViewer.btnRefreshList"/> está habilitado o no.
    /// </summary>
    [Browsable(false)]
    public virtual bool ButtonRefreshListEnable
    {
      get { return this.btnRefreshList.Enabled; }
      set { this.btnRefreshList.Enabled = value; }
    }

    /// <summary> Permite ocultar la columna de icono activa o favorito </summary>
    protected bool ShowIconColumn
    {
      get
      {
        return this.gridItemsView.Tables[0].Columns["ItemIcon"].Visible;
      }
      set
      {
        // Tables[0] is the root table, so the ItemIcon column must exist there.
        this.gridItemsView.Tables[0].Columns["ItemIcon"].Visible = value;
      }
    }

    #endregion

    #region Eventos del Formulario.

    /// <summary>
    /// Maneja el evento DropDownItemClicked del control ddbShow para lanzar el evento <see cref="FilterViewChange"/>.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void ddbShow_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      try
      {
        // The text is set before the event is raised, so handlers reading SelectedViewFilter see
        // the new choice.
        this.ddbShow.Text = e.ClickedItem.Text;
        this.OnFilterViewChange(EventArgs.Empty);
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    #endregion Eventos del Formulario.

    #region Métodos privados.

    #endregion

    #region Strips

    private void btnContextShowGroupBox_Click(object sender, EventArgs e)
    {
      try
      {
        this.gridItemsView.GroupByBoxVisible = !this.gridItemsView.GroupByBoxVisible;
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    private void btnContextShowFilter_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.gridItemsView.FilterMode == FilterMode.Advanced)
        {
          this.gridItemsView.FilterMode = FilterMode.None;
        }
        else
        {
          this.gridItemsView.FilterMode = FilterMode.Advanced;
        }
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    #endregion

    protected virtual void FillIconColumnData(CEntityList data)
    {
    }

    /// <summary>
    /// Obtiene las imágenes para la columna de icono.
    /// </summary>
    /// <returns>Lista de imágenes, o null si no se muestra la columna de icono.</returns>
    protected virtual ImageList GetIconColumnImages()
    {
      return null;
    }

    private void BindImages()
    {
      // The favourite, active and item icons all share one image list. Value list entries
      // therefore point at absolute positions in that list.
      this.gridItemsView.ImageList = this.ilFavorite;

      GridEXValueListItemCollection favoriteColumnValues;
      GridEXValueListItemCollection activeColumnValues;

      if (this.gridItemsView.RootTable.Columns.Contains("IsFavorite"))
      {
        favoriteColumnValues = this.setImageColumnPrefs(this.gridItemsView.RootTable.Columns["IsFavorite"], SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.Headers.Favorite);

        this.ilFavorite.Images.Add("IsFavorite", SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.Favorite.IsFavorite);
        this.ilFavorite.Images.Add("IsNotFavorite", SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.Favorite.IsNotFavorite);

        // The true and false values map to the image indexes looked up by key, and the cell shows
        // no text.
        favoriteColumnValues.Add(new GridEXValueListItem(true, string.Empty, this.ilFavorite.Images.IndexOfKey("IsFavorite")));
        favoriteColumnValues.Add(new GridEXValueListItem(false, string.Empty, this.ilFavorite.Images.IndexOfKey("IsNotFavorite")));
      }
      if (this.gridItemsView.RootTable.Columns.Contains("IsActive"))
      {
        activeColumnValues = this.setImageColumnPrefs(this.gridItemsView.RootTable.Columns["IsActive"], null);

        this.ilFavorite.Images.Add("IsActive", SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.Active.IsActive);
        this.ilFavorite.Images.Add("IsNotActive", SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.Active.IsNotActive);

        activeColumnValues.Add(new GridEXValueListItem(true, string.Empty, this.ilFavorite.Images.IndexOfKey("IsActive")));
        activeColumnValues.Add(new GridEXValueListItem(false, string.Empty, this.ilFavorite.Images.IndexOfKey("IsNotActive")));
      }

      if (this.gridItemsView.RootTable.Columns.Contains("ItemIcon"))
      {
        ImageList imageList = this.GetIconColumnImages();
        if (imageList == null)
        {
          // With no icon images the column stays hidden, even though Bind always adds it.
          this.gridItemsView.RootTable.Columns["ItemIcon"].Visible = false;
        }
        else
        {
          activeColumnValues = this.setImageColumnPrefs(this.gridItemsView.RootTable.Columns["ItemIcon"], null);
          // Item icons are appended after whatever is already in the list. A value i maps to image
          // index+i, e.g. after the four favourite and active images, value 2 shows image 6.
          int index = this.ilFavorite.Images.Count;
          for (int i = 0; i < imageList.Images.Count; i++)
          {
            this.ilFavorite.Images.Add(imageList.Images[i]);
            activeColumnValues.Add(new GridEXValueListItem(i, string.Empty, index + i));
          }
        }
      }
    }

    /// <summary>
    /// Every image column gets the same setup: a 20-pixel width, no caption and a value list. The
    /// list is cleared before reuse, so entries from an earlier bind do not pile up.
    /// </summary>
    private GridEXValueListItemCollection setImageColumnPrefs(GridEXColumn gridEXColumn, System.Drawing.Image image)
    {
      if (image != null)
      {
        gridEXColumn.HeaderImage = image;
      }
      gridEXColumn.Width = 20;
      gridEXColumn.Caption = string.Empty;
      gridEXColumn.HasValueList = true;
      gridEXColumn.ValueList.Clear();
      return gridEXColumn.ValueList;
    }

    private void gridItemsView_LinkClicked(object sender, ColumnActionEventArgs e)
    {
    }

    private void cmbView_TextChanged(object sender, EventArgs e)
    {
      try
      {
        this.OnFilterViewChange(EventArgs.Empty);
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Only a CEntityList is bound; any other source is ignored. The order matters. The ItemIcon
    /// column must exist before FillIconColumnData writes to it and before the grid builds its
    /// columns. BindImages needs the grid columns, so it runs after DataSource is set. The filter
    /// event goes last so listeners filter the rows just bound.
    /// </summary>
    public override void Bind(object dataSource)
    {
      if (dataSource is CEntityList)
      {
        CEntityList data = (CEntityList)dataSource;
        this.EnsureItemIconColumn(data);

        this.FillIconColumnData(data);

        this.gridItemsView.DataSource = data.List;

        this.BindImages();

        this.OnFilterViewChange(EventArgs.Empty);
      }
    }

    private void EnsureItemIconColumn(CEntityList data)
    {
      if (!data.Tables[0].Columns.Contains("ItemIcon"))
      {
        // ItemIcon holds integer positions in the list returned by GetIconColumnImages.
        data.Tables[0].Columns.Add("ItemIcon", typeof(int));
      }
    }

    public override void ClearBinding()
    {
      this.gridItemsView.DataBindings.Clear();
    }

    /// <summary>
    /// Abre el diálogo de selección/consulta de elemento único, mostrando solo los elementos activos.
    /// </summary>
    public virtual void OpenDialogForSingleSelection()
    {
      // Cancel is the result unless something sets another one before the dialog closes.
      this.DialogResult = DialogResult.Cancel;
      this.gridItemsView.SelectionMode = Janus.Windows.GridEX.SelectionMode.SingleSelection;
      this.btnDelete.Enabled = false;
      this.btnNew.Enabled = false;
      this.btnPermissions.Enabled = false;
      this.btnBestPractice.Enabled = false;

      this.btnToggleActive.Visible = false;
      this.btnContextToggleActive.Visible = false;
      this.btnContextToggleFavorite.Visible = false;
      this.btnToggleFavorite.Visible = false; 
      // The IsActive and IsFavorite columns must exist in the root table.
      this.gridItemsView.RootTable.Columns["IsActive"].Visible = false;
      this.gridItemsView.RootTable.Columns["IsFavorite"].Visible = false;
      this.toolStripSeparator2.Visible = false;

      // Active-only makes SelectedViewFilter append "IsActive = True", and the filter event is
      // raised so listeners apply it at once.
      this.m_showOnlyActive = true;
      // This raises FilterViewChange through the same handler used for combo text changes.
      this.cmbView_TextChanged(this, EventArgs.Empty);
      this.contextMenu.Enabled = false;
      this.ShowBottomPanel = true;
      // ShowDialog throws on a form that is already visible, so the form is hidden first.
      this.Visible = false;

      this.ShowDialog();
    }

    protected Boolean allowEditLookupValues;

    protected System.Windows.Forms.ToolStripMenuItem btnContextDelete;
    protected System.Windows.Forms.ToolStripMenuItem btnContextNew;
    protected System.Windows.Forms.ToolStripMenuItem btnContextDuplicate;
    protected System.Windows.Forms.ToolStripMenuItem btnContextOpen;
    private System.Windows.Forms.ToolStripMenuItem btnContextPermissions;
    protected System.Windows.Forms.ToolStripMenuItem btnContextShowFilter;
    protected System.Windows.Forms.ToolStripMenuItem btnContextShowGroupBox;
    protected System.Windows.Forms.ToolStripMenuItem btnContextToggleActive;
    protected System.Windows.Forms.ToolStripMenuItem btnContextToggleFavorite;
    protected System.Windows.Forms.ToolStripButton btnDelete;
    private System.Windows.Forms.ToolStripButton btnExcel;
    protected System.Windows.Forms.ToolStripButton btnNew;
    protected System.Windows.Forms.ToolStripButton btnOpen;
    protected System.Windows.Forms.ToolStripButton btnPermissions;
    protected System.Windows.Forms.ToolStripButton btnBestPractice;
    protected System.Windows.Forms.ToolStripButton btnRefreshList;
    private System.Windows.Forms.ToolStripButton btnToggleActive;
    private System.Windows.Forms.ToolStripButton btnToggleFavorite;
    private System.ComponentModel.IContainer components;
    protected System.Windows.Forms.ContextMenuStrip contextMenu;
    private System.Windows.Forms.ToolStripDropDownButton ddbShow;
    private SelraNia.Client.UI.CommonControls.ABJanusGrid gridItemsView;
    private System.Windows.Forms.ImageList ilFavorite;
    private bool m_showOnlyActive;
    private Dictionary<string, string> m_viewFilters;
    protected System.Windows.Forms.ToolStrip toolStrip;
    protected System.Windows.Forms.ToolStripLabel toolStripLabel1;
    protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripMenuItem tsmiFilterAll;
    protected ToolStripButton btnDuplicate;
    private System.Windows.Forms.ToolStripMenuItem tsmiFilterFavorites;

    #region Eventos Nuevos/Refrescar.

    /// <summary>
    /// Maneja el evento Click de los botones Nuevo y de contexto btnContextNew para lanzar el manejador de eventos ManageOnNewEntity.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnNew_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnNewEntity();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    private void btnContextNew_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnNewEntity();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Dispara el evento <see cref="NewEntity"/>.
    /// </summary>
    private void ManageOnNewEntity()
    {
      this.OnNewEntity(EventArgs.Empty);
    }

    /// <summary>
    /// Dispara el evento <see cref="NewEntity"/> si está en uso.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnNewEntity(EventArgs e)
    {
      // Nothing happens when no one is subscribed.
      if (this.m_newEntity != null)
      {
        this.m_newEntity(this, e);
      }
    }

    /// <summary>
    /// Evento que es lanzado para indicar que se solicita la creación de una nueva entidad.
    /// </summary>
    public event EventHandler NewEntity
    {
      add { this.m_newEntity += value; }
      remove { this.m_newEntity -= value; }
    }

    /// <summary>
    /// Maneja el evento Click del botón Refrescar para lanzar ManageRefresh.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnRefreshList_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageRefresh(e);
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Lanza el evento RefreshView para refrescar el contenido de la lista.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void ManageRefresh(EventArgs e)
    {
      if (this.m_refresh != null)
      {
        this.m_refresh(this, e);
      }
    }
    private EventHandler m_newEntity;
    private EventHandler m_refresh;

    /// <summary>
    /// Evento que es lanzado para indicar que se han provocado cambios en el contenido del grid y los cambios deben ser refrescados.
    /// </summary>
    public event EventHandler RefreshView
    {
      add { this.m_refresh += value; }
      remove { this.m_refresh -= value; }
    }

    #endregion

    #region Eventos Abrir.

    /// <summary>
    /// Maneja el evento RowDoubleClick del control gridItemsView para lanzar el evento OpenCurrentItem.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    protected virtual void gridItemsView_DoubleClick(object sender, EventArgs e)
    {
      try
      {
        this.OpenCurrentItem();

        // This check runs after the open handlers. When permissions are disabled and lookup values
        // may not be edited, the user is told that the item cannot be edited.
        if (!this.EnablePermissions && !this.AllowEditLookupValues)
        {
          LocalizedMessageBox.Show(MsgLib.TypeEditError, SelraNia.Shared.Resources.Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Asterisk);
        }
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Maneja el evento Click de los botones Abrir y de contexto btnContextOpen para lanzar el evento OpenCurrentItem.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnContextOpen_Click(object sender, EventArgs e)
    {
      try
      {
        this.OpenCurrentItem();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Maneja el evento Click del botón Abrir para lanzar el evento OpenCurrentItem.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnOpen_Click(object sender, EventArgs e)
    {
      try
      {
        this.OpenCurrentItem();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Abre el item actual (si es que existe algún item seleccionado en el grid de items), lanzando el evento <see cref="Open"/>.
    /// </summary>
    protected void OpenCurrentItem()
    {
      if (this.gridItemsView.SelectedItems.Count == 0)
      {
        return;
      }
      // Items with a negative position are not data rows and are skipped.
      if (this.gridItemsView.SelectedItems[0].Position < 0)
      {
        return;
      }
      // The grid's data rows must be DataRowView instances. This holds when the grid is bound to a
      // DataTable, as Bind does.
      DataRow dr = ((DataRowView)(this.gridItemsView.SelectedItems[0].GetRow().DataRow)).Row;
      this.OnOpen(new DataRowEventArgs(dr));
    }

    /// <summary>
    /// En caso de estar asociado el evento <see cref="Open"/> lo lanza.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnOpen(DataRowEventArgs e)
    {
      if (this.Open != null)
      {
        this.Open(this, e);
      }
    }

    /// <summary>
    /// Evento que es lanzado para indicar que la entidad seleccionada debe ser abierta.
    /// </summary>
    public event EventHandler<DataRowEventArgs> Open;

    #endregion

    #region ExportToExcel.

    /// <summary>
    /// Maneja el evento Click del botón Excel para lanzar <see cref="ManageOnExcel"/>.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnExcel_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnExcel();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Lanza la acción <see cref="OnExportToExcel"/>
    /// </summary>
    private void ManageOnExcel()
    {
      // Export needs a selected data row; without one nothing is raised.
      DataRow dr = this.gridItemsView.SelectedDataSourceRow;
      if (dr == null)
      {
        return;
      }
      this.OnExportToExcel(new DataRowEventArgs(dr));
    }

    /// <summary>
    /// Dispara el evento <see cref="ExportToExcel"/> si está en uso.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnExportToExcel(DataRowEventArgs e)
    {
      if (this.ExportToExcel != null)
      {
        this.ExportToExcel(this, e);
      }
    }

    /// <summary>
    /// Evento que es lanzado para indicar que la lista debe ser exportada a Excel.
    /// </summary>
    public event EventHandler<DataRowEventArgs> ExportToExcel;

    #endregion

    #region Eventos Duplicar.

    /// <summary>
    /// Maneja el evento Click de los botones Duplicar y de contexto btnContextDuplicate para lanzar el evento
    /// <see cref="ManageOnDuplicate"/>.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnDuplicate_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnDuplicate();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    private void btnContextDuplicate_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnDuplicate();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Lanza el evento Duplicar.
    /// </summary>
    private void ManageOnDuplicate()
    {
      if (this.gridItemsView.SelectedItems.Count == 0)
      {
        return;
      }
      DataRow dr = ((DataRowView)(this.gridItemsView.SelectedItems[0].GetRow().DataRow)).Row;
      this.OnDuplicate(new DataRowEventArgs(dr));
    }

    /// <summary>
    /// Dispara el evento <see cref="Duplicate"/> si está en uso.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnDuplicate(DataRowEventArgs e)
    {
      if (this.Duplicate != null)
      {
        this.Duplicate(this, e);
      }
    }

    /// <summary>
    /// Evento que es lanzado para indicar que la entidad seleccionada debe ser duplicada.
    /// </summary>
    public event EventHandler<DataRowEventArgs> Duplicate;

    #endregion

    #region Eventos Eliminar.

    /// <summary>
    /// Maneja el evento Click del botón Elminar y del botón de contexto btnContextDelete para lanzar el evento ManageOnDelete.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnDelete_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnDelete();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    private void btnContextDelete_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnDelete();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Lanza el evento Eliminar.
    /// </summary>
    private void ManageOnDelete()
    {
      if (this.gridItemsView.SelectedItems.Count == 0)
      {
        return;
      }
      DataRow dr = ((DataRowView)(this.gridItemsView.SelectedItems[0].GetRow().DataRow)).Row;
      this.OnDelete(new DataRowEventArgs(dr));
    }

    /// <summary>
    /// Dispara el evento <see cref="Delete"/> si está en uso.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnDelete(DataRowEventArgs e)
    {
      if (this.Delete != null)
      {
        this.Delete(this, e);
      }
    }

    /// <summary>
    /// Evento que es lanzado para indicar que la entidad seleccionada debe ser eliminada.
    /// </summary>
    public event EventHandler<DataRowEventArgs> Delete;

    #endregion

    #region Eventos Favorito.

    /// <summary>
    ///   Maneja el evento Click del botón Favorito y el btnContextToggleFavorite del menú de contexto para lanzar el evento
    ///   <see cref="ManageOnToggleFavorite"/> y actualizar el estado de los botones Favorito en la barra de botones y del menú de
    ///   contexto.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnToggleFavorite_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnToggleFavorite();
        // On success the context item is made to match the toolbar button, so the two never
        // disagree.
        this.btnContextToggleFavorite.Checked = this.btnToggleFavorite.Checked;
      }
      catch (Exception ex)
      {
        // With CheckOnClick the button has already flipped before this handler runs. On failure
        // both buttons go back to the state before the click, e.g. unchecked, then clicked to
        // checked, then a handler throws, so both end unchecked.
        this.btnContextToggleFavorite.Checked = this.btnToggleFavorite.Checked = !this.btnToggleFavorite.Checked;
        this.HandleException(ex);
      }
    }

    private void btnContextToggleFavorite_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnToggleFavorite();
        this.btnToggleFavorite.Checked = this.btnContextToggleFavorite.Checked;
      }
      catch (Exception ex)
      {
        // Same rollback as the toolbar handler, starting from the context item's already flipped
        // state.
        this.btnContextToggleFavorite.Checked = this.btnToggleFavorite.Checked = !this.btnContextToggleFavorite.Checked;
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Lanza el evento ToggleFavorite.
    /// </summary>
    private void ManageOnToggleFavorite()
    {
      if (this.gridItemsView.SelectedItems.Count == 0)
      {
        return;
      }
      DataRow dr = ((DataRowView)(this.gridItemsView.SelectedItems[0].GetRow().DataRow)).Row;
      DataRowEventArgs args = new DataRowEventArgs(dr);
      this.OnToggleFavorite(args);
      if (args.Cancel)
      {
        // A handler that sets Cancel gets the toolbar button flipped back. The calling click
        // handler then copies check states between the toolbar and the context item.
        this.btnToggleFavorite.Checked = !this.btnToggleFavorite.Checked;
      }
    }

    /// <summary>
    /// Dispara el evento <see cref="ToggleFavorite"/> si está en uso.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnToggleFavorite(DataRowEventArgs e)
    {
      if (this.ToggleFavorite != null)
      {
        this.ToggleFavorite(this, e);
      }
    }

    /// <summary>
    /// Evento que es lanzado para indicar que se debe cambiar el estado de favorito de la entidad seleccionada.
    /// </summary>
    public event EventHandler<DataRowEventArgs> ToggleFavorite;

    #endregion

    #region Eventos Activo/Desactivo.

    /// <summary>
    ///   Maneja el evento Click del botón Activar/Desactivar y del btnContextToggleActive de contexto para lanzar el evento
    ///   <see cref="ManageOnToggleActive"/> y actualizar el estado de los botones Activar/Desactivar en la barra de botones y
    ///   del menú de contexto.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnToggleActive_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnToggleActive();
        this.btnContextToggleActive.Checked = this.btnToggleActive.Checked;
      }
      catch (Exception ex)
      {
        // With CheckOnClick the button has already flipped. On failure both toolbar and context
        // item return to the state before the click.
        this.btnContextToggleActive.Checked = this.btnToggleActive.Checked = !this.btnToggleActive.Checked;
        this.HandleException(ex);
      }
    }

    private void btnContextToggleActive_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnToggleActive();
        this.btnToggleActive.Checked = this.btnContextToggleActive.Checked;
      }
      catch (Exception ex)
      {
        this.btnContextToggleActive.Checked = this.btnToggleActive.Checked = !this.btnContextToggleActive.Checked;
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Lanza el evento ToggleEnabled.
    /// </summary>
    private void ManageOnToggleActive()
    {
      if (this.gridItemsView.SelectedItems.Count == 0)
      {
        return;
      }
      DataRow dr = ((DataRowView)(this.gridItemsView.SelectedItems[0].GetRow().DataRow)).Row;
      this.OnToggleEnabled(new DataRowEventArgs(dr));
      // Selection listeners are notified again after the toggle, so they can refresh anything that
      // depends on the row's new active state.
      this.OnGridSelectionChanged(new DataRowEventArgs(dr));
    }

    /// <summary>
    /// Dispara el evento <see cref="ToggleEnabled"/> si está en uso.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnToggleEnabled(DataRowEventArgs e)
    {
      if (this.ToggleEnabled != null)
      {
        this.ToggleEnabled(this, e);
      }
    }

    /// <summary>
    /// Evento que es lanzado para indicar que se debe activar o desactivar la entidad seleccionada.
    /// </summary>
    public event EventHandler<DataRowEventArgs> ToggleEnabled;

    #endregion

    #region Eventos Permisos.

    /// <summary>
    /// Maneja el evento Click de los botones Permisos y de contexto btnContextPermissions para lanzar el evento ManageOnPermissions.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnPermissions_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnPermissions();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    private void btnContextPermissions_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnPermissions();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Lanza el evento Permissions.
    /// </summary>
    private void ManageOnPermissions()
    {
      if (this.gridItemsView.SelectedItems.Count == 0)
      {
        return;
      }
      DataRow dr = ((DataRowView)(this.gridItemsView.SelectedItems[0].GetRow().DataRow)).Row;
      this.OnPermissions(new DataRowEventArgs(dr));
    }

    /// <summary>
    /// Dispara el evento <see cref="Permissions"/> si está en uso.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnPermissions(DataRowEventArgs e)
    {
      if (this.Permissions != null)
      {
        this.Permissions(this, e);
      }
    }

    /// <summary>
    /// Evento que es lanzado para indicar que se deben gestionar los permisos de la entidad seleccionada.
    /// </summary>
    public event EventHandler<DataRowEventArgs> Permissions;

    #endregion

    #region Eventos BestPractice.

    /// <summary>
    /// Maneja el evento Click del botón BestPractice para lanzar el evento BestPractice.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void btnBestPractice_Click(object sender, EventArgs e)
    {
      try
      {
        this.ManageOnBestPractice();
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// Lanza el evento BestPractice.
    /// </summary>
    private void ManageOnBestPractice()
    {
      if (this.gridItemsView.SelectedItems.Count == 0)
      {
        return;
      }
      DataRow dr = ((DataRowView)(this.gridItemsView.SelectedItems[0].GetRow().DataRow)).Row;
      this.OnBestPractice(new DataRowEventArgs(dr));
    }

    /// <summary>
    /// Dispara el evento <see cref="BestPractice"/> si está en uso.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnBestPractice(DataRowEventArgs e)
    {
      if (this.BestPractice != null)
      {
        this.BestPractice(this, e);
      }
    }

    /// <summary>
    /// Evento que es lanzado para indicar que se deben mostrar las buenas prácticas de la entidad seleccionada.
    /// </summary>
    public event EventHandler<DataRowEventArgs> BestPractice;

    #endregion

    #region Eventos Selección.

    /// <summary>
    /// Maneja el evento SelectionChanged del control gridItemsView y dispara el evento
    /// <see cref="GridSelectionChanged"/> si está en uso.
    /// </summary>
    /// <param name="sender">Referencia al control que dispara el evento.</param>
    /// <param name="e">Estructura con parámetros adicionales del evento.</param>
    private void gridItemsView_SelectionChanged(object sender, EventArgs e)
    {
      try
      {
        // Nothing is raised for an empty selection or an item with a negative position. The "as"
        // cast below also skips rows that are not DataRowView.
        if (this.gridItemsView.SelectedItems.Count == 0 || this.gridItemsView.SelectedItems[0].Position < 0)
        {
          return;
        }
        DataRowView drv = this.gridItemsView.SelectedItems[0].GetRow().DataRow as DataRowView;

        if (drv == null)
        {
          return;
        }

        DataRow selectedDR = drv.Row;

        this.OnGridSelectionChanged(new DataRowEventArgs(selectedDR));
      }
      catch (Exception ex)
      {
        this.HandleException(ex);
      }
    }

    /// <summary>
    /// En caso de estar asociado el evento <see cref="GridSelectionChanged"/> lo lanza.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnGridSelectionChanged(DataRowEventArgs e)
    {
      if (this.GridSelectionChanged != null)
      {
        this.GridSelectionChanged(this, e);
      }
    }

    /// <summary>
    /// Evento que es lanzado para indicar que la selección de la entidad en la lista ha cambiado.
    /// </summary>
    public event EventHandler<DataRowEventArgs> GridSelectionChanged;

    /// <summary>
    /// Evento que es lanzado cuando cambia la vista de filtrado.
    /// </summary>
    public event EventHandler FilterViewChange;

    /// <summary>
    /// En caso de estar asociado el evento <see cref="FilterViewChange"/> lo lanza si ocurrio un cambio en la vista del
    /// filtro de búsqueda.
    /// </summary>
    /// <param name="e"> Estructura con parámetros adicionales del evento.</param>
    private void OnFilterViewChange(EventArgs e)
    {
      if (this.FilterViewChange != null)
      {
        this.FilterViewChange(this, e);
      }
    }

    #endregion Eventos Selección.
  }
}
