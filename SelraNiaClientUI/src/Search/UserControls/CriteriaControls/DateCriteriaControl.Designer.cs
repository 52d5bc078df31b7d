using System.Globalization;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Properties;

namespace SelraNia.Client.UI.Search.UserControls.CriteriaControls
{
    partial class DateCriteriaControl
    {
        #region Component Designer generated code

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateCriteriaControl));
            this.ccFieldValue = new ABDateOnlyCalendarCombo();
            this.SuspendLayout();
            // 
            // cmbOperators
            // 
            this.cmbOperators.AccessibleDescription = null;
            this.cmbOperators.AccessibleName = null;
            resources.ApplyResources(this.cmbOperators, "cmbOperators");
            this.cmbOperators.BackgroundImage = null;
            this.cmbOperators.Font = null;
            this.cmbOperators.ImageList = null;
            this.cmbOperators.TextAlignment = Janus.Windows.EditControls.TextAlignment.Near;
            // 
            // ccFieldValue
            // 
            this.ccFieldValue.AccessibleDescription = null;
            this.ccFieldValue.AccessibleName = null;
            resources.ApplyResources(this.ccFieldValue, "ccFieldValue");
            this.ccFieldValue.BackgroundImage = null;
            this.ccFieldValue.DropDownCalendar.AccessibleDescription = null;
            this.ccFieldValue.DropDownCalendar.AccessibleName = null;
            this.ccFieldValue.DropDownCalendar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ccFieldValue.DropDownCalendar.Anchor")));
            this.ccFieldValue.DropDownCalendar.BackgroundImage = null;
            this.ccFieldValue.DropDownCalendar.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("ccFieldValue.DropDownCalendar.BackgroundImageLayout")));
            this.ccFieldValue.DropDownCalendar.DayOfWeekAbbreviation = ((Janus.Windows.CalendarCombo.DayOfWeekAbbreviation)(resources.GetObject("ccFieldValue.DropDownCalendar.DayOfWeekAbbreviation")));
            this.ccFieldValue.DropDownCalendar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ccFieldValue.DropDownCalendar.Dock")));
            this.ccFieldValue.DropDownCalendar.FirstDayOfWeek = ((Janus.Windows.CalendarCombo.CalendarDayOfWeek)(resources.GetObject("ccFieldValue.DropDownCalendar.FirstDayOfWeek")));
            this.ccFieldValue.DropDownCalendar.FirstMonth = new System.DateTime(2008, 1, 1, 0, 0, 0, 0);
            this.ccFieldValue.DropDownCalendar.Font = ((System.Drawing.Font)(resources.GetObject("ccFieldValue.DropDownCalendar.Font")));
            this.ccFieldValue.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("ccFieldValue.DropDownCalendar.HeaderFont")));
            this.ccFieldValue.DropDownCalendar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ccFieldValue.DropDownCalendar.ImeMode")));
            this.ccFieldValue.DropDownCalendar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ccFieldValue.DropDownCalendar.RightToLeft")));
            // 
            // ccFieldValue.DropDownCalendar.Style
            // 
            this.ccFieldValue.DropDownCalendar.Visible = ((bool)(resources.GetObject("ccFieldValue.DropDownCalendar.Visible")));
            this.ccFieldValue.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2007;
            this.ccFieldValue.DropDownCalendar.WeekNumbers = ((bool)(resources.GetObject("ccFieldValue.DropDownCalendar.WeekNumbers")));
            this.ccFieldValue.DropDownCalendar.WeekRule = ((System.Globalization.CalendarWeekRule)(resources.GetObject("ccFieldValue.DropDownCalendar.WeekRule")));
            this.ccFieldValue.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ccFieldValue.Name = "ccFieldValue";
            this.ccFieldValue.Nullable = true;
            this.ccFieldValue.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2007;
            // 
            // DateCriteriaControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.ccFieldValue);
            this.Font = null;
            this.Name = "DateCriteriaControl";
            this.Controls.SetChildIndex(this.ccFieldValue, 0);
            this.Controls.SetChildIndex(this.cmbOperators, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ABDateOnlyCalendarCombo ccFieldValue;
    }
}
