namespace SelraNia.Client.View.CommonControls
{
    partial class StyledRichTextBox
    {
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.editBox1 = new Janus.Windows.GridEX.EditControls.EditBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // editBox1
            // 
            this.editBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editBox1.Location = new System.Drawing.Point(0, 0);
            this.editBox1.Multiline = true;
            this.editBox1.Name = "editBox1";
            this.editBox1.Size = new System.Drawing.Size(331, 23);
            this.editBox1.TabIndex = 0;
            this.editBox1.TabStop = false;
            this.editBox1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2010;
            this.editBox1.Resize += new System.EventHandler(this.editBox1_Resize);
            this.editBox1.Enter += new System.EventHandler(this.editBox1_Enter);
            this.editBox1.SizeChanged += new System.EventHandler(this.editBox1_SizeChanged);
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Location = new System.Drawing.Point(7, 4);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(323, 14);
            this.richTextBox1.TabIndex = 1;
            this.richTextBox1.Text = "";
            this.richTextBox1.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
            this.richTextBox1.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBox1_LinkClicked);
            // 
            // StyledRichTextBox
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.editBox1);
            this.Name = "StyledRichTextBox";
            this.Size = new System.Drawing.Size(331, 23);
            this.Resize += new System.EventHandler(this.StyledRichTextBox_Resize);
            this.SizeChanged += new System.EventHandler(this.StyledRichTextBox_SizeChanged);
            this.ClientSizeChanged += new System.EventHandler(this.StyledRichTextBox_ClientSizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        protected Janus.Windows.GridEX.EditControls.EditBox editBox1;
        protected System.Windows.Forms.RichTextBox richTextBox1;
    }
}
