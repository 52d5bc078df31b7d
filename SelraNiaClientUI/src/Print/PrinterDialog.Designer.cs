namespace SelraNia.Client.UI.Print
{
    partial class PrinterDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox boxPreferences;
        private System.Windows.Forms.CheckBox chkUserStatus;
        private System.Windows.Forms.CheckBox chkRelatedDocuments;
        private System.Windows.Forms.CheckBox chkAttachments;
        private System.Windows.Forms.CheckBox chkLatestActivities;
        private System.Windows.Forms.CheckBox chkDescription;
        private System.Windows.Forms.CheckBox chkAdditionalDetails;
        private System.Windows.Forms.CheckBox chkGeneralDetails;
        private System.Windows.Forms.NumericUpDown numLatestActivitiesCount;
        private System.Windows.Forms.SaveFileDialog sfdPrint;
        private System.Windows.Forms.FolderBrowserDialog fbdPrint;
        private System.Windows.Forms.RadioButton radHtml;
        private System.Windows.Forms.RadioButton radWord;
        private System.Windows.Forms.GroupBox boxDestination;
        private System.Windows.Forms.CheckBox chkPrintSeparately;
        private System.Windows.Forms.CheckBox chkPrintToFile;
        private System.Windows.Forms.ImageList imageList1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterDialog));
            this.boxPreferences = new System.Windows.Forms.GroupBox();
            this.numLatestActivitiesCount = new System.Windows.Forms.NumericUpDown();
            this.chkUserStatus = new System.Windows.Forms.CheckBox();
            this.chkRelatedDocuments = new System.Windows.Forms.CheckBox();
            this.chkAttachments = new System.Windows.Forms.CheckBox();
            this.chkLatestActivities = new System.Windows.Forms.CheckBox();
            this.chkDescription = new System.Windows.Forms.CheckBox();
            this.chkAdditionalDetails = new System.Windows.Forms.CheckBox();
            this.chkGeneralDetails = new System.Windows.Forms.CheckBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.sfdPrint = new System.Windows.Forms.SaveFileDialog();
            this.fbdPrint = new System.Windows.Forms.FolderBrowserDialog();
            this.radHtml = new System.Windows.Forms.RadioButton();
            this.radWord = new System.Windows.Forms.RadioButton();
            this.boxDestination = new System.Windows.Forms.GroupBox();
            this.chkPrintSeparately = new System.Windows.Forms.CheckBox();
            this.chkPrintToFile = new System.Windows.Forms.CheckBox();
            this.mainPanel.SuspendLayout();
            this.boxPreferences.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLatestActivitiesCount)).BeginInit();
            this.boxDestination.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.AccessibleDescription = null;
            this.mainPanel.AccessibleName = null;
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            this.mainPanel.Controls.Add(this.boxPreferences);
            this.mainPanel.Controls.Add(this.boxDestination);
            this.mainPanel.Font = null;
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // boxPreferences
            // 
            this.boxPreferences.AccessibleDescription = null;
            this.boxPreferences.AccessibleName = null;
            resources.ApplyResources(this.boxPreferences, "boxPreferences");
            this.boxPreferences.BackgroundImage = null;
            this.boxPreferences.Controls.Add(this.numLatestActivitiesCount);
            this.boxPreferences.Controls.Add(this.chkUserStatus);
            this.boxPreferences.Controls.Add(this.chkRelatedDocuments);
            this.boxPreferences.Controls.Add(this.chkAttachments);
            this.boxPreferences.Controls.Add(this.chkLatestActivities);
            this.boxPreferences.Controls.Add(this.chkDescription);
            this.boxPreferences.Controls.Add(this.chkAdditionalDetails);
            this.boxPreferences.Controls.Add(this.chkGeneralDetails);
            this.boxPreferences.Font = null;
            this.boxPreferences.Name = "boxPreferences";
            this.boxPreferences.TabStop = false;
            // 
            // numLatestActivitiesCount
            // 
            this.numLatestActivitiesCount.AccessibleDescription = null;
            this.numLatestActivitiesCount.AccessibleName = null;
            resources.ApplyResources(this.numLatestActivitiesCount, "numLatestActivitiesCount");
            this.numLatestActivitiesCount.Font = null;
            this.numLatestActivitiesCount.Name = "numLatestActivitiesCount";
            // 
            // chkUserStatus
            // 
            this.chkUserStatus.AccessibleDescription = null;
            this.chkUserStatus.AccessibleName = null;
            resources.ApplyResources(this.chkUserStatus, "chkUserStatus");
            this.chkUserStatus.BackgroundImage = null;
            this.chkUserStatus.Font = null;
            this.chkUserStatus.Name = "chkUserStatus";
            // 
            // chkRelatedDocuments
            // 
            this.chkRelatedDocuments.AccessibleDescription = null;
            this.chkRelatedDocuments.AccessibleName = null;
            resources.ApplyResources(this.chkRelatedDocuments, "chkRelatedDocuments");
            this.chkRelatedDocuments.BackgroundImage = null;
            this.chkRelatedDocuments.Font = null;
            this.chkRelatedDocuments.Name = "chkRelatedDocuments";
            // 
            // chkAttachments
            // 
            this.chkAttachments.AccessibleDescription = null;
            this.chkAttachments.AccessibleName = null;
            resources.ApplyResources(this.chkAttachments, "chkAttachments");
            this.chkAttachments.BackgroundImage = null;
            this.chkAttachments.Font = null;
            this.chkAttachments.Name = "chkAttachments";
            // 
            // chkLatestActivities
            // 
            this.chkLatestActivities.AccessibleDescription = null;
            this.chkLatestActivities.AccessibleName = null;
            resources.ApplyResources(this.chkLatestActivities, "chkLatestActivities");
            this.chkLatestActivities.BackgroundImage = null;
            this.chkLatestActivities.Font = null;
            this.chkLatestActivities.Name = "chkLatestActivities";
            this.chkLatestActivities.CheckedChanged += new System.EventHandler(this.chkLatestActivities_CheckedChanged);
            // 
            // chkDescription
            // 
            this.chkDescription.AccessibleDescription = null;
            this.chkDescription.AccessibleName = null;
            resources.ApplyResources(this.chkDescription, "chkDescription");
            this.chkDescription.BackgroundImage = null;
            this.chkDescription.Checked = true;
            this.chkDescription.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDescription.Font = null;
            this.chkDescription.Name = "chkDescription";
            // 
            // chkAdditionalDetails
            // 
            this.chkAdditionalDetails.AccessibleDescription = null;
            this.chkAdditionalDetails.AccessibleName = null;
            resources.ApplyResources(this.chkAdditionalDetails, "chkAdditionalDetails");
            this.chkAdditionalDetails.BackgroundImage = null;
            this.chkAdditionalDetails.Checked = true;
            this.chkAdditionalDetails.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAdditionalDetails.Font = null;
            this.chkAdditionalDetails.Name = "chkAdditionalDetails";
            // 
            // chkGeneralDetails
            // 
            this.chkGeneralDetails.AccessibleDescription = null;
            this.chkGeneralDetails.AccessibleName = null;
            resources.ApplyResources(this.chkGeneralDetails, "chkGeneralDetails");
            this.chkGeneralDetails.BackgroundImage = null;
            this.chkGeneralDetails.Checked = true;
            this.chkGeneralDetails.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGeneralDetails.Font = null;
            this.chkGeneralDetails.Name = "chkGeneralDetails";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // sfdPrint
            // 
            resources.ApplyResources(this.sfdPrint, "sfdPrint");
            this.sfdPrint.InitialDirectory = "My Documents";
            // 
            // fbdPrint
            // 
            resources.ApplyResources(this.fbdPrint, "fbdPrint");
            // 
            // radHtml
            // 
            this.radHtml.AccessibleDescription = null;
            this.radHtml.AccessibleName = null;
            resources.ApplyResources(this.radHtml, "radHtml");
            this.radHtml.BackgroundImage = null;
            this.radHtml.Font = null;
            this.radHtml.Name = "radHtml";
            // 
            // radWord
            // 
            this.radWord.AccessibleDescription = null;
            this.radWord.AccessibleName = null;
            resources.ApplyResources(this.radWord, "radWord");
            this.radWord.BackgroundImage = null;
            this.radWord.Checked = true;
            this.radWord.Font = null;
            this.radWord.Name = "radWord";
            this.radWord.TabStop = true;
            // 
            // boxDestination
            // 
            this.boxDestination.AccessibleDescription = null;
            this.boxDestination.AccessibleName = null;
            resources.ApplyResources(this.boxDestination, "boxDestination");
            this.boxDestination.BackgroundImage = null;
            this.boxDestination.Controls.Add(this.radHtml);
            this.boxDestination.Controls.Add(this.chkPrintSeparately);
            this.boxDestination.Controls.Add(this.radWord);
            this.boxDestination.Controls.Add(this.chkPrintToFile);
            this.boxDestination.Font = null;
            this.boxDestination.Name = "boxDestination";
            this.boxDestination.TabStop = false;
            // 
            // chkPrintSeparately
            // 
            this.chkPrintSeparately.AccessibleDescription = null;
            this.chkPrintSeparately.AccessibleName = null;
            resources.ApplyResources(this.chkPrintSeparately, "chkPrintSeparately");
            this.chkPrintSeparately.BackgroundImage = null;
            this.chkPrintSeparately.Font = null;
            this.chkPrintSeparately.Name = "chkPrintSeparately";
            // 
            // chkPrintToFile
            // 
            this.chkPrintToFile.AccessibleDescription = null;
            this.chkPrintToFile.AccessibleName = null;
            resources.ApplyResources(this.chkPrintToFile, "chkPrintToFile");
            this.chkPrintToFile.BackgroundImage = null;
            this.chkPrintToFile.Font = null;
            this.chkPrintToFile.Name = "chkPrintToFile";
            // 
            // PrinterDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.ShowBottomPanel = true;
            this.Icon = null;
            this.Name = "PrinterDialog";
            this.ShowDelegateBar = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PrintDialog_FormClosing);
            this.Load += new System.EventHandler(this.PrintDialog_Load);
            this.mainPanel.ResumeLayout(false);
            this.boxPreferences.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numLatestActivitiesCount)).EndInit();
            this.boxDestination.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
