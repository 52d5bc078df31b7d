namespace SelraNia.Client.UI.Documents.UserControls
{
    public partial class DecisionDetailsInfoPane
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DecisionDetailsInfoPane));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new SelraNia.Client.UI.CommonControls.GradientTableLayoutPanel();
            this.datePickerAffectiveOf = new SelraNia.Client.UI.CommonControls.ABDateOnlyCalendarCombo();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDecisionDate = new System.Windows.Forms.Label();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.txtDecidedBy = new SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox();
            this.datePickerFrom = new SelraNia.Client.UI.CommonControls.ABDateOnlyCalendarCombo();
            this.iconLabel1 = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.templateFieldsPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new SelraNia.Client.UI.CommonControls.GradientTableLayoutPanel();
            this.lblTemplateFieldsTitle = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.gradientPanel1 = new SelraNia.Client.UI.CommonControls.GradientPanel();
            this.gradientPanel2 = new SelraNia.Client.UI.CommonControls.GradientPanel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.templateFieldsPanel.SuspendLayout();
            this.gradientPanel1.SuspendLayout();
            this.gradientPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Panel2.Controls.Add(this.templateFieldsPanel);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.tableLayoutPanel2);
            this.panel2.Controls.Add(this.iconLabel1);
            this.panel2.Name = "panel2";
            this.panel2.TabStop = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel2.Controls.Add(this.datePickerAffectiveOf, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblDecisionDate, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblStartDate, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.txtDecidedBy, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.datePickerFrom, 1, 1);
            this.tableLayoutPanel2.EndColor = System.Drawing.SystemColors.Menu;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            // 
            // datePickerAffectiveOf
            // 
            resources.ApplyResources(this.datePickerAffectiveOf, "datePickerAffectiveOf");
            this.datePickerAffectiveOf.DateFormat = Janus.Windows.CalendarCombo.DateFormat.Custom;
            // 
            // datePickerAffectiveOf.DropDownCalendar
            // 
            resources.ApplyResources(this.datePickerAffectiveOf.DropDownCalendar, "datePickerAffectiveOf.DropDownCalendar");
            this.datePickerAffectiveOf.DropDownCalendar.BackgroundImage = null;
            this.datePickerAffectiveOf.DropDownCalendar.DayOfWeekAbbreviation = Janus.Windows.CalendarCombo.DayOfWeekAbbreviation.Short;
            this.datePickerAffectiveOf.DropDownCalendar.Name = "";
            this.datePickerAffectiveOf.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            this.datePickerAffectiveOf.Name = "datePickerAffectiveOf";
            this.datePickerAffectiveOf.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // lblDecisionDate
            // 
            resources.ApplyResources(this.lblDecisionDate, "lblDecisionDate");
            this.lblDecisionDate.BackColor = System.Drawing.Color.Transparent;
            this.lblDecisionDate.Name = "lblDecisionDate";
            // 
            // lblStartDate
            // 
            resources.ApplyResources(this.lblStartDate, "lblStartDate");
            this.lblStartDate.BackColor = System.Drawing.Color.Transparent;
            this.lblStartDate.Name = "lblStartDate";
            // 
            // txtDecidedBy
            // 
            resources.ApplyResources(this.txtDecidedBy, "txtDecidedBy");
            this.txtDecidedBy.Name = "txtDecidedBy";
            // 
            // datePickerFrom
            // 
            resources.ApplyResources(this.datePickerFrom, "datePickerFrom");
            this.datePickerFrom.DateFormat = Janus.Windows.CalendarCombo.DateFormat.Custom;
            // 
            // datePickerFrom.DropDownCalendar
            // 
            resources.ApplyResources(this.datePickerFrom.DropDownCalendar, "datePickerFrom.DropDownCalendar");
            this.datePickerFrom.DropDownCalendar.BackgroundImage = null;
            this.datePickerFrom.DropDownCalendar.DayOfWeekAbbreviation = Janus.Windows.CalendarCombo.DayOfWeekAbbreviation.Short;
            this.datePickerFrom.DropDownCalendar.Name = "";
            this.datePickerFrom.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            this.datePickerFrom.Name = "datePickerFrom";
            this.datePickerFrom.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            // 
            // iconLabel1
            // 
            resources.ApplyResources(this.iconLabel1, "iconLabel1");
            this.iconLabel1.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.None;
            this.iconLabel1.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.Gradient;
            this.iconLabel1.DistanceFromImage = 4;
            this.iconLabel1.ForeColor = System.Drawing.SystemColors.Desktop;
            this.iconLabel1.FullHeightBackground = true;
            this.iconLabel1.HoverBackColor = System.Drawing.SystemColors.Info;
            this.iconLabel1.HoverChangeColor = false;
            this.iconLabel1.HoverTextColor = System.Drawing.Color.Black;
            this.iconLabel1.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.DocumentEdit;
            this.iconLabel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.iconLabel1.LineColor = System.Drawing.Color.WhiteSmoke;
            this.iconLabel1.Name = "iconLabel1";
            this.iconLabel1.TextBackColor = System.Drawing.Color.Transparent;
            this.iconLabel1.TextColor = System.Drawing.SystemColors.HotTrack;
            this.iconLabel1.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // templateFieldsPanel
            // 
            resources.ApplyResources(this.templateFieldsPanel, "templateFieldsPanel");
            this.templateFieldsPanel.BackColor = System.Drawing.Color.Transparent;
            this.templateFieldsPanel.Controls.Add(this.tableLayoutPanel1);
            this.templateFieldsPanel.Controls.Add(this.lblTemplateFieldsTitle);
            this.templateFieldsPanel.Name = "templateFieldsPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.EndColor = System.Drawing.SystemColors.Menu;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.tableLayoutPanel1.TabStop = true;
            // 
            // lblTemplateFieldsTitle
            // 
            resources.ApplyResources(this.lblTemplateFieldsTitle, "lblTemplateFieldsTitle");
            this.lblTemplateFieldsTitle.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.None;
            this.lblTemplateFieldsTitle.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.Gradient;
            this.lblTemplateFieldsTitle.DistanceFromImage = 4;
            this.lblTemplateFieldsTitle.ForeColor = System.Drawing.SystemColors.Desktop;
            this.lblTemplateFieldsTitle.FullHeightBackground = true;
            this.lblTemplateFieldsTitle.HoverBackColor = System.Drawing.SystemColors.Info;
            this.lblTemplateFieldsTitle.HoverChangeColor = false;
            this.lblTemplateFieldsTitle.HoverTextColor = System.Drawing.Color.Black;
            this.lblTemplateFieldsTitle.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Templates;
            this.lblTemplateFieldsTitle.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.lblTemplateFieldsTitle.LineColor = System.Drawing.Color.WhiteSmoke;
            this.lblTemplateFieldsTitle.Name = "lblTemplateFieldsTitle";
            this.lblTemplateFieldsTitle.TextBackColor = System.Drawing.Color.Transparent;
            this.lblTemplateFieldsTitle.TextColor = System.Drawing.SystemColors.HotTrack;
            this.lblTemplateFieldsTitle.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // gradientPanel1
            // 
            resources.ApplyResources(this.gradientPanel1, "gradientPanel1");
            this.gradientPanel1.BackColor = System.Drawing.Color.Transparent;
            this.gradientPanel1.Controls.Add(this.gradientPanel2);
            this.gradientPanel1.EndColor = System.Drawing.Color.Empty;
            this.gradientPanel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.gradientPanel1.Name = "gradientPanel1";
            this.gradientPanel1.PanelBorderColor = System.Drawing.Color.Empty;
            this.gradientPanel1.ShowPanelBorder = false;
            this.gradientPanel1.StartColor = System.Drawing.Color.Empty;
            // 
            // gradientPanel2
            // 
            resources.ApplyResources(this.gradientPanel2, "gradientPanel2");
            this.gradientPanel2.BackColor = System.Drawing.Color.Transparent;
            this.gradientPanel2.Controls.Add(this.splitContainer1);
            this.gradientPanel2.EndColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.gradientPanel2.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.gradientPanel2.Name = "gradientPanel2";
            this.gradientPanel2.PanelBorderColor = System.Drawing.Color.Empty;
            this.gradientPanel2.ShowPanelBorder = false;
            this.gradientPanel2.StartColor = System.Drawing.Color.White;
            // 
            // DecisionDetailsInfoPane
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.Controls.Add(this.gradientPanel1);
            this.DoubleBuffered = true;
            this.Name = "DecisionDetailsInfoPane";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.templateFieldsPanel.ResumeLayout(false);
            this.gradientPanel1.ResumeLayout(false);
            this.gradientPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public SelraNia.Client.UI.CommonControls.ABDateOnlyCalendarCombo datePickerAffectiveOf;
        public SelraNia.Client.UI.CommonControls.ABDateOnlyCalendarCombo datePickerFrom;
        private SelraNia.Client.UI.CommonControls.GradientPanel gradientPanel1;
        private SelraNia.Client.UI.CommonControls.GradientPanel gradientPanel2;
        private SelraNia.Client.UI.CommonControls.IconLabel iconLabel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblDecisionDate;
        private System.Windows.Forms.Label lblStartDate;
        private SelraNia.Client.UI.CommonControls.IconLabel lblTemplateFieldsTitle;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        public SelraNia.Client.UI.CommonControls.GradientTableLayoutPanel tableLayoutPanel1;
        private SelraNia.Client.UI.CommonControls.GradientTableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel templateFieldsPanel;
        public SelraNia.Client.UI.Documents.CommonControls.SpellCheckTextBox txtDecidedBy;


    


    }
}
