namespace SelraNia.Client.UI.Documents.UserControls
{
    public partial class DecisionDetailsPanel
    {
        private DecisionDetailsInfoPane infoPane;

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

        public bool ShowTemplateFieldsPanel
        {
            set
            {
                infoPane.ShowTemplateFieldsPanel = value;
            }
        }
        public bool ShowTemplateFieldsPanelTitle
        {
            set
            {
                infoPane.ShowTemplateFieldsPanelTitle = value;
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DecisionDetailsPanel));
            this.SuspendLayout();
            // 
            // DecisionDetailsPanel
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Name = "DecisionDetailsPanel";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
