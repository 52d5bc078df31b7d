/*
 * Wraps one principal row attached to a document. The constructor caches each column by name, and
 * the getters map null columns to defaults: folder 100, StatusEnum.NoStatus, Entity.NULL_DATE, or
 * TriStateBool.Null for HideFromDelegates. FolderID is the only writable property, and its setter
 * writes straight into the underlying row.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace SelraNia.Common.Entities
{
    public class DocPrincipal
    {
        private DataRow row;
        private DataColumn colPrincipalID;
        private DataColumn colFolderID;
        private DataColumn colUserStatus;
        private DataColumn colDeletionDate;
        private DataColumn colStatusDate;
        private DataColumn colHideFromDelegates;
        private DataColumn colUserDeletionDate;

        public DocPrincipal(DataRow row)
        {
            this.row = row;

            DataColumnCollection cols = row.Table.Columns;
            this.colPrincipalID = cols["PrincipalID"];
            this.colFolderID = cols["FolderID"];
            this.colUserStatus = cols["UserStatus"];
            this.colDeletionDate = cols["DeletionDate"];
            this.colStatusDate = cols["StatusDate"];
            this.colHideFromDelegates = cols["HideFromDelegates"];
            this.colUserDeletionDate = cols["UserDeletionDate"];
        }

        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over these accessors.
        /// </summary>
        [DebuggerNonUserCode()]
        public long PrincipalID
        {
            get { return (long)row[colPrincipalID]; }
        }

        [DebuggerNonUserCode()]
        public long FolderID
        {
            get
            {
                if (!row.IsNull(colFolderID))
                    return (long)row[colFolderID];
                else
                {
                    // A null FolderID reads as 100, so this getter cannot tell a null from a
                    // stored 100.
                    return 100;
                }
            }
            set
            {
                // Writes into the shared DataRow, so the change follows the normal DataRow edit
                // and row-state rules. The setter has no way to write a null.
                row[colFolderID] = value;
            }
        }

        [DebuggerNonUserCode()]
        public SelraNia.Common.Types.StatusEnum UserStatus
        {
            get
            {
                if (!row.IsNull(colUserStatus))
                    return (SelraNia.Common.Types.StatusEnum)row[colUserStatus];
                else
                    return Types.StatusEnum.NoStatus;
            }
        }

        [DebuggerNonUserCode()]
        public DateTime StatusDate
        {
            get
            {
                if (!row.IsNull(colStatusDate))
                    return (DateTime)row[colStatusDate];
                else
                    return Entity.NULL_DATE;
            }
        }

        [DebuggerNonUserCode()]
        public DateTime DeletionDate
        {
            get
            {
                if (!row.IsNull(colDeletionDate))
                    return (DateTime)row[colDeletionDate];
                else
                    return Entity.NULL_DATE;
            }
        }

        [DebuggerNonUserCode()]
        internal Types.TriStateBool HideFromDelegates
        {
            get
            {
                // Gives three states, so "not set" stays distinct from an explicit false.
                if (!row.IsNull(colHideFromDelegates))
                    return (bool)row[colHideFromDelegates] ? Types.TriStateBool.True : Types.TriStateBool.False;
                else
                    return Types.TriStateBool.Null;
            }
        }

        [DebuggerNonUserCode()]
        public DateTime UserDeletionDate
        {
            get
            {
                if (!row.IsNull(colUserDeletionDate))
                    return (DateTime)row[colUserDeletionDate];
                else
                    return Entity.NULL_DATE;
            }
        }
    }
}
