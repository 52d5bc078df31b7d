namespace SelraNia.Client.View.Forms
{
    partial class EditUpdatesForm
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditUpdatesForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.LoaderImage = new System.Windows.Forms.Label();
            this.UpdateList = new System.Windows.Forms.ListView();
            this.colActivityID = new System.Windows.Forms.ColumnHeader();
            this.colCreatedOn = new System.Windows.Forms.ColumnHeader();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.ribbonTinyMCEEditor1 = new SelraNia.Client.View.Controls.UserUpdteControl();
            this.grpReview = new Janus.Windows.Ribbon.RibbonGroup();
            this.btnCheckSpelling = new Janus.Windows.Ribbon.ButtonCommand();
            this.grpGeneral = new Janus.Windows.Ribbon.RibbonGroup();
            this.btnSaveAndClose = new Janus.Windows.Ribbon.ButtonCommand();
            ((System.ComponentModel.ISupportInitialize)(this.officeFormAdorner1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon1
            // 
            this.ribbon1.ControlBoxMenu.SuperTipSettings.ImageListProvider = this.ribbon1.ControlBoxMenu;
            this.ribbon1.ShowControlBoxButton = false;
            this.ribbon1.ShowCustomizeButton = false;
            this.ribbon1.ShowQuickCustomizeMenu = false;
            resources.ApplyResources(this.ribbon1, "ribbon1");
            this.ribbon1.SuperTipComponent.AutoPopDelay = 2000;
            this.ribbon1.SuperTipComponent.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.ribbon1.SuperTipComponent.ImageList = null;
            this.ribbonTab1.Groups.AddRange(new Janus.Windows.Ribbon.RibbonGroup[] {
            this.grpReview,
            this.grpGeneral});
            // 
            // grpProperties
            // 
            this.grpProperties.DialogButtonSuperTipSettings.ImageListProvider = this.grpProperties;
            this.grpProperties.SuperTipSettings.ImageListProvider = this.grpProperties;
            // 
            // btnOptions
            // 
            this.btnOptions.SuperTipSettings.ImageListProvider = this.btnOptions;
            // 
            // btnHighPriority
            // 
            this.btnHighPriority.SuperTipSettings.ImageListProvider = this.btnHighPriority;
            // 
            // btnLowPriority
            // 
            this.btnLowPriority.SuperTipSettings.ImageListProvider = this.btnLowPriority;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.LoaderImage);
            this.splitContainer1.Panel1.Controls.Add(this.UpdateList);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.ribbonTinyMCEEditor1);
            // 
            // LoaderImage
            // 
            this.LoaderImage.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            resources.ApplyResources(this.LoaderImage, "LoaderImage");
            this.LoaderImage.Name = "LoaderImage";
            // 
            // UpdateList
            // 
            this.UpdateList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colActivityID,
            this.colCreatedOn,
            this.colDescription});
            resources.ApplyResources(this.UpdateList, "UpdateList");
            this.UpdateList.FullRowSelect = true;
            this.UpdateList.GridLines = true;
            this.UpdateList.MultiSelect = false;
            this.UpdateList.Name = "UpdateList";
            this.UpdateList.UseCompatibleStateImageBehavior = false;
            this.UpdateList.View = System.Windows.Forms.View.Details;
            this.UpdateList.SelectedIndexChanged += new System.EventHandler(this.UpdateList_SelectedIndexChanged);
            // 
            // colActivityID
            // 
            resources.ApplyResources(this.colActivityID, "colActivityID");
            // 
            // colCreatedOn
            // 
            resources.ApplyResources(this.colCreatedOn, "colCreatedOn");
            // 
            // colDescription
            // 
            resources.ApplyResources(this.colDescription, "colDescription");
            // 
            // ribbonTinyMCEEditor1
            // 
            this.ribbonTinyMCEEditor1.ControlText = "";
            resources.ApplyResources(this.ribbonTinyMCEEditor1, "ribbonTinyMCEEditor1");
            this.ribbonTinyMCEEditor1.Name = "ribbonTinyMCEEditor1";
            this.ribbonTinyMCEEditor1.RtlOnStartUp = false;
            // 
            // grpReview
            // 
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
            this.btnCheckSpelling.MergeType = Janus.Windows.Ribbon.CommandMergeType.Replace;
            this.btnCheckSpelling.Name = "btnCheckSpelling";
            this.btnCheckSpelling.SuperTipSettings.ImageListProvider = this.btnCheckSpelling;
            this.btnCheckSpelling.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.btnCheckSpelling_Click);
            // 
            // grpGeneral
            // 
            this.grpGeneral.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.btnSaveAndClose});
            this.grpGeneral.DialogButtonSuperTipSettings.ImageListProvider = this.grpGeneral;
            this.grpGeneral.Key = "General";
            this.grpGeneral.Name = "grpGeneral";
            this.grpGeneral.SuperTipSettings.ImageListProvider = this.grpGeneral;
            resources.ApplyResources(this.grpGeneral, "grpGeneral");
            // 
            // btnSaveAndClose
            // 
            resources.ApplyResources(this.btnSaveAndClose, "btnSaveAndClose");
            this.btnSaveAndClose.Key = "buttonCommand1";
            this.btnSaveAndClose.MergeType = Janus.Windows.Ribbon.CommandMergeType.Replace;
            this.btnSaveAndClose.Name = "btnSaveAndClose";
            this.btnSaveAndClose.SuperTipSettings.ImageListProvider = this.btnSaveAndClose;
            this.btnSaveAndClose.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Close_Click);
            // 
            // EditUpdatesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.KeyPreview = true;
            this.Name = "EditUpdatesForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EditUpdatesForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditUpdatesForm_FormClosing);
            this.Resize += new System.EventHandler(this.EditUpdatesForm_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditUpdatesForm_KeyDown);
            this.Controls.SetChildIndex(this.splitContainer1, 0);
            this.Controls.SetChildIndex(this.ribbon1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.officeFormAdorner1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon1)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private Janus.Windows.Ribbon.RibbonGroup grpReview;
        private Janus.Windows.Ribbon.ButtonCommand btnCheckSpelling;
        private Janus.Windows.Ribbon.RibbonGroup grpGeneral;
        private Janus.Windows.Ribbon.ButtonCommand btnSaveAndClose;
        private System.Windows.Forms.ListView UpdateList;
        private System.Windows.Forms.ColumnHeader colActivityID;
        private System.Windows.Forms.ColumnHeader colCreatedOn;
        private System.Windows.Forms.ColumnHeader colDescription;
        private System.Windows.Forms.Label LoaderImage;
        private Controls.UserUpdteControl ribbonTinyMCEEditor1;
    }
}
