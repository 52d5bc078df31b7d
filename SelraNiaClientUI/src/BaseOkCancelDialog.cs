using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;

namespace SelraNia.Client.UI
{
    /// <summary>
    /// Base of the client's OK/Cancel dialogs. Derived dialogs put their controls on mainPanel; the
    /// OK and Cancel buttons sit on a bottom panel that can be hidden (list viewers hide it), beside
    /// a "Public" check box that dialogs saving shared items show.
    /// Either button sets DialogResult and then calls CloseDialog, which derived dialogs override
    /// to save or validate before the dialog closes.
    /// </summary>
    public class BaseOkCancelDialog : BaseForm
    {
        protected GradientPanel mainPanel;
        protected ABCheckBox chkBoxPublic;
        private Panel bottomPanel;
        private Button btnOK;
        private Button btnCancel;
        private bool m_showBottomPanel = true;

        public BaseOkCancelDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows or hides the panel holding the OK and Cancel buttons.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowBottomPanel
        {
            get { return m_showBottomPanel; }
            set
            {
                m_showBottomPanel = value;
                this.bottomPanel.Visible = value;
            }
        }

        /// <summary>
        /// Enables or disables the OK button, e.g. until the required input is given.
        /// </summary>
        [Browsable(false)]
        public bool OKButtonEnabled
        {
            get { return this.btnOK.Enabled; }
            set { this.btnOK.Enabled = value; }
        }

        /// <summary>
        /// Called by the OK and Cancel buttons after DialogResult was set; closes the dialog. A modal
        /// dialog is already closed by its DialogResult.
        /// </summary>
        protected virtual void CloseDialog(object sender, EventArgs e)
        {
            if (!this.Modal)
                this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.CloseDialog(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.CloseDialog(sender, e);
        }

        private void InitializeComponent()
        {
            this.mainPanel = new GradientPanel();
            this.chkBoxPublic = new ABCheckBox();
            this.bottomPanel = new Panel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.Location = new Point(128, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.Location = new Point(209, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // chkBoxPublic
            // 
            this.chkBoxPublic.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.chkBoxPublic.Location = new Point(12, 11);
            this.chkBoxPublic.Name = "chkBoxPublic";
            this.chkBoxPublic.Size = new Size(104, 18);
            this.chkBoxPublic.TabIndex = 2;
            this.chkBoxPublic.Text = "Public";
            this.chkBoxPublic.Visible = false;
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.chkBoxPublic);
            this.bottomPanel.Controls.Add(this.btnOK);
            this.bottomPanel.Controls.Add(this.btnCancel);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new Size(292, 40);
            // 
            // mainPanel
            // 
            this.mainPanel.Dock = DockStyle.Fill;
            this.mainPanel.Name = "mainPanel";
            // 
            // BaseOkCancelDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(292, 266);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.mainPanel);
            this.Controls.SetChildIndex(this.mainPanel, 0);
            this.MinimizeBox = false;
            this.Name = "BaseOkCancelDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
