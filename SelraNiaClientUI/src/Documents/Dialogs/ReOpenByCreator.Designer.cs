namespace SelraNia.Client.UI.Documents.Dialogs
{
    partial class ReOpenByCreator
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReOpenByCreator));
            Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
            this.grbxComments = new System.Windows.Forms.GroupBox();
            this.txtComments = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.grbxReopenFor = new System.Windows.Forms.GroupBox();
            this.abJanusGrid1 = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
            this.mainPanel.SuspendLayout();
            this.grbxComments.SuspendLayout();
            this.grbxReopenFor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.abJanusGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.AccessibleDescription = null;
            this.mainPanel.AccessibleName = null;
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            this.mainPanel.Controls.Add(this.grbxReopenFor);
            this.mainPanel.Controls.Add(this.grbxComments);
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // grbxComments
            // 
            this.grbxComments.AccessibleDescription = null;
            this.grbxComments.AccessibleName = null;
            resources.ApplyResources(this.grbxComments, "grbxComments");
            this.grbxComments.BackgroundImage = null;
            this.grbxComments.Controls.Add(this.txtComments);
            this.grbxComments.Name = "grbxComments";
            this.grbxComments.TabStop = false;
            // 
            // txtComments
            // 
            this.txtComments.AccessibleDescription = null;
            this.txtComments.AccessibleName = null;
            resources.ApplyResources(this.txtComments, "txtComments");
            this.txtComments.BackgroundImage = null;
            this.txtComments.Name = "txtComments";
            // 
            // grbxReopenFor
            // 
            this.grbxReopenFor.AccessibleDescription = null;
            this.grbxReopenFor.AccessibleName = null;
            resources.ApplyResources(this.grbxReopenFor, "grbxReopenFor");
            this.grbxReopenFor.BackgroundImage = null;
            this.grbxReopenFor.Controls.Add(this.abJanusGrid1);
            this.grbxReopenFor.Name = "grbxReopenFor";
            this.grbxReopenFor.TabStop = false;
            // 
            // abJanusGrid1
            // 
            this.abJanusGrid1.AccessibleDescription = null;
            this.abJanusGrid1.AccessibleName = null;
            this.abJanusGrid1.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            resources.ApplyResources(this.abJanusGrid1, "abJanusGrid1");
            this.abJanusGrid1.BackgroundImage = null;
            this.abJanusGrid1.ColumnAutoResize = true;
            resources.ApplyResources(gridEXLayout1, "gridEXLayout1");
            this.abJanusGrid1.DesignTimeLayout = gridEXLayout1;
            this.abJanusGrid1.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
            this.abJanusGrid1.GroupByBoxVisible = false;
            this.abJanusGrid1.HideSelection = Janus.Windows.GridEX.HideSelection.HighlightInactive;
            this.abJanusGrid1.Name = "abJanusGrid1";
            this.abJanusGrid1.SelectedDataRows = ((System.Collections.Generic.List<object>)(resources.GetObject("abJanusGrid1.SelectedDataRows")));
            this.abJanusGrid1.VisualStyle = Janus.Windows.GridEX.VisualStyle.VS2005;
            this.abJanusGrid1.Click += new System.EventHandler(this.abJanusGrid1_Click);
            this.abJanusGrid1.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler(this.abJanusGrid1_CellValueChanged);
            // 
            // ReOpenByCreator
            // 
            this.AcceptButton = null;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Name = "ReOpenByCreator";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.mainPanel.ResumeLayout(false);
            this.grbxComments.ResumeLayout(false);
            this.grbxComments.PerformLayout();
            this.grbxReopenFor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.abJanusGrid1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grbxComments;
        private SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtComments;
        private System.Windows.Forms.GroupBox grbxReopenFor;
        private SelraNia.Client.UI.CommonControls.ABJanusGrid abJanusGrid1;
    }
}
