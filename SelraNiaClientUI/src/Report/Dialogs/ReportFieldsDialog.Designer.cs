namespace SelraNia.Client.UI.Report.Dialogs
{
    partial class ReportFieldsDialog
    {
        private System.Windows.Forms.GroupBox gbFields;
        private System.Windows.Forms.GroupBox gbTemplates;
        private SelraNia.Client.UI.CommonControls.ABCheckedListBox lstFields;
        private SelraNia.Client.UI.CommonControls.ABCheckedListBox lstCustomFields;
        private System.Windows.Forms.Label lblTemplate;
		private SelraNia.Client.UI.CommonControls.ABComboBox cmbTemplates;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelraNia.Client.UI.Report.Dialogs.ReportFieldsDialog));
            this.gbFields = new System.Windows.Forms.GroupBox();
            this.lstFields = new SelraNia.Client.UI.CommonControls.ABCheckedListBox();
            this.gbTemplates = new System.Windows.Forms.GroupBox();
            this.lblTemplate = new System.Windows.Forms.Label();
            this.lstCustomFields = new SelraNia.Client.UI.CommonControls.ABCheckedListBox();
            this.cmbTemplates = new SelraNia.Client.UI.CommonControls.ABComboBox();
            this.mainPanel.SuspendLayout();
            this.gbFields.SuspendLayout();
            this.gbTemplates.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // mainPanel
            // 
            this.mainPanel.AccessibleDescription = null;
            this.mainPanel.AccessibleName = null;
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            this.mainPanel.Controls.Add(this.gbTemplates);
            this.mainPanel.Controls.Add(this.gbFields);
            this.mainPanel.Font = null;
            // 
            // gbFields
            // 
            this.gbFields.AccessibleDescription = null;
            this.gbFields.AccessibleName = null;
            resources.ApplyResources(this.gbFields, "gbFields");
            this.gbFields.BackgroundImage = null;
            this.gbFields.Controls.Add(this.lstFields);
            this.gbFields.Font = null;
            this.gbFields.Name = "gbFields";
            this.gbFields.TabStop = false;
            // 
            // lstFields
            // 
            this.lstFields.AccessibleDescription = null;
            this.lstFields.AccessibleName = null;
            resources.ApplyResources(this.lstFields, "lstFields");
            this.lstFields.BackgroundImage = null;
            this.lstFields.CheckOnClick = true;
            this.lstFields.Font = null;
            this.lstFields.FormattingEnabled = true;
            this.lstFields.Name = "lstFields";
            this.lstFields.KeyUp += new System.Windows.Forms.KeyEventHandler(this.clbFields_KeyUp);
            // 
            // gbTemplates
            // 
            this.gbTemplates.AccessibleDescription = null;
            this.gbTemplates.AccessibleName = null;
            resources.ApplyResources(this.gbTemplates, "gbTemplates");
            this.gbTemplates.BackgroundImage = null;
            this.gbTemplates.Controls.Add(this.lblTemplate);
            this.gbTemplates.Controls.Add(this.lstCustomFields);
            this.gbTemplates.Controls.Add(this.cmbTemplates);
            this.gbTemplates.Font = null;
            this.gbTemplates.Name = "gbTemplates";
            this.gbTemplates.TabStop = false;
            // 
            // lblTemplate
            // 
            this.lblTemplate.AccessibleDescription = null;
            this.lblTemplate.AccessibleName = null;
            resources.ApplyResources(this.lblTemplate, "lblTemplate");
            this.lblTemplate.Font = null;
            this.lblTemplate.Name = "lblTemplate";
            // 
            // lstCustomFields
            // 
            this.lstCustomFields.AccessibleDescription = null;
            this.lstCustomFields.AccessibleName = null;
            resources.ApplyResources(this.lstCustomFields, "lstCustomFields");
            this.lstCustomFields.BackgroundImage = null;
            this.lstCustomFields.CheckOnClick = true;
            this.lstCustomFields.Font = null;
            this.lstCustomFields.FormattingEnabled = true;
            this.lstCustomFields.Name = "lstCustomFields";
            this.lstCustomFields.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstCustomFields_ItemCheck);
            this.lstCustomFields.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstCustomFields_KeyUp);
            // 
            // cmbTemplates
            // 
            this.cmbTemplates.AccessibleDescription = null;
            this.cmbTemplates.AccessibleName = null;
            resources.ApplyResources(this.cmbTemplates, "cmbTemplates");
            this.cmbTemplates.BackgroundImage = null;
            this.cmbTemplates.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cmbTemplates.Font = null;
            this.cmbTemplates.ImageList = null;
            this.cmbTemplates.Name = "cmbTemplates";
            this.cmbTemplates.Sorted = true;
            this.cmbTemplates.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.cmbTemplates.SelectedIndexChanged += new System.EventHandler(this.cmbTemplates_SelectedIndexChanged);
            // 
            // chkBoxPublic
            // 
            this.chkBoxPublic.AccessibleDescription = null;
            this.chkBoxPublic.AccessibleName = null;
            resources.ApplyResources(this.chkBoxPublic, "chkBoxPublic");
            this.chkBoxPublic.BackgroundImage = null;
            this.chkBoxPublic.Font = null;
            this.chkBoxPublic.Icon = null;
            this.chkBoxPublic.Image = null;
            // 
            // ReportFieldsDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Icon = null;
            this.Name = "ReportFieldsDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.gbFields.ResumeLayout(false);
            this.gbTemplates.ResumeLayout(false);
            this.gbTemplates.PerformLayout();
            this.ResumeLayout(false);

        }



    }
}
