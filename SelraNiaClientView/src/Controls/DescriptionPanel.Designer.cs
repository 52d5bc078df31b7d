namespace SelraNia.Client.View.Controls
{
    partial class DescriptionPanel
    {
        private System.ComponentModel.IContainer components = null;
        private DescriptionViewPanel descriptionViewPanel1;
        private DescriptionEditPanel descriptionEditPanel1;
        private ResponsesView responsesView1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DescriptionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DescriptionPanel";
            this.Size = new System.Drawing.Size(403, 312);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
