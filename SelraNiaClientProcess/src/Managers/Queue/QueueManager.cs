using System.Diagnostics;
using SelraNia.Client.Process.DataBaseQueue;
using SelraNia.Client.Process.Interfaces;


namespace SelraNia.Client.Process.Managers.Queue
{
    /// <summary>
    /// This class manages poll outbox queue and poll inbox queue
    /// </summary>
    internal static class QueueManager
    {

        #region variables

        /// <summary>
        /// Polling Outbox queue
        /// </summary>
        private static IPollingQueue pollingOutbox;

        /// <summary>
        /// Polling Inbox Queue
        /// </summary>
        private static IPollingQueue pollingInbox;

        #endregion

        #region ctors

        /// <summary>
        /// static constructor
        /// </summary>
        static QueueManager()
        {
            pollingInbox = new PollingInboxQueue();
            pollingOutbox = new PollingOutboxQueue();
        }

        #endregion

        #region properties

        /// <summary>
        /// Polling Outbox queue
        /// </summary>
        public static IPollingQueue PollingOutbox
        {
            [DebuggerNonUserCode]
            get { return QueueManager.pollingOutbox; }
        }

        /// <summary>
        /// Polling Inbox queue
        /// </summary>
        public static IPollingQueue PollingInbox
        {
            [DebuggerNonUserCode]
            get { return QueueManager.pollingInbox; }
        }

        #endregion
    }
}
