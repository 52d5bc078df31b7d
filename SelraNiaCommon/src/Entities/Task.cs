/*
 * Represents a task document whose due-date columns are either in the document row itself or, on
 * the server, in a single child task row. The status properties combine the overall Status with
 * the current account's own UserStatus. The Can* properties build permission checks from those
 * statuses, from role tests such as IsOriginator, IsCreator and HasRight, and from option flags.
 * When HasStateMachine is true, most action checks are answered instead by whether GetNextState
 * for that action yields a user status other than None.
 */
using System;
using System.Data;
using System.Diagnostics;

using SelraNia.Common.Config;
using SelraNia.Common.Logging;
using SelraNia.Common.StateMachines;
using SelraNia.Common.Types;

namespace SelraNia.Common.Entities
{
    public class Task : Doc
	{
		/// <summary>
		/// Row holding DueDate and OriginalDueDate: a child row on the server, the document row
		/// itself on the client.
		/// </summary>
		private DataRow taskRow;

		private DataColumn colDueDate;
		private DataColumn colOriginalDueDate;

		protected internal Task(DataRow row) : base(row)
		{
			InternalInitializeThis();
		}

		/// <summary>
		/// A null cell reads as NULL_DATE.
		/// </summary>
		public DateTime DueDate
		{
			[DebuggerNonUserCode()]
			get { return taskRow.IsNull(colDueDate) ? NULL_DATE : (DateTime) taskRow[colDueDate]; }
			[DebuggerNonUserCode()]
			set { taskRow[colDueDate] = value; }
		}
		
		public DateTime OriginalDueDate
		{
			[DebuggerNonUserCode()]
			get { return taskRow.IsNull(colOriginalDueDate) ? NULL_DATE : (DateTime) taskRow[colOriginalDueDate]; }
			[DebuggerNonUserCode()]
			set { taskRow[colOriginalDueDate] = value; }
		}
        
		public override bool IsDraft
		{
			[DebuggerNonUserCode()]
			get { return Status == StatusEnum.TaskDraft; }
		}

        public override bool IsNew
        {
			[DebuggerNonUserCode()]
			get { return Status == StatusEnum.TaskNew; }
        }

		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, this is true when the task is cancelled or
		/// frozen, when the account's own status is completed and the overall status is not pending
		/// approval, or when the account's own status is rejected. For example, an own status of
		/// completed with an overall status of pending approval gives false.
		/// </summary>
		public override bool IsFinalized
		{
			[DebuggerNonUserCode()]
			get
			{
				StatusEnum myStatus = UserStatus(AccountID);
                return Status == StatusEnum.TaskCancelled 
                    || Status == StatusEnum.TaskFrozen 
                    || myStatus == StatusEnum.TaskCompleted && Status != StatusEnum.TaskPendingApproval
                    || myStatus == StatusEnum.TaskRejected;
			}
		}

	    public override bool IsCompleted
	    {
			[DebuggerNonUserCode()]
            get { return Status == StatusEnum.TaskCompleted; }
	    }

        /// <summary>
        /// Mixes the account's own completed status with the task-wide cancelled and frozen states.
        /// </summary>
        public bool IsStatusDoneCancelledFrozen
        {
            [DebuggerNonUserCode()]
            get
            {
                return
                    UserStatus(AccountID) == StatusEnum.TaskCompleted ||
                    Status == StatusEnum.TaskCancelled ||
                    Status == StatusEnum.TaskFrozen;
            }
        }

        public bool IsRejectedForUser
        {
			[DebuggerNonUserCode()]
            get { return UserStatus(AccountID) == StatusEnum.TaskRejected; }
        }
        
        public override bool IsStatusPendingApproval
        {
			[DebuggerNonUserCode()]
            get { return Status == StatusEnum.TaskPendingApproval; }
	}
	
        public override bool CanAddSubDocs
        {
            get { return CanViewDoc; }
        }

        /// <summary>
        /// A frozen task cannot be edited even when the base rules would allow it.
        /// </summary>
        public override bool CanEdit
        {
            get { return base.CanEdit && Status != StatusEnum.TaskFrozen; }
        }

        public override bool CanAddActivity
        {
            get { return CanViewDoc; }
        }

        public override bool CanAddAttachments
        {
            get { return CanViewDoc; }
        }

