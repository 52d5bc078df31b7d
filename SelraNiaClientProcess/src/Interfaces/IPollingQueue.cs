/*
 * Internal queue of QueueEntry records: add one or many, take out all, per user or one matching
 * entry, and erase by entry or by user and entity IDs.
 */
namespace SelraNia.Client.Process.Interfaces
{
    using System.Collections.Generic;

    using SelraNia.Common.Offline;

    internal interface IPollingQueue
    {
        void Enqueue(QueueEntry queueEntry);
        void Enqueue(List<QueueEntry> queueEntries);

        List<QueueEntry> Dequeue(long userID);
        QueueEntry Dequeue(QueueEntry queueEntry);
        List<QueueEntry> Dequeue();

        void Erase(QueueEntry queueEntry);
        void Erase(long userID, long[] entityIDs);
    }
}
