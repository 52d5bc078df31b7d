/*
 * Collects an attachment's location and description for a dialog with OK and Cancel buttons. The
 * constructor stores the attachment type, which decides whether the choose button opens a URL
 * entry form or a file picker. The location box is read-only by default, so its text comes from
 * the chooser, the FileName setter or user typing after EnableURLEdit. Every change to that text
 * re-checks whether OK may be enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.UI.Documents.CommonControls;
using SelraNia.Client.UI.Properties;
using SelraNia.Client.Common;
using SelraNia.Common.Types;
using SelraNia.Common;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    public partial class AttachmentDialog : BaseOkCancelDialog
    {
        private AttachmentTypeEnum attachmentType;

        public AttachmentDialog(AttachmentTypeEnum attachmentType)
        {
            InitializeComponent();
            this.attachmentType = attachmentType;
            // For URL attachments the choose button starts hidden, but EnablebtnChooseFile can
            // show it again.
            btnChooseFile.Visible = attachmentType != AttachmentTypeEnum.URL;
            SetOKButton();
        }

        private void SetOKButton()
        {
            // OK stays disabled while the location box is null or empty.
            this.OKButtonEnabled = !String.IsNullOrEmpty(txtFileName.Text);
        }

        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachmentDialog));
            this.grbxFileDetails = new System.Windows.Forms.GroupBox();
            this.linkCheckSpelling = new System.Windows.Forms.LinkLabel();
            this.txtFileName = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.txtDescription = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.btnChooseFile = new System.Windows.Forms.Button();
            this.lblFileName = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.mainPanel.SuspendLayout();
            this.grbxFileDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            this.mainPanel.Controls.Add(this.grbxFileDetails);
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // grbxFileDetails
            // 
            resources.ApplyResources(this.grbxFileDetails, "grbxFileDetails");
            this.grbxFileDetails.BackgroundImage = null;
            this.grbxFileDetails.Controls.Add(this.linkCheckSpelling);
            this.grbxFileDetails.Controls.Add(this.txtFileName);
            this.grbxFileDetails.Controls.Add(this.txtDescription);
            this.grbxFileDetails.Controls.Add(this.lblDescription);
            this.grbxFileDetails.Controls.Add(this.btnChooseFile);
            this.grbxFileDetails.Controls.Add(this.lblFileName);
            this.grbxFileDetails.Name = "grbxFileDetails";
            this.grbxFileDetails.TabStop = false;
            // 
            // linkCheckSpelling
            // 
            resources.ApplyResources(this.linkCheckSpelling, "linkCheckSpelling");
            this.linkCheckSpelling.Name = "linkCheckSpelling";
            this.linkCheckSpelling.TabStop = true;
            this.linkCheckSpelling.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCheckSpelling_LinkClicked);
            // 
            // txtFileName
            // 
            resources.ApplyResources(this.txtFileName, "txtFileName");
            this.txtFileName.BackColor = System.Drawing.Color.White;
            this.txtFileName.BackgroundImage = null;
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.TextChanged += new System.EventHandler(this.txtFileName_TextChanged);
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.BackgroundImage = null;
            this.txtDescription.Name = "txtDescription";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // btnChooseFile
            // 
            resources.ApplyResources(this.btnChooseFile, "btnChooseFile");
            this.btnChooseFile.BackgroundImage = null;
            this.btnChooseFile.Name = "btnChooseFile";
            this.btnChooseFile.UseVisualStyleBackColor = true;
            this.btnChooseFile.Click += new System.EventHandler(this.btnChooseFile_Click);
            // 
            // lblFileName
            // 
            resources.ApplyResources(this.lblFileName, "lblFileName");
            this.lblFileName.Name = "lblFileName";
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // AttachmentDialog
            // 
            this.AcceptButton = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Icon = null;
            this.Name = "AttachmentDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.grbxFileDetails.ResumeLayout(false);
            this.grbxFileDetails.PerformLayout();
            this.ResumeLayout(false);
        }

        public bool EnablebtnChooseFile
        {
            set { this.btnChooseFile.Visible = value; }
        }

        public string FileName
        {
            get { return this.txtFileName.Text; }
            set { this.txtFileName.Text = value; }
        }

        public string FileDescription
        {
            get { return this.txtDescription.Text; }
            set { this.txtDescription.Text = value; }
        }

        private System.Windows.Forms.GroupBox grbxFileDetails;
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtDescription;
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtFileName;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Button btnChooseFile;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.LinkLabel linkCheckSpelling;

        /// <summary>
        /// Passing true clears ReadOnly on the location box, so the user can type a path or URL
        /// directly.
        /// </summary>
        public bool EnableURLEdit { set { this.txtFileName.ReadOnly = !value; } }
        private UrlInputForm urlInputForm;

        private void btnChooseFile_Click(object sender, EventArgs e)
        {
            if (attachmentType == AttachmentTypeEnum.URL)
            {
                // A new form is made on each click and seeded with the current text, so an
                // existing URL can be edited. The box changes only when the form returns OK.
                urlInputForm = new UrlInputForm();
                urlInputForm.Url = this.txtFileName.Text;
                if (urlInputForm.ShowDialog() == DialogResult.OK)
                {
                    this.txtFileName.Text = urlInputForm.Url;
                }
            }
            else
            {
                // The result is not read here; openFileDialog1_FileOk copies the chosen path
                // instead.
                this.openFileDialog1.ShowDialog();
            }
        }

        private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // If another FileOk handler has already cancelled, the current location is kept.
            if (e.Cancel)
                return;

            this.txtFileName.Text = this.openFileDialog1.FileName;
        }

        private void txtFileName_TextChanged(object sender, EventArgs e)
        {
            // This also runs when the text is set from code, so the OK state follows every change.
            SetOKButton();
        }

        private void linkCheckSpelling_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only the description is checked. The completion message appears only when the result
            // is not NoErrors.
            if (this.txtDescription.CheckSpelling() != SelraNia.Client.Common.Spelling.SpellingResult.NoErrors)
            {
                SpellCheckHelper.DisplaySpellCheckComplete();
            }
        }
    }
}
