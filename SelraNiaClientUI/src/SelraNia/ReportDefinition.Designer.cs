using System.Drawing;
using System.Windows.Forms;


namespace SelraNia
{
    namespace Client.UI
    {
        namespace Report.Forms
        {
            partial class ReportDefinition
            {
                private System.ComponentModel.IContainer components = null;

                private GroupBox gpFields;
                private Button btnRemoveField;
                private Button btnMoveFieldDown;
                private Button btnMoveFieldUp;
                private NumericUpDown nudItemsLimit;
                private CheckBox chkItemsLimit;
                private Documents.CommonControls.SpellCheckTextBox txtName;
                private Label lblName;

                private GroupBox gpLayout;
                private RadioButton radDocument;
                private RadioButton radTable;
                private Button btnSave;
                private Button btnClose;
                private Label lblDescription;
                private Button btnPreview;
                private Button btnCriterias;

                private Button btnAddFields;
                private PictureBox picTable;
                private PictureBox picDocument;
                private ListBox lstFields;
                private StatusStrip ssMain;
                private ToolStripStatusLabel ssStatus;
                private ToolStripProgressBar ssProgress;
                private Timer tmrStatus;
                private CheckBox chkFavorite;
                private CommonControls.GradientPanel mainPanel;
                private ComboBox cmbDocType;
                private CheckBox cbResposeColumn;
                private CheckBox cbStatusColumn;
                private Label ReportID;
                private Label lblReportID;

                #region Windows Form Designer generated code

