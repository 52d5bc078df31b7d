namespace SelraNia.Client.UI.CommonControls.TinyMCEEditor
{
	partial class TinyMCEEditor
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TinyMCEEditor));
			this.webBrowserControl = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
            // 
            // webBrowserControl
            // 
            this.webBrowserControl.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.webBrowserControl, "webBrowserControl");
            this.webBrowserControl.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserControl.Name = "webBrowserControl";
            this.webBrowserControl.ScrollBarsEnabled = false;
            this.webBrowserControl.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowserControl_PreviewKeyDown);
            // 
            // TinyMCEEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowserControl);
            this.Name = "TinyMCEEditor";
            this.ResumeLayout(false);

		}

		protected System.Windows.Forms.WebBrowser webBrowserControl;

		#endregion

	}
}
