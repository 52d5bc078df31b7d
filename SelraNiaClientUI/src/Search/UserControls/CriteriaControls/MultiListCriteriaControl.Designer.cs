using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Properties;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    partial class MultiListCriteriaControl
    {
        #region Windows Form Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiListCriteriaControl));
            this.mlFieldValue = new MultiListDisplay();
            this.SuspendLayout();
            // 
            // cmbOperators
            // 
            resources.ApplyResources(this.cmbOperators, "cmbOperators");
            // 
            // mlFieldValue
            // 
            resources.ApplyResources(this.mlFieldValue, "mlFieldValue");
            this.mlFieldValue.BackColor = System.Drawing.Color.Transparent;
            this.mlFieldValue.DisplayText = "";
            this.mlFieldValue.Name = "mlFieldValue";
            // 
            // MultiListCriteriaControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mlFieldValue);
            this.Name = "MultiListCriteriaControl";
            this.Controls.SetChildIndex(this.cmbOperators, 0);
            this.Controls.SetChildIndex(this.mlFieldValue, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private MultiListDisplay mlFieldValue;
    }
}
