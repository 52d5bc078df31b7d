using System;
using System.Globalization;
using SelraNia.Common.Entities;
using Janus.Windows.CalendarCombo;
using Microsoft.Win32;

namespace SelraNia.Client.UI.CommonControls
{
	/// <summary>
	/// Summary description for ABDateTimeCalendarCombo.
	/// </summary>
	public class ABDateTimeCalendarCombo : CalendarCombo
	{
        const string key_usingOffice = @"Software\Microsoft\Office";
        const string key_firstDayOfWeek = @"Outlook\Options\Calendar";
        protected const string DefaultCustomFormat = "dd/MM/yyyy";
        // The format letters of hours, minutes and seconds: a format with none of them is date-only.
        static readonly char[] timeSpecifiers = { 'h', 'H', 'm', 's' };
		#region Ctor
		public ABDateTimeCalendarCombo()
		{
            object objfirstDayOfWeek;
            string current_office = string.Empty;
            // Reads the installed mail client version from CurVer to build the per-version options
            // key. If it is absent, current_office stays empty.
            RegistryKey RootOffice = Registry.ClassesRoot.OpenSubKey("Outlook.Application");
            if (RootOffice != null && RootOffice.SubKeyCount > 0)
            {
                RegistryKey current = RootOffice.OpenSubKey("CurVer");
                if (current != null)
                {
                    current_office = current.GetValue(string.Empty) as string;
                    if (!string.IsNullOrEmpty(current_office))
                        if (current_office.Contains("."))
                        {
                            int office_number = 0;
                            int lastIndex = current_office.LastIndexOf('.');
                            // A trailing dot gives office_number 0, so the key segment becomes
                            // "0.0".
                            if (lastIndex < (current_office.Length - 1))
                                int.TryParse(current_office.Substring(lastIndex + 1), out office_number);
                            // For example "Outlook.Application.16" becomes "16.0".
                            current_office = office_number + ".0";
                        }


                }
            }

            string first_key = string.Join("\\", new string[] { ABDateTimeCalendarCombo.key_usingOffice, current_office, ABDateTimeCalendarCombo.key_firstDayOfWeek });
            try
            {
                // OpenSubKey returns null when the key is missing. The resulting
                // NullReferenceException is caught and means no stored value.
                objfirstDayOfWeek = Registry.CurrentUser.OpenSubKey(first_key).GetValue("FirstDOW");

            }
            catch
            {
                objfirstDayOfWeek = null;
            }
            CalendarDayOfWeek defaultFirstDay = CalendarDayOfWeek.Monday;
            // Hebrew (he-IL) UI culture defaults to Sunday. All other cultures default to Monday.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.CultureName.ToLower().Equals("he-il"))
            {
                defaultFirstDay = CalendarDayOfWeek.Sunday;
            }

            // The stored FirstDOW value is cast directly to CalendarDayOfWeek.
            CalendarDayOfWeek first = objfirstDayOfWeek == null ? defaultFirstDay : (CalendarDayOfWeek)objfirstDayOfWeek;
            this.DropDownCalendar.FirstDayOfWeek = first;
            VisualStyle = VisualStyle.Office2007;
            this.DropDownCalendar.DayOfWeekAbbreviation = DayOfWeekAbbreviation.OfOffice;
			this.Font = new System.Drawing.Font("Tahoma", (float)8.25);
			this.DropDownCalendar.HeaderFont = this.Font;
			this.DropDownCalendar.Font = this.Font;
            
            // This sets a full date-time display by default. Derived classes may override
            // CustomFormat.
            CustomFormat = System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.FullDateTimePattern;
            DateFormat = DateFormat.Custom;
            AutoSize = false;
            // 1753-01-01 is the earliest date SQL Server's datetime type accepts.
            this.MinDate = new DateTime(1753, 1, 1);
        }

		#endregion Ctor

        #region Public Properties

        /// <summary>
        /// Returns the date that will be used in calculations 
        /// taking in account that in the DB and to UI the time is 12 hours ahead of the local time 
        /// this is a fixed behavior of MSSQL to store DateTime values
        /// </summary>
        public new DateTime Value
        {
            get
            {
                // A format that shows no time, such as "dd/MM/yyyy" or the culture's short date,
                // triggers the noon shift. For example 5 Mar 09:30 returns 5 Mar 12:00. Null
                // dates pass through unchanged.
                if (CustomFormat.IndexOfAny(timeSpecifiers) < 0)
                {
                    if (!Entity.IsNullDate(base.Value))
                        return base.Value.Date.AddHours(12);
                    else return base.Value;
                }
                
                    return base.Value;
            }
            set
            {
                // The setter stores the value as given. The noon shift applies only on read.
                base.Value = value;
            }
        }

        /// <summary>
        /// Returns the date that will be used in calculations 
        /// taking in account that in the DB and to UI the time is 12 hours ahead of the local time 
        /// this is a fixed behavior of MSSQL to store DateTime values
        /// </summary>
        public new object BindableValue
        {
            get
            {
                // The same noon rule as Value, applied to the bound value.
                if (CustomFormat.IndexOfAny(timeSpecifiers) < 0)
                {
                    if (!Entity.IsNullDate(base.Value))
                        return  ((DateTime)base.BindableValue).Date.AddHours(12);
                    else return base.BindableValue;
                }
                
                return base.BindableValue;
            }
            set
            {
                base.BindableValue = value;
            }
        }

        #endregion
    }
}
