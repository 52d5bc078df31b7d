/*
 * Adds a multi-select checkbox to the field dialog's second group box and exposes its state as
 * IsMultiSelect.
 */
using SelraNia.Client.UI.CommonControls;

// ReSharper disable once CheckNamespace
namespace SelraNia.Client.UI.Templates.Dialogs
{
    public class UserFieldDialog : FieldDialog
    {
        private ABCheckBox cbIsMultiSelect;

        #region Constructor
        public UserFieldDialog()
        {
            InitializeComponent();
        }
        #endregion
            
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(UserFieldDialog));
            this.cbIsMultiSelect = new ABCheckBox();
            this.groupBox2.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            this.groupBox2.Controls.Add(this.cbIsMultiSelect);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.SetChildIndex(this.cbIsMultiSelect, 0);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            resources.ApplyResources(this.cbIsMultiSelect, "cbIsMultiSelect");
            ((System.Windows.Forms.Control)this.cbIsMultiSelect).Name = "cbIsMultiSelect";
            ((Janus.Windows.EditControls.UICheckBase)this.cbIsMultiSelect).VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            resources.ApplyResources(this, "$this");
            this.Name = "UserFieldDialog";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.groupBox2.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #region Public Properties
        [System.ComponentModel.Browsable(false)]
        public bool IsMultiSelect {
            // Reads and writes the checkbox directly, so the value lives only in the control.
            get { return this.cbIsMultiSelect.Checked; }
            set { this.cbIsMultiSelect.Checked = value; }
        }
        #endregion
    }
}
