/*
 * Shows a labelled date picker: a Label and a Janus CalendarCombo sit in a Panel. Text reads and
 * writes the label, and Value reads and writes the combo. ValueChange forwards subscriptions to
 * the combo's ValueChanged event, and CalendarComboDataBindings gives subclasses the combo's
 * bindings. The constructor runs InitializeComponent, then takes the display format from the
 * current UI culture and sets the first day of week; SetDateFormat, when called, replaces that
 * format with a custom one.
 */
#region Namespaces

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Common;
using SelraNia.Common.ClientDataSets;
using Janus.Windows.CalendarCombo;
using SelraNia.Client.Common.Utils;
using SelraNia.Common.Entities;
using SelraNia.Client.Common.View;


#endregion

namespace SelraNia.Client.View.CustomFieldsControls
{
	public class BaseDateTypeFieldControl : BaseTypeFieldControl
	{
		#region Fields
        /// <summary>
        /// Fallback custom format. It is readonly, so only the constructor can assign it.
        /// </summary>
        protected readonly string DefaultCustomFormat;
		#endregion

		#region Designer Region

		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Label label1;
		protected Janus.Windows.CalendarCombo.CalendarCombo calendarCombo1;
		private System.Windows.Forms.Panel panel1;


		#endregion

		#region Properties

		/// <summary>
		/// Bold is applied only if m_Mandatory is already true when Text is set. This setter never
		/// sets the font back to regular.
		/// </summary>
		[Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, " + "Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)), SettingsBindable(true)]
		public override string Text
		{
			get { return label1.Text; }
			set
			{
				label1.Text = value;
				if (m_Mandatory)
					label1.Font = new System.Drawing.Font(label1.Font, System.Drawing.FontStyle.Bold);
			}
		}

		[Category("Behavior"), Bindable(true), Description("The date-time value assigned to the control.")]
		public virtual DateTime Value
		{
			get
			{
				return calendarCombo1.Value;
			}

			set
			{
				// A null date is shown as the current time, so reading Value after setting a null
				// date returns the current time rather than the null date.
				if (Entity.IsNullDate(value))
				{
					calendarCombo1.Value = DateTime.Now;
				}
				else
				{
					calendarCombo1.Value = value;
				}
			}
		}

        public virtual event EventHandler ValueChange
        {
            add { calendarCombo1.ValueChanged += value; }
            remove { calendarCombo1.ValueChanged -= value; }
        }

		protected ControlBindingsCollection CalendarComboDataBindings
		{
			get { return calendarCombo1.DataBindings; }
		}
        #endregion

		#region CTOR

		public BaseDateTypeFieldControl()
		{
			DefaultCustomFormat = "dd/MM/yyyy";
			InitializeComponent();

			// Added to support RDL reports csutom fields drop down date picker hanles the OS date format, if not set all seems to work fine.
			calendarCombo1.CustomFormat = System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern;
			calendarCombo1.DropDownCalendar.FirstDayOfWeek = (Janus.Windows.CalendarCombo.CalendarDayOfWeek)OutlookDataHelper.GetFirstDayOfWeek();
		}
		#endregion

		#region Functions

		protected virtual void SetDateFormat()
		{
            // The first space-separated token decides. For "dd/MM/yyyy HH:mm" the token is
            // "dd/MM/yyyy", which is not empty, so the whole string is used. An empty format, or
            // one that starts with a space, falls back to DefaultCustomFormat.
            string format = IpcProxyHelper.IsVSProcess() ? DefaultCustomFormat : SelraNia.Client.Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.DateFormat;
            string[] fmtSplit = format.Split(new string[] {" "}, StringSplitOptions.None);				

			// Selects the Custom date format mode, which pairs with the CustomFormat assigned
			// below.
			calendarCombo1.DateFormat = Janus.Windows.CalendarCombo.DateFormat.Custom;
            if (String.IsNullOrEmpty(fmtSplit[0]))
			{
				calendarCombo1.CustomFormat = DefaultCustomFormat;
			}	
			else
			{
				calendarCombo1.CustomFormat = format;
            }  			
		}
		#endregion

		#region User Events
		/// <summary>
		/// The width is set once, on load, so later panel resizes do not reach the combo through
		/// this handler.
		/// </summary>
		private void BaseDateTypeFieldControl_Load(object sender, EventArgs e)
		{            
			// Used currently to force the calendar combo to stretch by the panel.
			calendarCombo1.Width = 	panel1.Width - 6;
		}	
		#endregion

		#region Designer Code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDateTypeFieldControl));
            this.calendarCombo1 = new Janus.Windows.CalendarCombo.CalendarCombo();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // calendarCombo1
            // 
            resources.ApplyResources(this.calendarCombo1, "calendarCombo1");
            this.calendarCombo1.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2007;
            this.calendarCombo1.MinimumSize = new System.Drawing.Size(0, 20);
            this.calendarCombo1.Name = "calendarCombo1";
            this.calendarCombo1.Nullable = true;
            this.calendarCombo1.Value = new System.DateTime(1, 2, 1, 0, 0, 0, 0);
            this.calendarCombo1.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2007;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.calendarCombo1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // BaseDateTypeFieldControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "BaseDateTypeFieldControl";
            this.Load += new System.EventHandler(this.BaseDateTypeFieldControl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
