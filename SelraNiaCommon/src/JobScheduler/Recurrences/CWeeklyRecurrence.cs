using System;
using System.Collections.Generic;

namespace SelraNia.Common.JobScheduler.Recurrences
{
    /// <summary>
    /// Every RepeatEvery weeks on the listed weekdays.
    /// </summary>
    [Serializable]
    public class CWeeklyRecurrence : CRecurrence, IWeeklyRecurrence
    {
        public CWeeklyRecurrence()
        {
            Weekdays = new List<DayOfWeek>();
        }

        public override RecurrenceType Type
        {
            get { return RecurrenceType.Weekly; }
        }

        public List<DayOfWeek> Weekdays { get; set; }

        public override CRecurrence Duplicate()
        {
            CWeeklyRecurrence copy = (CWeeklyRecurrence)base.Duplicate();
            copy.Weekdays = new List<DayOfWeek>(Weekdays);
            return copy;
        }

        /// <summary>
        /// Weekdays are compared as sets, so their order does not matter.
        /// </summary>
        public override bool Equals(object obj)
        {
            CWeeklyRecurrence other = obj as CWeeklyRecurrence;
            return base.Equals(obj) && other.Weekdays.Count == Weekdays.Count && Weekdays.TrueForAll(other.Weekdays.Contains);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
