/*
 * A date editor bound like DateFieldControl to the primary row's "StartDate" or
 * "BindableDueDateValue", chosen by DataMember, but it may also carry a time of day. DataBind
 * first decides whether time is shown, from the template's Duration or, with no saved template,
 * from the user's settings. It builds the display format from that choice, loads the bound value
 * and then subscribes to changes. Edits are written back with their full value, time included.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;

using SelraNia.Client.Common.View;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using System.ComponentModel;
using SelraNia.Common.Logging;

namespace SelraNia.Client.View.CustomFieldsControls
{
    public class DateTimeFieldControl : BaseDateTimeTypeFieldControl
    {
        private System.ComponentModel.IContainer components;

        #region Properties

        [Localizable(false), Browsable(true), System.Diagnostics.DebuggerNonUserCode()]
        public string DataMember { get; set; }

        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Takes date only because hour of the day might affect the date")]
        public virtual System.DateTime MinDate
        {
            get { return this.abDateTimeCalendarCombo1.MinDate; }
            set { this.abDateTimeCalendarCombo1.MinDate = value.Date; }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual System.DateTime BindableValue
        {
            get
            {
                if (this.DataSet.PrimaryDoc.BindableDueDateValue.HasValue)
                {
                    return this.DataSet.PrimaryDoc.BindableDueDateValue.Value;
                }
                return Entity.NULL_DATE;
            }
            set
            {
                this.DataSet.PrimaryDoc.BindableDueDateValue = value;
            }
        }

        #endregion Properties
        #region Constructor
        public DateTimeFieldControl()
        {
            InitializeComponent();
            SetDateFormat();
        }
        #endregion Constructor

        public override void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            this.DataBindPartial(userID, data, template);
            // With no template or a TemplateID of zero or less, the user's UseDateTime setting
            // decides. Otherwise time is shown only when the template's Duration is 2.
            this.UseDateTime = (template == null || template.Template[0].TemplateID <= 0) ?
                        ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(userID, false).UseDateTime :
                        (template.Template[0].Duration == 2);

            // Inside the Visual Studio process the control's default format is used instead of
            // asking the agent for the user's date format.
            string fullDateFormat = IpcProxyHelper.IsVSProcess() ? this.DefaultCustomFormat : ClientProxy.Instance.DelegateAgentAPI.DateFormat;

            if (this.UseDateTime)
            {
                abDateTimeCalendarCombo1.CustomFormat = fullDateFormat;
            }
            else
            {
                // Without time, only the part before the first space is kept, e.g. "dd/MM/yyyy
                // HH:mm" becomes "dd/MM/yyyy". A format that is empty or starts with a space falls
                // back to the default format.
                string[] formatDevides = fullDateFormat.Split(new string[] { " "}, StringSplitOptions.None);

                if (string.IsNullOrEmpty(formatDevides[0]))
                {
                    abDateTimeCalendarCombo1.CustomFormat = this.DefaultCustomFormat;
                }
                else
                {
                    abDateTimeCalendarCombo1.CustomFormat = formatDevides[0];
                }
            }
            if (this.DataMember == "StartDate")
            {
                this.abDateTimeCalendarCombo1.Value = this.DataSet.PrimaryDoc.StartDate;
            }
            else if (this.DataMember == "BindableDueDateValue")
            {
                if (this.DataSet.PrimaryDoc.BindableDueDateValue.HasValue)
                {
                    // The full due date is shown, so its time of day is kept.
                    this.abDateTimeCalendarCombo1.Value = this.DataSet.PrimaryDoc.DueDate;
                }
                else
                {
                    // With no due date the current moment is shown, time included, unlike the
                    // date-only control which uses today.
                    this.abDateTimeCalendarCombo1.Value = System.DateTime.Now;
                }
                this.MinDate = this.DataSet.PrimaryDoc.StartDate;
            }

            // Attached only after the initial value is loaded. Repeated DataBind calls add
            // duplicate subscriptions until UndoDataBind removes one.
            this.abDateTimeCalendarCombo1.ValueChanged += new EventHandler(calendarCombo1_ValueChanged);
        }

        /// <summary>
        /// Unlike DateFieldControl, the value is stored without truncating the time.
        /// </summary>
        private void calendarCombo1_ValueChanged(object sender, EventArgs e)
        {
            if (this.DataMember == "StartDate")
            {
                this.DataSet.PrimaryDoc.StartDate = this.abDateTimeCalendarCombo1.Value;
                return;
            }
            else if (this.DataMember == "BindableDueDateValue")
            {
                this.DataSet.PrimaryDoc.BindableDueDateValue = this.abDateTimeCalendarCombo1.Value;
                return;
            }

        }

        /// <summary>
        /// Releases the subscription made in DataBind.
        /// </summary>
        public void UndoDataBind()
        {
            this.abDateTimeCalendarCombo1.ValueChanged -= new EventHandler(calendarCombo1_ValueChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateTimeFieldControl));
            this.SuspendLayout();
            // 
            // abDateTimeCalendarCombo1
            // 
            this.abDateTimeCalendarCombo1.DropDownCalendar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("abDateTimeCalendarCombo1.DropDownCalendar.Anchor")));
            this.abDateTimeCalendarCombo1.DropDownCalendar.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("abDateTimeCalendarCombo1.DropDownCalendar.BackgroundImageLayout")));
            this.abDateTimeCalendarCombo1.DropDownCalendar.DayOfWeekAbbreviation = default(Janus.Windows.CalendarCombo.DayOfWeekAbbreviation);
            this.abDateTimeCalendarCombo1.DropDownCalendar.FirstDayOfWeek = ((Janus.Windows.CalendarCombo.CalendarDayOfWeek)(resources.GetObject("abDateTimeCalendarCombo1.DropDownCalendar.FirstDayOfWeek")));
            this.abDateTimeCalendarCombo1.DropDownCalendar.Font = ((System.Drawing.Font)(resources.GetObject("abDateTimeCalendarCombo1.DropDownCalendar.Font")));
            this.abDateTimeCalendarCombo1.DropDownCalendar.HeaderFont = ((System.Drawing.Font)(resources.GetObject("abDateTimeCalendarCombo1.DropDownCalendar.HeaderFont")));
            this.abDateTimeCalendarCombo1.DropDownCalendar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("abDateTimeCalendarCombo1.DropDownCalendar.ImeMode")));
            this.abDateTimeCalendarCombo1.DropDownCalendar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("abDateTimeCalendarCombo1.DropDownCalendar.RightToLeft")));
            this.abDateTimeCalendarCombo1.DropDownCalendar.Visible = ((bool)(resources.GetObject("abDateTimeCalendarCombo1.DropDownCalendar.Visible")));
            this.abDateTimeCalendarCombo1.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.VS2005;
            this.abDateTimeCalendarCombo1.MinDate = new System.DateTime(1953, 1, 1, 0, 0, 0, 0);
            this.abDateTimeCalendarCombo1.MinimumSize = new System.Drawing.Size(90, 0);
            this.abDateTimeCalendarCombo1.Value = new System.DateTime(1953, 1, 1, 0, 0, 0, 0);
            this.abDateTimeCalendarCombo1.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.VS2005;
            // 
            // DateTimeFieldControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DateTimeFieldControl";
            this.Value = new System.DateTime(1953, 1, 1, 0, 0, 0, 0);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
