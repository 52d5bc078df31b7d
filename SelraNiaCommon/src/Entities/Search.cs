/*
 * Wraps one data row describing a saved search and exposes its name, criteria text, type, owner
 * and cross-data setting as typed properties, turning database nulls into defaults. It also works
 * out each account's access rights from a principals collection built on first use. The
 * constructor binds column handles by name once, and every property reads or writes the row
 * through them. The indexer finds an entry for an account. DirectRight keeps only an exact match,
 * IndirectRight and NestedRight build on DirectRight, and CanRun and CanEdit turn those results
 * into yes-or-no answers for the current account.
 */
using System;
using System.Data;
using System.Diagnostics;

using SelraNia.Common.Search;
using SelraNia.Common.Types;

namespace SelraNia.Common.Entities
{
    public class Search : StandAlone
    {
        private DataColumn colSearchName;
		private DataColumn colABQL;
		private DataColumn colSearchType;
		private DataColumn colOwnerID;
		private DataColumn colCrossData;

        /// <summary>
        /// Columns are looked up by name, so a name absent from the row's table leaves that handle
        /// null.
        /// </summary>
        protected internal Search(DataRow row) : base(row)
		{
            DataColumnCollection columns = row.Table.Columns;
            // The inherited audit column handles are bound here as well as this class's own.
            colCreatedByField = columns["CreatedBy"];
			colCreatedOnField = columns["CreatedOn"];
			colTimestampField = columns["TStamp"];
			colCreatedByDelegateField = columns["CreatedByDelegate"];
			colSearchName = columns["SearchName"];
			colABQL = columns["ABQL"];
			colSearchType = columns["SearchType"];
			colOwnerID = columns["OwnerID"];
			colCrossData = columns["CrossData"];
		}

		public string SearchName
		{
			[DebuggerNonUserCode()]
			get { return row.IsNull(colSearchName) ? null : (string) row[colSearchName]; }
			[DebuggerNonUserCode()]
			set { row[colSearchName] = value; }
		}
		
		public string Criteria
		{
			[DebuggerNonUserCode()]
			get { return row.IsNull(colABQL) ? null : (string) row[colABQL]; }
			[DebuggerNonUserCode()]
			set { row[colABQL] = value; }
		}
		
		public SearchType SearchType
		{
			[DebuggerNonUserCode()]
			get { return row.IsNull(colSearchType) ? SearchType.Regular : (SearchType) row[colSearchType]; }
			[DebuggerNonUserCode()]
			set { row[colSearchType] = (int) value; }
		}

		public long OwnerID
		{
			[DebuggerNonUserCode()]
			get { return row.IsNull(colOwnerID) ? 0 : (long) row[colOwnerID]; }
			[DebuggerNonUserCode()]
			set { row[colOwnerID] = value == 0 ? System.DBNull.Value : (object) value; }
		}

		public CrossDataSearch CrossData
		{
			[DebuggerNonUserCode()]
			get { return row.IsNull(colCrossData) ? CrossDataSearch.None : (CrossDataSearch) row[colCrossData]; }
		}

		private SearchPrincipalsCollection searchPrincipals;
		public SearchPrincipalsCollection SearchPrincipals
		{
			[DebuggerNonUserCode()]
			get
			{
				// Created on first access and reused afterwards, so later calls see the same
				// collection.
				if (searchPrincipals == null)
				{
					searchPrincipals = new SearchPrincipalsCollection(this);
				}
				return searchPrincipals;
			}
		}
		
		public SearchPrincipal this[long principalID]
		{
			[DebuggerNonUserCode()]
			get
			{
                SearchPrincipal result = null;
                SearchPrincipal system = null;
				// With entries for the system group and account 42, this[42] returns the account's
				// entry and this[7] returns the system group entry.
				foreach (SearchPrincipal sp in SearchPrincipals)
				{
					if (sp.PrincipalID == principalID) 
					{
                        result = sp;
						break;
					}
                    if (sp.PrincipalID == Group.SystemGroupID)
                    {
                        system = sp;
                    }
				}
				// The account's own entry wins; otherwise the system group entry found during the
				// scan is used, or null if neither exists.
				return result ?? system;
			}
		}

		public SearchAccessRight DirectRight(long accountID)
		{
			SearchPrincipal sp = this[accountID];
			// The PrincipalID check drops the indexer's system-group fallback, so DirectRight(7)
			// is None in that example, while DirectRight(Group.SystemGroupID) still returns the
			// group's own right.
			return sp != null && sp.PrincipalID == accountID ? sp.AccessRight : SearchAccessRight.None;
		}

		public SearchAccessRight IndirectRight(long accountID)
		{
			SearchAccessRight result = DirectRight(accountID);
			// Any direct right other than Administrator is reported as None.
			return result == SearchAccessRight.Administrator ? result : SearchAccessRight.None;
		}

		public bool HasRight(long accountID, SearchAccessRight right)
		{
			bool result = false;
			SearchAccessRight right2 = DirectRight(accountID);
			// This is an exact-equality test, so an account holding a different right, even a
			// higher-valued one, gets false.
			if (right2 == right)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Combines the account's own right with the best right of every containing group, by
		/// integer value of the enum.
		/// </summary>
		public SearchAccessRight NestedRight(long accountID, bool forceRead)
		{
			Principal p = PrincipalCache.GetPrincipal(accountID);
			// An account the cache cannot resolve gets None before any entry is checked.
			if (p == null) return SearchAccessRight.None;
			
			SearchAccessRight result = DirectRight(accountID);
			long[] accountIDs = p.GetContainingGroups(true, forceRead);
			foreach (long containingGroupID in accountIDs)
			{
				// Uses the backing field, which DirectRight has already filled through the
				// indexer.
				foreach (SearchPrincipal sp in searchPrincipals)
				{
					if (sp.PrincipalID == containingGroupID) 
					{
						// Matching group entries can only raise the result, so the order of groups
						// and entries does not change the outcome.
						result = MaxRight(result, sp.AccessRight);
					}
				}
			}
			return result;

		}
		
		private SearchAccessRight MaxRight(SearchAccessRight right1, SearchAccessRight right2)
		{
			return (SearchAccessRight) Math.Max((int) right1, (int) right2);
		}
		
		public bool CanRun
		{
			[DebuggerNonUserCode()]
			get
			{
				SearchAccessRight right = NestedRight(AccountID, true);
                if (right == SearchAccessRight.None)
                {
                    // The system group entry acts as a default right for anyone otherwise without
                    // one.
                    right = DirectRight(Group.SystemGroupID);
                }
                // The run right counts if the account gets any right at all, whether directly,
                // through a group or from the system group default.
                return right != SearchAccessRight.None;
			}
		}
		
		public bool CanEdit
		{
			[DebuggerNonUserCode()]
			get
			{
				// Unlike Report.CanEdit, only a direct Administrator entry counts here; group
				// membership does not grant editing.
				SearchAccessRight right = IndirectRight(AccountID);
				return right == SearchAccessRight.Administrator;
			}
		}

    }
}
