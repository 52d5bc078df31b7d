using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Common.Offline;

namespace SelraNia.Common.LocalDatabase
{
    /// <summary>
    /// One queue (inbox or outbox) in the Queue table of the local database. Entries come out in
    /// the order they went in; an entry is matched by user and entity.
    /// </summary>
    internal class QueueStorage : IQueueStorage
    {
        private const int MAX_DEQUEUE = 10;
        private const string SELECT = "SELECT ID, UserID, DelegateID, EntityID, Data FROM Queue WHERE QueueType = @p0";

        private readonly int _queueType;

        public QueueStorage(QueueType queueType)
        {
            _queueType = (int)queueType;
        }

        public int Enqueue(QueueEntry entry)
        {
            return LocalSelraNiaDB.Instance.ExecuteNonQuery(
                "INSERT INTO Queue (QueueType, UserID, DelegateID, EntityID, Data) VALUES (@p0, @p1, @p2, @p3, @p4)",
                _queueType, entry.UserID, entry.DelegateID, entry.EntityID, entry.Array);
        }

        public int Enqueue(List<QueueEntry> entries)
        {
            int count = 0;
            foreach (QueueEntry entry in entries)
            {
                count += Enqueue(entry);
            }
            return count;
        }

        public List<QueueEntry> Dequeue(int maxEntries)
        {
            return Remove(Read(SELECT + " ORDER BY ID LIMIT @p1", _queueType, Limit(maxEntries)));
        }

        public List<QueueEntry> Dequeue(long userID, int maxEntries)
        {
            return Remove(Read(SELECT + " AND UserID = @p1 ORDER BY ID LIMIT @p2", _queueType, userID, Limit(maxEntries)));
        }

        /// <summary>
        /// Returns the oldest stored entry of the same user and entity, or null when there is none.
        /// </summary>
        public QueueEntry Dequeue(QueueEntry entry)
        {
            List<QueueEntry> entries = Remove(Read(SELECT + " AND UserID = @p1 AND EntityID = @p2 ORDER BY ID LIMIT 1",
                _queueType, entry.UserID, entry.EntityID));
            return entries.Count > 0 ? entries[0] : null;
        }

        public int Erase(QueueEntry entry)
        {
            return LocalSelraNiaDB.Instance.ExecuteNonQuery("DELETE FROM Queue WHERE QueueType = @p0 AND UserID = @p1 AND EntityID = @p2",
                _queueType, entry.UserID, entry.EntityID);
        }

        public int Erase(long userID, long[] entityIDs)
        {
            int count = 0;
            foreach (long entityID in entityIDs)
            {
                count += Erase(new QueueEntry { UserID = userID, EntityID = entityID });
            }
            return count;
        }

        public void EraseAll()
        {
            LocalSelraNiaDB.Instance.ExecuteNonQuery("DELETE FROM Queue WHERE QueueType = @p0", _queueType);
        }

        private static int Limit(int maxEntries)
        {
            return Math.Max(1, Math.Min(maxEntries, MAX_DEQUEUE));
        }

        private static Dictionary<long, QueueEntry> Read(string query, params object[] parameters)
        {
            Dictionary<long, QueueEntry> entries = new Dictionary<long, QueueEntry>();
            using (IDataReader reader = LocalSelraNiaDB.Instance.ExecuteReader(query, parameters))
            {
                while (reader.Read())
                {
                    QueueEntry entry = new QueueEntry();
                    entry.UserID = reader.GetInt64(1);
                    entry.DelegateID = reader.GetInt64(2);
                    entry.EntityID = reader.GetInt64(3);
                    entry.Array = reader.IsDBNull(4) ? null : (byte[])reader.GetValue(4);
                    entries.Add(reader.GetInt64(0), entry);
                }
            }
            return entries;
        }

        private static List<QueueEntry> Remove(Dictionary<long, QueueEntry> entries)
        {
            foreach (long id in entries.Keys)
            {
                LocalSelraNiaDB.Instance.ExecuteNonQuery("DELETE FROM Queue WHERE ID = @p0", id);
            }
            return new List<QueueEntry>(entries.Values);
        }
    }
}