        /// <summary>
        /// Blocked in the recycle folder and once the task is done, cancelled or frozen. Otherwise
        /// admins may add viewers, and so may recipients or viewers when the matching option flag
        /// is set.
        /// </summary>
        public override bool CanAddViewers
        {
            get
            {
                return !IsInRecycleFolder
                && !IsStatusDoneCancelledFrozen
                && (IsAdmin
                    || (HasFlag(OptionsFlags.TASK_OWNER_CAN_MODIFY_CC) && HasRight(AccountID, DocRightsEnum.RECIPIENT))
                    || (HasFlag(OptionsFlags.MEETING_CC_CAN_MODIFY_CC) && HasRight(AccountID, DocRightsEnum.VIEWER))
                    );
            }
        }

        /// <summary>
        /// With a state machine the transition decides. Otherwise only a recipient who is not the
        /// originator may forward, and the checks in checkPermissionForFlag must also pass.
        /// </summary>
        public override bool CanForward
        {
            get
            {
                if (HasStateMachine) return GetNextState(ActionName.Forward).UserStatus != StatusEnum.None;
                return !IsOriginator && IsRecipient && checkPermissionForFlag(OptionsFlags.TASK_OWNER_CAN_FORWARD, false);
            }
        }

        public override bool CanReject
        {
            get
            {
                if (HasStateMachine) return GetNextState(ActionName.Reject).UserStatus != StatusEnum.None;
                return !IsOriginator && IsRecipient && checkPermissionForFlag(OptionsFlags.TASK_OWNER_CAN_REJECT, false);
            }
        }

        /// <summary>
        /// An admin who is not the creator, or a creator who has creator admin rights, may complete
        /// any task that is neither completed nor draft, and this shortcut comes before the done,
        /// cancelled or frozen check. Everyone else needs to be the originator, a creator-admin or
        /// a recipient, and their own status must be outside the listed values.
        /// </summary>
        public override bool CanComplete
        {
            get
            {
                if (HasStateMachine) return GetNextState(ActionName.Complete).UserStatus != StatusEnum.None;
                if (IsAdmin && (!IsCreator || HasCreatorAdminRight) && Status != StatusEnum.TaskCompleted && Status != StatusEnum.TaskDraft)
                {
                    return true;
                }
                if (IsStatusDoneCancelledFrozen)
                {
                    return false;
                }
                StatusEnum myStatus = UserStatus(AccountID);
                return
                    (
                        IsOriginator
                        ||
                        IsCreator && HasCreatorAdminRight
                        ||
                        HasRight(AccountID, DocRightsEnum.RECIPIENT)
                    ) &&
                    myStatus != StatusEnum.TaskCancelled &&
                    myStatus != StatusEnum.TaskCompleted &&
                    myStatus != StatusEnum.TaskDraft &&
                    myStatus != StatusEnum.TaskNotReceived &&
                    myStatus != StatusEnum.TaskRejected;
            }
        }

        /// <summary>
        /// Follows CanComplete, but the admin shortcut excludes cancelled and completed tasks, and
        /// being a recipient alone is not enough.
        /// </summary>
        public override bool CanCancel
        {
            get
            {
                if (HasStateMachine) return GetNextState(ActionName.Cancel).UserStatus != StatusEnum.None;
                if (IsAdmin && (!IsCreator || HasCreatorAdminRight) && Status != StatusEnum.TaskCancelled && Status != StatusEnum.TaskCompleted)
                {
                    return true;
                }
                if (IsStatusDoneCancelledFrozen)
                {
                    return false;
                }
                StatusEnum myStatus = UserStatus(AccountID);
                return
                    (
                        IsOriginator
                        ||
                        (IsCreator &&
                        HasCreatorAdminRight)
                    ) &&
                    myStatus != StatusEnum.TaskCancelled &&
                    myStatus != StatusEnum.TaskCompleted &&
                    myStatus != StatusEnum.TaskDraft &&
                    myStatus != StatusEnum.TaskNotReceived &&
                    myStatus != StatusEnum.TaskRejected;
            }
        }

        /// <summary>
        /// Deleting needs the base permission plus at least one available lifecycle action.
        /// </summary>
        public override bool CanDelete
        {
            get { return base.CanDelete && (CanCancel || CanFreeze || CanComplete || CanReject); }
        }

