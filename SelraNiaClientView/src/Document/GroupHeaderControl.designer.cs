using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.View.Document
{
    public class GroupHeaderControl : UserControl
    {
        private IContainer components;

        private Label lblHeader;

        [Browsable(true)]
        [Localizable(true)]
        public string GroupHeader
        {
            get
            {
                return lblHeader.Text;
            }
            set
            {
                lblHeader.Text = value;
            }
        }

        public GroupHeaderControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (GroupHeaderControl));
            lblHeader = new Label();
            SuspendLayout();
            lblHeader.AccessibleDescription = null;
            lblHeader.AccessibleName = null;
            resources.ApplyResources(lblHeader, "lblHeader");
            lblHeader.BackColor = Color.FromArgb(222, 230, 238);
            lblHeader.ForeColor = Color.FromArgb(2, 22, 109);
            lblHeader.Name = "lblHeader";
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            Controls.Add(lblHeader);
            Name = "GroupHeaderControl";
            ResumeLayout(false);
        }
    }
}
