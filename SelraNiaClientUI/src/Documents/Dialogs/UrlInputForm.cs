/*
 * Small OK/Cancel dialog built on BaseOkCancelDialog that asks for a single URL in one text box.
 * The caller presets or reads the text through Url.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.UI.Documents.CommonControls;
using SelraNia.Client.UI.Documents.Dialogs;

namespace SelraNia.Client.UI.Documents.Dialogs
{
	public class UrlInputForm : BaseOkCancelDialog
	{
		private System.ComponentModel.IContainer components;

		private TextBox txtUrl;
		private Label label2;

	    public UrlInputForm()
		{
		    InitializeComponent();
            // InitializeComponent sets ShowDelegateBar to true, so this later assignment overrides
            // it and the delegate bar stays hidden.
            ShowDelegateBar = false;
		}

        public string Url
        {
            get
            {
                return this.txtUrl.Text;
            }
            set
            {
                this.txtUrl.Text = value;
            }
        }
	    protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UrlInputForm));
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.txtUrl);
            this.mainPanel.Controls.Add(this.label2);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            // 
            // txtUrl
            // 
            resources.ApplyResources(this.txtUrl, "txtUrl");
            this.txtUrl.Name = "txtUrl";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // UrlInputForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ShowBottomPanel = true;
            this.Name = "UrlInputForm";
            this.ShowDelegateBar = true;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
