namespace SelraNia.Client.View.Forms {
    using SelraNia.Client.View.Controls;
    using SelraNia.Client.View.CommonControls;
    
    
    partial class EntityForm {
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        #region Windows Form Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntityForm));
            this.menuBtnSend = new Janus.Windows.Ribbon.ButtonCommand();
            this.menuBtnSave = new Janus.Windows.Ribbon.ButtonCommand();
            this.menuDropDownComplete = new Janus.Windows.Ribbon.DropDownCommand();
            this.menuBtnFreeze = new Janus.Windows.Ribbon.ButtonCommand();
            this.menuBtnCancel = new Janus.Windows.Ribbon.ButtonCommand();
            this.menuBtnCompleteAndArchive = new Janus.Windows.Ribbon.DropDownCommand();
            this.menuBtnDuplicate = new Janus.Windows.Ribbon.ButtonCommand();
            this.menuDropDownDelete = new Janus.Windows.Ribbon.DropDownCommand();
            this.menuBtnDeleteAndArchive = new Janus.Windows.Ribbon.ButtonCommand();
            this.separatorCommand1 = new Janus.Windows.Ribbon.SeparatorCommand();
            this.menuBtnExit = new Janus.Windows.Ribbon.ButtonCommand();
            this.ribbonGroup1 = new Janus.Windows.Ribbon.RibbonGroup();
            this.btnPublish = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnRespond = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnSave = new Janus.Windows.Ribbon.ButtonCommand();
            this.dropDownComplete = new Janus.Windows.Ribbon.DropDownCommand();
            this.cmdFreeze = new Janus.Windows.Ribbon.DropDownCommand();
            this.cmdCancel = new Janus.Windows.Ribbon.DropDownCommand();
            this.cmdCompleteAndArchive = new Janus.Windows.Ribbon.DropDownCommand();
            this.btnReopen = new Janus.Windows.Ribbon.ButtonCommand();
            this.dropDownDelete = new Janus.Windows.Ribbon.DropDownCommand();
            this.cmdArchive = new Janus.Windows.Ribbon.DropDownCommand();
            this.btnEdit = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnRefresh = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnCarryForward = new Janus.Windows.Ribbon.ButtonCommand();
            this.grpRespond = new Janus.Windows.Ribbon.RibbonGroup();
            this.btnImOnIt = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnForward = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnDecline = new Janus.Windows.Ribbon.ButtonCommand();
            this.dropDownEmail = new Janus.Windows.Ribbon.DropDownCommand();
            this.cmdEmailEveryone = new Janus.Windows.Ribbon.DropDownCommand();
            this.cmdEmailInitiatorOnly = new Janus.Windows.Ribbon.DropDownCommand();
            this.btnAddUsers = new Janus.Windows.Ribbon.ButtonCommand();
            this.grpProcess = new Janus.Windows.Ribbon.RibbonGroup();
            this.btnDuplicate = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnDiscardChanges = new Janus.Windows.Ribbon.ButtonCommand();
            this.grpReview = new Janus.Windows.Ribbon.RibbonGroup();
            this.btnCheckSpelling = new Janus.Windows.Ribbon.ButtonCommand();
            this.uiPanelManager1 = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.delegatePanel = new Janus.Windows.UI.Dock.UIPanel();
            this.delegatePanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.delegateControl1 = new SelraNia.Client.View.CommonControls.DelegateControl();
            this.uiPanelReminders = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanelRemindersContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.remindersView1 = new SelraNia.Client.View.Controls.RemindersView();
            this.uiPanelGroupSubItemsAttachments = new Janus.Windows.UI.Dock.UIPanelGroup();
            this.attachmentsPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.attachmentsPanelCaptionContainer = new Janus.Windows.UI.Dock.UIPanelCaptionContainer();
            this.attachmentsLink = new System.Windows.Forms.LinkLabel();
            this.uiPanel1Container = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.ribbonAttachmentsView1 = new SelraNia.Client.View.Controls.RibbonAttachmentsView();
            this.subItemsPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.subItemsPanelCaptionContainer = new Janus.Windows.UI.Dock.UIPanelCaptionContainer();
            this.subActionsLink = new System.Windows.Forms.LinkLabel();
            this.subItemsPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.subItemsView1 = new SelraNia.Client.View.Controls.SubItemsView();
            this.basicDetailsPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.basicDetailsPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.cDocBasicDetailsView1 = new SelraNia.Client.View.Controls.CDocBasicDetailsView();
            this.respondPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.respondPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.uiPanelCreatorFields = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanelCreatorFieldsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.descriptionPanel = new Janus.Windows.UI.Dock.UIPanel();
            this.descriptionPanelContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.descriptionPanel1 = new SelraNia.Client.View.Controls.DescriptionPanel();
            this.uiPanelGroup1 = new Janus.Windows.UI.Dock.UIPanelGroup();
            this.ribbonTab2 = new Janus.Windows.Ribbon.RibbonTab();
            this.grpShow = new Janus.Windows.Ribbon.RibbonGroup();
            this.btnNormalView = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnAttachmentsView = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnProcessExplorerView = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnGraphicProcessExplorerView = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnResponsesView = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnBestPracticeView = new Janus.Windows.Ribbon.ButtonCommand();
            this.dropDownMore = new Janus.Windows.Ribbon.DropDownCommand();
            this.cmdOptions = new Janus.Windows.Ribbon.DropDownCommand();
            this.cmdEditResponses = new Janus.Windows.Ribbon.DropDownCommand();
            this.menuDropDownPrint = new Janus.Windows.Ribbon.DropDownCommand();
            this.menuButtonPrintDetails = new Janus.Windows.Ribbon.ButtonCommand();
            this.menuButtonPrintPreview = new Janus.Windows.Ribbon.ButtonCommand();
            this.menuButtonPrintOptions = new Janus.Windows.Ribbon.ButtonCommand();
            this.menuButtonPrintUtemUpdates = new Janus.Windows.Ribbon.ButtonCommand();
            this.buttonCommand2 = new Janus.Windows.Ribbon.ButtonCommand();
            this.cbSplitItems = new Janus.Windows.Ribbon.CheckBoxCommand();
            this.btnScheduleTask = new Janus.Windows.Ribbon.ButtonCommand();
            this.btnLabel = new Janus.Windows.Ribbon.ButtonCommand();
            ((System.ComponentModel.ISupportInitialize)(this.officeFormAdorner1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.delegatePanel)).BeginInit();
            this.delegatePanel.SuspendLayout();
            this.delegatePanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelReminders)).BeginInit();
            this.uiPanelReminders.SuspendLayout();
            this.uiPanelRemindersContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelGroupSubItemsAttachments)).BeginInit();
            this.uiPanelGroupSubItemsAttachments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.attachmentsPanel)).BeginInit();
            this.attachmentsPanel.SuspendLayout();
            this.attachmentsPanelCaptionContainer.SuspendLayout();
            this.uiPanel1Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.subItemsPanel)).BeginInit();
            this.subItemsPanel.SuspendLayout();
            this.subItemsPanelCaptionContainer.SuspendLayout();
            this.subItemsPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.basicDetailsPanel)).BeginInit();
            this.basicDetailsPanel.SuspendLayout();
            this.basicDetailsPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.respondPanel)).BeginInit();
            this.respondPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelCreatorFields)).BeginInit();
            this.uiPanelCreatorFields.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionPanel)).BeginInit();
            this.descriptionPanel.SuspendLayout();
            this.descriptionPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup1)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon1
            // 
            this.ribbon1.ControlBoxDoubleClickAction = Janus.Windows.Ribbon.ControlBoxDoubleClickAction.DeferToOS;
            this.ribbon1.ControlBoxMenu.LeftCommands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.menuBtnSend,
            this.menuBtnSave,
            this.menuDropDownComplete,
            this.menuBtnDuplicate,
            this.menuDropDownDelete,
            this.separatorCommand1,
            this.menuBtnExit,
            this.menuDropDownPrint});
            this.ribbon1.ControlBoxMenu.SuperTipSettings.ImageListProvider = this.ribbon1.ControlBoxMenu;
            this.ribbon1.Office2007CustomColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.ribbon1, "ribbon1");
            this.ribbon1.ShowCustomizeButton = false;
            this.ribbon1.ShowQuickCustomizeMenu = false;
            this.ribbon1.SuperTipComponent.AutoPopDelay = 2000;
            this.ribbon1.SuperTipComponent.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ribbon1.SuperTipComponent.ImageList = null;
            this.ribbon1.Tabs.AddRange(new Janus.Windows.Ribbon.RibbonTab[] {
            this.ribbonTab2});
            this.ribbon1.SelectedTabChanged += new Janus.Windows.Ribbon.TabEventHandler(this.ribbon1_SelectedTabChanged);
            this.ribbon1.DoubleClick += new System.EventHandler(this.ribbon1_DoubleClick);
            // 
            // ribbonTab1
            // 
            this.ribbonTab1.Groups.AddRange(new Janus.Windows.Ribbon.RibbonGroup[] {
            this.ribbonGroup1,
            this.grpRespond,
            this.grpProcess,
            this.grpReview});
            resources.ApplyResources(this.ribbonTab1, "ribbonTab1");
            // 
            // grpProperties
            // 
            this.grpProperties.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnAddUsers,
            this.dropDownMore,
            this.cbSplitItems,
            this.btnScheduleTask,
            this.btnLabel});
            this.grpProperties.DialogButtonSuperTipSettings.ImageListProvider = this.grpProperties;
            this.grpProperties.SuperTipSettings.ImageListProvider = this.grpProperties;
            // 
            // btnOptions
            // 
            resources.ApplyResources(this.btnOptions, "btnOptions");
            this.btnOptions.SuperTipSettings.HeaderText = resources.GetString("btnOptions.SuperTipSettings.HeaderText");
            this.btnOptions.SuperTipSettings.ImageListProvider = this.btnOptions;
            this.btnOptions.SuperTipSettings.Text = resources.GetString("btnOptions.SuperTipSettings.Text");
            // 
            // btnHighPriority
            // 
            resources.ApplyResources(this.btnHighPriority, "btnHighPriority");
            this.btnHighPriority.SuperTipSettings.HeaderText = resources.GetString("btnHighPriority.SuperTipSettings.HeaderText");
            this.btnHighPriority.SuperTipSettings.ImageListProvider = this.btnHighPriority;
            this.btnHighPriority.SuperTipSettings.Text = resources.GetString("btnHighPriority.SuperTipSettings.Text");
            // 
            // btnLowPriority
            // 
            resources.ApplyResources(this.btnLowPriority, "btnLowPriority");
            this.btnLowPriority.SuperTipSettings.ImageListProvider = this.btnLowPriority;
            this.btnLowPriority.SuperTipSettings.Text = resources.GetString("btnLowPriority.SuperTipSettings.Text");
            // 
            // menuBtnSend
            // 
            resources.ApplyResources(this.menuBtnSend, "menuBtnSend");
            this.menuBtnSend.Key = "menuBtnSend";
            this.menuBtnSend.Name = "menuBtnSend";
            this.menuBtnSend.SuperTipSettings.HeaderText = resources.GetString("menuBtnSend.SuperTipSettings.HeaderText");
            this.menuBtnSend.SuperTipSettings.ImageListProvider = this.menuBtnSend;
            this.menuBtnSend.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuBtnSend_Click);
            // 
            // menuBtnSave
            // 
            resources.ApplyResources(this.menuBtnSave, "menuBtnSave");
            this.menuBtnSave.Key = "menuBtnSave";
            this.menuBtnSave.Name = "menuBtnSave";
            this.menuBtnSave.SuperTipSettings.HeaderText = resources.GetString("menuBtnSave.SuperTipSettings.HeaderText");
            this.menuBtnSave.SuperTipSettings.ImageListProvider = this.menuBtnSave;
            this.menuBtnSave.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuBtnSave_Click);
            // 
            // menuDropDownComplete
            // 
            this.menuDropDownComplete.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.menuBtnFreeze,
            this.menuBtnCancel,
            this.menuBtnCompleteAndArchive});
            this.menuDropDownComplete.DropDownStyle = Janus.Windows.Ribbon.DropDownButtonStyle.WithButtonClick;
            resources.ApplyResources(this.menuDropDownComplete, "menuDropDownComplete");
            this.menuDropDownComplete.Key = "menuDropDownComplete";
            this.menuDropDownComplete.Name = "menuDropDownComplete";
            this.menuDropDownComplete.SuperTipSettings.HeaderText = resources.GetString("menuDropDownComplete.SuperTipSettings.HeaderText");
            this.menuDropDownComplete.SuperTipSettings.ImageListProvider = this.menuDropDownComplete;
            this.menuDropDownComplete.Click += new  Janus.Windows.Ribbon.CommandEventHandler(this.menuDropDownComplete_Click);
            // 
            // menuBtnFreeze
            // 
            resources.ApplyResources(this.menuBtnFreeze, "menuBtnFreeze");
            this.menuBtnFreeze.Key = "menuBtnFreeze";
            this.menuBtnFreeze.Name = "menuBtnFreeze";
            this.menuBtnFreeze.SuperTipSettings.HeaderText = resources.GetString("menuBtnFreeze.SuperTipSettings.HeaderText");
            this.menuBtnFreeze.SuperTipSettings.ImageListProvider = this.menuBtnFreeze;
            this.menuBtnFreeze.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuBtnFreeze_Click);
            // 
            // menuBtnCancel
            // 
            resources.ApplyResources(this.menuBtnCancel, "menuBtnCancel");
            this.menuBtnCancel.Key = "menuBtnCancel";
            this.menuBtnCancel.Name = "menuBtnCancel";
            this.menuBtnCancel.SuperTipSettings.HeaderText = resources.GetString("menuBtnCancel.SuperTipSettings.HeaderText");
            this.menuBtnCancel.SuperTipSettings.ImageListProvider = this.menuBtnCancel;
            this.menuBtnCancel.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuBtnCancel_Click);
            // 
            // menuBtnCompleteAndArchive
            // 
            resources.ApplyResources(this.menuBtnCompleteAndArchive, "menuBtnCompleteAndArchive");
            this.menuBtnCompleteAndArchive.Key = "dropDownCommand1";
            this.menuBtnCompleteAndArchive.Name = "menuBtnCompleteAndArchive";
            this.menuBtnCompleteAndArchive.SuperTipSettings.ImageListProvider = this.menuBtnCompleteAndArchive;
            this.menuBtnCompleteAndArchive.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuBtnCompleteAndArchive_Click);
            // 
            // menuBtnDuplicate
            // 
            resources.ApplyResources(this.menuBtnDuplicate, "menuBtnDuplicate");
            this.menuBtnDuplicate.Key = "menuBtnDuplicate";
            this.menuBtnDuplicate.Name = "menuBtnDuplicate";
            this.menuBtnDuplicate.SuperTipSettings.HeaderText = resources.GetString("menuBtnDuplicate.SuperTipSettings.HeaderText");
            this.menuBtnDuplicate.SuperTipSettings.ImageListProvider = this.menuBtnDuplicate;
            this.menuBtnDuplicate.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuBtnDuplicate_Click);
            // 
            // menuDropDownDelete
            // 
            this.menuDropDownDelete.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.menuBtnDeleteAndArchive});
            this.menuDropDownDelete.DropDownStyle = Janus.Windows.Ribbon.DropDownButtonStyle.WithButtonClick;
            resources.ApplyResources(this.menuDropDownDelete, "menuDropDownDelete");
            this.menuDropDownDelete.Key = "menuDropDownDelete";
            this.menuDropDownDelete.Name = "menuDropDownDelete";
            this.menuDropDownDelete.SuperTipSettings.HeaderText = resources.GetString("menuDropDownDelete.SuperTipSettings.HeaderText");
            this.menuDropDownDelete.SuperTipSettings.ImageListProvider = this.menuDropDownDelete;
            this.menuDropDownDelete.Click += new  Janus.Windows.Ribbon.CommandEventHandler(this.menuDropDownDelete_Click);
            // 
            // menuBtnDeleteAndArchive
            // 
            resources.ApplyResources(this.menuBtnDeleteAndArchive, "menuBtnDeleteAndArchive");
            this.menuBtnDeleteAndArchive.Key = "menuBtnDeleteAndArchive";
            this.menuBtnDeleteAndArchive.Name = "menuBtnDeleteAndArchive";
            this.menuBtnDeleteAndArchive.SuperTipSettings.HeaderText = resources.GetString("menuBtnDeleteAndArchive.SuperTipSettings.HeaderText");
            this.menuBtnDeleteAndArchive.SuperTipSettings.ImageListProvider = this.menuBtnDeleteAndArchive;
            this.menuBtnDeleteAndArchive.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuBtnDeleteAndArchive_Click);
            // 
            // separatorCommand1
            // 
            this.separatorCommand1.Key = "separatorCommand1";
            this.separatorCommand1.Name = "separatorCommand1";
            // 
            // menuBtnExit
            // 
            resources.ApplyResources(this.menuBtnExit, "menuBtnExit");
            this.menuBtnExit.Key = "menuBtnExit";
            this.menuBtnExit.Name = "menuBtnExit";
            this.menuBtnExit.SuperTipSettings.HeaderText = resources.GetString("menuBtnExit.SuperTipSettings.HeaderText");
            this.menuBtnExit.SuperTipSettings.ImageListProvider = this.menuBtnExit;
            this.menuBtnExit.SuperTipSettings.Text = resources.GetString("menuBtnExit.SuperTipSettings.Text");
            this.menuBtnExit.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuBtnExit_Click);
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.AllowAutoSizeItems = false;
            this.ribbonGroup1.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnPublish,
            this.btnRespond,
            this.btnSave,
            this.dropDownComplete,
            this.btnReopen,
            this.dropDownDelete,
            this.btnEdit,
            this.btnRefresh,
            this.btnCarryForward});
            this.ribbonGroup1.DialogButtonSuperTipSettings.ImageListProvider = this.ribbonGroup1;
            this.ribbonGroup1.Key = "ribbonGroup1";
            resources.ApplyResources(this.ribbonGroup1, "ribbonGroup1");
            this.ribbonGroup1.Name = "ribbonGroup1";
            this.ribbonGroup1.SuperTipSettings.ImageListProvider = this.ribbonGroup1;
            // 
            // btnPublish
            // 
            resources.ApplyResources(this.btnPublish, "btnPublish");
            this.btnPublish.Key = "buttonCommand1";
            this.btnPublish.Name = "btnPublish";
            this.btnPublish.SuperTipSettings.HeaderText = resources.GetString("btnPublish.SuperTipSettings.HeaderText");
            this.btnPublish.SuperTipSettings.ImageListProvider = this.btnPublish;
            this.btnPublish.SuperTipSettings.Text = resources.GetString("btnPublish.SuperTipSettings.Text");
            this.btnPublish.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnPublish_Click);
            // 
            // btnRespond
            // 
            resources.ApplyResources(this.btnRespond, "btnRespond");
            this.btnRespond.Key = "btnRespond";
            this.btnRespond.Name = "btnRespond";
            this.btnRespond.SuperTipSettings.HeaderText = resources.GetString("btnRespond.SuperTipSettings.HeaderText");
            this.btnRespond.SuperTipSettings.ImageListProvider = this.btnRespond;
            this.btnRespond.SuperTipSettings.Text = resources.GetString("btnRespond.SuperTipSettings.Text");
            this.btnRespond.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnReply_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Key = "btnSave";
            this.btnSave.Name = "btnSave";
            this.btnSave.SuperTipSettings.HeaderText = resources.GetString("btnSave.SuperTipSettings.HeaderText");
            this.btnSave.SuperTipSettings.ImageListProvider = this.btnSave;
            this.btnSave.SuperTipSettings.Text = resources.GetString("btnSave.SuperTipSettings.Text");
            this.btnSave.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnSave_Click);
            // 
            // dropDownComplete
            // 
            this.dropDownComplete.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.cmdFreeze,
            this.cmdCancel,
            this.cmdCompleteAndArchive});
            this.dropDownComplete.DropDownStyle = Janus.Windows.Ribbon.DropDownButtonStyle.WithButtonClick;
            resources.ApplyResources(this.dropDownComplete, "dropDownComplete");
            this.dropDownComplete.Key = "dropDownComplete";
            this.dropDownComplete.Name = "dropDownComplete";
            this.dropDownComplete.SuperTipSettings.HeaderText = resources.GetString("dropDownComplete.SuperTipSettings.HeaderText");
            this.dropDownComplete.SuperTipSettings.ImageListProvider = this.dropDownComplete;
            this.dropDownComplete.SuperTipSettings.Text = resources.GetString("dropDownComplete.SuperTipSettings.Text");
            this.dropDownComplete.Click += new  Janus.Windows.Ribbon.CommandEventHandler(this.dropDownComplete_Click);
            // 
            // cmdFreeze
            // 
            resources.ApplyResources(this.cmdFreeze, "cmdFreeze");
            this.cmdFreeze.Key = "cmdFreeze";
            this.cmdFreeze.Name = "cmdFreeze";
            this.cmdFreeze.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.cmdFreeze.SuperTipSettings.HeaderText = resources.GetString("cmdFreeze.SuperTipSettings.HeaderText");
            this.cmdFreeze.SuperTipSettings.ImageListProvider = this.cmdFreeze;
            this.cmdFreeze.SuperTipSettings.Text = resources.GetString("cmdFreeze.SuperTipSettings.Text");
            this.cmdFreeze.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.cmdFreeze_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Key = "cmdCancel";
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.cmdCancel.SuperTipSettings.HeaderText = resources.GetString("cmdCancel.SuperTipSettings.HeaderText");
            this.cmdCancel.SuperTipSettings.ImageListProvider = this.cmdCancel;
            this.cmdCancel.SuperTipSettings.Text = resources.GetString("cmdCancel.SuperTipSettings.Text");
            this.cmdCancel.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.cmdCancel_Click);
            // 
            // cmdCompleteAndArchive
            // 
            resources.ApplyResources(this.cmdCompleteAndArchive, "cmdCompleteAndArchive");
            this.cmdCompleteAndArchive.Key = "cmdCompleteAndArchive";
            this.cmdCompleteAndArchive.Name = "cmdCompleteAndArchive";
            this.cmdCompleteAndArchive.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.cmdCompleteAndArchive.SuperTipSettings.ImageListProvider = this.cmdCompleteAndArchive;
            this.cmdCompleteAndArchive.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.cmdCompleteAndArchive_Click);
            // 
            // btnReopen
            // 
            resources.ApplyResources(this.btnReopen, "btnReopen");
            this.btnReopen.Key = "btnReopen";
            this.btnReopen.Name = "btnReopen";
            this.btnReopen.SuperTipSettings.HeaderText = resources.GetString("btnReopen.SuperTipSettings.HeaderText");
            this.btnReopen.SuperTipSettings.ImageListProvider = this.btnReopen;
            this.btnReopen.SuperTipSettings.Text = resources.GetString("btnReopen.SuperTipSettings.Text");
            this.btnReopen.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnReopen_Click);
            // 
            // dropDownDelete
            // 
            this.dropDownDelete.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.cmdArchive});
            this.dropDownDelete.DropDownStyle = Janus.Windows.Ribbon.DropDownButtonStyle.WithButtonClick;
            resources.ApplyResources(this.dropDownDelete, "dropDownDelete");
            this.dropDownDelete.Key = "dropDownDelete";
            this.dropDownDelete.Name = "dropDownDelete";
            this.dropDownDelete.SuperTipSettings.HeaderText = resources.GetString("dropDownDelete.SuperTipSettings.HeaderText");
            this.dropDownDelete.SuperTipSettings.ImageListProvider = this.dropDownDelete;
            this.dropDownDelete.SuperTipSettings.Text = resources.GetString("dropDownDelete.SuperTipSettings.Text");
            this.dropDownDelete.Click += new  Janus.Windows.Ribbon.CommandEventHandler(this.dropDownDelete_Click);
            // 
            // cmdArchive
            // 
            resources.ApplyResources(this.cmdArchive, "cmdArchive");
            this.cmdArchive.Key = "cmdArchive";
            this.cmdArchive.Name = "cmdArchive";
            this.cmdArchive.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.cmdArchive.SuperTipSettings.HeaderText = resources.GetString("cmdArchive.SuperTipSettings.HeaderText");
            this.cmdArchive.SuperTipSettings.ImageListProvider = this.cmdArchive;
            this.cmdArchive.SuperTipSettings.Text = resources.GetString("cmdArchive.SuperTipSettings.Text");
            this.cmdArchive.Click += new  Janus.Windows.Ribbon.CommandEventHandler(this.cmdArchive_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Key = "btnEdit";
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.SuperTipSettings.ImageListProvider = this.btnEdit;
            this.btnEdit.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnEdit_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Key = "btnRefresh";
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.SuperTipSettings.ImageListProvider = this.btnRefresh;
            this.btnRefresh.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnRefresh_Click);
            // 
            // btnCarryForward
            // 
            resources.ApplyResources(this.btnCarryForward, "btnCarryForward");
            this.btnCarryForward.Key = "btnCarryForward";
            this.btnCarryForward.Name = "btnCarryForward";
            this.btnCarryForward.SuperTipSettings.HeaderText = resources.GetString("btnCarryForward.SuperTipSettings.HeaderText");
            this.btnCarryForward.SuperTipSettings.ImageListProvider = this.btnCarryForward;
            this.btnCarryForward.SuperTipSettings.Text = resources.GetString("btnCarryForward.SuperTipSettings.Text");
            this.btnCarryForward.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnCarryForward_Click);
            // 
            // grpRespond
            // 
            this.grpRespond.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnImOnIt,
            this.btnForward,
            this.btnDecline,
            this.dropDownEmail});
            this.grpRespond.DialogButtonSuperTipSettings.ImageListProvider = this.grpRespond;
            this.grpRespond.Key = "grpRespond";
            resources.ApplyResources(this.grpRespond, "grpRespond");
            this.grpRespond.Name = "grpRespond";
            this.grpRespond.SuperTipSettings.ImageListProvider = this.grpRespond;
            // 
            // btnImOnIt
            // 
            resources.ApplyResources(this.btnImOnIt, "btnImOnIt");
            this.btnImOnIt.Key = "btnImOnIt";
            this.btnImOnIt.Name = "btnImOnIt";
            this.btnImOnIt.SuperTipSettings.HeaderText = resources.GetString("btnImOnIt.SuperTipSettings.HeaderText");
            this.btnImOnIt.SuperTipSettings.ImageListProvider = this.btnImOnIt;
            this.btnImOnIt.SuperTipSettings.Text = resources.GetString("btnImOnIt.SuperTipSettings.Text");
            this.btnImOnIt.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnImOnIt_Click);
            // 
            // btnForward
            // 
            resources.ApplyResources(this.btnForward, "btnForward");
            this.btnForward.Key = "btnForward";
            this.btnForward.Name = "btnForward";
            this.btnForward.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Mini;
            this.btnForward.SuperTipSettings.HeaderText = resources.GetString("btnForward.SuperTipSettings.HeaderText");
            this.btnForward.SuperTipSettings.ImageListProvider = this.btnForward;
            this.btnForward.SuperTipSettings.Text = resources.GetString("btnForward.SuperTipSettings.Text");
            this.btnForward.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnForward_Click);
            // 
            // btnDecline
            // 
            resources.ApplyResources(this.btnDecline, "btnDecline");
            this.btnDecline.Key = "btnDecline";
            this.btnDecline.Name = "btnDecline";
            this.btnDecline.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Mini;
            this.btnDecline.SuperTipSettings.HeaderText = resources.GetString("btnDecline.SuperTipSettings.HeaderText");
            this.btnDecline.SuperTipSettings.ImageListProvider = this.btnDecline;
            this.btnDecline.SuperTipSettings.Text = resources.GetString("btnDecline.SuperTipSettings.Text");
            this.btnDecline.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnDecline_Click);
            // 
            // dropDownEmail
            // 
            this.dropDownEmail.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.cmdEmailEveryone,
            this.cmdEmailInitiatorOnly});
            resources.ApplyResources(this.dropDownEmail, "dropDownEmail");
            this.dropDownEmail.Key = "dropDownEmail";
            this.dropDownEmail.Name = "dropDownEmail";
            this.dropDownEmail.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Mini;
            this.dropDownEmail.SuperTipSettings.HeaderText = resources.GetString("dropDownEmail.SuperTipSettings.HeaderText");
            this.dropDownEmail.SuperTipSettings.ImageListProvider = this.dropDownEmail;
            this.dropDownEmail.SuperTipSettings.Text = resources.GetString("dropDownEmail.SuperTipSettings.Text");
            // 
            // cmdEmailEveryone
            // 
            resources.ApplyResources(this.cmdEmailEveryone, "cmdEmailEveryone");
            this.cmdEmailEveryone.Key = "cmdEmailEveryone";
            this.cmdEmailEveryone.Name = "cmdEmailEveryone";
            this.cmdEmailEveryone.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.cmdEmailEveryone.SuperTipSettings.HeaderText = resources.GetString("cmdEmailEveryone.SuperTipSettings.HeaderText");
            this.cmdEmailEveryone.SuperTipSettings.ImageListProvider = this.cmdEmailEveryone;
            this.cmdEmailEveryone.SuperTipSettings.Text = resources.GetString("cmdEmailEveryone.SuperTipSettings.Text");
            this.cmdEmailEveryone.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.cmdEmailEveryone_Click);
            // 
            // cmdEmailInitiatorOnly
            // 
            resources.ApplyResources(this.cmdEmailInitiatorOnly, "cmdEmailInitiatorOnly");
            this.cmdEmailInitiatorOnly.Key = "cmdEmailInitiatorOnly";
            this.cmdEmailInitiatorOnly.Name = "cmdEmailInitiatorOnly";
            this.cmdEmailInitiatorOnly.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.cmdEmailInitiatorOnly.SuperTipSettings.HeaderText = resources.GetString("cmdEmailInitiatorOnly.SuperTipSettings.HeaderText");
            this.cmdEmailInitiatorOnly.SuperTipSettings.ImageListProvider = this.cmdEmailInitiatorOnly;
            this.cmdEmailInitiatorOnly.SuperTipSettings.Text = resources.GetString("cmdEmailInitiatorOnly.SuperTipSettings.Text");
            this.cmdEmailInitiatorOnly.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.cmdEmailInitiatorOnly_Click);
            // 
            // btnAddUsers
            // 
            resources.ApplyResources(this.btnAddUsers, "btnAddUsers");
            this.btnAddUsers.Key = "btnAddUsers";
            this.btnAddUsers.Name = "btnAddUsers";
            this.btnAddUsers.SuperTipSettings.HeaderText = resources.GetString("btnAddUsers.SuperTipSettings.HeaderText");
            this.btnAddUsers.SuperTipSettings.ImageListProvider = this.btnAddUsers;
            this.btnAddUsers.SuperTipSettings.Text = resources.GetString("btnAddUsers.SuperTipSettings.Text");
            this.btnAddUsers.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnAddUsers_Click);
            // 
            // grpProcess
            // 
            this.grpProcess.AllowAutoSizeItems = false;
            this.grpProcess.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnDuplicate,
            this.btnDiscardChanges});
            this.grpProcess.DialogButtonSuperTipSettings.ImageListProvider = this.grpProcess;
            this.grpProcess.Key = "grpProcess";
            resources.ApplyResources(this.grpProcess, "grpProcess");
            this.grpProcess.Name = "grpProcess";
            this.grpProcess.SuperTipSettings.ImageListProvider = this.grpProcess;
            // 
            // btnDuplicate
            // 
            resources.ApplyResources(this.btnDuplicate, "btnDuplicate");
            this.btnDuplicate.Key = "btnDuplicate";
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.SuperTipSettings.HeaderText = resources.GetString("btnDuplicate.SuperTipSettings.HeaderText");
            this.btnDuplicate.SuperTipSettings.ImageListProvider = this.btnDuplicate;
            this.btnDuplicate.SuperTipSettings.Text = resources.GetString("btnDuplicate.SuperTipSettings.Text");
            this.btnDuplicate.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnDuplicate_Click);
            // 
            // btnDiscardChanges
            // 
            this.btnDiscardChanges.Key = "btnDiscardChanges";
            this.btnDiscardChanges.Name = "btnDiscardChanges";
            this.btnDiscardChanges.SuperTipSettings.ImageListProvider = this.btnDiscardChanges;
            resources.ApplyResources(this.btnDiscardChanges, "btnDiscardChanges");
            this.btnDiscardChanges.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnDiscardChanges_Click);
            // 
            // grpReview
            // 
            this.grpReview.AllowAutoSizeItems = false;
            this.grpReview.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnCheckSpelling});
            this.grpReview.DialogButtonSuperTipSettings.ImageListProvider = this.grpReview;
            this.grpReview.Key = "grpReview";
            resources.ApplyResources(this.grpReview, "grpReview");
            this.grpReview.Name = "grpReview";
            this.grpReview.SuperTipSettings.ImageListProvider = this.grpReview;
            // 
            // btnCheckSpelling
            // 
            resources.ApplyResources(this.btnCheckSpelling, "btnCheckSpelling");
            this.btnCheckSpelling.Key = "btnCheckSpelling";
            this.btnCheckSpelling.Name = "btnCheckSpelling";
            this.btnCheckSpelling.SuperTipSettings.HeaderText = resources.GetString("btnCheckSpelling.SuperTipSettings.HeaderText");
            this.btnCheckSpelling.SuperTipSettings.ImageListProvider = this.btnCheckSpelling;
            this.btnCheckSpelling.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnCheckSpelling_Click);
            // 
            // uiPanelManager1
            // 
            this.uiPanelManager1.ContainerControl = this;
            this.uiPanelManager1.DefaultPanelSettings.BorderPanel = false;
            this.uiPanelManager1.DefaultPanelSettings.CaptionFormatStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiPanelManager1.DefaultPanelSettings.MinimumSize = ((System.Drawing.Size)(resources.GetObject("uiPanelManager1.DefaultPanelSettings.MinimumSize")));
            this.uiPanelManager1.PanelPadding.Bottom = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Bottom")));
            this.uiPanelManager1.PanelPadding.Left = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Left")));
            this.uiPanelManager1.PanelPadding.Right = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Right")));
            this.uiPanelManager1.PanelPadding.Top = ((int)(resources.GetObject("uiPanelManager1.PanelPadding.Top")));
            this.uiPanelManager1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            this.delegatePanel.Id = new System.Guid("94c7f2dc-6365-486b-8037-bd181cf5913c");
            this.uiPanelManager1.Panels.Add(this.delegatePanel);
            this.uiPanelReminders.Id = new System.Guid("1799d29d-ebc4-404d-9bd5-b9dfc20baf3b");
            this.uiPanelManager1.Panels.Add(this.uiPanelReminders);
            this.uiPanelGroupSubItemsAttachments.Id = new System.Guid("8b7076dc-7049-4d25-a338-b9bc058b6b6c");
            this.attachmentsPanel.Id = new System.Guid("f358e586-a5a7-4efc-8814-1dc8adb30cf9");
            this.uiPanelGroupSubItemsAttachments.Panels.Add(this.attachmentsPanel);
            this.subItemsPanel.Id = new System.Guid("83b1c8d6-24c6-4225-b28d-47ffcd864648");
            this.uiPanelGroupSubItemsAttachments.Panels.Add(this.subItemsPanel);
            this.uiPanelManager1.Panels.Add(this.uiPanelGroupSubItemsAttachments);
            this.basicDetailsPanel.Id = new System.Guid("6f97040e-e5e4-4034-b078-6617f33659d2");
            this.uiPanelManager1.Panels.Add(this.basicDetailsPanel);
            this.respondPanel.Id = new System.Guid("c5a4201a-5196-4aa6-8e3e-f2cbf8793f06");
            this.uiPanelManager1.Panels.Add(this.respondPanel);
            this.uiPanelCreatorFields.Id = new System.Guid("8ebd4a29-ade5-49ee-8e60-bddd0df1e64c");
            this.uiPanelManager1.Panels.Add(this.uiPanelCreatorFields);
            this.descriptionPanel.Id = new System.Guid("ded8ca6a-c4a4-4167-ba8e-97f6cb65f3f2");
            this.uiPanelManager1.Panels.Add(this.descriptionPanel);
            this.uiPanelManager1.BeginPanelInfo();
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("94c7f2dc-6365-486b-8037-bd181cf5913c"), Janus.Windows.UI.Dock.PanelDockStyle.Top, new System.Drawing.Size(648, 16), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("1799d29d-ebc4-404d-9bd5-b9dfc20baf3b"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new System.Drawing.Size(648, 30), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("8b7076dc-7049-4d25-a338-b9bc058b6b6c"), Janus.Windows.UI.Dock.PanelGroupStyle.Normal, Janus.Windows.UI.Dock.PanelDockStyle.Right, false, new System.Drawing.Size(202, 202), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("f358e586-a5a7-4efc-8814-1dc8adb30cf9"), new System.Guid("8b7076dc-7049-4d25-a338-b9bc058b6b6c"), 183, true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("83b1c8d6-24c6-4225-b28d-47ffcd864648"), new System.Guid("8b7076dc-7049-4d25-a338-b9bc058b6b6c"), 183, true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("6f97040e-e5e4-4034-b078-6617f33659d2"), Janus.Windows.UI.Dock.PanelDockStyle.Top, new System.Drawing.Size(446, 82), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("c5a4201a-5196-4aa6-8e3e-f2cbf8793f06"), Janus.Windows.UI.Dock.PanelDockStyle.Bottom, new System.Drawing.Size(446, 135), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("8ebd4a29-ade5-49ee-8e60-bddd0df1e64c"), Janus.Windows.UI.Dock.PanelDockStyle.Left, new System.Drawing.Size(200, 0), true);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("8f800e76-c05a-4ec9-9b09-f4001eacd40b"), Janus.Windows.UI.Dock.PanelDockStyle.Fill, new System.Drawing.Size(242, 107), false);
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("ded8ca6a-c4a4-4167-ba8e-97f6cb65f3f2"), Janus.Windows.UI.Dock.PanelDockStyle.Fill, new System.Drawing.Size(246, 0), true);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("4357b4a7-f6d0-46bb-907c-f5f4e938bf4c"), new System.Drawing.Point(795, 413), new System.Drawing.Size(200, 200), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("6f97040e-e5e4-4034-b078-6617f33659d2"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(194, 194), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("c5a4201a-5196-4aa6-8e3e-f2cbf8793f06"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("8ebd4a29-ade5-49ee-8e60-bddd0df1e64c"), new System.Drawing.Point(44, 58), new System.Drawing.Size(200, 200), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("83b1c8d6-24c6-4225-b28d-47ffcd864648"), new System.Drawing.Point(790, 469), new System.Drawing.Size(200, 200), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("f358e586-a5a7-4efc-8814-1dc8adb30cf9"), new System.Drawing.Point(769, 442), new System.Drawing.Size(194, 194), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("ded8ca6a-c4a4-4167-ba8e-97f6cb65f3f2"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("1799d29d-ebc4-404d-9bd5-b9dfc20baf3b"), new System.Drawing.Point(502, 572), new System.Drawing.Size(200, 200), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("94c7f2dc-6365-486b-8037-bd181cf5913c"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("56c3e628-023e-4c98-af26-60c14038f740"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("7f700097-23b7-491e-9227-2be966a40b94"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("15c9a2ad-5cf8-464f-a84a-0d46cc610eb0"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("44d7cf2a-0e3d-4169-8e84-c270d4b55465"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager1.EndPanelInfo();
            this.delegatePanel.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
            this.delegatePanel.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.delegatePanel.BackColor = System.Drawing.SystemColors.Info;
            this.delegatePanel.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.delegatePanel.BorderPanelColor = System.Drawing.Color.White;
            resources.ApplyResources(this.delegatePanel, "delegatePanel");
            this.delegatePanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.delegatePanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.delegatePanel.ForeColor = System.Drawing.SystemColors.Info;
            this.delegatePanel.InnerContainer = this.delegatePanelContainer;
            this.delegatePanel.Name = "delegatePanel";
            this.delegatePanel.TabStop = false;
            this.delegatePanelContainer.Controls.Add(this.delegateControl1);
            resources.ApplyResources(this.delegatePanelContainer, "delegatePanelContainer");
            this.delegatePanelContainer.Name = "delegatePanelContainer";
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
            this.delegateControl1.Name = "delegateControl1";
            this.delegateControl1.TabStop = false;
            this.delegateControl1.TextBackColor = System.Drawing.Color.Transparent;
            this.delegateControl1.TextColor = System.Drawing.Color.Black;
            this.delegateControl1.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.delegateControl1.Type = SelraNia.Client.View.CommonControls.BarType.Delegate;
            this.uiPanelReminders.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelReminders.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelReminders.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelReminders.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelReminders.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelReminders.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelReminders.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelReminders.FloatingLocation = new System.Drawing.Point(502, 572);
            this.uiPanelReminders.InnerContainer = this.uiPanelRemindersContainer;
            resources.ApplyResources(this.uiPanelReminders, "uiPanelReminders");
            this.uiPanelReminders.Name = "uiPanelReminders";
            this.uiPanelReminders.TabStop = false;
            this.uiPanelRemindersContainer.Controls.Add(this.remindersView1);
            resources.ApplyResources(this.uiPanelRemindersContainer, "uiPanelRemindersContainer");
            this.uiPanelRemindersContainer.Name = "uiPanelRemindersContainer";
            this.remindersView1.BackColor = System.Drawing.Color.FromArgb(222, 237, 253);
            this.remindersView1.DataSet = null;
            resources.ApplyResources(this.remindersView1, "remindersView1");
            this.remindersView1.Name = "remindersView1";
            this.uiPanelGroupSubItemsAttachments.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelGroupSubItemsAttachments.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelGroupSubItemsAttachments.AllowResize = Janus.Windows.UI.InheritableBoolean.True;
            this.uiPanelGroupSubItemsAttachments.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            resources.ApplyResources(this.uiPanelGroupSubItemsAttachments, "uiPanelGroupSubItemsAttachments");
            this.uiPanelGroupSubItemsAttachments.Name = "uiPanelGroupSubItemsAttachments";
            this.uiPanelGroupSubItemsAttachments.TabStop = false;
            this.attachmentsPanel.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.attachmentsPanel.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.attachmentsPanel.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.attachmentsPanel.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
            this.attachmentsPanel.CaptionFormatStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.attachmentsPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.attachmentsPanel.ContainerCaption = true;
            this.attachmentsPanel.ContainerCaptionControl = this.attachmentsPanelCaptionContainer;
            this.attachmentsPanel.FloatingLocation = new System.Drawing.Point(769, 442);
            this.attachmentsPanel.FloatingSize = new System.Drawing.Size(194, 194);
            resources.ApplyResources(this.attachmentsPanel, "attachmentsPanel");
            this.attachmentsPanel.ImageAlignment = Janus.Windows.UI.Dock.PanelImageAlignment.MiddleCenter;
            this.attachmentsPanel.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.ControlContainer;
            this.attachmentsPanel.InnerContainer = this.uiPanel1Container;
            this.attachmentsPanel.Name = "attachmentsPanel";
            this.attachmentsPanel.TabStop = false;
            this.attachmentsPanelCaptionContainer.Controls.Add(this.attachmentsLink);
            resources.ApplyResources(this.attachmentsPanelCaptionContainer, "attachmentsPanelCaptionContainer");
            this.attachmentsPanelCaptionContainer.Name = "attachmentsPanelCaptionContainer";
            this.attachmentsPanelCaptionContainer.Panel = this.attachmentsPanel;
            resources.ApplyResources(this.attachmentsLink, "attachmentsLink");
            this.attachmentsLink.BackColor = System.Drawing.Color.Transparent;
            this.attachmentsLink.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.attachmentsLink.Name = "attachmentsLink";
            this.attachmentsLink.TabStop = true;
            this.attachmentsLink.Click += new System.EventHandler(this.attachmentsLink_Click);
            this.uiPanel1Container.Controls.Add(this.ribbonAttachmentsView1);
            resources.ApplyResources(this.uiPanel1Container, "uiPanel1Container");
            this.uiPanel1Container.Name = "uiPanel1Container";
            this.uiPanel1Container.TabStop = false;
            this.ribbonAttachmentsView1.AlwaysUseModifiedAttachments = false;
            this.ribbonAttachmentsView1.BackColor = System.Drawing.Color.Transparent;
            this.ribbonAttachmentsView1.CanAddDescription = false;
            this.ribbonAttachmentsView1.CanAddDisplayText = false;
            this.ribbonAttachmentsView1.CanAttach = false;
            this.ribbonAttachmentsView1.CanEdit = false;
            this.ribbonAttachmentsView1.CanOpen = false;
            this.ribbonAttachmentsView1.CanRemove = false;
            this.ribbonAttachmentsView1.CanSave = false;
            this.ribbonAttachmentsView1.Data = null;
            resources.ApplyResources(this.ribbonAttachmentsView1, "ribbonAttachmentsView1");
            this.ribbonAttachmentsView1.ForceNewWordProcess = false;
            this.ribbonAttachmentsView1.ListImageSize = new System.Drawing.Size(16, 16);
            this.ribbonAttachmentsView1.Name = "ribbonAttachmentsView1";
            this.ribbonAttachmentsView1.AttachmentsCountChanged += new System.EventHandler(this.attachmentsView1_AttachmentsCountChanged);
            this.subItemsPanel.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.subItemsPanel.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.subItemsPanel.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.subItemsPanel.CaptionDisplayMode = Janus.Windows.UI.Dock.PanelCaptionDisplayMode.Text;
            this.subItemsPanel.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
            this.subItemsPanel.CaptionFormatStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.subItemsPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.subItemsPanel.ContainerCaption = true;
            this.subItemsPanel.ContainerCaptionControl = this.subItemsPanelCaptionContainer;
            this.subItemsPanel.FloatingLocation = new System.Drawing.Point(790, 469);
            resources.ApplyResources(this.subItemsPanel, "subItemsPanel");
            this.subItemsPanel.ImageAlignment = Janus.Windows.UI.Dock.PanelImageAlignment.MiddleCenter;
            this.subItemsPanel.InnerContainer = this.subItemsPanelContainer;
            this.subItemsPanel.Name = "subItemsPanel";
            this.subItemsPanel.TabStop = false;
            this.subItemsPanel.TextAlignment = Janus.Windows.UI.Dock.PanelTextAlignment.Center;
            this.subItemsPanelCaptionContainer.Controls.Add(this.subActionsLink);
            resources.ApplyResources(this.subItemsPanelCaptionContainer, "subItemsPanelCaptionContainer");
            this.subItemsPanelCaptionContainer.Name = "subItemsPanelCaptionContainer";
            this.subItemsPanelCaptionContainer.Panel = this.subItemsPanel;
            resources.ApplyResources(this.subActionsLink, "subActionsLink");
            this.subActionsLink.BackColor = System.Drawing.Color.Transparent;
            this.subActionsLink.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.subActionsLink.Name = "subActionsLink";
            this.subActionsLink.TabStop = true;
            this.subActionsLink.Click += new System.EventHandler(this.subActionsLink_Click);
            this.subItemsPanelContainer.Controls.Add(this.subItemsView1);
            resources.ApplyResources(this.subItemsPanelContainer, "subItemsPanelContainer");
            this.subItemsPanelContainer.Name = "subItemsPanelContainer";
            this.subItemsPanelContainer.TabStop = false;
            this.subItemsView1.AllowDrop = true;
            this.subItemsView1.CanOpen = false;
            this.subItemsView1.CanRemove = false;
            this.subItemsView1.Data = null;
            resources.ApplyResources(this.subItemsView1, "subItemsView1");
            this.subItemsView1.Name = "subItemsView1";
            this.subItemsView1.SubItemsCountChanged += new System.EventHandler(this.subItemsView1_SubItemsCountChanged);
            this.subItemsView1.Publish += new System.EventHandler(this.subItemsView1_Publish);
            this.subItemsView1.Save += new System.EventHandler(this.subItemsView1_Save);
            this.basicDetailsPanel.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.basicDetailsPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.basicDetailsPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.basicDetailsPanel.FloatingSize = new System.Drawing.Size(194, 194);
            this.basicDetailsPanel.InnerContainer = this.basicDetailsPanelContainer;
            resources.ApplyResources(this.basicDetailsPanel, "basicDetailsPanel");
            this.basicDetailsPanel.Name = "basicDetailsPanel";
            this.basicDetailsPanelContainer.Controls.Add(this.cDocBasicDetailsView1);
            resources.ApplyResources(this.basicDetailsPanelContainer, "basicDetailsPanelContainer");
            this.basicDetailsPanelContainer.Name = "basicDetailsPanelContainer";
            resources.ApplyResources(this.cDocBasicDetailsView1, "cDocBasicDetailsView1");
            this.cDocBasicDetailsView1.Name = "cDocBasicDetailsView1";
            this.cDocBasicDetailsView1.ShowBestPractice += new System.EventHandler(this.cDocBasicDetailsView1_ShowBestPractice);
            this.respondPanel.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.respondPanel.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.respondPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.respondPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.respondPanel.InnerContainer = this.respondPanelContainer;
            resources.ApplyResources(this.respondPanel, "respondPanel");
            this.respondPanel.Name = "respondPanel";
            this.respondPanel.TabStop = false;
            resources.ApplyResources(this.respondPanelContainer, "respondPanelContainer");
            this.respondPanelContainer.Name = "respondPanelContainer";
            this.uiPanelCreatorFields.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelCreatorFields.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelCreatorFields.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelCreatorFields.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanelCreatorFields.FloatingLocation = new System.Drawing.Point(44, 58);
            this.uiPanelCreatorFields.InnerContainer = this.uiPanelCreatorFieldsContainer;
            resources.ApplyResources(this.uiPanelCreatorFields, "uiPanelCreatorFields");
            this.uiPanelCreatorFields.Name = "uiPanelCreatorFields";
            resources.ApplyResources(this.uiPanelCreatorFieldsContainer, "uiPanelCreatorFieldsContainer");
            this.uiPanelCreatorFieldsContainer.Name = "uiPanelCreatorFieldsContainer";
            this.descriptionPanel.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.descriptionPanel.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.descriptionPanel.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
            this.descriptionPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.descriptionPanel.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.descriptionPanel.InnerContainer = this.descriptionPanelContainer;
            resources.ApplyResources(this.descriptionPanel, "descriptionPanel");
            this.descriptionPanel.Name = "descriptionPanel";
            this.descriptionPanelContainer.Controls.Add(this.descriptionPanel1);
            resources.ApplyResources(this.descriptionPanelContainer, "descriptionPanelContainer");
            this.descriptionPanelContainer.Name = "descriptionPanelContainer";
            resources.ApplyResources(this.descriptionPanel1, "descriptionPanel1");
            this.descriptionPanel1.Name = "descriptionPanel1";
            this.descriptionPanel1.EditorExternalShortcut += new System.Windows.Forms.KeyEventHandler(this.EntityForm_KeyDown);
            this.descriptionPanel1.ActionClick += new SelraNia.Client.View.Controls.ActionClickEventHandler(this.descriptionPanel1_ActionClick);
            resources.ApplyResources(this.uiPanelGroup1, "uiPanelGroup1");
            this.uiPanelGroup1.Name = "uiPanelGroup1";
            this.ribbonTab2.Groups.AddRange(new Janus.Windows.Ribbon.RibbonGroup[] {
            this.grpShow});
            this.ribbonTab2.Key = "ribbonTab2";
            this.ribbonTab2.Name = "ribbonTab2";
            resources.ApplyResources(this.ribbonTab2, "ribbonTab2");
            this.grpShow.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnNormalView,
            this.btnAttachmentsView,
            this.btnProcessExplorerView,
            this.btnGraphicProcessExplorerView,
            this.btnResponsesView,
            this.btnBestPracticeView});
            this.grpShow.DialogButtonSuperTipSettings.ImageListProvider = this.grpShow;
            this.grpShow.Key = "grpShow";
            this.grpShow.Name = "grpShow";
            this.grpShow.SuperTipSettings.ImageListProvider = this.grpShow;
            resources.ApplyResources(this.grpShow, "grpShow");
            this.btnNormalView.ActAsOptionButton = true;
            this.btnNormalView.Checked = true;
            this.btnNormalView.CheckOnClick = true;
            resources.ApplyResources(this.btnNormalView, "btnNormalView");
            this.btnNormalView.Key = "btnNormalView";
            this.btnNormalView.Name = "btnNormalView";
            this.btnNormalView.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.btnNormalView.SuperTipSettings.ImageListProvider = this.btnNormalView;
            this.btnNormalView.SuperTipSettings.Text = resources.GetString("btnNormalView.SuperTipSettings.Text");
            this.btnNormalView.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnNormalView_Click);
            this.btnAttachmentsView.ActAsOptionButton = true;
            this.btnAttachmentsView.CheckOnClick = true;
            resources.ApplyResources(this.btnAttachmentsView, "btnAttachmentsView");
            this.btnAttachmentsView.Key = "btnAttachmentsView";
            this.btnAttachmentsView.Name = "btnAttachmentsView";
            this.btnAttachmentsView.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.btnAttachmentsView.SuperTipSettings.ImageListProvider = this.btnAttachmentsView;
            this.btnAttachmentsView.SuperTipSettings.Text = resources.GetString("btnAttachmentsView.SuperTipSettings.Text");
            this.btnAttachmentsView.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnAttachmentsView_Click);
            this.btnProcessExplorerView.ActAsOptionButton = true;
            this.btnProcessExplorerView.CheckOnClick = true;
            resources.ApplyResources(this.btnProcessExplorerView, "btnProcessExplorerView");
            this.btnProcessExplorerView.Key = "btnProcessExplorerView";
            this.btnProcessExplorerView.Name = "btnProcessExplorerView";
            this.btnProcessExplorerView.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.btnProcessExplorerView.SuperTipSettings.ImageListProvider = this.btnProcessExplorerView;
            this.btnProcessExplorerView.SuperTipSettings.Text = resources.GetString("btnProcessExplorerView.SuperTipSettings.Text");
            this.btnProcessExplorerView.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnProcessExplorerView_Click);
            this.btnGraphicProcessExplorerView.ActAsOptionButton = true;
            this.btnGraphicProcessExplorerView.CheckOnClick = true;
            resources.ApplyResources(this.btnGraphicProcessExplorerView, "btnGraphicProcessExplorerView");
            this.btnGraphicProcessExplorerView.Key = "btnGraphicProcessExplorerView";
            this.btnGraphicProcessExplorerView.Name = "btnGraphicProcessExplorerView";
            this.btnGraphicProcessExplorerView.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.btnGraphicProcessExplorerView.SuperTipSettings.ImageListProvider = this.btnGraphicProcessExplorerView;
            this.btnGraphicProcessExplorerView.SuperTipSettings.Text = resources.GetString("btnGraphicProcessExplorerView.SuperTipSettings.Text");
            this.btnGraphicProcessExplorerView.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnGraphicProcessExplorerView_Click);
            this.btnResponsesView.ActAsOptionButton = true;
            this.btnResponsesView.CheckOnClick = true;
            resources.ApplyResources(this.btnResponsesView, "btnResponsesView");
            this.btnResponsesView.Key = "btnResponsesView";
            this.btnResponsesView.Name = "btnResponsesView";
            this.btnResponsesView.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.btnResponsesView.SuperTipSettings.HeaderText = resources.GetString("btnResponsesView.SuperTipSettings.HeaderText");
            this.btnResponsesView.SuperTipSettings.ImageListProvider = this.btnResponsesView;
            this.btnResponsesView.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnResponsesView_Click);
            this.btnBestPracticeView.ActAsOptionButton = true;
            this.btnBestPracticeView.CheckOnClick = true;
            resources.ApplyResources(this.btnBestPracticeView, "btnBestPracticeView");
            this.btnBestPracticeView.Key = "btnBestPracticeView";
            this.btnBestPracticeView.Name = "btnBestPracticeView";
            this.btnBestPracticeView.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Small;
            this.btnBestPracticeView.SuperTipSettings.ImageListProvider = this.btnBestPracticeView;
            this.btnBestPracticeView.SuperTipSettings.Text = resources.GetString("btnBestPracticeView.SuperTipSettings.Text");
            this.btnBestPracticeView.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnBestPracticeView_Click);
            this.dropDownMore.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.cmdOptions,
            this.cmdEditResponses});
            this.dropDownMore.Key = "dropDownCommand1";
            resources.ApplyResources(this.dropDownMore, "dropDownMore");
            this.dropDownMore.Name = "dropDownMore";
            this.dropDownMore.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Mini;
            this.dropDownMore.SuperTipSettings.ImageListProvider = this.dropDownMore;
            this.dropDownMore.DropDownOpened += new Janus.Windows.Ribbon.CommandEventHandler(this.dropDownMore_DropDownOpened);
            this.cmdOptions.Key = "dropDownCommand1";
            this.cmdOptions.Name = "cmdOptions";
            this.cmdOptions.SizeStyle = Janus.Windows.Ribbon.CommandSizeStyle.Mini;
            this.cmdOptions.SuperTipSettings.ImageListProvider = this.cmdOptions;
            resources.ApplyResources(this.cmdOptions, "cmdOptions");
            this.cmdOptions.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.cmdOptions_Click);
            this.cmdEditResponses.Key = "dropDownCommand1";
            this.cmdEditResponses.Name = "cmdEditResponses";
            this.cmdEditResponses.SuperTipSettings.ImageListProvider = this.cmdEditResponses;
            resources.ApplyResources(this.cmdEditResponses, "cmdEditResponses");
            this.cmdEditResponses.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.cmdEditResponses_Click);
            this.menuDropDownPrint.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.menuButtonPrintDetails,
            this.menuButtonPrintPreview,
            this.menuButtonPrintOptions,
            this.menuButtonPrintUtemUpdates});
            resources.ApplyResources(this.menuDropDownPrint, "menuDropDownPrint");
            this.menuDropDownPrint.Key = "menuDropDownPrint";
            this.menuDropDownPrint.MergeType = Janus.Windows.Ribbon.CommandMergeType.Add;
            this.menuDropDownPrint.Name = "menuDropDownPrint";
            this.menuDropDownPrint.SuperTipSettings.ImageListProvider = this.menuDropDownPrint;
            resources.ApplyResources(this.menuButtonPrintDetails, "menuButtonPrintDetails");
            this.menuButtonPrintDetails.Key = "menuButtonPrintDetails";
            this.menuButtonPrintDetails.Name = "menuButtonPrintDetails";
            this.menuButtonPrintDetails.SuperTipSettings.ImageListProvider = this.menuButtonPrintDetails;
            this.menuButtonPrintDetails.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuButtonPrintDetails_Click);
            resources.ApplyResources(this.menuButtonPrintPreview, "menuButtonPrintPreview");
            this.menuButtonPrintPreview.Key = "menuButtonPrintPreview";
            this.menuButtonPrintPreview.Name = "menuButtonPrintPreview";
            this.menuButtonPrintPreview.SuperTipSettings.ImageListProvider = this.menuButtonPrintPreview;
            this.menuButtonPrintPreview.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuButtonPrintPreview_Click);
            resources.ApplyResources(this.menuButtonPrintOptions, "menuButtonPrintOptions");
            this.menuButtonPrintOptions.Key = "menuButtonPrintOptions";
            this.menuButtonPrintOptions.Name = "menuButtonPrintOptions";
            this.menuButtonPrintOptions.SuperTipSettings.ImageListProvider = this.menuButtonPrintOptions;
            this.menuButtonPrintOptions.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuButtonPrintOptions_Click);
            resources.ApplyResources(this.menuButtonPrintUtemUpdates, "menuButtonPrintUtemUpdates");
            this.menuButtonPrintUtemUpdates.Key = "menuButtonPrintUtemUpdates";
            this.menuButtonPrintUtemUpdates.Name = "menuButtonPrintUtemUpdates";
            this.menuButtonPrintUtemUpdates.SuperTipSettings.ImageListProvider = this.menuButtonPrintUtemUpdates;
            this.menuButtonPrintUtemUpdates.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.menuBtnPrint_Click);
            this.buttonCommand2.Key = "menuButtonPrintPreview";
            this.buttonCommand2.Name = "buttonCommand2";
            this.buttonCommand2.SuperTipSettings.ImageListProvider = this.buttonCommand2;
            resources.ApplyResources(this.buttonCommand2, "buttonCommand2");
            this.cbSplitItems.CheckBox.BackColor = System.Drawing.Color.Transparent;
            this.cbSplitItems.CheckBox.ForeColor = System.Drawing.Color.FromArgb(31, 73, 125);
            this.cbSplitItems.CheckBox.Location = ((System.Drawing.Point)(resources.GetObject("cbSplitItems.CheckBox.Location")));
            this.cbSplitItems.CheckBox.Name = "";
            this.cbSplitItems.CheckBox.Office2007CustomColor = System.Drawing.SystemColors.ActiveCaption;
            this.cbSplitItems.CheckBox.ShowFocusRectangle = false;
            this.cbSplitItems.CheckBox.Size = ((System.Drawing.Size)(resources.GetObject("cbSplitItems.CheckBox.Size")));
            this.cbSplitItems.CheckBox.TabIndex = ((int)(resources.GetObject("cbSplitItems.CheckBox.TabIndex")));
            this.cbSplitItems.CheckBox.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.cbSplitItems.CheckBox.CheckedChanged += new System.EventHandler(this.cbSplitItems_CheckBox_CheckedChanged);
            this.cbSplitItems.CheckOnClick = true;
            this.cbSplitItems.ControlWidth = 15;
            this.cbSplitItems.Key = "cbSplitItems";
            resources.ApplyResources(this.cbSplitItems, "cbSplitItems");
            this.cbSplitItems.Name = "cbSplitItems";
            this.cbSplitItems.SuperTipSettings.ImageListProvider = this.cbSplitItems;
            resources.ApplyResources(this.btnScheduleTask, "btnScheduleTask");
            this.btnScheduleTask.Key = "buttonCommand1";
            this.btnScheduleTask.Name = "btnScheduleTask";
            this.btnScheduleTask.SuperTipSettings.ImageListProvider = this.btnScheduleTask;
            this.btnScheduleTask.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnScheduleTask_Click);
            resources.ApplyResources(this.btnLabel, "btnLabel");
            this.btnLabel.Key = "buttonCommand1";
            this.btnLabel.Name = "btnLabel";
            this.btnLabel.SuperTipSettings.ImageListProvider = this.btnLabel;
            this.btnLabel.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnLabel_Click);
            // 
            // EntityForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.descriptionPanel);
            this.Controls.Add(this.uiPanelCreatorFields);
            this.Controls.Add(this.respondPanel);
            this.Controls.Add(this.basicDetailsPanel);
            this.Controls.Add(this.uiPanelGroupSubItemsAttachments);
            this.Controls.Add(this.uiPanelReminders);
            this.Controls.Add(this.delegatePanel);
            this.KeyPreview = true;
            this.Name = "EntityForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EntityForm_FormClosing);
            this.Shown += new System.EventHandler(this.EntityForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EntityForm_KeyDown);
            this.Controls.SetChildIndex(this.ribbon1, 0);
            this.Controls.SetChildIndex(this.delegatePanel, 0);
            this.Controls.SetChildIndex(this.uiPanelReminders, 0);
            this.Controls.SetChildIndex(this.uiPanelGroupSubItemsAttachments, 0);
            this.Controls.SetChildIndex(this.basicDetailsPanel, 0);
            this.Controls.SetChildIndex(this.respondPanel, 0);
            this.Controls.SetChildIndex(this.uiPanelCreatorFields, 0);
            this.Controls.SetChildIndex(this.descriptionPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.officeFormAdorner1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.delegatePanel)).EndInit();
            this.delegatePanel.ResumeLayout(false);
            this.delegatePanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelReminders)).EndInit();
            this.uiPanelReminders.ResumeLayout(false);
            this.uiPanelRemindersContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelGroupSubItemsAttachments)).EndInit();
            this.uiPanelGroupSubItemsAttachments.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.attachmentsPanel)).EndInit();
            this.attachmentsPanel.ResumeLayout(false);
            this.attachmentsPanelCaptionContainer.ResumeLayout(false);
            this.attachmentsPanelCaptionContainer.PerformLayout();
            this.uiPanel1Container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.subItemsPanel)).EndInit();
            this.subItemsPanel.ResumeLayout(false);
            this.subItemsPanelCaptionContainer.ResumeLayout(false);
            this.subItemsPanelCaptionContainer.PerformLayout();
            this.subItemsPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.basicDetailsPanel)).EndInit();
            this.basicDetailsPanel.ResumeLayout(false);
            this.basicDetailsPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.respondPanel)).EndInit();
            this.respondPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelCreatorFields)).EndInit();
            this.uiPanelCreatorFields.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.descriptionPanel)).EndInit();
            this.descriptionPanel.ResumeLayout(false);
            this.descriptionPanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelGroup1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
