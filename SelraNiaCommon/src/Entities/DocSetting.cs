/*
 * Gives typed reads over one strongly typed ABDocSettingsRow of DocDataSet. Nullable columns map
 * to defaults: IsDirty reads as true, Reminder and ScheduledTo as Entity.NULL_DATE, ReminderSent
 * as false, CalendarReference as empty, and the three notify flags as TriStateBool.Null.
 * GetNotifyValue maps a notification option to one of those three flags.
 */
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using System;
using System.Data;
using System.Diagnostics;

namespace SelraNia.Common.Entities
{
    public class DocSetting
    {
        private DocDataSet.ABDocSettingsRow row;

        internal DocSetting(DataRow row)
        {
            // The cast accepts only rows of the typed ABDocSettings table; any other DataRow
            // throws InvalidCastException here.
            this.row = (DocDataSet.ABDocSettingsRow)row;
        }

        [DebuggerNonUserCode()]
        public long DocID
        {
            get { return this.row.DocID; }
        }

        [DebuggerNonUserCode()]
        public long UserID
        {
            get { return this.row.UserID; }
        }

        [DebuggerNonUserCode()]
        public long AccountID
        {
            get { return this.row.AccountID; }
        }
        
        [DebuggerNonUserCode()]
        public bool IsDirty
        {
            // A null IsDirty counts as dirty.
            get { return this.row.IsIsDirtyNull() ? true : this.row.IsDirty; }
        }

        [DebuggerNonUserCode()]
        public DateTime Reminder
        {
            get { return this.row.IsReminderNull() ? Entity.NULL_DATE : this.row.Reminder; }
        }

        [DebuggerNonUserCode()]
        public bool ReminderSent
        {
            get { return this.row.IsReminderSentNull() ? false : this.row.ReminderSent; }
        }

        [DebuggerNonUserCode()]
        public TriStateBool NotifyModified
        {
            get
            {
                if (!row.IsNotifyModifiedNull())
                    return row.NotifyModified ? TriStateBool.True : TriStateBool.False;
                else
                    return TriStateBool.Null;
            }
        }

        [DebuggerNonUserCode()]
        public TriStateBool NotifyClosed
        {
            get
            {
                if (!row.IsNotifyClosedNull())
                    return row.NotifyClosed ? TriStateBool.True : TriStateBool.False;
                else
                    return TriStateBool.Null;
            }
        }

        [DebuggerNonUserCode()]
        public TriStateBool NotifyClosedByOtherRecipients
        {
            get
            {
                if (!row.IsNotifyClosedByOtherRecipientsNull())
                    return row.NotifyClosedByOtherRecipients ? TriStateBool.True : TriStateBool.False;
                else
                    return TriStateBool.Null;
            }
        }

        [DebuggerNonUserCode()]
        public string NotifyTypes
        {
            // Read straight through the typed row accessor, with no null check, unlike the
            // properties around it.
            get { return row.NotifyTypes; }
        }

        [DebuggerNonUserCode()]
        public DateTime ScheduledTo
        {
            get
            {
                // Any exception raised while reading the value also yields NULL_DATE, so callers
                // get the same result as for a null column.
                try
                {
                    return this.row.IsScheduledToNull() ? Entity.NULL_DATE : this.row.ScheduledTo;
                }
                catch (Exception)
                {
                    return Entity.NULL_DATE;
                }
            }
        }

        [DebuggerNonUserCode()]
        public string CalendarReference
        {
            get 
            {
                try
                {
                    // As with ScheduledTo, any exception while reading gives String.Empty.
                    return this.row.IsCalendarReferenceNull() ? String.Empty : this.row.CalendarReference;
                }
                catch (Exception)
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Only MODIFY, CLOSED and CLOSED_OTHER_RECIPIENT have a flag here; every other option,
        /// such as NEW or AS_CC, returns TriStateBool.Null.
        /// </summary>
        public TriStateBool GetNotifyValue(NotificationOptionsEnum option)
        {
            switch (option)
            {
                case NotificationOptionsEnum.MODIFY:
                    return this.NotifyModified;
                case NotificationOptionsEnum.CLOSED:
                    return this.NotifyClosed;
                case NotificationOptionsEnum.CLOSED_OTHER_RECIPIENT:
                    return this.NotifyClosedByOtherRecipients;
                default:
                    return TriStateBool.Null;
            }
        }
    }
}
