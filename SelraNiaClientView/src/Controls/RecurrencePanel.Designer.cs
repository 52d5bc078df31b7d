namespace SelraNia.Client.View.Controls
{
    partial class RecurrencePanel
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecurrencePanel));
            this.panelWeek = new System.Windows.Forms.Panel();
            this.panelWeekDetails = new System.Windows.Forms.Panel();
            this.tbWeekOccurence = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.chkWednesday = new System.Windows.Forms.CheckBox();
            this.chkSaturday = new System.Windows.Forms.CheckBox();
            this.chkTuesday = new System.Windows.Forms.CheckBox();
            this.chkFriday = new System.Windows.Forms.CheckBox();
            this.chkMonday = new System.Windows.Forms.CheckBox();
            this.chkThursday = new System.Windows.Forms.CheckBox();
            this.chkSunday = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnWeekly = new System.Windows.Forms.RadioButton();
            this.grpPattern = new System.Windows.Forms.GroupBox();
            this.panelMonth = new System.Windows.Forms.Panel();
            this.panelMonthDetails = new System.Windows.Forms.Panel();
            this.tbMonthOccur1 = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.tbMonthDay = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.tbMonthOccur = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbDay1 = new System.Windows.Forms.ComboBox();
            this.cbDay = new System.Windows.Forms.ComboBox();
            this.radioMonth2 = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.radioMonth1 = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.btnMonthly = new System.Windows.Forms.RadioButton();
            this.grpRangeRecurrence = new System.Windows.Forms.GroupBox();
            this.tbEndOccur = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.label8 = new System.Windows.Forms.Label();
            this.dtEndDate = new SelraNia.Client.UI.CommonControls.ABDateOnlyCalendarCombo();
            this.radioEndBy = new System.Windows.Forms.RadioButton();
            this.radioEndAfter = new System.Windows.Forms.RadioButton();
            this.radioNoEnd = new System.Windows.Forms.RadioButton();
            this.dtStartDate = new SelraNia.Client.UI.CommonControls.ABDateTimeCalendarCombo();
            this.label7 = new System.Windows.Forms.Label();
            this.panelWeek.SuspendLayout();
            this.panelWeekDetails.SuspendLayout();
            this.grpPattern.SuspendLayout();
            this.panelMonth.SuspendLayout();
            this.panelMonthDetails.SuspendLayout();
            this.grpRangeRecurrence.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWeek
            // 
            resources.ApplyResources(this.panelWeek, "panelWeek");
            this.panelWeek.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWeek.Controls.Add(this.panelWeekDetails);
            this.panelWeek.Controls.Add(this.btnWeekly);
            this.panelWeek.Name = "panelWeek";
            // 
            // panelWeekDetails
            // 
            resources.ApplyResources(this.panelWeekDetails, "panelWeekDetails");
            this.panelWeekDetails.Controls.Add(this.tbWeekOccurence);
            this.panelWeekDetails.Controls.Add(this.chkWednesday);
            this.panelWeekDetails.Controls.Add(this.chkSaturday);
            this.panelWeekDetails.Controls.Add(this.chkTuesday);
            this.panelWeekDetails.Controls.Add(this.chkFriday);
            this.panelWeekDetails.Controls.Add(this.chkMonday);
            this.panelWeekDetails.Controls.Add(this.chkThursday);
            this.panelWeekDetails.Controls.Add(this.chkSunday);
            this.panelWeekDetails.Controls.Add(this.label1);
            this.panelWeekDetails.Controls.Add(this.label2);
            this.panelWeekDetails.Name = "panelWeekDetails";
            // 
            // tbWeekOccurence
            // 
            resources.ApplyResources(this.tbWeekOccurence, "tbWeekOccurence");
            this.tbWeekOccurence.Name = "tbWeekOccurence";
            this.tbWeekOccurence.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.tbWeekOccurence.Value = ((short)(0));
            this.tbWeekOccurence.ValueType = Janus.Windows.GridEX.NumericEditValueType.Int16;
            // 
            // chkWednesday
            // 
            resources.ApplyResources(this.chkWednesday, "chkWednesday");
            this.chkWednesday.Name = "chkWednesday";
            this.chkWednesday.UseVisualStyleBackColor = true;
            // 
            // chkSaturday
            // 
            resources.ApplyResources(this.chkSaturday, "chkSaturday");
            this.chkSaturday.Name = "chkSaturday";
            this.chkSaturday.UseVisualStyleBackColor = true;
            // 
            // chkTuesday
            // 
            resources.ApplyResources(this.chkTuesday, "chkTuesday");
            this.chkTuesday.Name = "chkTuesday";
            this.chkTuesday.UseVisualStyleBackColor = true;
            // 
            // chkFriday
            // 
            resources.ApplyResources(this.chkFriday, "chkFriday");
            this.chkFriday.Name = "chkFriday";
            this.chkFriday.UseVisualStyleBackColor = true;
            // 
            // chkMonday
            // 
            resources.ApplyResources(this.chkMonday, "chkMonday");
            this.chkMonday.Name = "chkMonday";
            this.chkMonday.UseVisualStyleBackColor = true;
            // 
            // chkThursday
            // 
            resources.ApplyResources(this.chkThursday, "chkThursday");
            this.chkThursday.Name = "chkThursday";
            this.chkThursday.UseVisualStyleBackColor = true;
            // 
            // chkSunday
            // 
            resources.ApplyResources(this.chkSunday, "chkSunday");
            this.chkSunday.Name = "chkSunday";
            this.chkSunday.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnWeekly
            // 
            resources.ApplyResources(this.btnWeekly, "btnWeekly");
            this.btnWeekly.Name = "btnWeekly";
            this.btnWeekly.TabStop = true;
            this.btnWeekly.UseVisualStyleBackColor = true;
            this.btnWeekly.CheckedChanged += new System.EventHandler(this.pattern_CheckedChanged);
            // 
            // grpPattern
            // 
            resources.ApplyResources(this.grpPattern, "grpPattern");
            this.grpPattern.Controls.Add(this.panelMonth);
            this.grpPattern.Controls.Add(this.panelWeek);
            this.grpPattern.Name = "grpPattern";
            this.grpPattern.TabStop = false;
            // 
            // panelMonth
            // 
            resources.ApplyResources(this.panelMonth, "panelMonth");
            this.panelMonth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.panelMonth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMonth.Controls.Add(this.panelMonthDetails);
            this.panelMonth.Controls.Add(this.btnMonthly);
            this.panelMonth.Name = "panelMonth";
            // 
            // panelMonthDetails
            // 
            resources.ApplyResources(this.panelMonthDetails, "panelMonthDetails");
            this.panelMonthDetails.Controls.Add(this.tbMonthOccur1);
            this.panelMonthDetails.Controls.Add(this.tbMonthDay);
            this.panelMonthDetails.Controls.Add(this.tbMonthOccur);
            this.panelMonthDetails.Controls.Add(this.label6);
            this.panelMonthDetails.Controls.Add(this.label5);
            this.panelMonthDetails.Controls.Add(this.cbDay1);
            this.panelMonthDetails.Controls.Add(this.cbDay);
            this.panelMonthDetails.Controls.Add(this.radioMonth2);
            this.panelMonthDetails.Controls.Add(this.label4);
            this.panelMonthDetails.Controls.Add(this.radioMonth1);
            this.panelMonthDetails.Controls.Add(this.label3);
            this.panelMonthDetails.Name = "panelMonthDetails";
            // 
            // tbMonthOccur1
            // 
            resources.ApplyResources(this.tbMonthOccur1, "tbMonthOccur1");
            this.tbMonthOccur1.Name = "tbMonthOccur1";
            this.tbMonthOccur1.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.tbMonthOccur1.Value = ((short)(0));
            this.tbMonthOccur1.ValueType = Janus.Windows.GridEX.NumericEditValueType.Int16;
            // 
            // tbMonthDay
            // 
            resources.ApplyResources(this.tbMonthDay, "tbMonthDay");
            this.tbMonthDay.Name = "tbMonthDay";
            this.tbMonthDay.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.tbMonthDay.Value = ((short)(0));
            this.tbMonthDay.ValueType = Janus.Windows.GridEX.NumericEditValueType.Int16;
            // 
            // tbMonthOccur
            // 
            resources.ApplyResources(this.tbMonthOccur, "tbMonthOccur");
            this.tbMonthOccur.Name = "tbMonthOccur";
            this.tbMonthOccur.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.tbMonthOccur.Value = ((short)(0));
            this.tbMonthOccur.ValueType = Janus.Windows.GridEX.NumericEditValueType.Int16;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbDay1
            // 
            resources.ApplyResources(this.cbDay1, "cbDay1");
            this.cbDay1.DisplayMember = "Value";
            this.cbDay1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDay1.FormattingEnabled = true;
            this.cbDay1.Name = "cbDay1";
            this.cbDay1.ValueMember = "Key";
            // 
            // cbDay
            // 
            resources.ApplyResources(this.cbDay, "cbDay");
            this.cbDay.DisplayMember = "Value";
            this.cbDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDay.FormattingEnabled = true;
            this.cbDay.Name = "cbDay";
            this.cbDay.ValueMember = "Key";
            // 
            // radioMonth2
            // 
            resources.ApplyResources(this.radioMonth2, "radioMonth2");
            this.radioMonth2.Name = "radioMonth2";
            this.radioMonth2.TabStop = true;
            this.radioMonth2.UseVisualStyleBackColor = true;
            this.radioMonth2.CheckedChanged += new System.EventHandler(this.radioMonth_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // radioMonth1
            // 
            resources.ApplyResources(this.radioMonth1, "radioMonth1");
            this.radioMonth1.Name = "radioMonth1";
            this.radioMonth1.TabStop = true;
            this.radioMonth1.UseVisualStyleBackColor = true;
            this.radioMonth1.CheckedChanged += new System.EventHandler(this.radioMonth_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnMonthly
            // 
            resources.ApplyResources(this.btnMonthly, "btnMonthly");
            this.btnMonthly.Name = "btnMonthly";
            this.btnMonthly.TabStop = true;
            this.btnMonthly.UseVisualStyleBackColor = true;
            this.btnMonthly.CheckedChanged += new System.EventHandler(this.pattern_CheckedChanged);
            // 
            // grpRangeRecurrence
            // 
            resources.ApplyResources(this.grpRangeRecurrence, "grpRangeRecurrence");
            this.grpRangeRecurrence.Controls.Add(this.tbEndOccur);
            this.grpRangeRecurrence.Controls.Add(this.label8);
            this.grpRangeRecurrence.Controls.Add(this.dtEndDate);
            this.grpRangeRecurrence.Controls.Add(this.radioEndBy);
            this.grpRangeRecurrence.Controls.Add(this.radioEndAfter);
            this.grpRangeRecurrence.Controls.Add(this.radioNoEnd);
            this.grpRangeRecurrence.Controls.Add(this.dtStartDate);
            this.grpRangeRecurrence.Controls.Add(this.label7);
            this.grpRangeRecurrence.Name = "grpRangeRecurrence";
            this.grpRangeRecurrence.TabStop = false;
            // 
            // tbEndOccur
            // 
            resources.ApplyResources(this.tbEndOccur, "tbEndOccur");
            this.tbEndOccur.Name = "tbEndOccur";
            this.tbEndOccur.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.tbEndOccur.Value = ((short)(0));
            this.tbEndOccur.ValueType = Janus.Windows.GridEX.NumericEditValueType.Int16;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // dtEndDate
            // 
            resources.ApplyResources(this.dtEndDate, "dtEndDate");
            this.dtEndDate.DropDownCalendar.DayOfWeekAbbreviation = ((Janus.Windows.CalendarCombo.DayOfWeekAbbreviation)(resources.GetObject("dtEndDate.DropDownCalendar.DayOfWeekAbbreviation")));
            this.dtEndDate.DropDownCalendar.Font = ((System.Drawing.Font)(resources.GetObject("dtEndDate.DropDownCalendar.Font")));
            this.dtEndDate.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("dtEndDate.DropDownCalendar.HeaderFont")));
            this.dtEndDate.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            this.dtEndDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dtEndDate.Name = "dtEndDate";
            this.dtEndDate.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            // 
            // radioEndBy
            // 
            resources.ApplyResources(this.radioEndBy, "radioEndBy");
            this.radioEndBy.Name = "radioEndBy";
            this.radioEndBy.TabStop = true;
            this.radioEndBy.UseVisualStyleBackColor = true;
            // 
            // radioEndAfter
            // 
            resources.ApplyResources(this.radioEndAfter, "radioEndAfter");
            this.radioEndAfter.Name = "radioEndAfter";
            this.radioEndAfter.TabStop = true;
            this.radioEndAfter.UseVisualStyleBackColor = true;
            // 
            // radioNoEnd
            // 
            resources.ApplyResources(this.radioNoEnd, "radioNoEnd");
            this.radioNoEnd.Name = "radioNoEnd";
            this.radioNoEnd.TabStop = true;
            this.radioNoEnd.UseVisualStyleBackColor = true;
            // 
            // dtStartDate
            // 
            resources.ApplyResources(this.dtStartDate, "dtStartDate");
            this.dtStartDate.DropDownCalendar.DayOfWeekAbbreviation = ((Janus.Windows.CalendarCombo.DayOfWeekAbbreviation)(resources.GetObject("dtStartDate.DropDownCalendar.DayOfWeekAbbreviation")));
            this.dtStartDate.DropDownCalendar.Font = ((System.Drawing.Font)(resources.GetObject("dtStartDate.DropDownCalendar.Font")));
            this.dtStartDate.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("dtStartDate.DropDownCalendar.HeaderFont")));
            this.dtStartDate.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            this.dtStartDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // RecurrencePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(237)))), ((int)(((byte)(253)))));
            this.Controls.Add(this.grpRangeRecurrence);
            this.Controls.Add(this.grpPattern);
            this.Name = "RecurrencePanel";
            this.panelWeek.ResumeLayout(false);
            this.panelWeek.PerformLayout();
            this.panelWeekDetails.ResumeLayout(false);
            this.panelWeekDetails.PerformLayout();
            this.grpPattern.ResumeLayout(false);
            this.panelMonth.ResumeLayout(false);
            this.panelMonth.PerformLayout();
            this.panelMonthDetails.ResumeLayout(false);
            this.panelMonthDetails.PerformLayout();
            this.grpRangeRecurrence.ResumeLayout(false);
            this.grpRangeRecurrence.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelWeek;
        private System.Windows.Forms.RadioButton btnWeekly;
        private System.Windows.Forms.GroupBox grpPattern;
        private System.Windows.Forms.Panel panelMonth;
        private System.Windows.Forms.RadioButton btnMonthly;
        private System.Windows.Forms.GroupBox grpRangeRecurrence;
        private SelraNia.Client.UI.CommonControls.ABDateTimeCalendarCombo dtStartDate;
        private System.Windows.Forms.Label label7;
        private SelraNia.Client.UI.CommonControls.ABDateOnlyCalendarCombo dtEndDate;
        private System.Windows.Forms.RadioButton radioEndBy;
        private System.Windows.Forms.RadioButton radioEndAfter;
        private System.Windows.Forms.RadioButton radioNoEnd;
        private System.Windows.Forms.Label label8;
        private Janus.Windows.GridEX.EditControls.NumericEditBox tbEndOccur;
        private System.Windows.Forms.Panel panelMonthDetails;
        private Janus.Windows.GridEX.EditControls.NumericEditBox tbMonthOccur1;
        private Janus.Windows.GridEX.EditControls.NumericEditBox tbMonthDay;
        private Janus.Windows.GridEX.EditControls.NumericEditBox tbMonthOccur;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbDay1;
        private System.Windows.Forms.ComboBox cbDay;
        private System.Windows.Forms.RadioButton radioMonth2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioMonth1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelWeekDetails;
        private Janus.Windows.GridEX.EditControls.NumericEditBox tbWeekOccurence;
        private System.Windows.Forms.CheckBox chkWednesday;
        private System.Windows.Forms.CheckBox chkSaturday;
        private System.Windows.Forms.CheckBox chkTuesday;
        private System.Windows.Forms.CheckBox chkFriday;
        private System.Windows.Forms.CheckBox chkMonday;
        private System.Windows.Forms.CheckBox chkThursday;
        private System.Windows.Forms.CheckBox chkSunday;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
