/*
 * Event arguments for the pending-meetings dialog. The base class records which dialog tab the
 * event concerns, and each derived class adds one payload: a meeting to open, a count of selected
 * items, or a list of meetings to delete. Every value is passed to a constructor and kept in a
 * readonly field, so no instance can be pointed at other values after creation.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Documents.Dialogs.PendingMeetings
{
    public class PendingMeetingsDialogTabEventArgs : EventArgs
    {
        #region Members

        /// <summary>
        /// Tab that was clicked
        /// </summary>
        private readonly PendingMeetingDialogTab m_clickedTab;
        public PendingMeetingDialogTab ClickedTab
        {
            get { return m_clickedTab; }
        }

        #endregion

        #region Ctor

        public PendingMeetingsDialogTabEventArgs(PendingMeetingDialogTab clickedTab)
        {
            m_clickedTab = clickedTab;
        }


        #endregion
    }

    public class OpenMeetingEventArgs : PendingMeetingsDialogTabEventArgs
    {
        #region Members

        private readonly PendingMeetingDetails m_meeting;
        public PendingMeetingDetails Meeting
        {
            get { return m_meeting; }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// The tab goes to the base constructor; the meeting is stored as given, null included.
        /// </summary>
        public OpenMeetingEventArgs(PendingMeetingDetails meeting, PendingMeetingDialogTab tab)
            : base(tab)
        {
            m_meeting = meeting;
        }


        #endregion
    }

    public class SelectedMeetingsChangedEventArgs : PendingMeetingsDialogTabEventArgs
    {
        #region Members

        private readonly int m_selectedItemsCount;
        public int SelectedItemsCount
        {
            get { return m_selectedItemsCount; }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// The count is stored as given; zero or negative values are not checked.
        /// </summary>
        public SelectedMeetingsChangedEventArgs(int selectedItemsCount, PendingMeetingDialogTab tab)
            : base(tab)
        {
            m_selectedItemsCount = selectedItemsCount;
        }


        #endregion
    }

    public class DeleteMeetingEventArgs : PendingMeetingsDialogTabEventArgs
    {
        #region Members

        private readonly List<PendingMeetingDetails> m_meetingsToDelete;
        public List<PendingMeetingDetails> MeetingsToDelete
        {
            get { return m_meetingsToDelete; }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// The list is kept by reference, not copied, so the caller and every handler share it and
        /// can change its contents; null is accepted.
        /// </summary>
        public DeleteMeetingEventArgs(List<PendingMeetingDetails> meetingsToDelete, PendingMeetingDialogTab tab)
            : base(tab)
        {
            m_meetingsToDelete = meetingsToDelete;
        }


        #endregion
    }
}
