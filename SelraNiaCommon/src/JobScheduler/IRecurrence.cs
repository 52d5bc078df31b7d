/*
 * RecurrenceType is serializable; IRecurrence holds a schedule's read-only type, start time of
 * day, date range, occurrence count, repeat interval and enabled flag.
 */
using System;

namespace SelraNia.Common.JobScheduler
{
    [Serializable]
    public enum RecurrenceType
    {
        None,
        Weekly,
        Monthly
    }

    public interface IRecurrence
    {
        RecurrenceType Type { get; }

        TimeSpan StartTime { get; set; }

        DateTime StartDate { get; set; }

        DateTime EndDate { get; set; }

        int Occurrences { get; set; }

        int RepeatEvery { get; set; }

        bool Enabled { get; set; }

    }
}
