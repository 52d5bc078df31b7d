/*
 * Lets a reminders view edit the reminders on a CDocDataSet's primary document. With a non-null
 * view, the constructor first sets the view's edit and visibility flags and the dataset's reminder
 * update flags, then subscribes to the view's two reminder events. Each handler copies the event's
 * ReminderDate into the primary doc's bindable initiator or user reminder.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.View;

namespace SelraNia.Client.Presenters.Controls
{
    public class RemindersViewPresenter
    {
        #region Data Members

        private CDocDataSet _data;
        private long _userID;
        private IRemindersView _view;
        private bool _isRegistered;
        #endregion

        #region Properties
        public bool IsRegisteredToEvents
        {
            get { return _isRegistered; }
            set { _isRegistered = value; }
        }
        #endregion

        public RemindersViewPresenter(long userID, IRemindersView view, CDocDataSet data)
        {
            _view = view;
            _data = data;
            _userID = userID;
            if (view != null)
            {
                ToggleCommands();
                RegisterEvents();
            }
        }

        private void ToggleCommands()
        {
            // Sub-item reminders are editable only while the primary DocID is negative; user
            // reminders need a non-Meeting doc that is editable and on which the user has some
            // rights.
            Boolean showReminder = ((_view.IsDocumentSubItemReminders) && (_data.PrimaryDoc.DocID < 0));
            Boolean showUserReminder = ((!_view.IsDocumentSubItemReminders) && (_data.PrimaryDoc.DocType != (int)SelraNia.Common.Types.DocTypeEnum.Meeting) && (_data.PrimaryDoc.CanEdit && _data.HasAnyRights(_userID)));
            _view.CanEdit = (showReminder || showUserReminder) ? true : false;

            // Tracking means a sub-item reminders view on a doc whose DocID is zero or more; for
            // example DocID 42 gives showReminder false and isTracking true, setting both update
            // flags.
            Boolean isTracking = (_view.IsDocumentSubItemReminders && !showReminder) ? true : false;
            _data.SetInitiatorReminderUpdateFlag(isTracking);
            _data.SetRecipientReminderUpdateFlag(isTracking);

            // The single | evaluates both sides, so IsItemsOwner is called even when showReminder
            // is already true.
            _view.IsShowInitiatorAndRecipientReminders = (_data.IsItemsOwner(_userID) | showReminder);
        }

        private void RegisterEvents()
        {
            // Guards against subscribing twice, which would run each reminder handler twice per
            // event.
            if (IsRegisteredToEvents)
            {
                return;
            }
            RegisterViewEvents();
            IsRegisteredToEvents = true;
        }

        private void RegisterViewEvents()
        {
            _view.SetInitiatorReminder += View_SetInitiatorReminder;
            _view.SetRecipientReminder += View_SetRecipientReminder;
        }

        private void View_SetRecipientReminder(object sender, ReminderEventArgs e)
        {
            if (_data != null)
            {
                _data.PrimaryDoc.BindableUserReminder = e.ReminderDate;
            }

        }

        private void View_SetInitiatorReminder(object sender, ReminderEventArgs e)
        {
            if (_data != null)
            {
                _data.PrimaryDoc.BindableInitiatorReminder = e.ReminderDate;
            }
        }
    }
}
