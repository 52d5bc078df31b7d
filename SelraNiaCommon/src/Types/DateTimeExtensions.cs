using System;
using SelraNia.Common.Entities;

namespace SelraNia.Common.Types
{
    /// <summary>
    /// Extension methods for dates read from the data sets.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// True for the "no date" sentinel, Entity.NULL_DATE.
        /// </summary>
        public static bool IsNullDate(this DateTime date)
        {
            return Entity.IsNullDate(date);
        }
    }
}