                /// <summary> 
                /// Required method for Designer support - do not modify 
                /// the contents of this method with the code editor.
                /// </summary>
                private void InitializeComponent()
                {
                    this.components = new System.ComponentModel.Container();
                    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportDefinition));
                    this.gpFields = new System.Windows.Forms.GroupBox();
                    this.cbResposeColumn = new System.Windows.Forms.CheckBox();
                    this.cbStatusColumn = new System.Windows.Forms.CheckBox();
                    this.btnAddFields = new System.Windows.Forms.Button();
                    this.btnRemoveField = new System.Windows.Forms.Button();
                    this.btnMoveFieldDown = new System.Windows.Forms.Button();
                    this.btnMoveFieldUp = new System.Windows.Forms.Button();
                    this.nudItemsLimit = new System.Windows.Forms.NumericUpDown();
                    this.chkItemsLimit = new System.Windows.Forms.CheckBox();
                    this.lstFields = new System.Windows.Forms.ListBox();
                    this.txtName = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
                    this.lblName = new System.Windows.Forms.Label();
                    this.gpLayout = new System.Windows.Forms.GroupBox();
                    this.picDocument = new System.Windows.Forms.PictureBox();
                    this.picTable = new System.Windows.Forms.PictureBox();
                    this.radDocument = new System.Windows.Forms.RadioButton();
                    this.radTable = new System.Windows.Forms.RadioButton();
                    this.btnSave = new System.Windows.Forms.Button();
                    this.btnClose = new System.Windows.Forms.Button();
                    this.lblDescription = new System.Windows.Forms.Label();
                    this.btnPreview = new System.Windows.Forms.Button();
                    this.btnCriterias = new System.Windows.Forms.Button();
                    this.ssMain = new System.Windows.Forms.StatusStrip();
                    this.ssStatus = new System.Windows.Forms.ToolStripStatusLabel();
                    this.ssProgress = new System.Windows.Forms.ToolStripProgressBar();
                    this.tmrStatus = new System.Windows.Forms.Timer(this.components);
                    this.chkFavorite = new System.Windows.Forms.CheckBox();
                    this.mainPanel = new SelraNia.Client.UI.CommonControls.GradientPanel();
                    this.ReportID = new System.Windows.Forms.Label();
                    this.lblReportID = new System.Windows.Forms.Label();
                    this.cmbDocType = new System.Windows.Forms.ComboBox();
                    this.gpFields.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.nudItemsLimit)).BeginInit();
                    this.gpLayout.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.picDocument)).BeginInit();
                    ((System.ComponentModel.ISupportInitialize)(this.picTable)).BeginInit();
                    this.ssMain.SuspendLayout();
                    this.mainPanel.SuspendLayout();
                    this.SuspendLayout();
                    // 
                    // gpFields
                    // 
                    this.gpFields.Controls.Add(this.cbResposeColumn);
                    this.gpFields.Controls.Add(this.cbStatusColumn);
                    this.gpFields.Controls.Add(this.btnAddFields);
                    this.gpFields.Controls.Add(this.btnRemoveField);
                    this.gpFields.Controls.Add(this.btnMoveFieldDown);
                    this.gpFields.Controls.Add(this.btnMoveFieldUp);
                    this.gpFields.Controls.Add(this.nudItemsLimit);
                    this.gpFields.Controls.Add(this.chkItemsLimit);
                    this.gpFields.Controls.Add(this.lstFields);
                    resources.ApplyResources(this.gpFields, "gpFields");
                    this.gpFields.Name = "gpFields";
                    this.gpFields.TabStop = false;
                    // 
                    // cbResposeColumn
                    // 
                    resources.ApplyResources(this.cbResposeColumn, "cbResposeColumn");
                    this.cbResposeColumn.Name = "cbResposeColumn";
                    this.cbResposeColumn.UseVisualStyleBackColor = true;
                    // 
                    // cbStatusColumn
                    // 
                    resources.ApplyResources(this.cbStatusColumn, "cbStatusColumn");
                    this.cbStatusColumn.Name = "cbStatusColumn";
                    this.cbStatusColumn.UseVisualStyleBackColor = true;
                    // 
                    // btnAddFields
                    // 
                    this.btnAddFields.Image = global::SelraNia.Client.UI.Properties.Resources.ColumnAdd;
                    resources.ApplyResources(this.btnAddFields, "btnAddFields");
                    this.btnAddFields.Name = "btnAddFields";
                    this.btnAddFields.UseVisualStyleBackColor = true;
                    this.btnAddFields.Click += new System.EventHandler(this.btnAddFields_Click);
                    // 
                    // btnRemoveField
                    // 
                    resources.ApplyResources(this.btnRemoveField, "btnRemoveField");
                    this.btnRemoveField.Image = global::SelraNia.Client.UI.Properties.Resources.ColumnDelete;
                    this.btnRemoveField.Name = "btnRemoveField";
                    this.btnRemoveField.UseVisualStyleBackColor = true;
                    this.btnRemoveField.Click += new System.EventHandler(this.btnRemoveField_Click);
                    // 
                    // btnMoveFieldDown
                    // 
                    resources.ApplyResources(this.btnMoveFieldDown, "btnMoveFieldDown");
                    this.btnMoveFieldDown.Image = global::SelraNia.Client.UI.Properties.Resources.ColumnDown;
                    this.btnMoveFieldDown.Name = "btnMoveFieldDown";
                    this.btnMoveFieldDown.UseVisualStyleBackColor = true;
                    this.btnMoveFieldDown.Click += new System.EventHandler(this.btnMoveFieldDown_Click);
                    // 
                    // btnMoveFieldUp
                    // 
                    resources.ApplyResources(this.btnMoveFieldUp, "btnMoveFieldUp");
                    this.btnMoveFieldUp.Image = global::SelraNia.Client.UI.Properties.Resources.ColumnUp;
                    this.btnMoveFieldUp.Name = "btnMoveFieldUp";
                    this.btnMoveFieldUp.UseVisualStyleBackColor = true;
                    this.btnMoveFieldUp.Click += new System.EventHandler(this.btnMoveFieldUp_Click);
                    // 
                    // nudItemsLimit
                    // 
                    resources.ApplyResources(this.nudItemsLimit, "nudItemsLimit");
                    this.nudItemsLimit.Name = "nudItemsLimit";
                    this.nudItemsLimit.ValueChanged += new System.EventHandler(this.nudItemsLimit_ValueChanged);
                    // 
                    // chkItemsLimit
                    // 
                    resources.ApplyResources(this.chkItemsLimit, "chkItemsLimit");
                    this.chkItemsLimit.Name = "chkItemsLimit";
                    this.chkItemsLimit.CheckedChanged += new System.EventHandler(this.chkItemsLimit_CheckedChanged);
                    // 
                    // lstFields
                    // 
                    this.lstFields.FormattingEnabled = true;
                    resources.ApplyResources(this.lstFields, "lstFields");
                    this.lstFields.Name = "lstFields";
                    this.lstFields.SelectedIndexChanged += new System.EventHandler(this.lstFields_SelectedIndexChanged);
                    // 
                    // txtName
                    // 
                    resources.ApplyResources(this.txtName, "txtName");
                    this.txtName.Name = "txtName";
                    this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
                    // 
                    // lblName
                    // 
                    resources.ApplyResources(this.lblName, "lblName");
                    this.lblName.Name = "lblName";
                    // 
                    // gpLayout
                    // 
                    this.gpLayout.Controls.Add(this.picDocument);
                    this.gpLayout.Controls.Add(this.picTable);
                    this.gpLayout.Controls.Add(this.radDocument);
                    this.gpLayout.Controls.Add(this.radTable);
                    resources.ApplyResources(this.gpLayout, "gpLayout");
                    this.gpLayout.Name = "gpLayout";
                    this.gpLayout.TabStop = false;
                    // 
                    // picDocument
                    // 
                    resources.ApplyResources(this.picDocument, "picDocument");
                    this.picDocument.Image = global::SelraNia.Client.UI.Properties.Resources.ReportDocument;
                    this.picDocument.Name = "picDocument";
                    this.picDocument.TabStop = false;
                    // 
                    // picTable
                    // 
                    resources.ApplyResources(this.picTable, "picTable");
                    this.picTable.Image = global::SelraNia.Client.UI.Properties.Resources.ReportTable;
                    this.picTable.Name = "picTable";
                    this.picTable.TabStop = false;
                    // 
                    // radDocument
                    // 
                    resources.ApplyResources(this.radDocument, "radDocument");
                    this.radDocument.Name = "radDocument";
                    this.radDocument.CheckedChanged += new System.EventHandler(this.radDocument_CheckedChanged);
                    // 
                    // radTable
                    // 
                    resources.ApplyResources(this.radTable, "radTable");
                    this.radTable.Checked = true;
                    this.radTable.Name = "radTable";
                    this.radTable.TabStop = true;
                    this.radTable.CheckedChanged += new System.EventHandler(this.radTable_CheckedChanged);
                    // 
                    // btnSave
                    // 
                    resources.ApplyResources(this.btnSave, "btnSave");
                    this.btnSave.Image = global::SelraNia.Client.UI.Properties.Resources.ReportSave;
                    this.btnSave.Name = "btnSave";
                    this.btnSave.UseVisualStyleBackColor = true;
                    this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
                    // 
                    // btnClose
                    // 
                    this.btnClose.Image = global::SelraNia.Client.UI.Properties.Resources.ReportClose;
                    resources.ApplyResources(this.btnClose, "btnClose");
                    this.btnClose.Name = "btnClose";
                    this.btnClose.UseVisualStyleBackColor = true;
                    this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
                    // 
                    // lblDescription
                    // 
                    resources.ApplyResources(this.lblDescription, "lblDescription");
                    this.lblDescription.Name = "lblDescription";
                    // 
                    // btnPreview
                    // 
                    resources.ApplyResources(this.btnPreview, "btnPreview");
                    this.btnPreview.Image = global::SelraNia.Client.UI.Properties.Resources.ReportProduce;
                    this.btnPreview.Name = "btnPreview";
                    this.btnPreview.UseVisualStyleBackColor = true;
                    this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
                    // 
                    // btnCriterias
                    // 
                    this.btnCriterias.Image = global::SelraNia.Client.UI.Properties.Resources.ReportCriterias;
                    resources.ApplyResources(this.btnCriterias, "btnCriterias");
                    this.btnCriterias.Name = "btnCriterias";
                    this.btnCriterias.UseVisualStyleBackColor = true;
                    this.btnCriterias.Click += new System.EventHandler(this.btnCriterias_Click);
                    // 
                    // ssMain
                    // 
                    this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ssStatus,
            this.ssProgress});
                    resources.ApplyResources(this.ssMain, "ssMain");
                    this.ssMain.Name = "ssMain";
                    this.ssMain.SizingGrip = false;
                    // 
                    // ssStatus
                    // 
                    this.ssStatus.BackColor = System.Drawing.Color.Transparent;
                    this.ssStatus.Name = "ssStatus";
                    resources.ApplyResources(this.ssStatus, "ssStatus");
                    this.ssStatus.Spring = true;
                    // 
                    // ssProgress
                    // 
                    this.ssProgress.Name = "ssProgress";
                    resources.ApplyResources(this.ssProgress, "ssProgress");
                    // 
                    // tmrStatus
                    // 
                    this.tmrStatus.Interval = 5000;
                    this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
                    // 
                    // chkFavorite
                    // 
                    resources.ApplyResources(this.chkFavorite, "chkFavorite");
                    this.chkFavorite.Checked = true;
                    this.chkFavorite.CheckState = System.Windows.Forms.CheckState.Checked;
                    this.chkFavorite.Name = "chkFavorite";
                    this.chkFavorite.UseVisualStyleBackColor = true;
                    // 
                    // mainPanel
                    // 
                    this.mainPanel.BackColor = System.Drawing.Color.Transparent;
                    this.mainPanel.Controls.Add(this.ReportID);
                    this.mainPanel.Controls.Add(this.lblReportID);
                    this.mainPanel.Controls.Add(this.cmbDocType);
                    this.mainPanel.Controls.Add(this.gpFields);
                    this.mainPanel.Controls.Add(this.chkFavorite);
                    this.mainPanel.Controls.Add(this.gpLayout);
                    this.mainPanel.Controls.Add(this.btnSave);
                    this.mainPanel.Controls.Add(this.txtName);
                    this.mainPanel.Controls.Add(this.lblName);
                    this.mainPanel.Controls.Add(this.lblDescription);
                    this.mainPanel.Controls.Add(this.btnCriterias);
                    this.mainPanel.Controls.Add(this.btnClose);
                    this.mainPanel.Controls.Add(this.btnPreview);
                    resources.ApplyResources(this.mainPanel, "mainPanel");
                    this.mainPanel.EndColor = System.Drawing.Color.Empty;
                    this.mainPanel.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
                    this.mainPanel.Name = "mainPanel";
                    this.mainPanel.PanelBorderColor = System.Drawing.Color.Empty;
                    this.mainPanel.ShowPanelBorder = false;
                    this.mainPanel.StartColor = System.Drawing.Color.Empty;
                    // 
                    // ReportID
                    // 
                    resources.ApplyResources(this.ReportID, "ReportID");
                    this.ReportID.Name = "ReportID";
                    // 
                    // lblReportID
                    // 
                    resources.ApplyResources(this.lblReportID, "lblReportID");
                    this.lblReportID.Name = "lblReportID";
                    // 
                    // cmbDocType
                    // 
                    this.cmbDocType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                    this.cmbDocType.FormattingEnabled = true;
                    resources.ApplyResources(this.cmbDocType, "cmbDocType");
                    this.cmbDocType.Name = "cmbDocType";
                    this.cmbDocType.SelectedIndexChanged += new System.EventHandler(this.cmbDocType_SelectedIndexChanged);
                    // 
                    // ReportDefinition
                    // 
                    resources.ApplyResources(this, "$this");
                    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                    this.Controls.Add(this.mainPanel);
                    this.Controls.Add(this.ssMain);
                    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                    this.MaximizeBox = false;
                    this.Name = "ReportDefinition";
                    this.ShowDelegateBar = true;
                    this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
                    this.Controls.SetChildIndex(this.ssMain, 0);
                    this.Controls.SetChildIndex(this.mainPanel, 0);
                    this.gpFields.ResumeLayout(false);
                    this.gpFields.PerformLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.nudItemsLimit)).EndInit();
                    this.gpLayout.ResumeLayout(false);
                    this.gpLayout.PerformLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.picDocument)).EndInit();
                    ((System.ComponentModel.ISupportInitialize)(this.picTable)).EndInit();
                    this.ssMain.ResumeLayout(false);
                    this.ssMain.PerformLayout();
                    this.mainPanel.ResumeLayout(false);
                    this.mainPanel.PerformLayout();
                    this.ResumeLayout(false);
                    this.PerformLayout();

                }

                #endregion
            }
        }
    }
}
