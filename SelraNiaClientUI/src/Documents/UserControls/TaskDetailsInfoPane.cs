/*
 * Keeps a task's start date, due date and whole-day duration in step, and reports each due-date
 * shift. A duration change puts the due date at start plus duration. A start change moves the due
 * date by the same number of days, so the duration is kept. A due date picked directly recomputes
 * the duration. Shifts go out through DueDateChanged. The host must load the dates and call
 * UpdateDuration before RegisterDateEvents, so loading raises no events.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;


using System.Drawing.Drawing2D;

namespace SelraNia.Client.UI.Documents.UserControls
{

	public class TaskDetailsInfoPane : BaseUserControl
	{

		private ABDateOnlyCalendarCombo datePickerFrom;
		private ABDateOnlyCalendarCombo datePickerTo;
		private GradientPanel gradientPanel1;
		private IconLabel iconLabel1;
		private Label label3;
		private Label lblDecisionDate;
		private Label lblStartDate;
		private IconLabel lblTemplateFieldsTitle;
		private bool m_updatingDates;
		private Panel panel1;
		/// <summary>
		/// Last duration passed on; upDownDuration_ValueChanged reports the new value minus this
		/// one, so going from 5 to 8 days reports 3.
		/// </summary>
		private int prevDuration;
		private SplitContainer splitContainer1;
		private ABIntegerUpDown upDownDuration;
		private Panel templateFieldsPanel;
		/// <summary>
		/// Public because TaskDetailsPanel hands it to its base as FieldsTableLayoutPanel.
		/// </summary>
		public GradientTableLayoutPanel tableLayoutPanel1;
		private GradientTableLayoutPanel tableLayoutPanel2;
		# region Designer YourUserControl Logic

		#region Constructor, Clean up
		public TaskDetailsInfoPane()
		{
			InitializeComponent();
			// Runs after InitializeComponent so both pickers exist; the due-date minimum becomes
			// the start picker's date.
			UpdateDateConstraints();
			prevDuration = 0;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((components != null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds a split layout: the fixed left panel holds a three-row table (start date,
		/// duration, due date), and the right panel holds the template fields table under its
		/// title. Sizes, positions and texts come from the resource file.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskDetailsInfoPane));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new SelraNia.Client.UI.CommonControls.GradientTableLayoutPanel();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.datePickerTo = new SelraNia.Client.UI.CommonControls.ABDateOnlyCalendarCombo();
            this.datePickerFrom = new SelraNia.Client.UI.CommonControls.ABDateOnlyCalendarCombo();
            this.lblDecisionDate = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.upDownDuration = new SelraNia.Client.UI.CommonControls.ABIntegerUpDown();
            this.iconLabel1 = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.templateFieldsPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new SelraNia.Client.UI.CommonControls.GradientTableLayoutPanel();
            this.lblTemplateFieldsTitle = new SelraNia.Client.UI.CommonControls.IconLabel();
            this.gradientPanel1 = new SelraNia.Client.UI.CommonControls.GradientPanel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.templateFieldsPanel.SuspendLayout();
            this.gradientPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel2.Controls.Add(this.templateFieldsPanel);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Controls.Add(this.iconLabel1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.TabStop = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.lblStartDate, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.datePickerTo, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.datePickerFrom, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblDecisionDate, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.upDownDuration, 1, 1);
            this.tableLayoutPanel2.EndColor = System.Drawing.SystemColors.Menu;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            // 
            // lblStartDate
            // 
            this.lblStartDate.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblStartDate, "lblStartDate");
            this.lblStartDate.Name = "lblStartDate";
            // 
            // datePickerTo
            // 
            resources.ApplyResources(this.datePickerTo, "datePickerTo");
            this.datePickerTo.DateFormat = Janus.Windows.CalendarCombo.DateFormat.Long;
            // 
            // 
            // 
            this.datePickerTo.DropDownCalendar.DayOfWeekAbbreviation = Janus.Windows.CalendarCombo.DayOfWeekAbbreviation.Single;
            this.datePickerTo.DropDownCalendar.FirstMonth = new System.DateTime(2007, 2, 1, 0, 0, 0, 0);
            this.datePickerTo.DropDownCalendar.Font = ((System.Drawing.Font)(resources.GetObject("datePickerTo.DropDownCalendar.Font")));
            this.datePickerTo.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("datePickerTo.DropDownCalendar.HeaderFont")));
            this.datePickerTo.DropDownCalendar.Location = ((System.Drawing.Point)(resources.GetObject("datePickerTo.DropDownCalendar.Location")));
            this.datePickerTo.DropDownCalendar.Name = "";
            this.datePickerTo.DropDownCalendar.Size = ((System.Drawing.Size)(resources.GetObject("datePickerTo.DropDownCalendar.Size")));
            this.datePickerTo.DropDownCalendar.TabIndex = ((int)(resources.GetObject("datePickerTo.DropDownCalendar.TabIndex")));
            this.datePickerTo.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            this.datePickerTo.Name = "datePickerTo";
            this.datePickerTo.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            // 
            // datePickerFrom
            // 
            resources.ApplyResources(this.datePickerFrom, "datePickerFrom");
            this.datePickerFrom.DateFormat = Janus.Windows.CalendarCombo.DateFormat.Long;
            // 
            // 
            // 
            this.datePickerFrom.DropDownCalendar.DayOfWeekAbbreviation = Janus.Windows.CalendarCombo.DayOfWeekAbbreviation.Single;
            this.datePickerFrom.DropDownCalendar.FirstMonth = new System.DateTime(2007, 2, 1, 0, 0, 0, 0);
            this.datePickerFrom.DropDownCalendar.Font = ((System.Drawing.Font)(resources.GetObject("datePickerFrom.DropDownCalendar.Font")));
            this.datePickerFrom.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("datePickerFrom.DropDownCalendar.HeaderFont")));
            this.datePickerFrom.DropDownCalendar.Location = ((System.Drawing.Point)(resources.GetObject("datePickerFrom.DropDownCalendar.Location")));
            this.datePickerFrom.DropDownCalendar.Name = "";
            this.datePickerFrom.DropDownCalendar.Size = ((System.Drawing.Size)(resources.GetObject("datePickerFrom.DropDownCalendar.Size")));
            this.datePickerFrom.DropDownCalendar.TabIndex = ((int)(resources.GetObject("datePickerFrom.DropDownCalendar.TabIndex")));
            this.datePickerFrom.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            this.datePickerFrom.Name = "datePickerFrom";
            this.datePickerFrom.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            // 
            // lblDecisionDate
            // 
            this.lblDecisionDate.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblDecisionDate, "lblDecisionDate");
            this.lblDecisionDate.Name = "lblDecisionDate";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // upDownDuration
            // 
            resources.ApplyResources(this.upDownDuration, "upDownDuration");
            this.upDownDuration.Maximum = int.MaxValue;
            this.upDownDuration.Name = "upDownDuration";
            this.upDownDuration.TextAlignment = Janus.Windows.GridEX.TextAlignment.Far;
            this.upDownDuration.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            // 
            // iconLabel1
            // 
            this.iconLabel1.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.None;
            this.iconLabel1.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.Gradient;
            this.iconLabel1.DistanceFromImage = 4;
            resources.ApplyResources(this.iconLabel1, "iconLabel1");
            this.iconLabel1.FullHeightBackground = true;
            this.iconLabel1.HoverBackColor = System.Drawing.SystemColors.Info;
            this.iconLabel1.HoverChangeColor = false;
            this.iconLabel1.HoverTextColor = System.Drawing.Color.Black;
            this.iconLabel1.Image = SelraNia.Client.Resources.Binaries.Resx.Images.DocumentEdit;
            this.iconLabel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.iconLabel1.LineColor = System.Drawing.Color.WhiteSmoke;
            this.iconLabel1.Name = "iconLabel1";
            this.iconLabel1.TextBackColor = System.Drawing.Color.Transparent;
            this.iconLabel1.TextColor = System.Drawing.SystemColors.HotTrack;
            this.iconLabel1.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // templateFieldsPanel
            // 
            this.templateFieldsPanel.Controls.Add(this.tableLayoutPanel1);
            this.templateFieldsPanel.Controls.Add(this.lblTemplateFieldsTitle);
            resources.ApplyResources(this.templateFieldsPanel, "templateFieldsPanel");
            this.templateFieldsPanel.Name = "templateFieldsPanel";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.EndColor = System.Drawing.SystemColors.Menu;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.tableLayoutPanel1.TabStop = true;
            // 
            // lblTemplateFieldsTitle
            // 
            this.lblTemplateFieldsTitle.BackgroundBorderStyle = SelraNia.Client.UI.CommonControls.BackgroundBorderStyleEnum.None;
            this.lblTemplateFieldsTitle.BackGroundStyle = SelraNia.Client.UI.CommonControls.BackgroundStyleEnum.Gradient;
            this.lblTemplateFieldsTitle.DistanceFromImage = 4;
            resources.ApplyResources(this.lblTemplateFieldsTitle, "lblTemplateFieldsTitle");
            this.lblTemplateFieldsTitle.FullHeightBackground = true;
            this.lblTemplateFieldsTitle.HoverBackColor = System.Drawing.SystemColors.Info;
            this.lblTemplateFieldsTitle.HoverChangeColor = false;
            this.lblTemplateFieldsTitle.HoverTextColor = System.Drawing.Color.Black;
            this.lblTemplateFieldsTitle.Image = SelraNia.Client.Resources.Binaries.Resx.Images.Templates;
            this.lblTemplateFieldsTitle.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.lblTemplateFieldsTitle.LineColor = System.Drawing.Color.WhiteSmoke;
            this.lblTemplateFieldsTitle.Name = "lblTemplateFieldsTitle";
            this.lblTemplateFieldsTitle.TextBackColor = System.Drawing.Color.Transparent;
            this.lblTemplateFieldsTitle.TextColor = System.Drawing.SystemColors.HotTrack;
            this.lblTemplateFieldsTitle.TextFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // gradientPanel1
            // 
            this.gradientPanel1.BackColor = System.Drawing.Color.Transparent;
            this.gradientPanel1.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.gradientPanel1, "gradientPanel1");
            this.gradientPanel1.EndColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.gradientPanel1.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.gradientPanel1.Name = "gradientPanel1";
            this.gradientPanel1.PanelBorderColor = System.Drawing.Color.Empty;
            this.gradientPanel1.ShowPanelBorder = false;
            this.gradientPanel1.StartColor = System.Drawing.Color.White;
            // 
            // TaskDetailsInfoPane
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.Controls.Add(this.gradientPanel1);
            this.Name = "TaskDetailsInfoPane";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.templateFieldsPanel.ResumeLayout(false);
            this.gradientPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		#endregion

		[System.ComponentModel.Browsable(false)]
		public DateTime DateFrom
		{
			get { return datePickerFrom.Value; }
			set { datePickerFrom.Value = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public DateTime DateTo
		{
			get { return datePickerTo.Value; }
			set { datePickerTo.Value = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public DateTime MinToDate
		{
			get { return datePickerTo.MinDate; }
			// The minimum is set 12 hours before the given value, so a start at midnight allows a
			// due date from noon the day before.
			set { datePickerTo.MinDate = value.AddHours(-12); }
		}

		[System.ComponentModel.Browsable(false)]
		public int Duration
		{
			get { return upDownDuration.Value; }
			set { upDownDuration.Value = value; }
		}

        [System.ComponentModel.Browsable(false)]
        public bool ShowTemplateFieldsPanel
        {
            // Write-only; hides or shows the whole template fields area, its title included.
            set
            { templateFieldsPanel.Visible = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool ShowTemplateFieldsPanelTitle
        {
            set
            { lblTemplateFieldsTitle.Visible = value; }
        }

        /// <summary>
        /// Each call attaches the handlers again, so a second call would run each handler twice per
        /// change.
        /// </summary>
        public void RegisterDateEvents()
        {
            //some controls cause their events before parent UI is init. therefore
            //we register the events after setting the initialial values
            datePickerTo.ValueChanged += datePickerTo_ValueChanged;
            datePickerFrom.ValueChanged += datePickerFrom_ValueChanged;
            upDownDuration.ValueChanged += upDownDuration_ValueChanged;
        }

        ///<summary>Sets constraints of date picker From and To</summary>
        ///<remarks>Used when source of data is changed, min dates must be set correctly</remarks>
        public void UpdateDateConstraints()
        {
            // Only the date part is used, so a due date on the start day itself stays allowed.
            datePickerTo.MinDate = datePickerFrom.Value.Date;
        }

        ///<summary>Sets duration integer value to suit changes caused from datepicker</summary>
        ///<remarks>Used when source of data is changed, Duration must be set correctly</remarks>
        public void UpdateDuration()
        {
            System.TimeSpan days;
            // Both dates are cut to midnight, so times of day add no partial day: a start on day
            // 10 at 18:00 and a due date on day 13 at 09:00 give 3.
            days = (datePickerTo.Value.Date).Subtract(datePickerFrom.Value.Date);
            upDownDuration.Value = days.Days;
            // prevDuration is seeded from the loaded value only while it is still 0, so later
            // calls do not reset the base for reported differences.
            if (prevDuration == 0)
                prevDuration = upDownDuration.Value;
        }

        
        #region Event handling. Date pickers focus each other.

        ///<displayname>Date fields changed</displayname>
        ///<summary>Updates the dates to ensure synchronization between controls</summary>
        ///<remarks>If the date fields are allowed to update each other, 2 issues occur:
        ///The second date must change first. Using the Duration to control both dates does not allow that.
        ///The user sets the DatePickerTo directly (unavoidable), which cancels any changes made on DatePickerFrom as duration still remains the same
        ///</remarks>
        private void UpdateDates(object sender, System.EventArgs e)
        {
            if (m_updatingDates)
                return;
            m_updatingDates = true;
            try
            {
                System.DateTime newDate;
                if ((sender as ABDateOnlyCalendarCombo) == datePickerFrom || (sender as Janus.Windows.GridEX.EditControls.IntegerUpDown) == upDownDuration)
                {
                    datePickerTo.Value = datePickerFrom.Value.Date.AddDays(upDownDuration.Value);

                    if (datePickerTo.DataBindings.Count > 0)
                        datePickerTo.DataBindings[0].WriteValue();
                }

                if ((sender as ABDateOnlyCalendarCombo) == datePickerTo)
                {
                    newDate = datePickerTo.Value.Date;
                    System.TimeSpan newDuration = newDate.Subtract(datePickerFrom.Value.Date);
                    if (newDuration.Days < 0)
                    {
                        upDownDuration.Value = 0;
                        datePickerTo.Value = datePickerFrom.Value;
                    }
                    if (newDuration.Days > upDownDuration.Minimum && newDuration.Days < upDownDuration.Maximum)
                        upDownDuration.Value = newDuration.Days;
                } 
            }
            catch (ArgumentOutOfRangeException)
            {
                datePickerTo.Value = datePickerTo.MaxDate;
            }
            finally
            {
                m_updatingDates = false;
            }
        }

		/// <summary>
		/// With no subscribers the delegate field is null and nothing is raised.
		/// </summary>
		private void onDueDateChanged(int daysChanged)
		{
            if(m_dueDateChanged != null)
                m_dueDateChanged(this, new DetailInfoPaneChangedEventArgs(daysChanged));
		}

        private DetailInfoPaneChangedEventHandler m_dueDateChanged;
        public event DetailInfoPaneChangedEventHandler DueDateChanged
        {
            add
            {
                m_dueDateChanged += value;
            }

            remove
            {
                m_dueDateChanged -= value;
            }
        }

        private void upDownDuration_ValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Counting from the start's date part puts the due date at midnight.
                datePickerTo.Value = datePickerFrom.Value.Date.AddDays(upDownDuration.Value);
            }
            catch (ArgumentOutOfRangeException)
            {
                // The duration may go up to int.MaxValue, so AddDays can pass DateTime's range and
                // throw; the due date is then pinned to the picker's MaxDate.
                datePickerTo.Value = datePickerTo.MaxDate;
            }
            // WriteValue pushes the new due date into the bound data source at once rather than on
            // validation.
            if (datePickerTo.DataBindings.Count > 0)
                datePickerTo.DataBindings[0].WriteValue();

            // Reports the change against the previous duration, then makes the current value the
            // new base.
            onDueDateChanged(upDownDuration.Value - prevDuration);
            prevDuration = upDownDuration.Value;
        }

		private void datePickerFrom_ValueChanged(object sender, System.EventArgs e)
		{
            // newDate is where the due date must go to keep the duration, and daysDuration is how
            // far it moves: a start moved from day 10 to day 12, with duration 3 and due date day
            // 13, gives day 15 and a shift of 2.
            System.DateTime newDate = datePickerFrom.Value.Date.AddDays(upDownDuration.Value);
            int daysDuration = newDate.Date.Subtract(datePickerTo.Value.Date).Days;
            // When moving earlier, the minimum is lowered to the new start before the due date
            // moves, so the new due date is not below the old minimum.
            if (daysDuration < 0)
                UpdateDateConstraints();

            datePickerTo.Value = datePickerTo.Value.Date.AddDays(daysDuration);
            if (datePickerTo.DataBindings.Count > 0)
                datePickerTo.DataBindings[0].WriteValue();

            // When moving later, the minimum is raised only after the due date has moved past it.
            if (daysDuration > 0)
                UpdateDateConstraints();

            onDueDateChanged(daysDuration);
		}

		private void datePickerTo_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDuration();
		}
		# endregion
	}
}
