using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Properties;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    partial class SearchCriteriaControl
    {
        #region Component Designer generated code
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchCriteriaControl));
            this.cmbValues = new ABComboBox();
            this.SuspendLayout();
            // 
            // cmbOperators
            // 
            resources.ApplyResources(this.cmbOperators, "cmbOperators");
            // 
            // cmbValues
            // 
            resources.ApplyResources(this.cmbValues, "cmbValues");
            this.cmbValues.Name = "cmbValues";
            this.cmbValues.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.cmbValues.SelectedValueChanged += new System.EventHandler(this.cmbValues_SelectedValueChanged);
            // 
            // SearchCriteriaControl
            // 
            this.Controls.Add(this.cmbValues);
            this.Name = "SearchCriteriaControl";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.cmbValues, 0);
            this.Controls.SetChildIndex(this.cmbOperators, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        
        private ABComboBox cmbValues;
    }
}
