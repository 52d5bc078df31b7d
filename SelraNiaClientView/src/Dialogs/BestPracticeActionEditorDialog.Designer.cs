namespace SelraNia.Client.View.Dialogs
{
    partial class BestPracticeActionEditorDialog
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BestPracticeActionEditorDialog));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.uiTab1 = new Janus.Windows.UI.Tab.UITab();
            this.btnOk = new Janus.Windows.EditControls.UIButton();
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            this.baseDataPanel = new System.Windows.Forms.Panel();
            this.editBoxActionTooltip = new Janus.Windows.GridEX.EditControls.EditBox();
            this.lblActionTooltip = new System.Windows.Forms.Label();
            this.textToDisplayEditBox = new Janus.Windows.GridEX.EditControls.EditBox();
            this.actionsCombo = new Janus.Windows.EditControls.UIComboBox();
            this.lblAction = new System.Windows.Forms.Label();
            this.lblTextToDisplay = new System.Windows.Forms.Label();
            this.emptyTab = new Janus.Windows.UI.Tab.UITabPage();
            this.respondActionTab = new Janus.Windows.UI.Tab.UITabPage();
            this.respondActionControl1 = new SelraNia.Client.View.BestPracticeControls.RespondActionControl();
            this.subItemActionTab = new Janus.Windows.UI.Tab.UITabPage();
            this.subActionMailActionControl1 = new SelraNia.Client.View.BestPracticeControls.SubActionMailActionControl();
            this.subDocumentActionTab = new Janus.Windows.UI.Tab.UITabPage();
            this.subActionDocActionControl1 = new SelraNia.Client.View.BestPracticeControls.SubActionDocActionControl();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).BeginInit();
            this.uiTab1.SuspendLayout();
            this.baseDataPanel.SuspendLayout();
            this.respondActionTab.SuspendLayout();
            this.subItemActionTab.SuspendLayout();
            this.subDocumentActionTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.uiTab1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnOk);
            this.splitContainer1.Panel2.Controls.Add(this.btnCancel);
            // 
            // uiTab1
            // 
            resources.ApplyResources(this.uiTab1, "uiTab1");
            this.uiTab1.Name = "uiTab1";
            this.uiTab1.PageBorder = Janus.Windows.UI.Tab.PageBorder.None;
            this.uiTab1.ShowFocusRectangle = false;
            this.uiTab1.ShowTabs = false;
            this.uiTab1.TabDisplay = Janus.Windows.UI.Tab.TabDisplay.Text;
            this.uiTab1.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.emptyTab,
            this.respondActionTab,
            this.subItemActionTab,
            this.subDocumentActionTab});
            this.uiTab1.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Standard;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // baseDataPanel
            // 
            this.baseDataPanel.Controls.Add(this.editBoxActionTooltip);
            this.baseDataPanel.Controls.Add(this.lblActionTooltip);
            this.baseDataPanel.Controls.Add(this.textToDisplayEditBox);
            this.baseDataPanel.Controls.Add(this.actionsCombo);
            this.baseDataPanel.Controls.Add(this.lblAction);
            this.baseDataPanel.Controls.Add(this.lblTextToDisplay);
            resources.ApplyResources(this.baseDataPanel, "baseDataPanel");
            this.baseDataPanel.Name = "baseDataPanel";
            // 
            // editBoxActionTooltip
            // 
            resources.ApplyResources(this.editBoxActionTooltip, "editBoxActionTooltip");
            this.editBoxActionTooltip.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
            this.editBoxActionTooltip.Name = "editBoxActionTooltip";
            this.editBoxActionTooltip.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // lblActionTooltip
            // 
            resources.ApplyResources(this.lblActionTooltip, "lblActionTooltip");
            this.lblActionTooltip.Name = "lblActionTooltip";
            // 
            // textToDisplayEditBox
            // 
            resources.ApplyResources(this.textToDisplayEditBox, "textToDisplayEditBox");
            this.textToDisplayEditBox.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
            this.textToDisplayEditBox.Name = "textToDisplayEditBox";
            this.textToDisplayEditBox.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // actionsCombo
            // 
            resources.ApplyResources(this.actionsCombo, "actionsCombo");
            this.actionsCombo.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.actionsCombo.Name = "actionsCombo";
            this.actionsCombo.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // lblAction
            // 
            resources.ApplyResources(this.lblAction, "lblAction");
            this.lblAction.Name = "lblAction";
            // 
            // lblTextToDisplay
            // 
            resources.ApplyResources(this.lblTextToDisplay, "lblTextToDisplay");
            this.lblTextToDisplay.Name = "lblTextToDisplay";
            // 
            // emptyTab
            // 
            resources.ApplyResources(this.emptyTab, "emptyTab");
            this.emptyTab.Name = "emptyTab";
            this.emptyTab.TabStop = true;
            // 
            // respondActionTab
            // 
            this.respondActionTab.Controls.Add(this.respondActionControl1);
            resources.ApplyResources(this.respondActionTab, "respondActionTab");
            this.respondActionTab.Name = "respondActionTab";
            this.respondActionTab.TabStop = true;
            // 
            // respondActionControl1
            // 
            this.respondActionControl1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.respondActionControl1, "respondActionControl1");
            this.respondActionControl1.Name = "respondActionControl1";
            // 
            // subItemActionTab
            // 
            this.subItemActionTab.Controls.Add(this.subActionMailActionControl1);
            resources.ApplyResources(this.subItemActionTab, "subItemActionTab");
            this.subItemActionTab.Name = "subItemActionTab";
            this.subItemActionTab.TabStop = true;
            // 
            // subActionMailActionControl1
            // 
            resources.ApplyResources(this.subActionMailActionControl1, "subActionMailActionControl1");
            this.subActionMailActionControl1.Name = "subActionMailActionControl1";
            // 
            // subDocumentActionTab
            // 
            this.subDocumentActionTab.Controls.Add(this.subActionDocActionControl1);
            resources.ApplyResources(this.subDocumentActionTab, "subDocumentActionTab");
            this.subDocumentActionTab.Name = "subDocumentActionTab";
            this.subDocumentActionTab.TabStop = true;
            // 
            // subActionDocActionControl1
            // 
            resources.ApplyResources(this.subActionDocActionControl1, "subActionDocActionControl1");
            this.subActionDocActionControl1.Name = "subActionDocActionControl1";
            // 
            // BestPracticeActionEditorDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.baseDataPanel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "BestPracticeActionEditorDialog";
            this.Activated += new System.EventHandler(this.BestPracticeActionEditorDialog_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BestPracticeActionEditorDialog_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BestPracticeActionEditorDialog_KeyDown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).EndInit();
            this.uiTab1.ResumeLayout(false);
            this.baseDataPanel.ResumeLayout(false);
            this.baseDataPanel.PerformLayout();
            this.respondActionTab.ResumeLayout(false);
            this.subItemActionTab.ResumeLayout(false);
            this.subDocumentActionTab.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel baseDataPanel;
        private System.Windows.Forms.Label lblTextToDisplay;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Janus.Windows.UI.Tab.UITab uiTab1;
        private System.Windows.Forms.Label lblAction;
        private Janus.Windows.EditControls.UIComboBox actionsCombo;
        private Janus.Windows.GridEX.EditControls.EditBox textToDisplayEditBox;
        private Janus.Windows.EditControls.UIButton btnOk;
        private Janus.Windows.EditControls.UIButton btnCancel;
        private SelraNia.Client.View.BestPracticeControls.RespondActionControl respondActionControl1;
        private Janus.Windows.UI.Tab.UITabPage emptyTab;
        private Janus.Windows.UI.Tab.UITabPage respondActionTab;
        private Janus.Windows.UI.Tab.UITabPage subItemActionTab;
        private SelraNia.Client.View.BestPracticeControls.SubActionMailActionControl subActionMailActionControl1;
        private Janus.Windows.GridEX.EditControls.EditBox editBoxActionTooltip;
        private System.Windows.Forms.Label lblActionTooltip;
        private Janus.Windows.UI.Tab.UITabPage subDocumentActionTab;
        private SelraNia.Client.View.BestPracticeControls.SubActionDocActionControl subActionDocActionControl1;
    }
}
