/*
 * Reminders view over CDoc data raising separate initiator and recipient reminder events, with
 * flags for editing, sub-item mode and showing both kinds.
 */
using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common.View
{
    public interface IRemindersView:ICDocBindable
    {
        event EventHandler<ReminderEventArgs> SetInitiatorReminder;
        event EventHandler<ReminderEventArgs> SetRecipientReminder;

        bool CanEdit { get; set; }
        bool IsDocumentSubItemReminders { get; set; }
        bool IsShowInitiatorAndRecipientReminders { get; set; }
    }
}
