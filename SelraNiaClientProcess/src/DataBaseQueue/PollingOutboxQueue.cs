/*
 * Same contract as the inbox queue, but backed by ClientDatabase.OutboxQueue. Enqueue and Erase
 * forward their arguments unchanged, and each batch dequeue requests MaxDequeueEntries, which is
 * 10.
 */
using System;
using System.Collections.Generic;

using SelraNia.Client.Process.Interfaces;
using SelraNia.Common.LocalDatabase;
using SelraNia.Common.Offline;

namespace SelraNia.Client.Process.DataBaseQueue
{
  internal class PollingOutboxQueue : IPollingQueue
  {
    private const int MaxDequeueEntries = 10;

    public void Enqueue(QueueEntry queueEntry)
    {
      ClientDatabase.OutboxQueue.Enqueue(queueEntry);
    }

    public void Enqueue(List<QueueEntry> queueEntries)
    {
      ClientDatabase.OutboxQueue.Enqueue(queueEntries);
    }

    public List<QueueEntry> Dequeue()
    {
      return Dequeue(-1);
    }

    public List<QueueEntry> Dequeue(long userID)
    {
      List<QueueEntry> queueEntries;

      // The -1 from the parameterless Dequeue lands here and takes entries of any user. A value of
      // 0 or above limits the batch to that user.
      if (userID < 0)
      {
        queueEntries = ClientDatabase.OutboxQueue.Dequeue(MaxDequeueEntries);
      }
      else
      {
        queueEntries = ClientDatabase.OutboxQueue.Dequeue(userID, MaxDequeueEntries);
      }

      return queueEntries;
    }

    public QueueEntry Dequeue(QueueEntry queueEntry)
    {
      return ClientDatabase.OutboxQueue.Dequeue(queueEntry);
    }


    public void Erase(QueueEntry queueEntry)
    {
      ClientDatabase.OutboxQueue.Erase(queueEntry);
    }

    /// <summary>
    /// Removes the listed entity IDs of one user in a single call to the database queue.
    /// </summary>
    public void Erase(Int64 userID, Int64[] entityIDs)
    {
      ClientDatabase.OutboxQueue.Erase(userID, entityIDs);
    }


  }
}
