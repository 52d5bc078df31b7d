namespace SelraNia.Client.Utilities.SupportTool.Reseter
{
    partial class ProcessKiller
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lblProcs = new System.Windows.Forms.Label();
            this.lbProccesesToKill = new System.Windows.Forms.ListBox();
            this.lblExplanation = new System.Windows.Forms.Label();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProcs
            // 
            this.lblProcs.AutoSize = true;
            this.lblProcs.Location = new System.Drawing.Point(12, 9);
            this.lblProcs.Name = "lblProcs";
            this.lblProcs.Size = new System.Drawing.Size(296, 13);
            this.lblProcs.TabIndex = 0;
            this.lblProcs.Text = "The following processes should be closed before proceeding:";
            // 
            // lbProccesesToKill
            // 
            this.lbProccesesToKill.FormattingEnabled = true;
            this.lbProccesesToKill.Location = new System.Drawing.Point(15, 25);
            this.lbProccesesToKill.Name = "lbProccesesToKill";
            this.lbProccesesToKill.Size = new System.Drawing.Size(293, 173);
            this.lbProccesesToKill.TabIndex = 1;
            // 
            // lblExplanation
            // 
            this.lblExplanation.AutoSize = true;
            this.lblExplanation.Location = new System.Drawing.Point(15, 205);
            this.lblExplanation.Name = "lblExplanation";
            this.lblExplanation.Size = new System.Drawing.Size(266, 26);
            this.lblExplanation.TabIndex = 2;
            this.lblExplanation.Text = "Please close the above application and click Continue.\r\nClick Cancel to abort the operation.";
            // 
            // btnContinue
            // 
            this.btnContinue.Location = new System.Drawing.Point(18, 239);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(75, 23);
            this.btnContinue.TabIndex = 3;
            this.btnContinue.Text = "Continue";
            this.btnContinue.UseVisualStyleBackColor = true;
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(233, 239);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ProcessKiller
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 274);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.lblExplanation);
            this.Controls.Add(this.lbProccesesToKill);
            this.Controls.Add(this.lblProcs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "ProcessKiller";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Before proceeding...";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblProcs;
        private System.Windows.Forms.ListBox lbProccesesToKill;
        private System.Windows.Forms.Label lblExplanation;
        private System.Windows.Forms.Button btnContinue;
        private System.Windows.Forms.Button btnCancel;
    }
}
