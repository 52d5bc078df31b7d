// Stands in for Janus.Windows.CalendarCombo.CalendarCombo on the framework's DateTimePicker: a date
// box that may also show no date (IsNullDate), with BindableValue giving DBNull then.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.CalendarCombo
{
    public class CalendarCombo : DateTimePicker
    {
        private bool m_isNullDate;
        private DateFormat m_dateFormat = DateFormat.Short;
        private string m_customFormat = string.Empty;

        public CalendarCombo()
        {
            DropDownCalendar = new Calendar();
            NullValue = DateTime.MinValue;
            ApplyFormat();
        }

        public event EventHandler NoneButtonClick;

        /// <summary>The settings of the drop-down month calendar.</summary>
        public Calendar DropDownCalendar { get; private set; }

        public bool Nullable { get; set; }
        public bool ShowNullButton { get; set; }
        public bool ShowTodayButton { get; set; }
        public DateTime NullValue { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public Color Office2007CustomColor { get; set; }
        public bool ReadOnly { get { return !Enabled; } set { Enabled = !value; } }

        public DateFormat DateFormat
        {
            get { return m_dateFormat; }
            set { m_dateFormat = value; ApplyFormat(); }
        }

        public new string CustomFormat
        {
            get { return m_customFormat; }
            set { m_customFormat = value ?? string.Empty; ApplyFormat(); }
        }

        /// <summary>True while the box shows no date.</summary>
        public bool IsNullDate
        {
            get { return m_isNullDate; }
            set { m_isNullDate = value; ApplyFormat(); }
        }

        /// <summary>The date shown, or NullValue while the box shows no date.</summary>
        public new DateTime Value
        {
            get { return m_isNullDate ? NullValue : base.Value; }
            set
            {
                if (value < MinDate || value > MaxDate) { IsNullDate = true; return; }
                m_isNullDate = false;
                base.Value = value;
                ApplyFormat();
            }
        }

        /// <summary>The date as an object for data binding: DBNull while the box shows no date.</summary>
        public object BindableValue
        {
            get { return m_isNullDate ? (object)DBNull.Value : base.Value; }
            set
            {
                if (value is DateTime) Value = (DateTime)value;
                else IsNullDate = true;
            }
        }

        private void ApplyFormat()
        {
            base.Format = DateTimePickerFormat.Custom;
            if (m_isNullDate) { base.CustomFormat = " "; return; }
            DateTimeFormatInfo f = CultureInfo.CurrentCulture.DateTimeFormat;
            switch (m_dateFormat)
            {
                case DateFormat.Custom: base.CustomFormat = m_customFormat.Length > 0 ? m_customFormat : f.ShortDatePattern; break;
                case DateFormat.Long: base.CustomFormat = f.LongDatePattern; break;
                case DateFormat.Time: base.CustomFormat = f.LongTimePattern; break;
                case DateFormat.DateTime: base.CustomFormat = f.ShortDatePattern + " " + f.ShortTimePattern; break;
                default: base.CustomFormat = f.ShortDatePattern; break;
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            if (m_isNullDate) { m_isNullDate = false; ApplyFormat(); }
            base.OnValueChanged(eventargs);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Delete clears the date where a null date is allowed, as the Janus None button does.
            if ((e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back) && (Nullable || ShowNullButton))
            {
                IsNullDate = true;
                if (NoneButtonClick != null) NoneButtonClick(this, EventArgs.Empty);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }

    /// <summary>Settings of the drop-down month calendar; kept as set.</summary>
    public class Calendar : Control
    {
        public CalendarDayOfWeek FirstDayOfWeek { get; set; }
        public DayOfWeekAbbreviation DayOfWeekAbbreviation { get; set; }
        public DateTime FirstMonth { get; set; }
        public Font HeaderFont { get; set; }
        public bool WeekNumbers { get; set; }
        public CalendarWeekRule WeekRule { get; set; }
        public VisualStyle VisualStyle { get; set; }
    }

    public enum CalendarDayOfWeek { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
    public enum DateFormat { Short, Long, Time, Custom, DateTime }
    public enum DayOfWeekAbbreviation { Default, Short, Single, UseAbbreviatedName, OfOffice }
    public enum VisualStyle { Standard, Office2003, Office2007, Office2010, VS2005 }
}
