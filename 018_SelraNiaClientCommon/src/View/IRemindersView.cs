using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Carries the reminder row that the event applies to.
    /// </summary>
    public class ReminderEventArgs:EventArgs
    {
        /// <summary>
        /// The reminder row is fixed at construction because the setter is private.
        /// </summary>
        public ReminderEventArgs(CDocDataSet.ItemRemindersRow reminder)
        {
            Reminder = reminder;
        }
        public CDocDataSet.ItemRemindersRow Reminder { get; private set; }
    }

    public interface IRemindersView:ICDocBindable
    {
        /// <summary>
        /// Initiator and recipient reminders are raised separately.
        /// </summary>
        event EventHandler<ReminderEventArgs> SetInitiatorReminder;
        event EventHandler<ReminderEventArgs> SetRecipientReminder;

        bool CanEdit { get; set; }
        /// <summary>
        /// Marks that these reminders belong to a document sub-item.
        /// </summary>
        bool IsDocumentSubItemReminders { get; set; }
        /// <summary>
        /// Controls whether initiator and recipient reminders are both displayed.
        /// </summary>
        bool IsShowInitiatorAndRecipientReminders { get; set; }
    }
}
