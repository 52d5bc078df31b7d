/*
 * Wraps one cached DataSet together with the Entity built from it. The entity ID and the row
 * timestamp are read lazily from the first row. The entry tracks when it was last accessed and
 * when its timestamp was last confirmed. EntityCache uses the confirmation time for expiry, and
 * EntityList uses the access time to choose which entries to drop.
 */
using System;
using System.Diagnostics;
using System.Data;
using SelraNia.Common.Entities;

namespace SelraNia.Common.Cache
{
    /// <summary>
    /// Equality compares entity ID only, while ordering compares last access time and then ID, so
    /// two entries for one entity can be equal yet sort apart.
    /// </summary>
    public class CacheEntry : IEquatable<CacheEntry>, IComparable<CacheEntry>, IDisposable
    {
        private const string tStampColumnName = "TStamp";

        private readonly DataSet ds;
        private Entity entity;
        private long entityID;
        private int timestamp;
        private DateTime lastAccessed;
        private DateTime timestampVerified;

        public CacheEntry(DataSet ds)
        {
            this.ds = ds;
            this.entity = Entity.CreateNew(ds);
            this.lastAccessed = DateTime.Now;
            // A new entry counts as verified at creation, so the entry timeout runs from that
            // moment.
            this.timestampVerified = lastAccessed;
        }

        public DataSet CachedDataSet
        {
            [DebuggerNonUserCode]
            get { return ds; }
        }

        public Entity CachedEntity
        {
            [DebuggerNonUserCode]
            get { return entity; }
        }

        public long EntityID
        {
            [DebuggerNonUserCode]
            get
            {
                // Zero marks a value not yet read, so a row whose ID is 0 is read again on every
                // call.
                if (entityID == 0)
                {
                    // The cast needs a long value in that cell and at least one row in the first
                    // table; otherwise it throws.
                    entityID = (long)ds.Tables[0].Rows[0][0]; // Entity ID assumed to be in the first column of the first row.
                }
                return entityID;
            }
        }

        public int Timestamp
        {
            [DebuggerNonUserCode]
            get
            {
                if (timestamp == 0)
                {
                    // A null TStamp gives 0, which is also the not-yet-read marker, so such a row
                    // is read again on each call.
                    timestamp = ds.Tables[0].Rows[0][tStampColumnName] == DBNull.Value ? 0 : // Timestamp is null.
                         (int)ds.Tables[0].Rows[0][tStampColumnName];   // Timestamp is assumed to be in "TStamp" column of the first row.
                }
                return timestamp;
            }
        }

        public DateTime LastAccessed
        {
            [DebuggerNonUserCode]
            get { return lastAccessed; }
        }

        public DateTime TimestampVerified
        {
            [DebuggerNonUserCode]
            get { return timestampVerified; }
        }

        public void MarkAccessed(bool timestampOk)
        {
            lastAccessed = DateTime.Now;
            // Only a confirmed timestamp resets the expiry clock; a plain access changes only the
            // compaction order.
            if (timestampOk)
            {
                timestampVerified = lastAccessed;
            }
        }

        public bool Equals(CacheEntry other)
        {
            if (other == null)
            {
                return false;
            }

            return EntityID.Equals(other.EntityID);
        }

        public int CompareTo(CacheEntry other)
        {
            if (other == null)
            {
                return 1; // This entry is greater than null.
            }

            // The least recently accessed entry sorts first, which is the order in which
            // EntityList.Trim removes entries; ID breaks ties so the order is repeatable.
            int comp = LastAccessed.CompareTo(other.LastAccessed);
            if (comp != 0)
            {
                return comp;
            }

            return EntityID.CompareTo(other.EntityID);
        }

        public void Dispose()
        {
            entity = null;
            // Disposes the DataSet owned by this entry, so the entry must not be used afterward.
            ds.Dispose();
        }
    }
}
