/*
 * Connects a reminders panel to the document data set. Changes to the creator's own reminder go
 * straight to host storage as they happen. Recipient reminder changes are re-raised through
 * ReminderRecipientChanged. SaveChanges copies both reminder times into the document row. BindData
 * shows the recipient reminder only for documents in Opened status.
 */
using System;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.UI;
using ABClient = SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
    internal class RemindersPanelController : BaseDocumentPanelController
    {
        #region private members

        private ReminderChangedEventArgsHandler m_reminderRecipientChanged;

        #endregion

        #region Constructor/Destructor/Init

        internal RemindersPanelController(Int64 userID, RemindersPanel panel)
            : base(userID, panel)
        { }

        #endregion

        private RemindersPanel RemindersPanel
        {
            get { return m_userControl as RemindersPanel; }
        }

        #region Public methods

        
        public event ReminderChangedEventArgsHandler ReminderRecipientChanged
        {
            add { m_reminderRecipientChanged += value; }
            remove { m_reminderRecipientChanged -= value; }
        }

        internal void UpdateReminders(Int64 userID, int dayDuration)
        {
            this.RemindersPanel.UpdateReminders(dayDuration);
        }

        internal override void BindData()
        {
            base.BindData();

            if (DataSource != null)
            {
                CDocDataSet.DocsRow doc = this.DocDataSource.Docs[0];

                this.RemindersPanel.RecipientsReminderVisible = doc.Status == (int)SelraNia.Common.Types.StatusEnum.Opened;
            }
        }

        #endregion
        #region private methods

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            // Both panel events are hooked after the base registration; the creator's reminder and
            // the recipient reminder take separate paths below.
            RemindersPanel.ReminderMeChanged += new ReminderChangedEventHandler(RemindersPanel_ReminderMeReminderChanged);
            RemindersPanel.ReminderRecipientChanged += new ReminderChangedEventHandler(RemindersPanel_ReminderRecipientChanged);
        }

        void RemindersPanel_ReminderRecipientChanged(object sender, UI.ReminderChangedEvent e)
        {
            onReminderRecipient_ReminderChanged(e);
        }

        void RemindersPanel_ReminderMeReminderChanged(object sender, UI.ReminderChangedEvent e)
        {
            onReminderMe_ReminderChanged(e);
        }

        private void onReminderMe_ReminderChanged(ReminderChangedEvent e)
        {
            if(ABClient.API.HostStorage != null)
            {
                // Skipped when no host storage exists, and in that case the change reaches the
                // document only through SaveChanges.
                ABClient.API.HostStorage.UpdateReminderSetIgnoreUpdate(UserID, DocDataSource.Docs[0].DocID, e.ReminderTime, true);
            }
        }
        private void onReminderRecipient_ReminderChanged(ReminderChangedEvent e)
        {
            if (m_reminderRecipientChanged != null)
            {
                // The last argument is true when the recipient reminder was cleared (no time) and
                // false when a time was set.
                m_reminderRecipientChanged.Invoke(this, new ReminderChangedEventArgs(UserID, DocDataSource.Docs[0].DocID, !e.ReminderTime.HasValue));
            }
        }

        internal override bool SaveChanges()
        {
            CDocDataSet.DocsRow doc = DocDataSource.Docs[0];

            // The creator reminder is always overwritten, and a missing panel time clears the
            // column.
            if (RemindersPanel.CreatorReminderTime.HasValue)
            {
                doc.InitiatorReminder = RemindersPanel.CreatorReminderTime.Value;
            }
            else
            {
                doc.SetInitiatorReminderNull();
            }

            // The recipient reminder is copied only while the row has none, so a value already in
            // the row is kept as is.
            if (doc.IsUserReminderNull())
            {
                if (RemindersPanel.RecipientsReminderTime.HasValue)
                {
                    doc.UserReminder = RemindersPanel.RecipientsReminderTime.Value;
                }
                else
                {
                    doc.SetUserReminderNull();
                }
            }
            // Always reports success.
            return true;
        }
        
        #endregion
    }
}
