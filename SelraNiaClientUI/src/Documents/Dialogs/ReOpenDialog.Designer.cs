namespace SelraNia.Client.UI.Documents.Dialogs
{
    partial class ReOpenDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReOpenDialog));
            this.grbxComments = new System.Windows.Forms.GroupBox();
            this.linkCheckSpelling = new System.Windows.Forms.LinkLabel();
            this.txtComments = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.mainPanel.SuspendLayout();
            this.grbxComments.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.AccessibleDescription = null;
            this.mainPanel.AccessibleName = null;
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            this.mainPanel.Controls.Add(this.grbxComments);
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // grbxComments
            // 
            this.grbxComments.AccessibleDescription = null;
            this.grbxComments.AccessibleName = null;
            resources.ApplyResources(this.grbxComments, "grbxComments");
            this.grbxComments.BackgroundImage = null;
            this.grbxComments.Controls.Add(this.linkCheckSpelling);
            this.grbxComments.Controls.Add(this.txtComments);
            this.grbxComments.Name = "grbxComments";
            this.grbxComments.TabStop = false;
            // 
            // linkCheckSpelling
            // 
            this.linkCheckSpelling.AccessibleDescription = null;
            this.linkCheckSpelling.AccessibleName = null;
            resources.ApplyResources(this.linkCheckSpelling, "linkCheckSpelling");
            this.linkCheckSpelling.Name = "linkCheckSpelling";
            this.linkCheckSpelling.TabStop = true;
            this.linkCheckSpelling.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCheckSpelling_LinkClicked);
            // 
            // txtComments
            // 
            this.txtComments.AccessibleDescription = null;
            this.txtComments.AccessibleName = null;
            resources.ApplyResources(this.txtComments, "txtComments");
            this.txtComments.BackgroundImage = null;
            this.txtComments.Name = "txtComments";
            // 
            // ReOpenDialog
            // 
            this.AcceptButton = null;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Name = "ReOpenDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.grbxComments.ResumeLayout(false);
            this.grbxComments.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grbxComments;
        private System.Windows.Forms.LinkLabel linkCheckSpelling;
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtComments;
    }
}
