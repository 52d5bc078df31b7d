namespace SelraNia.Client.View.CustomFieldsControls
{
    partial class CheckedListTypeFieldControl
    {
        private System.ComponentModel.IContainer components;
        private Janus.Windows.GridEX.EditControls.CheckedComboBox checkedComboBox;
        private System.Windows.Forms.Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckedListTypeFieldControl));
            Janus.Windows.GridEX.GridEXLayout checkedComboBox_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.checkedComboBox = new Janus.Windows.GridEX.EditControls.CheckedComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkedComboBox
            // 
            resources.ApplyResources(this.checkedComboBox, "checkedComboBox");
            this.checkedComboBox.ComboStyle = Janus.Windows.GridEX.ComboStyle.DropDownList;
            resources.ApplyResources(checkedComboBox_DesignTimeLayout, "checkedComboBox_DesignTimeLayout");
            this.checkedComboBox.DesignTimeLayout = checkedComboBox_DesignTimeLayout;
            this.checkedComboBox.DropDownButtonsVisible = false;
            this.checkedComboBox.DropDownDisplayMember = "Value";
            this.checkedComboBox.DropDownValueMember = "Key";
            this.checkedComboBox.Name = "checkedComboBox";
            this.checkedComboBox.SaveSettings = false;
            this.checkedComboBox.UseCompatibleTextRendering = false;
            this.checkedComboBox.ValueItemDataMember = "Value";
            this.checkedComboBox.ValuesDataMember = null;
            this.checkedComboBox.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.checkedComboBox.DropDown += new System.EventHandler(this.checkedComboBox_DropDown);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // CheckedListTypeFieldControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkedComboBox);
            this.Controls.Add(this.label1);
            this.MaximumSize = new System.Drawing.Size(1000, 37);
            this.Name = "CheckedListTypeFieldControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
