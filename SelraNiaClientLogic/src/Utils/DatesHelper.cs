/*
 * Converts local times to UTC and reports their UTC offset, using the machine's current time zone.
 */
using System;

namespace SelraNia.Client.Logic.Utils
{
    public static class DatesHelper
    {
        public static DateTime GetGMTTime(DateTime localDateTime)
        {
            DateTime result = TimeZone.CurrentTimeZone.ToUniversalTime(localDateTime);

            return result;
        }

        /// <summary>
        /// The offset depends on the given date, for example during daylight saving.
        /// </summary>
        public static TimeSpan GetLocalTimeGMTOffset(DateTime localDateTime)
        {
            TimeSpan result = TimeZone.CurrentTimeZone.GetUtcOffset(localDateTime);

            return result;
        }
    }
}
