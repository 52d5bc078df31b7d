using SelraNia.Client.UI.CommonControls;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    partial class BoolCriteriaControl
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BoolCriteriaControl));
            this.cbFieldValue = new ABComboBox();
            this.SuspendLayout();
            // 
            // cmbOperators
            // 
            this.cmbOperators.AccessibleDescription = null;
            this.cmbOperators.AccessibleName = null;
            resources.ApplyResources(this.cmbOperators, "cmbOperators");
            this.cmbOperators.BackgroundImage = null;
            this.cmbOperators.ImageList = null;
            this.cmbOperators.TextAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            // 
            // cbFieldValue
            // 
            this.cbFieldValue.AccessibleDescription = null;
            this.cbFieldValue.AccessibleName = null;
            resources.ApplyResources(this.cbFieldValue, "cbFieldValue");
            this.cbFieldValue.BackgroundImage = null;
            this.cbFieldValue.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbFieldValue.ImageList = null;
            this.cbFieldValue.Name = "cbFieldValue";
            this.cbFieldValue.TextAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            this.cbFieldValue.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // BoolCriteriaControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.cbFieldValue);
            this.Name = "BoolCriteriaControl";
            this.Controls.SetChildIndex(this.cmbOperators, 0);
            this.Controls.SetChildIndex(this.cbFieldValue, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private ABComboBox cbFieldValue;

    }
}
