/*
 * Dialog that shows a getting-started page in an embedded browser, with a checkbox to stop it
 * appearing; the choice is saved when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Office.OutlookAddIn.Helpers;

namespace SelraNia.Office.OutlookAddIn.UI
{
	public class GettingStartedForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox chkDontShow;
		private System.Windows.Forms.WebBrowser webBrowserGettingStarted;

		public GettingStartedForm(string path)
		{
			this.InitializeComponent();
     
			// A null or empty path leaves the browser blank. Any other path is parsed as an
			// absolute Uri, and a relative path makes new Uri throw UriFormatException.
			if (!string.IsNullOrEmpty(path))
			{
				webBrowserGettingStarted.Url = new Uri(path);
				webBrowserGettingStarted.Show();
			}
		}

		private void GettingStartedForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Nothing is saved when the box is unchecked.
			if(chkDontShow.Checked)
				Miscellenous.DontShowGettingStartedAgain(false, true);
		}

		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose, not from the
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GettingStartedForm));
			this.chkDontShow = new System.Windows.Forms.CheckBox();
			this.webBrowserGettingStarted = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// chkDontShow
			// 
			resources.ApplyResources(this.chkDontShow, "chkDontShow");
			this.chkDontShow.Name = "chkDontShow";
			this.chkDontShow.UseVisualStyleBackColor = true;
			// 
			// webBrowserGettingStarted
			// 
			resources.ApplyResources(this.webBrowserGettingStarted, "webBrowserGettingStarted");
			this.webBrowserGettingStarted.IsWebBrowserContextMenuEnabled = false;
			this.webBrowserGettingStarted.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowserGettingStarted.Name = "webBrowserGettingStarted";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.webBrowserGettingStarted);
			this.Controls.Add(this.chkDontShow);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "GettingStartedForm";
			this.ShowIcon = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.FormClosing += GettingStartedForm_FormClosing;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
