using System;
using System.ComponentModel;
using System.Windows.Forms;

using SelraNia.Common.Entities;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.View.CommonControls
{
	/// <summary>
	/// Calendar combo control with check box for select calendar is enabled
	/// </summary>
	public partial class CheckedCalendarCombo : UserControl
	{
		#region Fields
		/// <summary>
		/// The default custom format.
		/// </summary>
		protected const string DefaultCustomFormat = "dd/MM/yyyy HH:mm";
		#endregion

		#region Public Event
		/// <summary>
		/// Event when check box changed.
		/// </summary>
		public event EventHandler checkChanged;

		/// <summary>
		/// Event when value of reminders date changed.
		/// </summary>
		public event EventHandler remindersDateChanged;

		/// <summary>
		/// Public event for checkChanged
		/// </summary>
		public event EventHandler CheckChanged
		{
			// Both event names share one delegate list, so a handler added through either name is
			// raised by the same calls.
			add { this.checkChanged += value; }
			remove { this.checkChanged -= value; }
		}

		/// <summary>
		/// Public event for remindersDateChanged
		/// </summary>
		public event EventHandler RemindersDateChanged
		{
			add { this.remindersDateChanged += value; }
			remove { this.remindersDateChanged -= value; }
		}
		#endregion

		#region Public Property
		/// <summary>
		/// Keep get and set properties of "CheckReminder" property
		/// </summary>
		/// <returns>True, if checkbox is checked. False, if checkbox is unchecked.</returns>
		public bool CheckReminder
		{
			get
			{
				return this.uiCheckBox1.Checked;
			}
			set
			{
				this.uiCheckBox1.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		[Browsable(true)]
		[Localizable(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get
			{
				return this.uiCheckBox1.Text;
			}
			set
			{
				this.uiCheckBox1.Text = value;
			}
		}

		/// <summary>
		/// Keep get and set properties of "DateTime" property
		/// </summary>
		/// <returns>
		/// - Get : If checkbox is checked, return value of calendar. If calendar is unchecked, return NULL_DATE;
		/// - Set : If input value is not null, set value for calendar. If input value is null, set value for calendar to the current time.
		/// </returns>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime DateTime
		{
			get
			{
				if (this.uiCheckBox1.Checked)
				{
					return this.calendarCombo1.Value;
				}

				// Unchecked means no reminder: the calendar keeps its value, but callers get the
				// null date.
				return Entity.NULL_DATE;
			}
			set
			{
				// A null date moves the calendar to the current time but leaves the checkbox as it
				// is and raises no checkChanged.
				if (!Entity.IsNullDate(value))
				{
					this.calendarCombo1.Value = value;
					// checkChanged is raised here even though the check state is unchanged, so
					// listeners re-read the date. This only happens while the box is checked.
					if (this.uiCheckBox1.Checked && this.checkChanged != null)
					{
						this.checkChanged(this, EventArgs.Empty);
					}
				}
				else
				{
					this.calendarCombo1.Value = System.DateTime.Now;
				}
			}
		}

		/// <summary>
		/// Keep get and set properties of "CalendarDateTime" property.
		/// </summary>
		/// <returns>
		/// - Get : Return value of calendar combo.
		/// - Set : Set value of calendar combo.
		/// </returns>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime CalendarDateTime
		{
			get
			{
				return this.calendarCombo1.Value;
			}
			set
			{
				// Unlike DateTime, no null-date test is made here, and the value goes to the
				// calendar as given.
				this.calendarCombo1.Value = value;
				if (this.uiCheckBox1.Checked && this.checkChanged != null)
				{
					this.checkChanged(this, EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Keep initialize control.
		/// </summary>
		public CheckedCalendarCombo()
		{
			this.InitializeComponent();

			// The designer skips the proxy and first-day-of-week settings, so they are only read
			// at run time.
			if (!LicenseManager.UsageMode.Equals(LicenseUsageMode.Designtime))
			{
				this.SetDateFormat();
				//Set first day week here
				this.calendarCombo1.DropDownCalendar.FirstDayOfWeek = (Janus.Windows.CalendarCombo.CalendarDayOfWeek)OutlookDataHelper.GetFirstDayOfWeek();
			}
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Set the date format for calendar control.
		/// </summary>
		protected virtual void SetDateFormat()
		{
			string customFormat = ClientProxy.Instance.DelegateAgentAPI.DateFormat;

			// Custom mode is set first so that the CustomFormat string below is the one displayed.
			this.calendarCombo1.DateFormat = Janus.Windows.CalendarCombo.DateFormat.Custom;

			// A null or empty format from the proxy falls back to the default day-first format
			// with 24-hour time.
			if (string.IsNullOrEmpty(customFormat))
			{
				//Assgin default value.
				this.calendarCombo1.CustomFormat = CheckedCalendarCombo.DefaultCustomFormat;
			}
			else
			{
				this.calendarCombo1.CustomFormat = customFormat;
			}
		}

		/// <summary>
		/// Keep firing remindersDateChanged event.
		/// </summary>
		protected virtual void OnReminderDateChanged()
		{
			if (this.remindersDateChanged != null)
			{
				this.remindersDateChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Keep firing checkChanged event.
		/// </summary>
		protected virtual void OnCheckBoxCheckChanged()
		{
			if (this.checkChanged != null)
			{
				this.checkChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Handle Events On UI
		private void uiCheckBox1_CheckedChanged(object sender, EventArgs e)
		{
			//Enable / disable calendar if checkbox is "checked/unchecked"
			this.calendarCombo1.Enabled = this.uiCheckBox1.Checked;
			// The calendar is enabled before listeners are told, so they see it in step with the
			// checkbox.
			this.OnCheckBoxCheckChanged();
		}

		private void calendarCombo1_ValueChanged(object sender, EventArgs e)
		{
			this.OnReminderDateChanged();
		}
		#endregion
	}
}
