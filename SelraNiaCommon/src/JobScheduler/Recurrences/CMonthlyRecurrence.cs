using System;

namespace SelraNia.Common.JobScheduler.Recurrences
{
    /// <summary>
    /// Every RepeatEvery months: on day DayNumber when Weekday is null, otherwise on the
    /// DayNumber-th Weekday of the month.
    /// </summary>
    [Serializable]
    public class CMonthlyRecurrence : CRecurrence, IMonthlyRecurrence
    {
        public override RecurrenceType Type
        {
            get { return RecurrenceType.Monthly; }
        }

        public int DayNumber { get; set; }

        public DayOfWeek? Weekday { get; set; }

        public override bool Equals(object obj)
        {
            CMonthlyRecurrence other = obj as CMonthlyRecurrence;
            return base.Equals(obj) && other.DayNumber == DayNumber && other.Weekday == Weekday;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ DayNumber;
        }
    }
}
