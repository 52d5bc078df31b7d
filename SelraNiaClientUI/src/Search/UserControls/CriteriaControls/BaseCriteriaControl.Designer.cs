using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Properties;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    partial class BaseCriteriaControl
    {
        #region Component Designer generated code
        
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseCriteriaControl));
            this.cmbOperators = new ABComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbOperators
            // 
            this.cmbOperators.AccessibleDescription = null;
            this.cmbOperators.AccessibleName = null;
            resources.ApplyResources(this.cmbOperators, "cmbOperators");
            this.cmbOperators.BackgroundImage = null;
            this.cmbOperators.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cmbOperators.ImageList = null;
            this.cmbOperators.Name = "cmbOperators";
            this.cmbOperators.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // BaseCriteriaControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbOperators);
            this.Name = "BaseCriteriaControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.Label label1;
        #endregion
        
        protected ABComboBox cmbOperators;
    }
}
