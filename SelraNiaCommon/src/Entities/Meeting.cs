/*
 * Adds meeting-specific columns and status rules to a document. On the server the meeting data
 * lives in a child row reached through the ABDocsABMeetings relation. On the client the document
 * row carries those columns itself. meetingRow points at whichever row applies. The status
 * predicates map the document status onto meeting states. The permission properties combine
 * editing rights, recycle-folder state, viewer rights and option flags. InternalInitialize
 * resolves meetingRow and the columns again whenever the entity is rebound to a new row.
 */
using System;
using System.Data;

using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;
using SelraNia.Common.Config;

namespace SelraNia.Common.Entities
{
    public class Meeting : Doc
    {
        /// <summary>
        /// Row holding the meeting columns. On the client it is the same object as row; on the
        /// server it is a child of row.
        /// </summary>
        DataRow meetingRow;

        DataColumn colEndDate;
        DataColumn colMinutedBy;
        DataColumn colAgenda;
        DataColumn colScratchpad;
        DataColumn colDueDate;



        protected internal Meeting(DataRow row)
            : base(row)
        {
            // Runs only this class's column setup, not the virtual InternalInitialize, so
            // base.InternalInitialize is not called from here.
            InternalInitializeThis();
        }

        public DateTime EndDate
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // A null end date reads as NULL_DATE. The setter stores the value as given, so
                // writing NULL_DATE stores a real zero-tick date, not a database null.
                if (!meetingRow.IsNull(colEndDate))
                {
                    return (DateTime)meetingRow[colEndDate];
                }
                else
                    return NULL_DATE;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                meetingRow[colEndDate] = value;
            }
        }

        public long MinutedBy
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // A null MinutedBy reads as 0; a null Agenda or Scratchpad reads as null.
                if (!meetingRow.IsNull(colMinutedBy))
                    return (long)meetingRow[colMinutedBy];
                return 0;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                meetingRow[colMinutedBy] = value;
            }
        }

        public string Agenda
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                if (!meetingRow.IsNull(colAgenda))
                {
                    return (string)meetingRow[colAgenda];
                }
                else
                    return null;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                meetingRow[colAgenda] = value;
            }
        }

        public string Scratchpad
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                if (!meetingRow.IsNull(colScratchpad))
                    return (string)meetingRow[colScratchpad];
                return null;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                meetingRow[colScratchpad] = value;
            }
        }

        /// <summary>
        /// Read-only here. A null due date reads as NULL_DATE.
        /// </summary>
        public DateTime DueDate
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                if (!meetingRow.IsNull(colDueDate))
                    return (DateTime)meetingRow[colDueDate];
                return NULL_DATE;
            }
        }

        public override bool IsDraft
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return Status == StatusEnum.MeetingDraft;
            }
        }

        public override bool IsNew
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // A published meeting counts as new.
                return Status == StatusEnum.MeetingPublished;
            }
        }

        public override bool IsFinalized
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Frozen, cancelled, rejected and completed meetings all count as finalized. Only
                // completed meetings also count for IsCompleted.
                return Status == StatusEnum.MeetingFrozen
                    || Status == StatusEnum.MeetingCancelled
                    || Status == StatusEnum.MeetingRejected
                    || Status == StatusEnum.MeetingCompleted;
            }
        }

        public override bool IsCompleted
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return Status == StatusEnum.MeetingCompleted;
            }
        }
        
        public override bool CanAddSubDocs
        {
            get
            {
                // Adding sub-documents follows the same rule as editing.
                return CanEdit;
            }
        }

        /// <summary>
        /// Determines if more CC Viewers can be added to a meeting.
        /// 
        /// Meetings cannot be modified if in the recycle folder.
        /// Admins and invited users with correct rights can add viewers
        /// </summary>
        public override bool CanAddViewers
        {
            get
            {
                // The meeting must be outside the recycle folder. There, admins qualify outright.
                // Other users need both the VIEWER right for the session's AccountID and the
                // MEETING_CC_CAN_MODIFY_CC flag.
                return !IsInRecycleFolder && (IsAdmin  ||          
                 (HasRight(Entity.AccountID,DocRightsEnum.VIEWER) && HasFlag(OptionsFlags.MEETING_CC_CAN_MODIFY_CC)));                     
                
            }
        }

        public override bool CanMoveToRecycle
        {
            get
            {
                // Answers only on the server; a call on the client throws
                // InvalidOperationException. The server setting AlwaysAllowArchive decides the
                // result and defaults to true when unset.
                if (!GlobalSettings.IsServer)
                    throw new InvalidOperationException();

                return GlobalSettings.ServerSettings["SelraNia.Logic.Meeting"].AsBool("AlwaysAllowArchive", true);
            }
        }

        protected void InternalInitializeThis()
        {
            DataColumnCollection cols;
            if (GlobalSettings.IsServer)
            {
                // On the server, the document row must have exactly one meeting child row. Zero or
                // several raise a LogicException with the data-integrity code and the document ID.
                DataRow[] drs = row.GetChildRows(row.Table.ChildRelations["ABDocsABMeetings"]);
                if (drs.Length != 1)
                    throw new LogicException("Expected exactly 1 row in ABMeetings for DocID " + EntityID, ServerErrorCodes.DATA_INTEGRITY);

                meetingRow = drs[0];
                cols = meetingRow.Table.Columns;
            }
            else
            {
                meetingRow = row;
                cols = row.Table.Columns;
            }

            // The columns are taken from whichever table meetingRow belongs to, so they match the
            // row the getters read.
            colEndDate = cols["EndDate"];
            colMinutedBy = cols["MinutedBy"];
            colAgenda = cols["Agenda"];
            colScratchpad = cols["Scratchpad"];
            colDueDate = cols["DueDate"];
        }

        protected override void InternalInitialize()
        {
            // Base setup runs first. The meeting row and its columns are then resolved against the
            // new row.
            base.InternalInitialize();
            InternalInitializeThis();
        }
    }
    
}
