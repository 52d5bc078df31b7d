namespace SelraNia.Client.UI.Documents.Dialogs
{
    partial class SubDocsPermissionSettingDialog
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubDocsPermissionSettingDialog));
            this.grbxSelectRecipeints = new System.Windows.Forms.GroupBox();
            this.radioNoneOfRec = new System.Windows.Forms.RadioButton();
            this.radioAllRec = new System.Windows.Forms.RadioButton();
            this.chkAllow = new System.Windows.Forms.CheckBox();
            this.mainPanel.SuspendLayout();
            this.grbxSelectRecipeints.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.chkAllow);
            this.mainPanel.Controls.Add(this.grbxSelectRecipeints);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            // 
            // grbxSelectRecipeints
            // 
            resources.ApplyResources(this.grbxSelectRecipeints, "grbxSelectRecipeints");
            this.grbxSelectRecipeints.Controls.Add(this.radioNoneOfRec);
            this.grbxSelectRecipeints.Controls.Add(this.radioAllRec);
            this.grbxSelectRecipeints.Name = "grbxSelectRecipeints";
            this.grbxSelectRecipeints.TabStop = false;
            // 
            // radioNoneOfRec
            // 
            resources.ApplyResources(this.radioNoneOfRec, "radioNoneOfRec");
            this.radioNoneOfRec.Name = "radioNoneOfRec";
            this.radioNoneOfRec.CheckedChanged += new System.EventHandler(this.radioNoneOfRec_CheckedChanged);
            // 
            // radioAllRec
            // 
            resources.ApplyResources(this.radioAllRec, "radioAllRec");
            this.radioAllRec.Name = "radioAllRec";
            this.radioAllRec.CheckedChanged += new System.EventHandler(this.radioAllRec_CheckedChanged);
            // 
            // chkAllow
            // 
            resources.ApplyResources(this.chkAllow, "chkAllow");
            this.chkAllow.Name = "chkAllow";
            // 
            // SubDocsPermissionSettingDialog
            // 
            resources.ApplyResources(this, "$this");
            this.ShowBottomPanel = true;
            this.Name = "SubDocsPermissionSettingDialog";
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.grbxSelectRecipeints.ResumeLayout(false);
            this.grbxSelectRecipeints.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grbxSelectRecipeints;
        private System.Windows.Forms.RadioButton radioNoneOfRec;
        private System.Windows.Forms.RadioButton radioAllRec;
        private System.Windows.Forms.CheckBox chkAllow;
    }
}
