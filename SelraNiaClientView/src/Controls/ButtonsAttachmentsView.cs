using System;
using System.Windows.Forms;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// The attachment list for small hosts, such as dialogs, with attach and link buttons under it
    /// instead of a ribbon.
    /// </summary>
    public class ButtonsAttachmentsView : AttachmentsView
    {
        private Panel buttonsPanel;
        private Button btnAttach;
        private Button btnLink;

        public ButtonsAttachmentsView()
        {
            InitializeComponent();
        }

        public override bool CanAttach
        {
            get { return base.CanAttach; }
            set
            {
                base.CanAttach = value;
                btnAttach.Enabled = btnLink.Enabled = value;
            }
        }

        private void btnAttach_Click(object sender, EventArgs e)
        {
            AddAttachments(AttachmentTypeEnum.EMBEDDED);
        }

        private void btnLink_Click(object sender, EventArgs e)
        {
            AddAttachments(AttachmentTypeEnum.LINK);
        }

        private void InitializeComponent()
        {
            this.buttonsPanel = new Panel();
            this.btnAttach = new Button();
            this.btnLink = new Button();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            this.btnAttach.Location = new System.Drawing.Point(3, 3);
            this.btnAttach.Name = "btnAttach";
            this.btnAttach.Size = new System.Drawing.Size(75, 23);
            this.btnAttach.Text = "Attach...";
            this.btnAttach.Click += new EventHandler(this.btnAttach_Click);
            this.btnLink.Location = new System.Drawing.Point(84, 3);
            this.btnLink.Name = "btnLink";
            this.btnLink.Size = new System.Drawing.Size(75, 23);
            this.btnLink.Text = "Link...";
            this.btnLink.Click += new EventHandler(this.btnLink_Click);
            this.buttonsPanel.Controls.Add(this.btnAttach);
            this.buttonsPanel.Controls.Add(this.btnLink);
            this.buttonsPanel.Dock = DockStyle.Bottom;
            this.buttonsPanel.Height = 30;
            this.buttonsPanel.Name = "buttonsPanel";
            this.Controls.Add(this.buttonsPanel);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
