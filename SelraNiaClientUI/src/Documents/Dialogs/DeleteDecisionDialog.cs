/*
 * Asks whether a decision should be deleted, cancelled, or both, and takes an optional comment,
 * which callers read through CancelDecision, DeleteDecision and Comments. The constructor locks
 * Delete on, and the Cancel handler unlocks it only while Cancel is checked, so the two check
 * boxes stay coupled. The comment box stashes its text whenever it is disabled and puts it back
 * when it is re-enabled. The spelling link checks only the comment text.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.Common.Enums;
using SelraNia.Client.UI.Documents.CommonControls;
using SelraNia.Client.UI.Properties;


namespace SelraNia.Client.UI.Documents.Dialogs
{
    public partial class DeleteDecisionDialog : BaseOkCancelDialog
    {
        /// <summary>
        /// InitializeComponent must run first, because initControls touches the designer-created
        /// check boxes.
        /// </summary>
        public DeleteDecisionDialog()
        {
            InitializeComponent();
            initControls();
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Releases the designer container when it exists, then always hands on to the base
        /// dispose, which cleans up the form's own controls.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteDecisionDialog));
            this.grbxDisposeOfDecision = new System.Windows.Forms.GroupBox();
            this.chkDeleteDecision = new System.Windows.Forms.CheckBox();
            this.chkCancelDecision = new System.Windows.Forms.CheckBox();
            this.grbxNotifications = new System.Windows.Forms.GroupBox();
            this.linkCheckSpelling = new System.Windows.Forms.LinkLabel();
            this.txtComments = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.mainPanel.SuspendLayout();
            this.grbxDisposeOfDecision.SuspendLayout();
            this.grbxNotifications.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            this.mainPanel.Controls.Add(this.grbxNotifications);
            this.mainPanel.Controls.Add(this.grbxDisposeOfDecision);
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // grbxDisposeOfDecision
            // 
            resources.ApplyResources(this.grbxDisposeOfDecision, "grbxDisposeOfDecision");
            this.grbxDisposeOfDecision.BackgroundImage = null;
            this.grbxDisposeOfDecision.Controls.Add(this.chkDeleteDecision);
            this.grbxDisposeOfDecision.Controls.Add(this.chkCancelDecision);
            this.grbxDisposeOfDecision.Name = "grbxDisposeOfDecision";
            this.grbxDisposeOfDecision.TabStop = false;
            // 
            // chkDeleteDecision
            // 
            resources.ApplyResources(this.chkDeleteDecision, "chkDeleteDecision");
            this.chkDeleteDecision.BackgroundImage = null;
            this.chkDeleteDecision.Name = "chkDeleteDecision";
            // 
            // chkCancelDecision
            // 
            resources.ApplyResources(this.chkCancelDecision, "chkCancelDecision");
            this.chkCancelDecision.BackgroundImage = null;
            this.chkCancelDecision.Name = "chkCancelDecision";
            this.chkCancelDecision.CheckedChanged += new System.EventHandler(this.chkCancelDecision_CheckedChanged);
            // 
            // grbxNotifications
            // 
            resources.ApplyResources(this.grbxNotifications, "grbxNotifications");
            this.grbxNotifications.BackgroundImage = null;
            this.grbxNotifications.Controls.Add(this.linkCheckSpelling);
            this.grbxNotifications.Controls.Add(this.txtComments);
            this.grbxNotifications.Name = "grbxNotifications";
            this.grbxNotifications.TabStop = false;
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
            this.txtComments.AcceptsReturn = true;
            this.txtComments.BackgroundImage = null;
            this.txtComments.Name = "txtComments";
            this.txtComments.EnabledChanged += new System.EventHandler(this.txtComments_EnabledChanged);
            // 
            // DeleteDecisionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Name = "DeleteDecisionDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.grbxDisposeOfDecision.ResumeLayout(false);
            this.grbxNotifications.ResumeLayout(false);
            this.grbxNotifications.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grbxDisposeOfDecision;
        private System.Windows.Forms.CheckBox chkDeleteDecision;
        private System.Windows.Forms.CheckBox chkCancelDecision;
        private System.Windows.Forms.GroupBox grbxNotifications;
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtComments;

        public bool CancelDecision
        {
            get { return chkCancelDecision.Checked; }
        }

        /// <summary>
        /// Example: check Cancel, then uncheck Delete, and this is false while CancelDecision is
        /// true. Uncheck Cancel again and the handler sets Delete back to true and disables it.
        /// </summary>
        public bool DeleteDecision
        {
            get { return chkDeleteDecision.Checked; }
        }

        /// <summary>
        /// The text box accepts Return, so the result can hold line breaks.
        /// </summary>
        public string Comments
        {
            get { return txtComments.Text; }
        }

        /// <summary>
        /// Delete starts checked and locked. It becomes editable only while Cancel is checked.
        /// </summary>
        private void initControls()
        {
            chkDeleteDecision.Checked = true;
            chkDeleteDecision.Enabled = false;
        }

        /// <summary>
        /// Unchecking Cancel forces Delete back on. This keeps at least one of CancelDecision and
        /// DeleteDecision true.
        /// </summary>
        private void chkCancelDecision_CheckedChanged(object sender, EventArgs e)
        {
            chkDeleteDecision.Enabled = chkCancelDecision.Checked;
            if (!chkCancelDecision.Checked)
                chkDeleteDecision.Checked = true;
        }

        /// <summary>
        /// This is overwritten on each disable, so only the text from the most recent disable is
        /// restored.
        /// </summary>
        private string lastComments = String.Empty;

        /// <summary>
        /// Disabling the box stashes and clears its text, so Comments reads empty while it is
        /// disabled. Re-enabling restores the stashed text.
        /// </summary>
        private void txtComments_EnabledChanged(object sender, EventArgs e)
        {
            if (txtComments.Enabled)
            {
                txtComments.Text = lastComments;
            }
            else
            {
                lastComments = txtComments.Text;
                txtComments.Text = String.Empty;
            }
        }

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

        /// <summary>
        /// This is the help page path this dialog supplies in place of the base class's topic.
        /// </summary>
        protected override string HelpTopic { get { return "working_with_selrania_in_outlook/complete_an_action_item.html"; } }
    }
}
