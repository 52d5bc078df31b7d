#region Namespaces

using System;
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.Entities;

#endregion

namespace SelraNia.Client.View.CustomFieldsControls
{
	/// <summary>
	/// Base for date fields that can show the time of day: a label and a date-time combo inside a
	/// panel. UseDateTime tells whether the time is shown.
	/// </summary>
	public class BaseDateTimeTypeFieldControl : BaseTypeFieldControl
	{
		#region Fields
		protected readonly string DefaultCustomFormat;
		#endregion

		#region Designer Region

		protected System.Windows.Forms.Label label1;
		protected ABDateTimeCalendarCombo abDateTimeCalendarCombo1;
		private System.Windows.Forms.Panel panel1;

		#endregion

		#region Properties

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseDateTime { get; set; }

		[Category("Behavior"), Bindable(true), Description("The date-time value assigned to the control.")]
		public virtual DateTime Value
		{
			get { return abDateTimeCalendarCombo1.Value; }
			set
			{
				// As for the date-only fields, a null date is shown as the current time.
				abDateTimeCalendarCombo1.Value = Entity.IsNullDate(value) ? DateTime.Now : value;
			}
		}

		/// <summary>
		/// Handlers attach straight to the combo's ValueChanged.
		/// </summary>
		public virtual event EventHandler ValueChange
		{
			add { abDateTimeCalendarCombo1.ValueChanged += value; }
			remove { abDateTimeCalendarCombo1.ValueChanged -= value; }
		}
		#endregion

		#region CTOR

		public BaseDateTimeTypeFieldControl()
		{
			DefaultCustomFormat = "dd/MM/yyyy";
			InitializeComponent();
			abDateTimeCalendarCombo1.DropDownCalendar.FirstDayOfWeek = (Janus.Windows.CalendarCombo.CalendarDayOfWeek)OutlookDataHelper.GetFirstDayOfWeek();
		}
		#endregion

		#region Functions

		/// <summary>
		/// Shows the user's date format, with its time part; inside the VS process the format is
		/// always dd/MM/yyyy.
		/// </summary>
		protected virtual void SetDateFormat()
		{
			string format = IpcProxyHelper.IsVSProcess() ? DefaultCustomFormat : SelraNia.Client.Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.DateFormat;
			abDateTimeCalendarCombo1.DateFormat = Janus.Windows.CalendarCombo.DateFormat.Custom;
			abDateTimeCalendarCombo1.CustomFormat = String.IsNullOrEmpty(format) ? DefaultCustomFormat : format;
		}
		#endregion

		#region Designer Code

		private void InitializeComponent()
		{
			this.abDateTimeCalendarCombo1 = new ABDateTimeCalendarCombo();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(0, 5);
			this.label1.Name = "label1";
			// 
			// abDateTimeCalendarCombo1
			// 
			this.abDateTimeCalendarCombo1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.abDateTimeCalendarCombo1.Location = new System.Drawing.Point(87, 2);
			this.abDateTimeCalendarCombo1.Name = "abDateTimeCalendarCombo1";
			this.abDateTimeCalendarCombo1.Size = new System.Drawing.Size(103, 20);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.abDateTimeCalendarCombo1);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Name = "panel1";
			// 
			// BaseDateTimeTypeFieldControl
			// 
			this.Controls.Add(this.panel1);
			this.Name = "BaseDateTimeTypeFieldControl";
			this.Size = new System.Drawing.Size(193, 24);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
