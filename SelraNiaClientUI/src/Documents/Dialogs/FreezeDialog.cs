/*
 * Collects a comment and an apply-to-sub-documents choice for a freeze step. Comments reads and
 * writes the comment box directly, and ApplyToChildren turns the check box into a
 * CompleteActionParamEnum value at the moment it is read. The spelling link checks the comment
 * text.
 */
using System.Windows.Forms;
using System.ComponentModel;
using SelraNia.Client.UI.Properties;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    public partial class FreezeDialog : BaseOkCancelDialog
    {
        public FreezeDialog()
        {
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the designer container only when one exists, then always runs the base dispose.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreezeDialog));
            this.grbxFreezeDetails = new System.Windows.Forms.GroupBox();
            this.linkCheckSpelling = new System.Windows.Forms.LinkLabel();
            this.chkApplyToSubDocs = new System.Windows.Forms.CheckBox();
            this.txtComments = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.mainPanel.SuspendLayout();
            this.grbxFreezeDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            this.mainPanel.Controls.Add(this.grbxFreezeDetails);
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // grbxFreezeDetails
            // 
            resources.ApplyResources(this.grbxFreezeDetails, "grbxFreezeDetails");
            this.grbxFreezeDetails.BackgroundImage = null;
            this.grbxFreezeDetails.Controls.Add(this.linkCheckSpelling);
            this.grbxFreezeDetails.Controls.Add(this.chkApplyToSubDocs);
            this.grbxFreezeDetails.Controls.Add(this.txtComments);
            this.grbxFreezeDetails.Name = "grbxFreezeDetails";
            this.grbxFreezeDetails.TabStop = false;
            // 
            // linkCheckSpelling
            // 
            resources.ApplyResources(this.linkCheckSpelling, "linkCheckSpelling");
            this.linkCheckSpelling.Name = "linkCheckSpelling";
            this.linkCheckSpelling.TabStop = true;
            this.linkCheckSpelling.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCheckSpelling_LinkClicked);
            // 
            // chkApplyToSubDocs
            // 
            resources.ApplyResources(this.chkApplyToSubDocs, "chkApplyToSubDocs");
            this.chkApplyToSubDocs.BackgroundImage = null;
            this.chkApplyToSubDocs.Name = "chkApplyToSubDocs";
            // 
            // txtComments
            // 
            resources.ApplyResources(this.txtComments, "txtComments");
            this.txtComments.BackgroundImage = null;
            this.txtComments.Name = "txtComments";
            // 
            // FreezeDialog
            // 
            this.AcceptButton = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Name = "FreezeDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.grbxFreezeDetails.ResumeLayout(false);
            this.grbxFreezeDetails.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox grbxFreezeDetails;
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtComments;
        #region Properties

        /// <summary>
        /// Kept out of the designer property grid. The value lives in txtComments.
        /// </summary>
        [Browsable(false)]
        public string Comments
        {
            get { return this.txtComments.Text; }
            // This lets a caller fill the box before showing the dialog. The user can then edit
            // it, and the getter returns whatever is there when it is read.
            set { this.txtComments.Text = value; }
        }
        /// <summary>
        /// Maps the check box onto CompleteActionParamEnum. Checked gives
        /// APPLY_TO_SUB_DOC_CREATED_BY_ME, and otherwise the result is NONE, never another member.
        /// </summary>
        [Browsable(false)]
        public CompleteActionParamEnum ApplyToChildren
        {
            get
            {
                // The check box is read fresh on every call, so reading before and after the user
                // toggles it gives different values.
                if (this.chkApplyToSubDocs.Checked)
                    return CompleteActionParamEnum.APPLY_TO_SUB_DOC_CREATED_BY_ME;
                else
                    return CompleteActionParamEnum.NONE;
            }
        }
        #endregion

        private void linkCheckSpelling_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The completion message appears only when the check returns something other than
            // NoErrors.
            if (this.txtComments.CheckSpelling() != SelraNia.Client.Common.Spelling.SpellingResult.NoErrors)
            {
                SpellCheckHelper.DisplaySpellCheckComplete();
            }
        }

        private System.Windows.Forms.LinkLabel linkCheckSpelling;
        private System.Windows.Forms.CheckBox chkApplyToSubDocs;

        /// <summary>
        /// This is the help page path this dialog supplies in place of the base class's topic.
        /// </summary>
        protected override string HelpTopic { get { return "Understanding/actionitemlifecycle.html"; } }
    }
}
