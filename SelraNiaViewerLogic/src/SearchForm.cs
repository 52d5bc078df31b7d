/*
 * Small always-on-top search box that passes the typed text to callbacks supplied by its owner.
 * button1 and the Return key send the text to SearchTermNext, button2 sends it to SearchTermPrev,
 * and closing the form invokes OnClose. The form does no searching itself.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.Viewer.Logic
{
    public class SearchForm : Form
    {
        public SearchForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Public fields set by the owner; each is checked for null before use, so an unset one
        /// makes its action do nothing.
        /// </summary>
        public Action<string> SearchTermNext;
        public Action<string> SearchTermPrev;
        public Action OnClose;

        private void button1_Click(object sender, EventArgs e)
        {
            var termToSearch = textBox1.Text;
            if (SearchTermNext != null) SearchTermNext(termToSearch);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            var termToSearch = textBox1.Text;
            if (SearchTermPrev != null) SearchTermPrev(termToSearch);
        }

        private void SearchForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Invoked after the form has closed, letting the owner drop its reference.
            if (OnClose != null) OnClose();
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return acts like the forward button and searches with the same text.
                button1_Click(sender, e);
            }
        }

        #region designer
        private System.ComponentModel.IContainer components;
        private TextBox textBox1;
        private Button button1;
        private Button button2;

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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchForm));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(30, 12);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(170, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // button1
            // 
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Location = new System.Drawing.Point(30, 43);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(63, 29);
            this.button1.TabIndex = 1;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            this.button2.Location = new System.Drawing.Point(137, 43);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(63, 29);
            this.button2.TabIndex = 2;
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // SearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(230, 88);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SearchForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion designer
    }
}