        /// <summary>
        /// Shared gate for flag-controlled recipient actions. allowAdmin would let admins pass the
        /// recipient test, but the callers here pass false, so admins still need recipient rights.
        /// </summary>
        private bool checkPermissionForFlag(OptionsFlags flag, bool allowAdmin)
        {
            return
                !IsInRecycleFolder
                && HasFlag(flag)
                && !IsStatusDoneCancelledFrozen
                && Status != StatusEnum.TaskDraft
                && (HasRight(AccountID, DocRightsEnum.RECIPIENT) || (IsAdmin & allowAdmin))
                && UserStatus(AccountID) != StatusEnum.TaskCompleted
                && !IsRejectedForUser;
        }

        /// <summary>
        /// Only a recipient whose own status is rejected can undo the rejection, and no
        /// state-machine check applies here.
        /// </summary>
        public override bool CanUnreject
        {
            get
            {
                return HasRight(AccountID, DocRightsEnum.RECIPIENT) && UserStatus(AccountID) == StatusEnum.TaskRejected;
            }
        }

        /// <summary>
        /// Without a state machine, originators and creator-admins may reopen when the task is
        /// done, cancelled, frozen or pending approval, or when any principal's own status is
        /// completed, cancelled, frozen or rejected. Other recipients may reopen only their own
        /// completed or rejected status.
        /// </summary>
        public override bool CanReopen
        {
            get
            {
                if (HasStateMachine) return GetNextState(ActionName.Reopen).UserStatus != StatusEnum.None;
                if (IsOriginator || (IsCreator && HasCreatorAdminRight))
                {
                    if (IsStatusDoneCancelledFrozen || Status == StatusEnum.TaskPendingApproval) return true;
                    foreach (DocPrincipal dp in DocPrincipals)
                    {
                        if (dp.UserStatus == StatusEnum.TaskCompleted ||
                            dp.UserStatus == StatusEnum.TaskCancelled ||
                            dp.UserStatus == StatusEnum.TaskFrozen ||
                            dp.UserStatus == StatusEnum.TaskRejected
                            ) return true;
                    }
                    return false;
                }
                else
                {
                    if (HasRight(AccountID, DocRightsEnum.RECIPIENT))
                    {
                        return 
                            UserStatus(AccountID) == StatusEnum.TaskCompleted
                            || UserStatus(AccountID) == StatusEnum.TaskRejected;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Adds an originator or creator-admin requirement on top of the base rule.
        /// </summary>
        public override bool CanFreeze
        {
            get
            {
                if (HasStateMachine) return GetNextState(ActionName.Freeze).UserStatus != StatusEnum.None;
                return base.CanFreeze && (IsOriginator || (IsCreator && HasCreatorAdminRight));
            }
        }

        /// <summary>
        /// True when the base rule allows starting, or when an originator, creator-admin or
        /// recipient still has the own status TaskNew.
        /// </summary>
        public override bool CanStart
        {
            get
            {
                if (HasStateMachine) return GetNextState(ActionName.Start).UserStatus != StatusEnum.None;
                return base.CanStart || ((IsOriginator
                                          || (IsCreator && HasCreatorAdminRight)
                                          || IsRecipient)
                                         && UserStatus(AccountID) == StatusEnum.TaskNew);
            }
        }
        
        /// <summary>
        /// On the server the task columns come from exactly one child row reached through the
        /// ABDocsABTasks relation. Zero rows or several rows raise a data-integrity LogicException
        /// that names the DocID.
        /// </summary>
        private void InternalInitializeThis()
		{
			DataColumnCollection columns;
			if (GlobalSettings.IsServer)
			{
				DataRow[] taskRows = row.GetChildRows(row.Table.ChildRelations["ABDocsABTasks"]);
				if (taskRows.Length != 1)
				{
					throw new LogicException("Expected exactly 1 row in ABTask for DocID " + EntityID, ServerErrorCodes.DATA_INTEGRITY);
				}
				taskRow = taskRows[0];
				columns = taskRow.Table.Columns;
			}
			else
			{
				taskRow = row;
				columns = row.Table.Columns;
			}
			
			colDueDate = columns["DueDate"];
			colOriginalDueDate = columns["OriginalDueDate"];
        }
        
		/// <summary>
		/// Looks up taskRow and the due-date columns again after the base re-initializes, so they
		/// match the current row.
		/// </summary>
		protected override void InternalInitialize()
		{
			base.InternalInitialize();
			InternalInitializeThis();
		}
    }
}
