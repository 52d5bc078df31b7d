using System;

namespace SelraNia.Common.JobScheduler
{
    /// <summary>
    /// Base of the recurrence patterns of a recurrent task. The end rule is one of: an end date
    /// (EndDate set), a number of occurrences (Occurrences above 0, EndDate MinValue), or no end
    /// (both unset).
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(Recurrences.CWeeklyRecurrence))]
    [System.Xml.Serialization.XmlInclude(typeof(Recurrences.CMonthlyRecurrence))]
    public abstract class CRecurrence : IRecurrence
    {
        protected CRecurrence()
        {
            Enabled = true;
            RepeatEvery = 1;
        }

        public abstract RecurrenceType Type { get; }

        public TimeSpan StartTime { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public int Occurrences { get; set; }

        public int RepeatEvery { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// True when neither an end date nor a number of occurrences is set.
        /// </summary>
        public bool HasNoEndDate()
        {
            return EndDate == DateTime.MinValue && Occurrences <= 0;
        }

        /// <summary>
        /// Returns a copy that can be changed without touching this one.
        /// </summary>
        public virtual CRecurrence Duplicate()
        {
            return (CRecurrence)MemberwiseClone();
        }

        /// <summary>
        /// Two recurrences are equal when they have the same pattern and the same schedule.
        /// </summary>
        public override bool Equals(object obj)
        {
            CRecurrence other = obj as CRecurrence;
            return other != null && other.Type == Type && other.StartTime == StartTime
                && other.StartDate == StartDate && other.EndDate == EndDate
                && other.Occurrences == Occurrences && other.RepeatEvery == RepeatEvery
                && other.Enabled == Enabled;
        }

        public override int GetHashCode()
        {
            return StartDate.GetHashCode() ^ StartTime.GetHashCode() ^ RepeatEvery;
        }
    }
}
