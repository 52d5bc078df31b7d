/*
 * Lays out a user-selection field as a multiline names textbox with a "..." button docked to its
 * left. Clicking the button splits the current text on commas into a list of names already chosen.
 * The parameterless constructor only builds the controls, so no data member or field control is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace SelraNia.Client.UI.Documents.TemplateFields
{
    /// <summary>
    /// Represents a textbox for individual user selection template field.
    /// </summary>
    public class FieldUserSelection : BaseTemplateField
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Button btnOpenGal;
        private TextBox txtNames;

        public FieldUserSelection()
        {
            InitializeComponent();
        }

        private void btnOpenGal_Click(object sender, EventArgs e)
        {
            List<string> AlreadySelected = new List<string>();
            if (txtNames.Text != null)
            {
                // For empty text, Split returns one empty entry, so an empty box still adds one
                // item.
                foreach (String alreadySelected in txtNames.Text.Split(','))
                {
                    AlreadySelected.Add(alreadySelected);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.btnOpenGal = new System.Windows.Forms.Button();
            this.txtNames = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnOpenGal
            // 
            this.btnOpenGal.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnOpenGal.Location = new System.Drawing.Point(0, 0);
            this.btnOpenGal.Name = "btnOpenGal";
            this.btnOpenGal.Size = new System.Drawing.Size(27, 22);
            this.btnOpenGal.TabIndex = 0;
            this.btnOpenGal.Text = "...";
            this.btnOpenGal.UseVisualStyleBackColor = true;
            this.btnOpenGal.Click += new System.EventHandler(this.btnOpenGal_Click);
            // 
            // txtNames
            // 
            this.txtNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtNames.Location = new System.Drawing.Point(27, 0);
            this.txtNames.Multiline = true;
            this.txtNames.Name = "txtNames";
            this.txtNames.Size = new System.Drawing.Size(139, 22);
            this.txtNames.TabIndex = 1;
            // 
            // FieldUserSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.Controls.Add(this.txtNames);
            this.Controls.Add(this.btnOpenGal);
            this.Name = "FieldUserSelection";
            this.Size = new System.Drawing.Size(166, 22);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
