/*
 * Shows one activity record in a dialog built on BaseOkCancelDialog, with a read-only system text
 * box, labels for who added the record and when, and a comments box with a spell-check link.
 * Callers push values in through the properties, and only Comments and SystemText can be read
 * back. The Editable flag controls the comments box and its spell-check link together.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Client.UI.Documents.CommonControls;
using SelraNia.Common;
using SelraNia.Common.Types;
using SelraNia.Client.Common.Spelling;

namespace SelraNia.Client.UI.Documents.Dialogs
{
	public class ActivityDetailsDialog : BaseOkCancelDialog
	{
        private ActivityTypeEnum activityType;
		private System.ComponentModel.IContainer components;
		private GroupBox grbxComments;
		private GroupBox grbxGeneralDetails;
		private Label lblAddedBy;
		private Label lblAddedByTitle;
		private Label lblTimeOfAddition;
		private Label lblTimeOfAdditionTitle;
		private SpellCheckTextBox txtComments;
        private LinkLabel linkCheckSpelling;
        private SpellCheckTextBox txtSystemText;
		private bool editable;

		public ActivityDetailsDialog()
		{
			InitializeComponent();
        }
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityDetailsDialog));
            this.grbxGeneralDetails = new System.Windows.Forms.GroupBox();
            this.txtSystemText = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.lblTimeOfAdditionTitle = new System.Windows.Forms.Label();
            this.lblAddedByTitle = new System.Windows.Forms.Label();
            this.lblTimeOfAddition = new System.Windows.Forms.Label();
            this.lblAddedBy = new System.Windows.Forms.Label();
            this.grbxComments = new System.Windows.Forms.GroupBox();
            this.linkCheckSpelling = new System.Windows.Forms.LinkLabel();
            this.txtComments = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.mainPanel.SuspendLayout();
            this.grbxGeneralDetails.SuspendLayout();
            this.grbxComments.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.grbxComments);
            this.mainPanel.Controls.Add(this.grbxGeneralDetails);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            // 
            // grbxGeneralDetails
            // 
            resources.ApplyResources(this.grbxGeneralDetails, "grbxGeneralDetails");
            this.grbxGeneralDetails.Controls.Add(this.txtSystemText);
            this.grbxGeneralDetails.Controls.Add(this.lblTimeOfAdditionTitle);
            this.grbxGeneralDetails.Controls.Add(this.lblAddedByTitle);
            this.grbxGeneralDetails.Controls.Add(this.lblTimeOfAddition);
            this.grbxGeneralDetails.Controls.Add(this.lblAddedBy);
            this.grbxGeneralDetails.Name = "grbxGeneralDetails";
            this.grbxGeneralDetails.TabStop = false;
            // 
            // txtSystemText
            // 
            this.txtSystemText.BackColor = System.Drawing.Color.FloralWhite;
            resources.ApplyResources(this.txtSystemText, "txtSystemText");
            this.txtSystemText.Name = "txtSystemText";
            this.txtSystemText.ReadOnly = true;
            // 
            // lblTimeOfAdditionTitle
            // 
            resources.ApplyResources(this.lblTimeOfAdditionTitle, "lblTimeOfAdditionTitle");
            this.lblTimeOfAdditionTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTimeOfAdditionTitle.Name = "lblTimeOfAdditionTitle";
            // 
            // lblAddedByTitle
            // 
            resources.ApplyResources(this.lblAddedByTitle, "lblAddedByTitle");
            this.lblAddedByTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblAddedByTitle.Name = "lblAddedByTitle";
            // 
            // lblTimeOfAddition
            // 
            resources.ApplyResources(this.lblTimeOfAddition, "lblTimeOfAddition");
            this.lblTimeOfAddition.BackColor = System.Drawing.Color.Transparent;
            this.lblTimeOfAddition.Name = "lblTimeOfAddition";
            // 
            // lblAddedBy
            // 
            resources.ApplyResources(this.lblAddedBy, "lblAddedBy");
            this.lblAddedBy.BackColor = System.Drawing.Color.Transparent;
            this.lblAddedBy.Name = "lblAddedBy";
            // 
            // grbxComments
            // 
            resources.ApplyResources(this.grbxComments, "grbxComments");
            this.grbxComments.Controls.Add(this.linkCheckSpelling);
            this.grbxComments.Controls.Add(this.txtComments);
            this.grbxComments.Name = "grbxComments";
            this.grbxComments.TabStop = false;
            // 
            // linkCheckSpelling
            // 
            resources.ApplyResources(this.linkCheckSpelling, "linkCheckSpelling");
            this.linkCheckSpelling.Name = "linkCheckSpelling";
            this.linkCheckSpelling.TabStop = true;
            this.linkCheckSpelling.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCheckSpelling_LinkClicked);
            // 
            // txtComments
            // 
            resources.ApplyResources(this.txtComments, "txtComments");
            this.txtComments.Name = "txtComments";
            // 
            // ActivityDetailsDialog
            // 
            this.AcceptButton = null;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this, "$this");
            this.Name = "ActivityDetailsDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.grbxGeneralDetails.ResumeLayout(false);
            this.grbxGeneralDetails.PerformLayout();
            this.grbxComments.ResumeLayout(false);
            this.grbxComments.PerformLayout();
            this.ResumeLayout(false);

        }

	    [Browsable(false)]
	    public string Comments
	    {
	        get { return this.txtComments.Text; }
	        set { this.txtComments.Text = value; }
	    }
	    /// <summary>
	    /// Write-only: the label can be set but not read back.
	    /// </summary>
	    [Browsable(false)]
	    public string AddedBy
	    {
	        set { this.lblAddedBy.Text = value; }
	    }
	    [Browsable(false)]
	    public string TimeOfAddition
	    {
	        set { this.lblTimeOfAddition.Text = value; }
	    }
	    [Browsable(false)]
	    public bool Editable
	    {
	        get { return editable; }
	        // Keeps txtComments.ReadOnly and the link's visibility in step with the flag, so a
	        // read-only dialog never offers spell checking.
	        set { editable = value;
	            this.txtComments.ReadOnly = !this.editable;
                this.linkCheckSpelling.Visible = this.editable;
	        }
	    }
	    [Browsable(false)]
	    public string SystemText
	    {
	        get { return this.txtSystemText.Text; }
	        set { this.txtSystemText.Text = value; }
	    }
	    [Browsable(false)]
		public ActivityTypeEnum ActivityType
		{
			get
			{
				return activityType;
			}
			set
			{
				activityType = value;
			}
		}
	    private void linkCheckSpelling_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Checks the comments box in place. The completion notice appears for every result
            // except ErrorInitializingSpelling, so a checker that failed to start shows no
            // "complete" message.
            SpellingResult result = txtComments.CheckSpelling();
            if (result != SpellingResult.ErrorInitializingSpelling)
            {
                SpellCheckHelper.DisplaySpellCheckComplete();
            }
        }
	}
}
