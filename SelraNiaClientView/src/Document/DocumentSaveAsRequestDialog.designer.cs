using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using VisualStyle = Janus.Windows.UI.VisualStyle;

namespace SelraNia.Client.View.Document
{
    public class DocumentSaveAsRequestDialog : BaseDocumentForm
    {
        public enum SaveAsRequestDialogResult
        {
            Clone,
            Plain,
            Copy
        }

        private IContainer components;

        private Label label1;

        private RadioButton rbClone;

        private Label label2;

        private Label label3;

        private RadioButton rbSame;

        private Label label4;

        private RadioButton rbPlain;

        private PictureBox pictureBox1;

        private PictureBox pictureBox2;

        private PictureBox pictureBox3;

        private UIButton btnContinue;

        public SaveAsRequestDialogResult Result
        {
            get
            {
                if (rbClone.Checked)
                {
                    return SaveAsRequestDialogResult.Clone;
                }
                if (rbPlain.Checked)
                {
                    return SaveAsRequestDialogResult.Plain;
                }
                return SaveAsRequestDialogResult.Copy;
            }
        }

        public DocumentSaveAsRequestDialog()
        {
            InitializeComponent();
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (DocumentSaveAsRequestDialog));
            label1 = new Label();
            rbClone = new RadioButton();
            label2 = new Label();
            label3 = new Label();
            rbSame = new RadioButton();
            label4 = new Label();
            rbPlain = new RadioButton();
            pictureBox1 = new PictureBox();
            pictureBox2 = new PictureBox();
            pictureBox3 = new PictureBox();
            btnContinue = new UIButton();
            ((ISupportInitialize) pictureBox1).BeginInit();
            ((ISupportInitialize) pictureBox2).BeginInit();
            ((ISupportInitialize) pictureBox3).BeginInit();
            SuspendLayout();
            label1.AccessibleDescription = null;
            label1.AccessibleName = null;
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            rbClone.AccessibleDescription = null;
            rbClone.AccessibleName = null;
            resources.ApplyResources(rbClone, "rbClone");
            rbClone.BackgroundImage = null;
            rbClone.Checked = true;
            rbClone.Name = "rbClone";
            rbClone.TabStop = true;
            rbClone.UseVisualStyleBackColor = true;
            label2.AccessibleDescription = null;
            label2.AccessibleName = null;
            resources.ApplyResources(label2, "label2");
            label2.Font = null;
            label2.ForeColor = Color.Black;
            label2.Name = "label2";
            label3.AccessibleDescription = null;
            label3.AccessibleName = null;
            resources.ApplyResources(label3, "label3");
            label3.Font = null;
            label3.ForeColor = Color.Black;
            label3.Name = "label3";
            rbSame.AccessibleDescription = null;
            rbSame.AccessibleName = null;
            resources.ApplyResources(rbSame, "rbSame");
            rbSame.BackgroundImage = null;
            rbSame.Name = "rbSame";
            rbSame.UseVisualStyleBackColor = true;
            label4.AccessibleDescription = null;
            label4.AccessibleName = null;
            resources.ApplyResources(label4, "label4");
            label4.Font = null;
            label4.ForeColor = Color.Black;
            label4.Name = "label4";
            rbPlain.AccessibleDescription = null;
            rbPlain.AccessibleName = null;
            resources.ApplyResources(rbPlain, "rbPlain");
            rbPlain.BackgroundImage = null;
            rbPlain.Name = "rbPlain";
            rbPlain.UseVisualStyleBackColor = true;
            pictureBox1.AccessibleDescription = null;
            pictureBox1.AccessibleName = null;
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.BackgroundImage = null;
            pictureBox1.Font = null;
            pictureBox1.ImageLocation = null;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            pictureBox2.AccessibleDescription = null;
            pictureBox2.AccessibleName = null;
            resources.ApplyResources(pictureBox2, "pictureBox2");
            pictureBox2.BackgroundImage = null;
            pictureBox2.Font = null;
            pictureBox2.ImageLocation = null;
            pictureBox2.Name = "pictureBox2";
            pictureBox2.TabStop = false;
            pictureBox3.AccessibleDescription = null;
            pictureBox3.AccessibleName = null;
            resources.ApplyResources(pictureBox3, "pictureBox3");
            pictureBox3.BackgroundImage = null;
            pictureBox3.Font = null;
            pictureBox3.ImageLocation = null;
            pictureBox3.Name = "pictureBox3";
            pictureBox3.TabStop = false;
            btnContinue.AccessibleDescription = null;
            btnContinue.AccessibleName = null;
            resources.ApplyResources(btnContinue, "btnContinue");
            btnContinue.BackgroundImage = null;
            btnContinue.Font = null;
            btnContinue.Name = "btnContinue";
            btnContinue.VisualStyle = VisualStyle.Office2007;
            btnContinue.Click += new EventHandler(btnContinue_Click);
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(222, 237, 253);
            BackgroundImage = null;
            ControlBox = false;
            Controls.Add(btnContinue);
            Controls.Add(pictureBox3);
            Controls.Add(pictureBox2);
            Controls.Add(pictureBox1);
            Controls.Add(label4);
            Controls.Add(rbPlain);
            Controls.Add(label3);
            Controls.Add(rbSame);
            Controls.Add(label2);
            Controls.Add(rbClone);
            Controls.Add(label1);
            Font = null;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = null;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DocumentSaveAsRequestDialog";
            ((ISupportInitialize) pictureBox1).EndInit();
            ((ISupportInitialize) pictureBox2).EndInit();
            ((ISupportInitialize) pictureBox3).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
