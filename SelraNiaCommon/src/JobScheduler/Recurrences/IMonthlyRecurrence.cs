using System;

namespace SelraNia.Common.JobScheduler.Recurrences
{
    public interface IMonthlyRecurrence : IRecurrence
    {
        /// <summary>
        /// determine what day number to repeat the event
        /// </summary>
        int DayNumber { get; set; }
        /// <summary>
        /// determine what weekday number to repeat the event
        /// </summary>
        DayOfWeek? Weekday { get; set; }
    }
}
