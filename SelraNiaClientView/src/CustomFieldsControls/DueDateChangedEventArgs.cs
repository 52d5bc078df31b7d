using System;

namespace SelraNia.Client.View.CustomFieldsControls
{
    /// <summary>
    /// Carries either how far the due date moved, in hours, or whether the time line is shown.
    /// </summary>
    public class DueDateChangedEventArgs : EventArgs
    {
        private readonly int m_changeInHours;

        public DueDateChangedEventArgs(int changeInHours)
        {
            m_changeInHours = changeInHours;
        }

        public DueDateChangedEventArgs(bool hasTimeLine)
        {
            HasTimeLine = hasTimeLine;
        }

        /// <summary>
        /// Whole days of the change; 50 hours give 2.
        /// </summary>
        public int DaysToAdd
        {
            get { return m_changeInHours / 24; }
        }

        /// <summary>
        /// Hours left over after the whole days; 50 hours give 2.
        /// </summary>
        public int HoursToAdd
        {
            get { return m_changeInHours % 24; }
        }

        public bool HasTimeLine { get; private set; }
    }
}
