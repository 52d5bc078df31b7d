namespace SelraNia.Client.UI.Documents.UserControls
{
    partial class RemindersPanel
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemindersPanel));
            this.gradientPanel1 = new SelraNia.Client.UI.CommonControls.GradientPanel();
            this.lblRemindersError = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.datePickerRemindRecipients = new SelraNia.Client.UI.CommonControls.ABDateTimeCalendarCombo();
            this.datePickerRemindMe = new SelraNia.Client.UI.CommonControls.ABDateTimeCalendarCombo();
            this.chkRemindRecipients = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.chkRemindMe = new SelraNia.Client.UI.CommonControls.ABCheckBox();
            this.gradientPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // gradientPanel1
            // 
            this.gradientPanel1.BackColor = System.Drawing.Color.Transparent;
            this.gradientPanel1.Controls.Add(this.lblRemindersError);
            this.gradientPanel1.Controls.Add(this.pictureBox1);
            this.gradientPanel1.Controls.Add(this.datePickerRemindRecipients);
            this.gradientPanel1.Controls.Add(this.datePickerRemindMe);
            this.gradientPanel1.Controls.Add(this.chkRemindRecipients);
            this.gradientPanel1.Controls.Add(this.chkRemindMe);
            resources.ApplyResources(this.gradientPanel1, "gradientPanel1");
            this.gradientPanel1.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.gradientPanel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gradientPanel1.Name = "gradientPanel1";
            this.gradientPanel1.PanelBorderColor = System.Drawing.Color.Empty;
            this.gradientPanel1.ShowPanelBorder = false;
            this.gradientPanel1.StartColor = System.Drawing.Color.White;
            // 
            // lblRemindersError
            // 
            resources.ApplyResources(this.lblRemindersError, "lblRemindersError");
            this.lblRemindersError.Name = "lblRemindersError";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = SelraNia.Client.Resources.Binaries.Resx.Images.Reminder;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // datePickerRemindRecipients
            // 
            resources.ApplyResources(this.datePickerRemindRecipients, "datePickerRemindRecipients");
            this.datePickerRemindRecipients.DateFormat = Janus.Windows.CalendarCombo.DateFormat.DateTime;
            this.datePickerRemindRecipients.DropDownCalendar.DayOfWeekAbbreviation = Janus.Windows.CalendarCombo.DayOfWeekAbbreviation.UseAbbreviatedName;
            this.datePickerRemindRecipients.DropDownCalendar.FirstMonth = new System.DateTime(2007, 2, 1, 0, 0, 0, 0);
            ((System.Windows.Forms.Control)this.datePickerRemindRecipients.DropDownCalendar).Font = ((System.Drawing.Font)(resources.GetObject("datePickerRemindRecipients.DropDownCalendar.Font")));
            this.datePickerRemindRecipients.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("datePickerRemindRecipients.DropDownCalendar.HeaderFont")));
            this.datePickerRemindRecipients.DropDownCalendar.Location = ((System.Drawing.Point)(resources.GetObject("datePickerRemindRecipients.DropDownCalendar.Location")));
            this.datePickerRemindRecipients.DropDownCalendar.Name = "";
            this.datePickerRemindRecipients.DropDownCalendar.Size = ((System.Drawing.Size)(resources.GetObject("datePickerRemindRecipients.DropDownCalendar.Size")));
            this.datePickerRemindRecipients.DropDownCalendar.TabIndex = ((int)(resources.GetObject("datePickerRemindRecipients.DropDownCalendar.TabIndex")));
            this.datePickerRemindRecipients.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            ((System.Windows.Forms.Control)this.datePickerRemindRecipients).Name = "datePickerRemindRecipients";
            this.datePickerRemindRecipients.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            this.datePickerRemindRecipients.ValueChanged += new System.EventHandler(this.datePickerRemindRecipients_ValueChanged);
            // 
            // datePickerRemindMe
            // 
            resources.ApplyResources(this.datePickerRemindMe, "datePickerRemindMe");
            this.datePickerRemindMe.DateFormat = Janus.Windows.CalendarCombo.DateFormat.DateTime;
            this.datePickerRemindMe.DropDownCalendar.DayOfWeekAbbreviation = Janus.Windows.CalendarCombo.DayOfWeekAbbreviation.UseAbbreviatedName;
            this.datePickerRemindMe.DropDownCalendar.FirstMonth = new System.DateTime(2007, 2, 1, 0, 0, 0, 0);
            ((System.Windows.Forms.Control)this.datePickerRemindMe.DropDownCalendar).Font = ((System.Drawing.Font)(resources.GetObject("datePickerRemindMe.DropDownCalendar.Font")));
            this.datePickerRemindMe.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("datePickerRemindMe.DropDownCalendar.HeaderFont")));
            this.datePickerRemindMe.DropDownCalendar.Location = ((System.Drawing.Point)(resources.GetObject("datePickerRemindMe.DropDownCalendar.Location")));
            this.datePickerRemindMe.DropDownCalendar.Name = "";
            this.datePickerRemindMe.DropDownCalendar.Size = ((System.Drawing.Size)(resources.GetObject("datePickerRemindMe.DropDownCalendar.Size")));
            this.datePickerRemindMe.DropDownCalendar.TabIndex = ((int)(resources.GetObject("datePickerRemindMe.DropDownCalendar.TabIndex")));
            this.datePickerRemindMe.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            ((System.Windows.Forms.Control)this.datePickerRemindMe).Name = "datePickerRemindMe";
            this.datePickerRemindMe.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            this.datePickerRemindMe.ValueChanged += new System.EventHandler(this.datePickerRemindMe_ValueChanged);
            // 
            // chkRemindRecipients
            // 
            resources.ApplyResources(this.chkRemindRecipients, "chkRemindRecipients");
            ((System.Windows.Forms.Control)this.chkRemindRecipients).Name = "chkRemindRecipients";
            ((Janus.Windows.EditControls.UICheckBase)this.chkRemindRecipients).VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.chkRemindRecipients.CheckedChanged += new System.EventHandler(this.chkRemindRecipients_CheckedChanged);
            // 
            // chkRemindMe
            // 
            resources.ApplyResources(this.chkRemindMe, "chkRemindMe");
            ((System.Windows.Forms.Control)this.chkRemindMe).Name = "chkRemindMe";
            ((Janus.Windows.EditControls.UICheckBase)this.chkRemindMe).VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.chkRemindMe.CheckedChanged += new System.EventHandler(this.chkRemindMe_CheckedChanged);
            // 
            // RemindersPanel
            // 
            this.Controls.Add(this.gradientPanel1);
            this.Name = "RemindersPanel";
            resources.ApplyResources(this, "$this");
            this.gradientPanel1.ResumeLayout(false);
            this.gradientPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private SelraNia.Client.UI.CommonControls.GradientPanel gradientPanel1;
        private System.Windows.Forms.Label lblRemindersError;
        private System.Windows.Forms.PictureBox pictureBox1;
        private SelraNia.Client.UI.CommonControls.ABDateTimeCalendarCombo datePickerRemindRecipients;
        private SelraNia.Client.UI.CommonControls.ABDateTimeCalendarCombo datePickerRemindMe;
        private SelraNia.Client.UI.CommonControls.ABCheckBox chkRemindRecipients;
        private SelraNia.Client.UI.CommonControls.ABCheckBox chkRemindMe;
    }
}
