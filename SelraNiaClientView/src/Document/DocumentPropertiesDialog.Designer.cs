namespace SelraNia.Client.View.Document
{
    partial class DocumentPropertiesDialog
    {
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentPropertiesDialog));
            this.usersTo = new SelraNia.Client.View.CommonControls.Users.UsersSelectBox();
            this.usersCc = new SelraNia.Client.View.CommonControls.Users.UsersSelectBox();
            this.pnlContents = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.CheckBoxSendNotifications = new System.Windows.Forms.CheckBox();
            this.chkLinearProgress = new System.Windows.Forms.CheckBox();
            this.pnlPrivacy = new System.Windows.Forms.Panel();
            this.lblHideDelegatesRecipientsExp = new System.Windows.Forms.Label();
            this.lblHideDelegatesExp = new System.Windows.Forms.Label();
            this.chkHideFromRecipientsDelegates = new System.Windows.Forms.CheckBox();
            this.chkHideFromDelegates = new System.Windows.Forms.CheckBox();
            this.lblPrivacySettings = new System.Windows.Forms.Label();
            this.btnCc = new Janus.Windows.EditControls.UIButton();
            this.pnlPublishType = new System.Windows.Forms.Panel();
            this.lblAttachmentExpl = new System.Windows.Forms.Label();
            this.lblLinkExpl = new System.Windows.Forms.Label();
            this.lblPublishMethodExpl = new System.Windows.Forms.Label();
            this.lblPublishMethod = new System.Windows.Forms.Label();
            this.rBtnLink = new System.Windows.Forms.RadioButton();
            this.rBtnAttchment = new System.Windows.Forms.RadioButton();
            this.tbSubject = new SelraNia.Client.View.CommonControls.EditBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbHeaderType = new Janus.Windows.EditControls.UIComboBox();
            this.chkBoxHeader = new Janus.Windows.EditControls.UICheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.userFieldsPanel1 = new SelraNia.Client.View.CustomFieldsControls.UserFieldsPanel();
            this.docAttachments = new SelraNia.Client.View.Controls.ButtonsAttachmentsView();
            this.btnTo = new Janus.Windows.EditControls.UIButton();
            this.cmbType = new Janus.Windows.EditControls.UIComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblSubject = new System.Windows.Forms.Label();
            this.generalDetailsPanel = new PrefrencesPanelControl();
            this.lblOwner = new System.Windows.Forms.Label();
            this.lblID = new System.Windows.Forms.Label();
            this.uiTab1 = new Janus.Windows.UI.Tab.UITab();
            this.tabGeneralDetails = new Janus.Windows.UI.Tab.UITabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.attachmentsPanel = new PrefrencesPanelControl();
            this.btnOK = new Janus.Windows.EditControls.UIButton();
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            this.btnOpenFromOutlook = new Janus.Windows.EditControls.UIButton();
            this.attributesPanel = new PrefrencesPanelControl();
            this.layoutPanel = new PrefrencesPanelControl();
            this.btnApprovalProcess = new Janus.Windows.EditControls.UIButton();
            this.pnlContents.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlPrivacy.SuspendLayout();
            this.pnlPublishType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).BeginInit();
            this.uiTab1.SuspendLayout();
            this.tabGeneralDetails.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // usersTo
            // 
            this.usersTo.AllowCopyUsers = false;
            resources.ApplyResources(this.usersTo, "usersTo");
            this.usersTo.Name = "usersTo";
            this.usersTo.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Default;
            this.usersTo.Office2007CustomColor = System.Drawing.Color.Empty;
            this.usersTo.SelectionMode = SelraNia.Client.View.CommonControls.Users.UserSelectionMode.MultipleUsers;
            this.usersTo.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // usersCc
            // 
            this.usersCc.AllowCopyUsers = false;
            resources.ApplyResources(this.usersCc, "usersCc");
            this.usersCc.Name = "usersCc";
            this.usersCc.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Default;
            this.usersCc.Office2007CustomColor = System.Drawing.Color.Empty;
            this.usersCc.Role = SelraNia.Common.Types.DocRightsEnum.VIEWER;
            this.usersCc.SelectionMode = SelraNia.Client.View.CommonControls.Users.UserSelectionMode.MultipleUsers;
            this.usersCc.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // pnlContents
            // 
            this.pnlContents.BackColor = System.Drawing.Color.White;
            this.pnlContents.Controls.Add(this.panel2);
            this.pnlContents.Controls.Add(this.chkLinearProgress);
            this.pnlContents.Controls.Add(this.pnlPrivacy);
            this.pnlContents.Controls.Add(this.btnCc);
            this.pnlContents.Controls.Add(this.pnlPublishType);
            this.pnlContents.Controls.Add(this.tbSubject);
            this.pnlContents.Controls.Add(this.label6);
            this.pnlContents.Controls.Add(this.groupBox1);
            this.pnlContents.Controls.Add(this.label5);
            this.pnlContents.Controls.Add(this.label4);
            this.pnlContents.Controls.Add(this.cmbHeaderType);
            this.pnlContents.Controls.Add(this.chkBoxHeader);
            this.pnlContents.Controls.Add(this.label1);
            this.pnlContents.Controls.Add(this.userFieldsPanel1);
            this.pnlContents.Controls.Add(this.docAttachments);
            this.pnlContents.Controls.Add(this.btnTo);
            this.pnlContents.Controls.Add(this.cmbType);
            this.pnlContents.Controls.Add(this.label2);
            this.pnlContents.Controls.Add(this.lblType);
            this.pnlContents.Controls.Add(this.usersTo);
            this.pnlContents.Controls.Add(this.usersCc);
            this.pnlContents.Controls.Add(this.lblSubject);
            this.pnlContents.Controls.Add(this.generalDetailsPanel);
            resources.ApplyResources(this.pnlContents, "pnlContents");
            this.pnlContents.Name = "pnlContents";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.CheckBoxSendNotifications);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // CheckBoxSendNotifications
            // 
            resources.ApplyResources(this.CheckBoxSendNotifications, "CheckBoxSendNotifications");
            this.CheckBoxSendNotifications.Name = "CheckBoxSendNotifications";
            this.CheckBoxSendNotifications.UseVisualStyleBackColor = true;
            // 
            // chkLinearProgress
            // 
            resources.ApplyResources(this.chkLinearProgress, "chkLinearProgress");
            this.chkLinearProgress.Name = "chkLinearProgress";
            this.chkLinearProgress.UseVisualStyleBackColor = true;
            // 
            // pnlPrivacy
            // 
            this.pnlPrivacy.Controls.Add(this.lblHideDelegatesRecipientsExp);
            this.pnlPrivacy.Controls.Add(this.lblHideDelegatesExp);
            this.pnlPrivacy.Controls.Add(this.chkHideFromRecipientsDelegates);
            this.pnlPrivacy.Controls.Add(this.chkHideFromDelegates);
            this.pnlPrivacy.Controls.Add(this.lblPrivacySettings);
            resources.ApplyResources(this.pnlPrivacy, "pnlPrivacy");
            this.pnlPrivacy.Name = "pnlPrivacy";
            // 
            // lblHideDelegatesRecipientsExp
            // 
            this.lblHideDelegatesRecipientsExp.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblHideDelegatesRecipientsExp, "lblHideDelegatesRecipientsExp");
            this.lblHideDelegatesRecipientsExp.Name = "lblHideDelegatesRecipientsExp";
            // 
            // lblHideDelegatesExp
            // 
            this.lblHideDelegatesExp.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblHideDelegatesExp, "lblHideDelegatesExp");
            this.lblHideDelegatesExp.Name = "lblHideDelegatesExp";
            // 
            // chkHideFromRecipientsDelegates
            // 
            resources.ApplyResources(this.chkHideFromRecipientsDelegates, "chkHideFromRecipientsDelegates");
            this.chkHideFromRecipientsDelegates.Name = "chkHideFromRecipientsDelegates";
            this.chkHideFromRecipientsDelegates.UseVisualStyleBackColor = true;
            // 
            // chkHideFromDelegates
            // 
            resources.ApplyResources(this.chkHideFromDelegates, "chkHideFromDelegates");
            this.chkHideFromDelegates.Name = "chkHideFromDelegates";
            this.chkHideFromDelegates.UseVisualStyleBackColor = true;
            // 
            // lblPrivacySettings
            // 
            resources.ApplyResources(this.lblPrivacySettings, "lblPrivacySettings");
            this.lblPrivacySettings.Name = "lblPrivacySettings";
            // 
            // btnCc
            // 
            resources.ApplyResources(this.btnCc, "btnCc");
            this.btnCc.Name = "btnCc";
            this.btnCc.Click += new System.EventHandler(this.btnCc_Click);
            // 
            // pnlPublishType
            // 
            this.pnlPublishType.Controls.Add(this.lblAttachmentExpl);
            this.pnlPublishType.Controls.Add(this.lblLinkExpl);
            this.pnlPublishType.Controls.Add(this.lblPublishMethodExpl);
            this.pnlPublishType.Controls.Add(this.lblPublishMethod);
            this.pnlPublishType.Controls.Add(this.rBtnLink);
            this.pnlPublishType.Controls.Add(this.rBtnAttchment);
            resources.ApplyResources(this.pnlPublishType, "pnlPublishType");
            this.pnlPublishType.Name = "pnlPublishType";
            // 
            // lblAttachmentExpl
            // 
            this.lblAttachmentExpl.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblAttachmentExpl, "lblAttachmentExpl");
            this.lblAttachmentExpl.Name = "lblAttachmentExpl";
            // 
            // lblLinkExpl
            // 
            this.lblLinkExpl.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblLinkExpl, "lblLinkExpl");
            this.lblLinkExpl.Name = "lblLinkExpl";
            // 
            // lblPublishMethodExpl
            // 
            this.lblPublishMethodExpl.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblPublishMethodExpl, "lblPublishMethodExpl");
            this.lblPublishMethodExpl.Name = "lblPublishMethodExpl";
            // 
            // lblPublishMethod
            // 
            resources.ApplyResources(this.lblPublishMethod, "lblPublishMethod");
            this.lblPublishMethod.Name = "lblPublishMethod";
            // 
            // rBtnLink
            // 
            resources.ApplyResources(this.rBtnLink, "rBtnLink");
            this.rBtnLink.Name = "rBtnLink";
            this.rBtnLink.TabStop = true;
            this.rBtnLink.UseVisualStyleBackColor = true;
            // 
            // rBtnAttchment
            // 
            resources.ApplyResources(this.rBtnAttchment, "rBtnAttchment");
            this.rBtnAttchment.Name = "rBtnAttchment";
            this.rBtnAttchment.TabStop = true;
            this.rBtnAttchment.UseVisualStyleBackColor = true;
            // 
            // tbSubject
            // 
            resources.ApplyResources(this.tbSubject, "tbSubject");
            this.tbSubject.Name = "tbSubject";
            this.tbSubject.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Gray;
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Gray;
            this.label4.Name = "label4";
            // 
            // cmbHeaderType
            // 
            this.cmbHeaderType.AutoComplete = false;
            this.cmbHeaderType.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            resources.ApplyResources(this.cmbHeaderType, "cmbHeaderType");
            this.cmbHeaderType.Name = "cmbHeaderType";
            this.cmbHeaderType.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // chkBoxHeader
            // 
            resources.ApplyResources(this.chkBoxHeader, "chkBoxHeader");
            this.chkBoxHeader.BackColor = System.Drawing.Color.White;
            this.chkBoxHeader.Name = "chkBoxHeader";
            this.chkBoxHeader.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.chkBoxHeader.CheckedChanged += new System.EventHandler(this.chkBoxHeader_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // userFieldsPanel1
            // 
            this.userFieldsPanel1.AlwaysShowCreatorFields = true;
            resources.ApplyResources(this.userFieldsPanel1, "userFieldsPanel1");
            this.userFieldsPanel1.BackColor = System.Drawing.Color.White;
            this.userFieldsPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.userFieldsPanel1.Name = "userFieldsPanel1";
            this.userFieldsPanel1.Type = SelraNia.Client.View.CustomFieldsControls.UserFieldsPanel.FieldsType.Creator;
            // 
            // docAttachments
            // 
            this.docAttachments.AlwaysUseModifiedAttachments = false;
            resources.ApplyResources(this.docAttachments, "docAttachments");
            this.docAttachments.BackColor = System.Drawing.Color.Transparent;
            this.docAttachments.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.docAttachments.CanAddDescription = false;
            this.docAttachments.CanAddDisplayText = false;
            this.docAttachments.CanAttach = false;
            this.docAttachments.CanEdit = false;
            this.docAttachments.CanOpen = false;
            this.docAttachments.CanRemove = false;
            this.docAttachments.CanSave = false;
            this.docAttachments.Data = null;
            this.docAttachments.ForceNewWordProcess = false;
            this.docAttachments.ListImageSize = new System.Drawing.Size(16, 16);
            this.docAttachments.Name = "docAttachments";
            this.docAttachments.ShowDocumentAttachments = false;
            // 
            // btnTo
            // 
            resources.ApplyResources(this.btnTo, "btnTo");
            this.btnTo.Name = "btnTo";
            this.btnTo.Click += new System.EventHandler(this.btnTo_Click);
            // 
            // cmbType
            // 
            this.cmbType.AutoComplete = false;
            this.cmbType.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            resources.ApplyResources(this.cmbType, "cmbType");
            this.cmbType.Name = "cmbType";
            this.cmbType.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Gray;
            this.label2.Name = "label2";
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // lblSubject
            // 
            resources.ApplyResources(this.lblSubject, "lblSubject");
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.UseCompatibleTextRendering = true;
            // 
            // generalDetailsPanel
            // 
            this.generalDetailsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.generalDetailsPanel, "generalDetailsPanel");
            this.generalDetailsPanel.HeaderIcon = global::SelraNia.Client.View.Properties.Resources.WordOptions;
            this.generalDetailsPanel.Name = "generalDetailsPanel";
            // 
            // lblOwner
            // 
            resources.ApplyResources(this.lblOwner, "lblOwner");
            this.lblOwner.BackColor = System.Drawing.Color.Transparent;
            this.lblOwner.Name = "lblOwner";
            // 
            // lblID
            // 
            resources.ApplyResources(this.lblID, "lblID");
            this.lblID.BackColor = System.Drawing.Color.Transparent;
            this.lblID.Name = "lblID";
            // 
            // uiTab1
            // 
            resources.ApplyResources(this.uiTab1, "uiTab1");
            this.uiTab1.Name = "uiTab1";
            this.uiTab1.ShowTabs = false;
            this.uiTab1.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.tabGeneralDetails});
            this.uiTab1.TabStop = false;
            // 
            // tabGeneralDetails
            // 
            resources.ApplyResources(this.tabGeneralDetails, "tabGeneralDetails");
            this.tabGeneralDetails.Controls.Add(this.pnlContents);
            this.tabGeneralDetails.Name = "tabGeneralDetails";
            this.tabGeneralDetails.TabStop = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.attachmentsPanel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // attachmentsPanel
            // 
            this.attachmentsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.attachmentsPanel, "attachmentsPanel");
            this.attachmentsPanel.HeaderIcon = global::SelraNia.Client.View.Properties.Resources.WordOptions;
            this.attachmentsPanel.Name = "attachmentsPanel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOpenFromOutlook
            // 
            resources.ApplyResources(this.btnOpenFromOutlook, "btnOpenFromOutlook");
            this.btnOpenFromOutlook.HighlightActiveButton = false;
            this.btnOpenFromOutlook.Name = "btnOpenFromOutlook";
            this.btnOpenFromOutlook.ShowFocusRectangle = false;
            this.btnOpenFromOutlook.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.btnOpenFromOutlook.Click += new System.EventHandler(this.btnOpenFromOutlook_Click);
            // 
            // attributesPanel
            // 
            this.attributesPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.attributesPanel, "attributesPanel");
            this.attributesPanel.HeaderIcon = global::SelraNia.Client.View.Properties.Resources.WordOptions;
            this.attributesPanel.Name = "attributesPanel";
            // 
            // layoutPanel
            // 
            this.layoutPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.layoutPanel, "layoutPanel");
            this.layoutPanel.HeaderIcon = global::SelraNia.Client.View.Properties.Resources.WordOptions;
            this.layoutPanel.Name = "layoutPanel";
            // 
            // btnApprovalProcess
            // 
            resources.ApplyResources(this.btnApprovalProcess, "btnApprovalProcess");
            this.btnApprovalProcess.HighlightActiveButton = false;
            this.btnApprovalProcess.Name = "btnApprovalProcess";
            this.btnApprovalProcess.ShowFocusRectangle = false;
            this.btnApprovalProcess.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.btnApprovalProcess.Click += new System.EventHandler(this.btnApprovalProcess_Click);
            // 
            // DocumentPropertiesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnApprovalProcess);
            this.Controls.Add(this.btnOpenFromOutlook);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblOwner);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.uiTab1);
            this.Controls.Add(this.lblID);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DocumentPropertiesDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DocumentPropertiesDialog_FormClosing);
            this.pnlContents.ResumeLayout(false);
            this.pnlContents.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.pnlPrivacy.ResumeLayout(false);
            this.pnlPrivacy.PerformLayout();
            this.pnlPublishType.ResumeLayout(false);
            this.pnlPublishType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).EndInit();
            this.uiTab1.ResumeLayout(false);
            this.tabGeneralDetails.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlContents;
        private PrefrencesPanelControl generalDetailsPanel;
        private System.Windows.Forms.Label lblID;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Label lblType;
        private SelraNia.Client.View.CommonControls.Users.UsersSelectBox usersTo;
        private SelraNia.Client.View.CommonControls.Users.UsersSelectBox usersCc;
        private System.Windows.Forms.Label label2;
        private Janus.Windows.UI.Tab.UITab uiTab1;
        private Janus.Windows.UI.Tab.UITabPage tabGeneralDetails;
        private System.Windows.Forms.Panel panel1;
        private PrefrencesPanelControl attachmentsPanel;
        private PrefrencesPanelControl attributesPanel;
        private PrefrencesPanelControl layoutPanel;
        private Janus.Windows.EditControls.UIButton btnOK;
        private Janus.Windows.EditControls.UIButton btnCancel;
        private Janus.Windows.EditControls.UIComboBox cmbType;
        private Janus.Windows.EditControls.UIButton btnTo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblOwner;
        private SelraNia.Client.View.Controls.ButtonsAttachmentsView docAttachments;
        private Janus.Windows.EditControls.UIComboBox cmbHeaderType;
        private Janus.Windows.EditControls.UICheckBox chkBoxHeader;
        private System.Windows.Forms.Label label1;
        private SelraNia.Client.View.CustomFieldsControls.UserFieldsPanel userFieldsPanel1;
        private Janus.Windows.EditControls.UIButton btnOpenFromOutlook;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private SelraNia.Client.View.CommonControls.EditBox tbSubject;
        private System.Windows.Forms.Panel pnlPublishType;
        private System.Windows.Forms.RadioButton rBtnLink;
        private System.Windows.Forms.RadioButton rBtnAttchment;
        private System.Windows.Forms.Label lblPublishMethodExpl;
        private System.Windows.Forms.Label lblPublishMethod;
        private System.Windows.Forms.Label lblLinkExpl;
        private System.Windows.Forms.Label lblAttachmentExpl;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private Janus.Windows.EditControls.UIButton btnCc;
        private System.Windows.Forms.Panel pnlPrivacy;
        private System.Windows.Forms.Label lblPrivacySettings;
        private System.Windows.Forms.CheckBox chkHideFromDelegates;
        private System.Windows.Forms.CheckBox chkHideFromRecipientsDelegates;
        private System.Windows.Forms.Label lblHideDelegatesRecipientsExp;
        private System.Windows.Forms.Label lblHideDelegatesExp;
        private System.Windows.Forms.CheckBox chkLinearProgress;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox CheckBoxSendNotifications;
        private System.Windows.Forms.Label label7;
        private Janus.Windows.EditControls.UIButton btnApprovalProcess;
    }
}
