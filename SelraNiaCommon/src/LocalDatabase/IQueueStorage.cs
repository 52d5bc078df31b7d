using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Offline;

namespace SelraNia.Common.LocalDatabase
{
    /// <summary>
    /// Inbox and outbox queues in the local database.
    /// </summary>
    internal enum QueueType
    {
        Inbox,
        Outbox
    }

    /// <summary>
    /// Local queue storage; Dequeue removes the entries it returns, so a failure after that loses
    /// them.
    /// </summary>
    public interface IQueueStorage
    {
        /// <summary>
        /// Accepts a queue entry and adds it to the local database.
        /// </summary>
        int Enqueue(QueueEntry entry);

        /// <summary>
        /// Accepts a list of queue entries and adds them to the local database.
        /// </summary>
        int Enqueue(List<QueueEntry> entries);

        /// <summary>
        /// Accepts the maximum dequeue executions (up to 10)
        /// and returns a list of the dequeued entries, removing them
        /// from the queue.
        /// </summary>
        List<QueueEntry> Dequeue(int maxEntries);

        /// <summary>
        /// Accepts the user identifier and the maximum dequeue executions (up to 10)
        /// and returns a list of the dequeued entries, removing them
        /// from the queue.
        /// </summary>
        List<QueueEntry> Dequeue(long userID, int maxEntries);

        /// <summary>
        /// Accepts a queue entry, loads it from the queue and remmoves it.
        /// </summary>
        QueueEntry Dequeue(QueueEntry entry);

        /// <summary>
        /// Accepts a queue entry and removes it.
        /// </summary>
        int Erase(QueueEntry entry);

        /// <summary>
        /// Accepts a user id and a list of entitites and removes all of these entitties from the queue.
        /// </summary>
        int Erase(long userID, long[] entityIDs);

        /// <summary>
        /// Erases the entire queue, often used for debugging purposes.
        /// </summary>
        void EraseAll();
    }
}
