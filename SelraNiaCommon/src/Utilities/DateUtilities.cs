using System;
using System.Globalization;

namespace SelraNia.Common.Utilities
{
    /// <summary>
    /// Bounds of the current year, quarter, month and week. A start is midnight of the first day;
    /// an end is the last second of the last day, e.g. 31 Dec 23:59:59. Weeks start on the
    /// current culture's first day of the week.
    /// </summary>
    public static class DateUtilities
    {
        public static DateTime GetStartOfCurrentYear()
        {
            return new DateTime(DateTime.Today.Year, 1, 1);
        }

        public static DateTime GetEndOfCurrentYear()
        {
            return GetStartOfCurrentYear().AddYears(1).AddSeconds(-1);
        }

        public static DateTime GetStartOfCurrentQuarter()
        {
            DateTime today = DateTime.Today;
            return new DateTime(today.Year, ((today.Month - 1) / 3) * 3 + 1, 1);
        }

        public static DateTime GetEndOfCurrentQuarter()
        {
            return GetStartOfCurrentQuarter().AddMonths(3).AddSeconds(-1);
        }

        public static DateTime GetStartOfCurrentMonth()
        {
            return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        }

        public static DateTime GetEndOfCurrentMonth()
        {
            return GetStartOfCurrentMonth().AddMonths(1).AddSeconds(-1);
        }

        public static DateTime GetStartOfCurrentWeek()
        {
            DateTime today = DateTime.Today;
            int offset = (7 + (today.DayOfWeek - CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)) % 7;
            return today.AddDays(-offset);
        }

        public static DateTime GetEndOfCurrentWeek()
        {
            return GetStartOfCurrentWeek().AddDays(7).AddSeconds(-1);
        }
    }
}
