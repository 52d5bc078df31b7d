using System;
using System.Collections.Generic;

namespace SelraNia.Common.JobScheduler.Recurrences
{
    public interface IWeeklyRecurrence : IRecurrence
    {
        /// <summary>
        /// determint which weekdays we want the event to occur
        /// </summary>
        List<DayOfWeek> Weekdays { get; set; }
    }
}
