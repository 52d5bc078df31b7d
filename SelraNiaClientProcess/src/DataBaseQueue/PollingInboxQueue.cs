/*
 * IPollingQueue over the local database's inbox queue. Every call is passed straight to
 * ClientDatabase.InboxQueue, and each batch dequeue asks for MaxDequeueEntries, which is 10. A
 * negative user ID selects entries of all users, while any other value selects only that user's
 * entries. Dequeue() with no argument passes -1 and so takes the all-users path.
 */
using System.Collections.Generic;

using SelraNia.Client.Process.Interfaces;
using SelraNia.Common.LocalDatabase;
using SelraNia.Common.Offline;

using System;

namespace SelraNia.Client.Process.DataBaseQueue
{
  internal class PollingInboxQueue : IPollingQueue
  {

    const int MaxDequeueEntries = 10;

    public void Enqueue(QueueEntry queueEntry)
    {
      ClientDatabase.InboxQueue.Enqueue(queueEntry);
    }

    public void Enqueue(List<QueueEntry> queueEntries)
    {
      ClientDatabase.InboxQueue.Enqueue(queueEntries);
    }

    public List<QueueEntry> Dequeue()
    {
      return Dequeue(-1);
    }

    public List<QueueEntry> Dequeue(long userID)
    {
      List<QueueEntry> queueEntries;

      // Zero is not negative, so a user ID of 0 takes the per-user branch.
      if (userID < 0)
      {
        queueEntries = ClientDatabase.InboxQueue.Dequeue(MaxDequeueEntries);
      }
      else
      {
        queueEntries = ClientDatabase.InboxQueue.Dequeue(userID, MaxDequeueEntries);
      }

      return queueEntries;
    }

    public QueueEntry Dequeue(QueueEntry queueEntry)
    {
      return ClientDatabase.InboxQueue.Dequeue(queueEntry);
    }


    public void Erase(QueueEntry queueEntry)
    {
      ClientDatabase.InboxQueue.Erase(queueEntry);
    }

    public void Erase(Int64 userID, Int64[] entityIDs)
    {
      ClientDatabase.InboxQueue.Erase(userID, entityIDs);
    }

  }
}
