using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;
using Janus.Windows.UI.Dock;
using System.ComponentModel;

namespace SelraNia.Client.View
{
    public partial class BaseControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        protected Janus.Windows.Common.JanusSuperTip janusSuperTip1;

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
            components = new System.ComponentModel.Container();
            janusSuperTip1 = new Janus.Windows.Common.JanusSuperTip(components);
            this.SuspendLayout();
            // 
            // janusSuperTip1
            // 
            this.janusSuperTip1.AutoPopDelay = 2000;
            this.janusSuperTip1.ImageList = null;
            // 
            // BaseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BaseControl";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
