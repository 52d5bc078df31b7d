/*
 * Collects the people to forward to, a comment and a choice about adding them to the CC list. The
 * To button fills a multi-user recipients box from the address book, and ForwardTo resolves
 * whatever the box holds at that moment through the Resolver the caller has set. The dialog
 * re-raises its closing notice after the base handling so subscribers can veto the close. The
 * spelling link checks only the comment box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Documents.CommonControls;
using SelraNia.Client.UI.Properties;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    public partial class ForwardDialog : BaseOkCancelDialog
    {
        public ForwardDialog()
        {
            InitializeComponent();
            colUserName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForwardDialog));
            this.grbxRecipient = new System.Windows.Forms.GroupBox();
            this.linkCheckSpelling = new System.Windows.Forms.LinkLabel();
            this.btnTo = new SelraNia.Client.UI.CommonControls.ABGalButton();
            this.recipientsBox1 = new SelraNia.Client.UI.CommonControls.RecipientsBoxV2();
            this.txtComments = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.lblComment = new System.Windows.Forms.Label();
            this.grbxNotifications = new System.Windows.Forms.GroupBox();
            this.chkAddToCCList = new System.Windows.Forms.CheckBox();
            this.colUserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mainPanel.SuspendLayout();
            this.grbxRecipient.SuspendLayout();
            this.grbxNotifications.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            this.mainPanel.Controls.Add(this.grbxNotifications);
            this.mainPanel.Controls.Add(this.grbxRecipient);
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // grbxRecipient
            // 
            resources.ApplyResources(this.grbxRecipient, "grbxRecipient");
            this.grbxRecipient.BackColor = System.Drawing.Color.Transparent;
            this.grbxRecipient.BackgroundImage = null;
            this.grbxRecipient.Controls.Add(this.linkCheckSpelling);
            this.grbxRecipient.Controls.Add(this.btnTo);
            this.grbxRecipient.Controls.Add(this.recipientsBox1);
            this.grbxRecipient.Controls.Add(this.txtComments);
            this.grbxRecipient.Controls.Add(this.lblComment);
            this.grbxRecipient.Name = "grbxRecipient";
            this.grbxRecipient.TabStop = false;
            // 
            // linkCheckSpelling
            // 
            resources.ApplyResources(this.linkCheckSpelling, "linkCheckSpelling");
            this.linkCheckSpelling.Name = "linkCheckSpelling";
            this.linkCheckSpelling.TabStop = true;
            this.linkCheckSpelling.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCheckSpelling_LinkClicked);
            // 
            // btnTo
            // 
            resources.ApplyResources(this.btnTo, "btnTo");
            this.btnTo.BackgroundImage = null;
            this.btnTo.HighlightActiveButton = false;
            this.btnTo.Image = ((System.Drawing.Image)(resources.GetObject("btnTo.Image")));
            this.btnTo.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Right;
            this.btnTo.Name = "btnTo";
            this.btnTo.TextHorizontalAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            this.btnTo.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.btnTo.Click += new System.EventHandler(this.btnTo_Click);
            // 
            // recipientsBox1
            // 
            resources.ApplyResources(this.recipientsBox1, "recipientsBox1");
            this.recipientsBox1.BackColor = System.Drawing.Color.Transparent;
            this.recipientsBox1.BackgroundImage = null;
            this.recipientsBox1.BorderColor1 = System.Drawing.SystemColors.InactiveCaption;
            this.recipientsBox1.BorderColor2 = System.Drawing.SystemColors.ControlDark;
            this.recipientsBox1.CDocDataSetSource = null;
            this.recipientsBox1.Delimiter = ";";
            this.recipientsBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.recipientsBox1.MinimumSize = new System.Drawing.Size(200, 18);
            this.recipientsBox1.Name = "recipientsBox1";
            this.recipientsBox1.Resolver = null;
            this.recipientsBox1.SelectionMode = SelraNia.Client.UI.CommonControls.RecipientsTextBoxV2.UserSelectionMode.MultipleUsers;
            // 
            // txtComments
            // 
            resources.ApplyResources(this.txtComments, "txtComments");
            this.txtComments.BackgroundImage = null;
            this.txtComments.Name = "txtComments";
            // 
            // lblComment
            // 
            resources.ApplyResources(this.lblComment, "lblComment");
            this.lblComment.Name = "lblComment";
            // 
            // grbxNotifications
            // 
            resources.ApplyResources(this.grbxNotifications, "grbxNotifications");
            this.grbxNotifications.BackColor = System.Drawing.Color.Transparent;
            this.grbxNotifications.BackgroundImage = null;
            this.grbxNotifications.Controls.Add(this.chkAddToCCList);
            this.grbxNotifications.Name = "grbxNotifications";
            this.grbxNotifications.TabStop = false;
            // 
            // chkAddToCCList
            // 
            resources.ApplyResources(this.chkAddToCCList, "chkAddToCCList");
            this.chkAddToCCList.BackColor = System.Drawing.Color.Transparent;
            this.chkAddToCCList.BackgroundImage = null;
            this.chkAddToCCList.Name = "chkAddToCCList";
            this.chkAddToCCList.UseVisualStyleBackColor = true;
            // 
            // colUserName
            // 
            resources.ApplyResources(this.colUserName, "colUserName");
            this.colUserName.Name = "colUserName";
            this.colUserName.ReadOnly = true;
            // 
            // ForwardDialog
            // 
            this.AcceptButton = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Name = "ForwardDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.grbxRecipient.ResumeLayout(false);
            this.grbxRecipient.PerformLayout();
            this.grbxNotifications.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grbxRecipient;
        private RecipientsBoxV2 recipientsBox1;
        private SpellCheckTextBox txtComments;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.GroupBox grbxNotifications;
        private System.Windows.Forms.CheckBox chkAddToCCList;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUserName;
        private ABGalButton btnTo;

        /// <summary>
        /// Each read resolves the names currently typed, so the list reflects the box at that
        /// moment. Because the designer leaves Resolver null, callers set Resolver before reading
        /// this.
        /// </summary>
        public List<IResolvable> ForwardTo
        {
            get
            {
                this.recipientsBox1.ResolveAll();
                return this.recipientsBox1.ResolvedNames;
            }
        }

        public string Comments
        {
            get { return this.txtComments.Text; }
        }

        /// <summary>
        /// This reads the check box each time it is called, so it reports the state at the moment
        /// of reading.
        /// </summary>
        public bool AddToCCList
        {
            get { return this.chkAddToCCList.Checked; }
        }

        /// <summary>
        /// This is write-only. The value goes straight to the recipients box, replacing the null
        /// the designer sets, and affects only resolves done after it is set.
        /// </summary>
        public IResolver Resolver
        {
            set { recipientsBox1.Resolver = value; }
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The guard covers a null container, and base.Dispose runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void btnTo_Click(object sender, EventArgs e)
        {
            // Opens the address book and labels the pick with the To caption. Chosen users go into
            // the multi-user recipients box.
            recipientsBox1.OpenGAL(Properties.Resources.GALButtonText_To);
        }


        /// <summary>
        /// This event hides the inherited Form.Closing. Only handlers attached through a
        /// ForwardDialog reference get it.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler Closing;
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Runs after the base handling, so a handler here sees e.Cancel as already set and can
            // still set it to keep the dialog open.
            base.OnClosing(e);
            // Nothing is raised when nobody is subscribed. Handlers get the same CancelEventArgs
            // as the base call, so setting Cancel there reaches whoever raised the close.
            if (Closing != null)
                Closing(this, e);
        }

        /// <summary>
        /// Spelling covers the comment box only, and the recipients box is not checked.
        /// </summary>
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
    }
}
