/*
 * Wraps one DataRow as a typed business object and builds the right entity subclass from DataSet
 * rows. CreateNew chooses the subclass from the runtime type of the row's DataSet. For principal
 * and document sets it also reads a type column in the row. CreateList applies CreateNew to every
 * row of the first table, and MergeList folds the entities' DataSets back into one set. Subclasses
 * read and write their columns through the shared row. They also assign the creation and timestamp
 * column fields that the base getters read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Common.Types;
using SelraNia.Common.DataSets;
using SelraNia.Common.Config;

namespace SelraNia.Common.Entities
{
    public class Entity
    {
        /// <summary>
        /// The backing row. Every property reads and writes it directly, so changes go into the
        /// row's DataSet and change its RowState.
        /// </summary>
        protected internal DataRow row;

        protected const string transactionIDColumn = "TransactionID";
        /// <summary>
        /// Marks an absent date. It is a DateTime with zero ticks, returned when a date column is
        /// null and recognised by IsNullDate.
        /// </summary>
        public static readonly DateTime NULL_DATE = new DateTime(0);
        public static readonly float NULL_FLOAT = float.MinValue;

        /// <summary>
        /// Resolved again on each access from the session bound to the calling thread. AccountID
        /// and UserID therefore reflect that thread's session at the time of the call.
        /// </summary>
        protected static CommonSessionInfo SessionInfo
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return CommonSessionInfo.GetThreadSession();
            }
        }

        protected static long AccountID
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return SessionInfo.AccountID;
            }
        }

        protected static long UserID
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return SessionInfo.UserID;
            }
        }

        readonly protected long entityID;
        readonly protected long transactionID;

        /// <summary>
        /// Left unset here. Subclasses assign these from their own table before the matching
        /// getters are used; Field sets the created-on, created-by and timestamp columns.
        /// </summary>
        protected DataColumn colCreatedOnField;
        protected DataColumn colCreatedByField;
        protected DataColumn colCreatedByDelegateField;
        protected DataColumn colTimestampField;

        protected internal Entity(DataRow row)
        {
            this.row = row;

            // Takes the ID from the first column by position, not by name. Every wrapped table
            // must therefore hold a non-null long there, or the cast throws.
            entityID = (long) row[0];

            // The transaction column is optional. A missing column and a null value both give 0.
            if (row.Table.Columns.Contains(transactionIDColumn) && !row.IsNull(transactionIDColumn))
                transactionID = (long) row[transactionIDColumn];
            else
                transactionID = 0;
        }

        public DataSet Data
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return row.Table.DataSet;
            }
        }

        public long EntityID
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return entityID;
            }
        }

        public long TransactionID
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return transactionID;
            }
        }

        public DateTime CreatedOn
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                if (!row.IsNull(colCreatedOnField))
                    return (DateTime) row[colCreatedOnField];
                else
                    return NULL_DATE;
            }
        }

        public long CreatedBy
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // This getter has no null check, unlike the others, so a null CreatedBy cell makes
                // the cast throw.
                return (long) row[colCreatedByField];
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                row[colCreatedByField] = value;
            }
        }

        public long CreatedByDelegate
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                if (!row.IsNull(colCreatedByDelegateField))
                    return (long)row[colCreatedByDelegateField];
                else
                    return 0;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                row[colCreatedByDelegateField] = value;
            }
        }

        public Int32 Timestamp
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                if (!row.IsNull(colTimestampField))
                    return (Int32) row[colTimestampField];
                else
                    return 0;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                row[colTimestampField] = value;
            }
        }

        public virtual bool IsDirty
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Any state other than Unchanged counts as dirty, so Added, Modified, Deleted and
                // Detached rows all report true.
                return row.RowState != DataRowState.Unchanged;
            }
        }

        public static TimeSpan CurrentUtcOffset
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return DateTime.Now.Subtract(DateTime.UtcNow);
            }
        }

        /// <summary>
        /// Compares only the date part, so any time on the same day as the zero-tick value also
        /// counts as null.
        /// </summary>
        public static bool IsNullDate(DateTime date)
        {
            return NULL_DATE.Date.Equals(date.Date);
        }

        /// <summary>
        /// Produces a temporary ID lower than every ID in the table, and never higher than -1. The
        /// scan starts at 0, keeps the smallest value, then subtracts one. IDs 5, -1 and -3 give
        /// -4. A table with only positive IDs, or with no rows, gives -1.
        /// </summary>
        protected long getNewEntityID()
        {
            long minEntityID = 0;
            foreach (DataRow nextRow in row.Table.Rows)
            {
                long entityID = (long)nextRow[0];
                if (entityID < minEntityID)
                    minEntityID = entityID;
            }
            return --minEntityID;
        }

        protected virtual void InternalInitialize() { }

        /// <summary>
        /// Rebinds the wrapper to another row and lets subclasses refresh their column lookups
        /// through InternalInitialize. The readonly entityID and transactionID keep the values read
        /// at construction.
        /// </summary>
        public void Initialize(DataRow row)
        {
            this.row = row;
            InternalInitialize();
        }

        #region Static Methods

        /// <summary>
        /// Uses the first row of the first table, so an empty table makes the indexer throw.
        /// </summary>
        public static Entity CreateNew(DataSet ds)
        {
            return CreateNew(ds.Tables[0].Rows[0]);
        }

        /// <summary>
        /// The settings set gets a plain Entity. Any DataSet type not listed throws
        /// NotSupportedException.
        /// </summary>
        public static Entity CreateNew(DataRow row)
        {
            DataSet ds = row.Table.DataSet;
            Entity result;

            if (ds is PrincipalDataSet)
            {
                if (row.IsNull("PrincipalType"))
                    throw new Exception("Unexpected null in 'PrincipalType' column.");

                // The column is unboxed as int, then converted to the enum. Values other than USER
                // and GROUP throw NotSupportedException. The document switch below does the same
                // for anything but Task, Meeting and Decision.
                switch ((PrincipalTypeEnum)(int) row["PrincipalType"])
                {
                    case PrincipalTypeEnum.USER:
                        result = new User(row);
                        break;
                    case PrincipalTypeEnum.GROUP:
                        result = new Group(row);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            else if (ds is DocDataSet || ds is ClientDataSets.CDocDataSet)
            {
                if (row.IsNull("DocType"))
                    throw new Exception("Unexpected null in 'DocType' column.");

                switch ((DocTypeEnum)(int)row["DocType"])
                {
                    case DocTypeEnum.Task:
                        result = new Task(row);
                        break;
                    case DocTypeEnum.Meeting:
                        result = new Meeting(row);
                        break;
                    case DocTypeEnum.Decision:
                        result = new Decision(row);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            else if (ds is FolderDataSet)
                result = new Folder(row);
            else if (ds is ActivityDataSet)
                result = new Activity(row);
            else if (ds is AttachmentDataSet)
                result = new Attachment(row);
            else if (ds is TemplateDataSet || ds is ClientDataSets.CTemplateDataset)
                result = new Template(row);
            else if (ds is FieldDataSet)
                result = new Field(row);
            else if (ds is LookupValueDataSet)
                result = new LookupValue(row);
            else if (ds is SearchDataSet || ds is ClientDataSets.CSearchDataSet)
                result = new Search(row);
            else if (ds is ReportDBDataSet || ds is ClientDataSets.ReportDataSet)
                result = new Report(row);
            else if (ds is ClientDataSets.CSettingsDataSet)
                result = new Entity(row);
            else
                throw new NotSupportedException();

            return result;
        }

        public static List<TEntity> CreateList<TEntity>(DataSet ds) where TEntity : Entity
        {
            List<TEntity> result = new List<TEntity>();
            foreach (DataRow nextRow in ds.Tables[0].Rows)
            {
                // Throws InvalidCastException if CreateNew returns something that is not a
                // TEntity, for example when Task is requested over a row that holds a Meeting.
                TEntity nextEntity = (TEntity) CreateNew(nextRow);
                result.Add(nextEntity);
            }
            return result;
        }

        public static List<TEntity> CreateList<TEntity>(TEntity entity) where TEntity : Entity
        {
            List<TEntity> result = new List<TEntity>(1);
            result.Add(entity);
            return result;
        }

        /// <summary>
        /// Merges each entity's whole DataSet into a new TDataSet. Entities that share one DataSet
        /// merge it once each.
        /// </summary>
        public static TDataSet MergeList<TDataSet, TEntity>(List<TEntity> entities) where TDataSet : DataSet, new() where TEntity : Entity
        {
            TDataSet result = new TDataSet();
            // Constraints are off so that constraint checks cannot throw partway through the
            // merge.
            result.EnforceConstraints = false;
            foreach (TEntity nextEntity in entities)
            {
                Entity e = (Entity) nextEntity;
                // Each entity's DataSet must be a TDataSet, or this cast throws.
                result.Merge((TDataSet) e.Data);
            }
            result.EnforceConstraints = false;
            // Marks every merged row Unchanged, so entities built over the result start with
            // IsDirty false.
            result.AcceptChanges();
            return result;
        }

        /// <summary>
        /// Reads the EntityID column by name from every row of the first table, in row order. A
        /// null DataSet gives null, and a set with no tables gives an empty array. A first table
        /// without the column throws ArgumentException.
        /// </summary>
        public static long[] GetEntityIDs(DataSet ds)
        {
            if (ds == null)
                return null;
            
            if (ds.Tables.Count==0)
            {
                return new long[0];
            }
            if (!ds.Tables[0].Columns.Contains("EntityID"))
                {
                    throw new ArgumentException(string.Format("Column '{0}' not found.", "EntityID"));
                }
               
            long[] result = new long[ds.Tables[0].Rows.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = (long)ds.Tables[0].Rows[i]["EntityID"];
                
           

            return result;
        }
        #endregion
    }
}
