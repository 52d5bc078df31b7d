using System;
using System.Data;

namespace SelraNia.Client.UI
{
    /// <summary>
    /// Event data naming the data row an action applies to (open, delete, selection change ...).
    /// The row may be null when nothing is selected.
    /// </summary>
    public class DataRowEventArgs : EventArgs
    {
        private readonly DataRow m_row;
        private bool m_cancel;

        public DataRowEventArgs(DataRow row)
        {
            m_row = row;
        }

        /// <summary>
        /// The row the event is about; callers cast it to the typed row they expect.
        /// </summary>
        public DataRow Row
        {
            get { return m_row; }
        }

        /// <summary>
        /// Set by a handler that refused the action (e.g. toggling a favorite), so the sender
        /// can undo what it already showed.
        /// </summary>
        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }
    }
}
