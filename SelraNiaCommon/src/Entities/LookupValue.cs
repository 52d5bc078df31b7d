/*
 * Exposes one row of a lookup-value table as read-only typed properties. Each value belongs to a
 * field through FieldID. Column references are resolved once in the constructor.
 */
using System;
using System.Data;

using SelraNia.Common.DataSets;
using SelraNia.Common.Config;

namespace SelraNia.Common.Entities
{
    public class LookupValue : Dependent
    {
        DataColumn colFieldID;
        DataColumn colSortOrder;
        DataColumn colExternalSourceKey;
        DataColumn colLookupValue;
        DataColumn colLookupKey;
        DataColumn colOriginalValue;
        DataColumn colParentLookupID;
        DataColumn colEnabled;
        DataColumn colIsDefault;
        DataColumn colLock;

        protected internal LookupValue(DataRow row)
            : base(row)
        {
            DataColumnCollection cols = row.Table.Columns;

            colFieldID = cols["FieldID"];
            colSortOrder = cols["SortOrder"];
            colExternalSourceKey = cols["ExternalSourceKey"];
            colLookupValue = cols["LookupValue"];
            colLookupKey = cols["LookupKey"];
            colOriginalValue = cols["OriginalValue"];
            colParentLookupID = cols["ParentLookupID"];
            colEnabled = cols["Enabled"];
            colIsDefault = cols["IsDefault"];
            colLock = cols["Lock"];
        }

        public long FieldID
        {
            get
            {
                return (long)row[colFieldID];
            }
        }

        public int SortOrder
        {
            get
            {
                // A null sort order reads as 0, so an unsorted value ranks with values explicitly
                // set to 0.
                if (row[colSortOrder] == DBNull.Value)
                    return 0;
                return (int) row[colSortOrder];
            }
        }

        public string ExternalSourceKey
        {
            get
            {
                // A null external key reads as null.
                if (row[colExternalSourceKey] == DBNull.Value)
                    return null;
                return ((string) row[colExternalSourceKey]);
            }
        }

        public string Value
        {
            get
            {
                // Value, Key, OriginalValue, FieldID and ParentLookupID have no null check, so
                // casting a null cell throws InvalidCastException.
                return (string)row[colLookupValue];
            }
        }

        public string Key
        {
            get
            {
                return (string)row[colLookupKey];
            }
        }

        public string OriginalValue
        {
            get
            {
                return (string)row[colOriginalValue];
            }
        }

        public long ParentLookupID
        {
            get
            {
                return (long)row[colParentLookupID];
            }
        }

        public bool Enabled
        {
            get
            {
                // Null defaults differ by flag: Enabled and Lock read as true when null, and
                // IsDefault reads as false.
                if (row[colEnabled] == DBNull.Value)
                    return true;
                return (bool)row[colEnabled];
            }
        }

        public bool IsDefault
        {
            get
            {
                return !row.IsNull(colIsDefault) && (bool) row[colIsDefault];
            }
        }

        public bool Lock
        {
            get
            {
                if (row[colLock] == DBNull.Value)
                    return true;
                return (bool)row[colLock];
            }
        }
    }
}
