namespace SelraNia.Client.UI.Templates.Forms
{
    partial class TemplateForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateForm));
            Janus.Windows.GridEX.GridEXLayout gridCreatorFields_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gridCreatorFields = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
            this.gridResponseFields = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
            this.iconLabel1 = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.cSaveClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cOptions = new System.Windows.Forms.ToolStripButton();
            this.cPermissions = new System.Windows.Forms.ToolStripButton();
            this.lblCreator = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTemplateName = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.grbxDetails = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.grbxFields = new System.Windows.Forms.GroupBox();
            this.lblTemplateFieldsTitle = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.dropAddFields = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnAddExisting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAddText = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAddNumeric = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAddDate = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAddBoolean = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAddLookup = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAddMultiLookup = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAddUser = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnOpen = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnUp = new System.Windows.Forms.ToolStripButton();
            this.btnDown = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCreatorFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridResponseFields)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.grbxDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.grbxFields.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gridCreatorFields);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gridResponseFields);
            this.splitContainer1.Panel2.Controls.Add(this.iconLabel1);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // gridCreatorFields
            // 
            this.gridCreatorFields.ColumnAutoResize = true;
            resources.ApplyResources(gridCreatorFields_DesignTimeLayout, "gridCreatorFields_DesignTimeLayout");
            this.gridCreatorFields.DesignTimeLayout = gridCreatorFields_DesignTimeLayout;
            resources.ApplyResources(this.gridCreatorFields, "gridCreatorFields");
            this.gridCreatorFields.GroupByBoxVisible = false;
            this.gridCreatorFields.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.gridCreatorFields.Name = "gridCreatorFields";
            this.gridCreatorFields.SelectedDataRows = ((System.Collections.Generic.List<object>)(resources.GetObject("gridCreatorFields.SelectedDataRows")));
            this.gridCreatorFields.TabKeyBehavior = Janus.Windows.GridEX.TabKeyBehavior.ControlToControl;
            this.gridCreatorFields.VisualStyle = Janus.Windows.GridEX.VisualStyle.VS2005;
            this.gridCreatorFields.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.grid_FormattingRow);
            this.gridCreatorFields.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridFields_CellEdited);
            this.gridCreatorFields.DoubleClick += new System.EventHandler(this.grid_DoubleClick);
            this.gridCreatorFields.Leave += new System.EventHandler(this.grid_Leave);
            // 
            // gridResponseFields
            // 
            this.gridResponseFields.ColumnAutoResize = true;
            resources.ApplyResources(this.gridResponseFields, "gridResponseFields");
            this.gridResponseFields.GroupByBoxVisible = false;
            this.gridResponseFields.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.gridResponseFields.Name = "gridResponseFields";
            this.gridResponseFields.SelectedDataRows = ((System.Collections.Generic.List<object>)(resources.GetObject("gridResponseFields.SelectedDataRows")));
            this.gridResponseFields.TabKeyBehavior = Janus.Windows.GridEX.TabKeyBehavior.ControlToControl;
            this.gridResponseFields.VisualStyle = Janus.Windows.GridEX.VisualStyle.VS2005;
            this.gridResponseFields.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.grid_FormattingRow);
            this.gridResponseFields.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridFields_CellEdited);
            this.gridResponseFields.DoubleClick += new System.EventHandler(this.grid_DoubleClick);
            this.gridResponseFields.Leave += new System.EventHandler(this.grid_Leave);
            // 
            // iconLabel1
            // 
            this.iconLabel1.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.None;
            this.iconLabel1.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.Gradient;
            this.iconLabel1.DistanceFromImage = 4;
            resources.ApplyResources(this.iconLabel1, "iconLabel1");
            this.iconLabel1.FullHeightBackground = true;
            this.iconLabel1.HoverBackColor = System.Drawing.SystemColors.Info;
            this.iconLabel1.HoverChangeColor = false;
            this.iconLabel1.HoverTextColor = System.Drawing.Color.Black;
            this.iconLabel1.Image = null;
            this.iconLabel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.iconLabel1.LineColor = System.Drawing.Color.WhiteSmoke;
            this.iconLabel1.Name = "iconLabel1";
            this.iconLabel1.TextBackColor = System.Drawing.Color.DarkGray;
            this.iconLabel1.TextColor = System.Drawing.SystemColors.HotTrack;
            this.iconLabel1.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cSaveClose,
            this.toolStripSeparator1,
            this.cOptions,
            this.cPermissions});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // cSaveClose
            // 
            this.cSaveClose.Name = "cSaveClose";
            resources.ApplyResources(this.cSaveClose, "cSaveClose");
            this.cSaveClose.Click += new System.EventHandler(this.cSaveClose_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // cOptions
            // 
            this.cOptions.Name = "cOptions";
            resources.ApplyResources(this.cOptions, "cOptions");
            this.cOptions.Click += new System.EventHandler(this.cOptions_Click);
            // 
            // cPermissions
            // 
            this.cPermissions.Name = "cPermissions";
            resources.ApplyResources(this.cPermissions, "cPermissions");
            this.cPermissions.Click += new System.EventHandler(this.cPermissions_Click);
            // 
            // lblCreator
            // 
            resources.ApplyResources(this.lblCreator, "lblCreator");
            this.lblCreator.Name = "lblCreator";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtTemplateName
            // 
            resources.ApplyResources(this.txtTemplateName, "txtTemplateName");
            this.txtTemplateName.Name = "txtTemplateName";
            // 
            // grbxDetails
            // 
            resources.ApplyResources(this.grbxDetails, "grbxDetails");
            this.grbxDetails.Controls.Add(this.pictureBox2);
            this.grbxDetails.Controls.Add(this.pictureBox1);
            this.grbxDetails.Controls.Add(this.radioButton2);
            this.grbxDetails.Controls.Add(this.richTextBox1);
            this.grbxDetails.Controls.Add(this.radioButton1);
            this.grbxDetails.Controls.Add(this.label4);
            this.grbxDetails.Controls.Add(this.label2);
            this.grbxDetails.Controls.Add(this.lblCreator);
            this.grbxDetails.Controls.Add(this.label3);
            this.grbxDetails.Controls.Add(this.txtTemplateName);
            this.grbxDetails.Controls.Add(this.label1);
            this.grbxDetails.Name = "grbxDetails";
            this.grbxDetails.TabStop = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Image = global::SelraNia.Client.UI.Properties.Resources.Word16;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::SelraNia.Client.UI.Properties.Resources.mail;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Checked = true;
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // grbxFields
            // 
            resources.ApplyResources(this.grbxFields, "grbxFields");
            this.grbxFields.Controls.Add(this.splitContainer1);
            this.grbxFields.Controls.Add(this.lblTemplateFieldsTitle);
            this.grbxFields.Controls.Add(this.toolStrip2);
            this.grbxFields.Name = "grbxFields";
            this.grbxFields.TabStop = false;
            // 
            // lblTemplateFieldsTitle
            // 
            this.lblTemplateFieldsTitle.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.None;
            this.lblTemplateFieldsTitle.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.Gradient;
            this.lblTemplateFieldsTitle.DistanceFromImage = 4;
            resources.ApplyResources(this.lblTemplateFieldsTitle, "lblTemplateFieldsTitle");
            this.lblTemplateFieldsTitle.FullHeightBackground = true;
            this.lblTemplateFieldsTitle.HoverBackColor = System.Drawing.SystemColors.Info;
            this.lblTemplateFieldsTitle.HoverChangeColor = false;
            this.lblTemplateFieldsTitle.HoverTextColor = System.Drawing.Color.Black;
            this.lblTemplateFieldsTitle.Image = null;
            this.lblTemplateFieldsTitle.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.lblTemplateFieldsTitle.LineColor = System.Drawing.Color.WhiteSmoke;
            this.lblTemplateFieldsTitle.Name = "lblTemplateFieldsTitle";
            this.lblTemplateFieldsTitle.TextBackColor = System.Drawing.Color.DarkGray;
            this.lblTemplateFieldsTitle.TextColor = System.Drawing.SystemColors.HotTrack;
            this.lblTemplateFieldsTitle.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dropAddFields,
            this.btnDuplicate,
            this.toolStripSeparator3,
            this.btnOpen,
            this.btnDelete,
            this.toolStripSeparator4,
            this.btnUp,
            this.btnDown});
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.Name = "toolStrip2";
            // 
            // dropAddFields
            // 
            this.dropAddFields.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddExisting,
            this.toolStripSeparator2,
            this.btnAddText,
            this.btnAddNumeric,
            this.btnAddDate,
            this.btnAddBoolean,
            this.btnAddLookup,
            this.btnAddMultiLookup,
            this.btnAddUser});
            this.dropAddFields.Name = "dropAddFields";
            resources.ApplyResources(this.dropAddFields, "dropAddFields");
            // 
            // btnAddExisting
            // 
            this.btnAddExisting.Name = "btnAddExisting";
            resources.ApplyResources(this.btnAddExisting, "btnAddExisting");
            this.btnAddExisting.Click += new System.EventHandler(this.btnAddExisting_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnAddText
            // 
            this.btnAddText.Name = "btnAddText";
            resources.ApplyResources(this.btnAddText, "btnAddText");
            this.btnAddText.Click += new System.EventHandler(this.btnAddText_Click);
            // 
            // btnAddNumeric
            // 
            this.btnAddNumeric.Name = "btnAddNumeric";
            resources.ApplyResources(this.btnAddNumeric, "btnAddNumeric");
            this.btnAddNumeric.Click += new System.EventHandler(this.btnAddNumeric_Click);
            // 
            // btnAddDate
            // 
            this.btnAddDate.Name = "btnAddDate";
            resources.ApplyResources(this.btnAddDate, "btnAddDate");
            this.btnAddDate.Click += new System.EventHandler(this.btnAddDate_Click);
            // 
            // btnAddBoolean
            // 
            this.btnAddBoolean.Name = "btnAddBoolean";
            resources.ApplyResources(this.btnAddBoolean, "btnAddBoolean");
            this.btnAddBoolean.Click += new System.EventHandler(this.btnAddBoolean_Click);
            // 
            // btnAddLookup
            // 
            this.btnAddLookup.Name = "btnAddLookup";
            resources.ApplyResources(this.btnAddLookup, "btnAddLookup");
            this.btnAddLookup.Click += new System.EventHandler(this.btnAddLookup_Click);
            // 
            // btnAddMultiLookup
            // 
            this.btnAddMultiLookup.Name = "btnAddMultiLookup";
            resources.ApplyResources(this.btnAddMultiLookup, "btnAddMultiLookup");
            this.btnAddMultiLookup.Click += new System.EventHandler(this.btnAddMultiLookup_Click);
            // 
            // btnAddUser
            // 
            this.btnAddUser.Name = "btnAddUser";
            resources.ApplyResources(this.btnAddUser, "btnAddUser");
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // btnDuplicate
            // 
            this.btnDuplicate.Name = "btnDuplicate";
            resources.ApplyResources(this.btnDuplicate, "btnDuplicate");
            this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnOpen
            // 
            this.btnOpen.Name = "btnOpen";
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Name = "btnDelete";
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnUp
            // 
            this.btnUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnUp.Name = "btnUp";
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDown.Name = "btnDown";
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grbxDetails);
            this.panel1.Controls.Add(this.grbxFields);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // TemplateForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "TemplateForm";
            this.ShowDelegateBar = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TemplateForm_FormClosing);
            this.Controls.SetChildIndex(this.toolStrip1, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridCreatorFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridResponseFields)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.grbxDetails.ResumeLayout(false);
            this.grbxDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.grbxFields.ResumeLayout(false);
            this.grbxFields.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStripMenuItem btnAddBoolean;
        private System.Windows.Forms.ToolStripMenuItem btnAddDate;
        private System.Windows.Forms.ToolStripMenuItem btnAddExisting;
        private System.Windows.Forms.ToolStripMenuItem btnAddLookup;
        private System.Windows.Forms.ToolStripMenuItem btnAddMultiLookup;
        private System.Windows.Forms.ToolStripMenuItem btnAddNumeric;
        private System.Windows.Forms.ToolStripMenuItem btnAddText;
        private System.Windows.Forms.ToolStripMenuItem btnAddUser;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripButton btnDown;
        private System.Windows.Forms.ToolStripButton btnDuplicate;
        private System.Windows.Forms.ToolStripButton btnOpen;
        private System.Windows.Forms.ToolStripButton btnUp;
        private System.Windows.Forms.ToolStripButton cOptions;
        private System.Windows.Forms.ToolStripButton cPermissions;
        private System.Windows.Forms.ToolStripButton cSaveClose;
        private System.Windows.Forms.ToolStripDropDownButton dropAddFields;
        private System.Windows.Forms.GroupBox grbxDetails;
        private System.Windows.Forms.GroupBox grbxFields;
        private SelraNia.Client.UI.CommonControls.ABJanusGrid gridCreatorFields;
        private SelraNia.Client.UI.CommonControls.ABJanusGrid gridResponseFields;
        private SelraNia.Client.UI.CommonControls.IconLabel iconLabel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblCreator;
        private SelraNia.Client.UI.CommonControls.IconLabel lblTemplateFieldsTitle;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtTemplateName;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
