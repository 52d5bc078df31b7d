/*
 * Wraps two reminders, one for the creator and one for recipients, each a checkbox gating a
 * date-time picker, and exposes them as nullable times that are null while unchecked. Property
 * setters and UpdateReminders change the controls from code after clearing a per-reminder flag, so
 * the change handlers swallow that change instead of raising ReminderMeChanged or
 * ReminderRecipientChanged. Each handler re-arms its flag afterwards, and a change made by the
 * user then arrives with the flag set and raises the matching event.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using SelraNia.Common;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.Logging;
using SelraNia.Client.UI.Documents.CommonControls;


namespace SelraNia.Client.UI.Documents.UserControls
{
    public partial class RemindersPanel : BaseDocPanel
    {
        #region members
        /// <summary>
        /// Each flag works once: false makes the next change handler for that reminder skip its
        /// event and set the flag back to true.
        /// </summary>
        bool m_fireCreatorReminderChanged, m_fireRecipientReminderChanged;
        ReminderChangedEventHandler m_reminderMeChanged, m_reminderRecipientChanged;
        #endregion

        #region ctor
        public RemindersPanel()
        {
            InitializeComponent();
            // Both start false, so the first change handler to run for each reminder raises
            // nothing.
            m_fireCreatorReminderChanged = m_fireRecipientReminderChanged = false;
        }
        #endregion

        #region properties
        public bool FireCreatorReminderChanged
        {
            set { m_fireCreatorReminderChanged = value; }
        }
        public bool FireRecipientReminderChanged
        {
            set { m_fireRecipientReminderChanged = value; }
        }
        public DateTime? CreatorReminderTime
        {
            get
            {
                // The picker's value counts only while the box is checked; an unchecked box gives
                // null whatever date the picker shows.
                if (chkRemindMe.Checked)
                    return datePickerRemindMe.Value;
                else
                    return null;
            }
            set
            {
                // For null, the picker is set to now and the box is cleared. The flag is cleared a
                // second time because the picker's ValueChanged handler re-arms it when the value
                // changes, and the checkbox change must be swallowed as well. The final true
                // re-arms the flag when the checkbox was already in that state and no handler ran.
                m_fireCreatorReminderChanged = false;
                this.datePickerRemindMe.Value = (value.HasValue) ? value.Value : DateTime.Now;
                m_fireCreatorReminderChanged = false;
                this.chkRemindMe.Checked = (value.HasValue);
                m_fireCreatorReminderChanged = true;
            }
        }
        public DateTime? RecipientsReminderTime
        {
            get
            {
                if (chkRemindRecipients.Checked)
                    return datePickerRemindRecipients.Value;
                else
                    return null;
            }
            set
            {
                // Same sequence as CreatorReminderTime, applied to the recipients checkbox and
                // picker.
                m_fireRecipientReminderChanged = false;
                this.datePickerRemindRecipients.Value = (value.HasValue) ? value.Value : DateTime.Now;
                m_fireRecipientReminderChanged = false;
                this.chkRemindRecipients.Checked = (value.HasValue);
                m_fireRecipientReminderChanged = true;
            }
        }

        public bool SetRemindersAvailable
        {
            set
            {
                // True shows lblRemindersError and hides both checkboxes and pickers; false does
                // the reverse.
                this.lblRemindersError.Visible = value;
                this.chkRemindMe.Visible = !value;
                this.datePickerRemindMe.Visible = !value;
                this.chkRemindRecipients.Visible = !value;
                this.datePickerRemindRecipients.Visible = !value;
            }
        }

        public bool RecipientsReminderVisible
        {
            set { this.datePickerRemindRecipients.Visible = this.chkRemindRecipients.Visible = value; }
        }

        public bool CreatorReminderVisible
        {
            set { this.datePickerRemindMe.Visible = this.chkRemindMe.Visible = value; }
        }

        public bool RecipientsReminderEnable
        {
            set
            {
                this.chkRemindRecipients.Enabled = value;
                this.datePickerRemindRecipients.Enabled = value; 
            }
        }

        public bool CreatorReminderEnable
        {
            set
            {
                this.chkRemindMe.Enabled = this.datePickerRemindMe.Enabled = value;
            }
        }

        #endregion

        #region events
        private void chkRemindRecipients_CheckedChanged(object sender, EventArgs e)
        {
            // The picker's Enabled follows the box on every change, replacing whatever
            // RecipientsReminderEnable last set on it.
            this.datePickerRemindRecipients.Enabled = this.chkRemindRecipients.Checked;
            if (m_fireRecipientReminderChanged) onReminderRecipientChanged();
            else m_fireRecipientReminderChanged = true;
        }
        private void chkRemindMe_CheckedChanged(object sender, EventArgs e)
        {
            this.datePickerRemindMe.Enabled = this.chkRemindMe.Checked;
            // A suppressed change here means the checkbox was set in code, so the recipients
            // picker, unless its reminder is set, is reset to now without raising its event, and
            // both flags are re-armed.
            if (m_fireCreatorReminderChanged) onReminderMeChanged();
            else
            {
                m_fireRecipientReminderChanged = false;
                if (!this.chkRemindRecipients.Checked)
                    this.datePickerRemindRecipients.Value = DateTime.Now;
                m_fireRecipientReminderChanged = true;
                m_fireCreatorReminderChanged = true;
            }
        }

        private void datePickerRemindRecipients_ValueChanged(object sender, EventArgs e)
        {
            // Either this raises the event or it re-arms a flag cleared by code, so only one
            // change is skipped per clearing.
            if (m_fireRecipientReminderChanged) onReminderRecipientChanged();
            else m_fireRecipientReminderChanged = true;
        }

        private void datePickerRemindMe_ValueChanged(object sender, EventArgs e)
        {
            if (m_fireCreatorReminderChanged) onReminderMeChanged();
            else m_fireCreatorReminderChanged = true;
        }

        public event ReminderChangedEventHandler ReminderMeChanged
        {
            add { m_reminderMeChanged += value; }
            remove { m_reminderMeChanged -= value; }
        }

        public event ReminderChangedEventHandler ReminderRecipientChanged
        {
            add { m_reminderRecipientChanged += value; }
            remove { m_reminderRecipientChanged -= value; }
        }
        #endregion




        #region private methods

        private void onReminderMeChanged()
        {
            if (m_reminderMeChanged != null)
            {
                // Only this event carries the time, read through CreatorReminderTime, so it is
                // null when the box is unchecked.
                m_reminderMeChanged(this, new ReminderChangedEvent(CreatorReminderTime));
            }
        }

        private void onReminderRecipientChanged()
        {
            if (m_reminderRecipientChanged != null)
            {
                // This event is built without a time, so a handler that needs it reads
                // RecipientsReminderTime from the sender.
                m_reminderRecipientChanged(this, new ReminderChangedEvent());
            }
        }

        #endregion


        /// <summary>
        /// Moves both pickers by dayDuration days, which may be fractional or negative; for
        /// example, 1.5 turns Monday 10:00 into Tuesday 22:00. Pickers shift even while unchecked,
        /// and their getters still return null.
        /// </summary>
        public void UpdateReminders(double dayDuration)
        {
            
            // Each flag is cleared just before its own picker changes, so neither shift raises an
            // event and the ValueChanged handler sets the flag back.
            m_fireCreatorReminderChanged = false;
            this.datePickerRemindMe.Value = this.datePickerRemindMe.Value.AddDays(dayDuration);
            m_fireRecipientReminderChanged = false;
            this.datePickerRemindRecipients.Value = this.datePickerRemindRecipients.Value.AddDays(dayDuration);

        }
    }
}
