using System;
using System.Diagnostics;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// <see cref="EventArgs"/> provides data for <see cref="SelraNia.Client.View.IContentView.Acknowledge"/>.
    /// </summary>
    public class ReminderEventArgs : EventArgs
    {
        /// <summary>
        /// The reminder <seealso cref="DateTime"/> passed as a parameter of the <see cref="SelraNia.Client.View.IContentView.Acknowledge"/> method.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime reminderDate;

        public DateTime ReminderDate
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return reminderDate; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { reminderDate = value; }
        }

        /// <summary>
        /// The reminder date is kept exactly as passed; no time zone conversion is done.
        /// </summary>
        public ReminderEventArgs(DateTime reminderDate) { this.reminderDate = reminderDate; }
    }
}
