namespace SelraNia.Viewer.ViewerAddin
{
    partial class ADXOlForm1
    {
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ADXOlForm1
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "ADXOlForm1";
            this.ADXFolderSwitch += new AddinExpress.OL.ADXOlForm.FolderSwitch_EventHandler(this.ADXOlForm1_ADXFolderSwitch);
            this.Activated += new System.EventHandler(this.ADXOlForm1_Activated);
            this.VisibleChanged += new System.EventHandler(this.ADXOlForm1_VisibleChanged);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
