namespace SelraNia.Client.UI.Documents.Dialogs
{
    partial class OptionsDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
            this.btnPremissions = new System.Windows.Forms.Button();
            this.grbxRecipients = new System.Windows.Forms.GroupBox();
            this.chkReject = new System.Windows.Forms.CheckBox();
            this.chkForward = new System.Windows.Forms.CheckBox();
            this.chkSkip = new System.Windows.Forms.CheckBox();
            this.chkModify = new System.Windows.Forms.CheckBox();
            this.grbxPrivacy = new System.Windows.Forms.GroupBox();
            this.chkHideDelegates = new System.Windows.Forms.CheckBox();
            this.chkHideRecipients = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.mainPanel.SuspendLayout();
            this.grbxRecipients.SuspendLayout();
            this.grbxPrivacy.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.AccessibleDescription = null;
            this.mainPanel.AccessibleName = null;
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            this.mainPanel.Controls.Add(this.groupBox1);
            this.mainPanel.Controls.Add(this.btnPremissions);
            this.mainPanel.Controls.Add(this.grbxPrivacy);
            this.mainPanel.Controls.Add(this.grbxRecipients);
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // btnPremissions
            // 
            this.btnPremissions.AccessibleDescription = null;
            this.btnPremissions.AccessibleName = null;
            resources.ApplyResources(this.btnPremissions, "btnPremissions");
            this.btnPremissions.BackgroundImage = null;
            this.btnPremissions.Name = "btnPremissions";
            this.btnPremissions.UseVisualStyleBackColor = true;
            this.btnPremissions.Click += new System.EventHandler(this.btnPremissions_Click);
            // 
            // grbxRecipients
            // 
            this.grbxRecipients.AccessibleDescription = null;
            this.grbxRecipients.AccessibleName = null;
            resources.ApplyResources(this.grbxRecipients, "grbxRecipients");
            this.grbxRecipients.BackgroundImage = null;
            this.grbxRecipients.Controls.Add(this.chkReject);
            this.grbxRecipients.Controls.Add(this.chkForward);
            this.grbxRecipients.Controls.Add(this.chkSkip);
            this.grbxRecipients.Name = "grbxRecipients";
            this.grbxRecipients.TabStop = false;
            // 
            // chkReject
            // 
            this.chkReject.AccessibleDescription = null;
            this.chkReject.AccessibleName = null;
            resources.ApplyResources(this.chkReject, "chkReject");
            this.chkReject.BackgroundImage = null;
            this.chkReject.Name = "chkReject";
            // 
            // chkForward
            // 
            this.chkForward.AccessibleDescription = null;
            this.chkForward.AccessibleName = null;
            resources.ApplyResources(this.chkForward, "chkForward");
            this.chkForward.BackgroundImage = null;
            this.chkForward.Name = "chkForward";
            // 
            // chkSkip
            // 
            this.chkSkip.AccessibleDescription = null;
            this.chkSkip.AccessibleName = null;
            resources.ApplyResources(this.chkSkip, "chkSkip");
            this.chkSkip.BackgroundImage = null;
            this.chkSkip.Name = "chkSkip";
            // 
            // chkModify
            // 
            this.chkModify.AccessibleDescription = null;
            this.chkModify.AccessibleName = null;
            resources.ApplyResources(this.chkModify, "chkModify");
            this.chkModify.BackgroundImage = null;
            this.chkModify.Name = "chkModify";
            // 
            // grbxPrivacy
            // 
            this.grbxPrivacy.AccessibleDescription = null;
            this.grbxPrivacy.AccessibleName = null;
            resources.ApplyResources(this.grbxPrivacy, "grbxPrivacy");
            this.grbxPrivacy.BackgroundImage = null;
            this.grbxPrivacy.Controls.Add(this.chkHideDelegates);
            this.grbxPrivacy.Controls.Add(this.chkHideRecipients);
            this.grbxPrivacy.Name = "grbxPrivacy";
            this.grbxPrivacy.TabStop = false;
            // 
            // chkHideDelegates
            // 
            this.chkHideDelegates.AccessibleDescription = null;
            this.chkHideDelegates.AccessibleName = null;
            resources.ApplyResources(this.chkHideDelegates, "chkHideDelegates");
            this.chkHideDelegates.BackgroundImage = null;
            this.chkHideDelegates.Name = "chkHideDelegates";
            // 
            // chkHideRecipients
            // 
            this.chkHideRecipients.AccessibleDescription = null;
            this.chkHideRecipients.AccessibleName = null;
            resources.ApplyResources(this.chkHideRecipients, "chkHideRecipients");
            this.chkHideRecipients.BackgroundImage = null;
            this.chkHideRecipients.Name = "chkHideRecipients";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.chkModify);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // OptionsDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Icon = null;
            this.Name = "OptionsDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.grbxRecipients.ResumeLayout(false);
            this.grbxPrivacy.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnPremissions;
        private System.Windows.Forms.GroupBox grbxRecipients;
        private System.Windows.Forms.CheckBox chkReject;
        private System.Windows.Forms.CheckBox chkForward;
        private System.Windows.Forms.CheckBox chkSkip;
        private System.Windows.Forms.CheckBox chkModify;
        private System.Windows.Forms.GroupBox grbxPrivacy;
        private System.Windows.Forms.CheckBox chkHideDelegates;
        private System.Windows.Forms.CheckBox chkHideRecipients;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
