/*
 * Defines Decision, a Doc whose DecidedBy and DecidedOn values live either in the document row
 * itself or, on the server, in a single child ABDecisions row reached through the
 * ABDocsABDecisions relation. The decision row and its columns are resolved in the constructor and
 * again whenever InternalInitialize runs, after the base class has reinitialized. Status-based
 * overrides block editing and adding once a decision is cancelled or frozen. Dependent is an
 * abstract Entity subclass that forwards its row to Entity.
 */
#region Using Directives

using System;
using System.Data;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Config;
using SelraNia.Common.Logging;

#endregion

namespace SelraNia.Common.Entities
{
	public class Decision : Doc
	{
		#region Fields

		#region Field Declarations
		// NOTE: decisionRow != row if running over the network.
        private DataRow						decisionRow;
		
		// decision-specific columns
		private DataColumn					colDecidedBy;
		private DataColumn					colDecidedOn;

		#endregion
		#endregion

		#region Construction

		protected internal Decision(DataRow row): base(row)
		{
			// Runs after the Doc constructor, so row is already set when the decision row is
			// resolved.
			InternalInitializeThis();
		}

		#endregion

		#region Properties

		#region Direct

		public string DecidedBy
		{
			// A database null reads as an empty string; the setter stores the value as given.
			[System.Diagnostics.DebuggerNonUserCode]
			get { return decisionRow.IsNull(colDecidedBy) ? string.Empty : (string) decisionRow[colDecidedBy]; }
			[System.Diagnostics.DebuggerNonUserCode]
			set { decisionRow[colDecidedBy] = value; }
		}

		/// <summary>
		/// If <see cref="Entity.NULL_DATE"/> the decision has not been decided yet.
		/// </summary>
		public DateTime DecidedOn
		{
			// A database null maps to Entity.NULL_DATE, the marker for an undecided decision.
			[System.Diagnostics.DebuggerNonUserCode]
			get { return decisionRow.IsNull(colDecidedOn) ? Entity.NULL_DATE : (DateTime) decisionRow[colDecidedOn]; }
			[System.Diagnostics.DebuggerNonUserCode]
			set { decisionRow[colDecidedOn] = value; }
		}

		#endregion

		public bool IsStatusCanceledFrozen 
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get { return Status == StatusEnum.DecisionCancelled || Status == StatusEnum.DecisionFrozen; }
		}
		
		#endregion

		#region Overrides and overloads

		#region IsStatus
		public override bool IsDraft	{ [System.Diagnostics.DebuggerNonUserCode] get { return Status == StatusEnum.DecisionDraft; } }
		/// <summary>
		/// Decisions never report as new or completed, and finalized means cancelled or frozen, the
		/// same test as IsStatusCanceledFrozen.
		/// </summary>
		public override bool IsNew		{ [System.Diagnostics.DebuggerNonUserCode] get { return false; } }
		public override bool IsFinalized { [System.Diagnostics.DebuggerNonUserCode] get { return Status == StatusEnum.DecisionCancelled || Status == StatusEnum.DecisionFrozen; } }
		public override bool IsCompleted { [System.Diagnostics.DebuggerNonUserCode] get { return false; } }
		#endregion

		#region CanDo
		/// <summary>
		/// While cancelled or frozen, only CanReopen and CanDelete among these can be true; editing
		/// also requires IsAdmin.
		/// </summary>
		public override bool CanEdit				{ [System.Diagnostics.DebuggerNonUserCode] get { return IsAdmin && !IsStatusCanceledFrozen; } }
		public override bool CanAddActivity			{ [System.Diagnostics.DebuggerNonUserCode] get { return base.CanAddActivity && !IsStatusCanceledFrozen; } }
		public override bool CanAddSubDocs			{ [System.Diagnostics.DebuggerNonUserCode] get { return !IsInRecycleFolder && !IsStatusCanceledFrozen && (IsAdmin || IsRecipient); } }
		/// <summary>
		/// Non-admins may add viewers for the current account only with the
		/// TASK_OWNER_CAN_MODIFY_CC flag plus the RECIPIENT right, or with the
		/// MEETING_CC_CAN_MODIFY_CC flag plus the VIEWER right.
		/// </summary>
		public override bool CanAddViewers			{ [System.Diagnostics.DebuggerNonUserCode] get { return !IsInRecycleFolder && !IsStatusCanceledFrozen && (IsAdmin || (HasFlag(OptionsFlags.TASK_OWNER_CAN_MODIFY_CC) && HasRight(Entity.AccountID, DocRightsEnum.RECIPIENT)) || (HasFlag(OptionsFlags.MEETING_CC_CAN_MODIFY_CC) && HasRight(Entity.AccountID, DocRightsEnum.VIEWER)) ); } }
		public override bool CanFreeze				{ [System.Diagnostics.DebuggerNonUserCode] get { return IsAdmin && Status == StatusEnum.DecisionPublished; } }
		public override bool CanReopen				{ [System.Diagnostics.DebuggerNonUserCode] get { return IsAdmin && IsStatusCanceledFrozen; } }
		public override bool CanDelete				{ [System.Diagnostics.DebuggerNonUserCode] get { return base.CanDelete || CanCancel || CanFreeze; } }
		#endregion

		#region Internal Initialize

		/// <summary>
		/// This is the decision logic for this derived class, invoked from the overridden <see cref="InternalInitialize"/> method.
		/// </summary>
        private void InternalInitializeThis()
        {
			DataColumnCollection cols;
			if (GlobalSettings.IsServer)
			{
				#region Server Specific
                // On the server the decision columns are in a separate child table; anything other
                // than exactly one child row raises a LogicException with DATA_INTEGRITY.
                DataRow[] rows = row.GetChildRows(row.Table.ChildRelations["ABDocsABDecisions"]);
                if (rows.Length != 1)
                {
                    throw new LogicException("Expected exactly 1 row in ABDecisions for DocID " + EntityID, ServerErrorCodes.DATA_INTEGRITY);
                }

                decisionRow = rows[0];
				cols = decisionRow.Table.Columns;
				#endregion
			}
			else
			{
				#region Client Specific
				// On the client the document row already carries the decision columns.
				decisionRow = row;
				cols = row.Table.Columns;
				#endregion
			}

			colDecidedBy					=	cols["DecidedBy"];
			colDecidedOn					=	cols["DecidedOn"];
        }

		// Call the base class method from within the override
		protected override void InternalInitialize()
        {
            // Base initialization runs first, then the decision row and its columns are resolved
            // again from row.
            base.InternalInitialize();
			InternalInitializeThis();
        }

		#endregion


		#endregion
	}

	public abstract class Dependent : Entity
	{
		protected internal Dependent(DataRow row) : base(row) {}
	}

}
