/*
 * Wraps a report's data row and exposes typed column values and access rights taken from the
 * report's principal entries. The constructor looks up each column once, and the property
 * accessors read or write the row through those columns, turning nulls into defaults. To resolve
 * rights, the indexer picks a principal entry and DirectRight turns it into a right. NestedRight
 * then adds the rights of the groups that contain the account, and CanRun and CanEdit test the
 * result for AccountID.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.Entities
{
    public class Report : StandAlone
	{
		private DataColumn colReportName;
		private DataColumn colCriterias;
        private DataColumn colLayoutType;
		private DataColumn colOwnerID;
		private DataColumn colFields;
		private DataColumn colResponseColumn;
		private DataColumn colStatusColumn;

		/// <summary>
		/// Looks up every column by name once so the accessors never search by name; it also sets
		/// the creation and timestamp column fields declared in a base class.
		/// </summary>
		protected internal Report(DataRow row) : base(row)
		{
            DataColumnCollection columns = row.Table.Columns;
            
            colCreatedByField = columns["CreatedBy"];
			colCreatedOnField = columns["CreatedOn"];
			colTimestampField = columns["TStamp"];
			colCreatedByDelegateField = columns["CreatedByDelegate"];
            colReportName = columns["ReportName"];
			colCriterias = columns["Criterias"];
			colLayoutType = columns["LayoutType"];
			colOwnerID = columns["OwnerID"];
			colFields = columns["Fields"];
			colResponseColumn = columns["ResponseColumn"];
			colStatusColumn = columns["StatusColumn"];
		}

		public string Fields
		{
			[DebuggerNonUserCode()]
			get { return row.IsNull(colFields) ? null : (string) row[colFields]; }
			[DebuggerNonUserCode()]
			set { row[colFields] = value; }
		}

		private ReportDataSet fieldsData;
		/// <summary>
		/// Parses the Fields XML into a ReportDataSet on first access and caches it, so later
		/// changes to Fields are not reflected here.
		/// </summary>
		public ReportDataSet FieldsData
		{	
			get 
			{ 
				if (fieldsData == null)
				{
					fieldsData = new ReportDataSet();
					using (TextReader fieldsReader = new StringReader(Fields))
					{
						fieldsData.ReadXml(fieldsReader);
						fieldsReader.Close();
					}
				}
				return fieldsData;
			}
		}

		public string ReportName
		{
			[DebuggerNonUserCode()]
			get { return row.IsNull(colReportName) ? null : (string) row[colReportName]; }
			[DebuggerNonUserCode()]
			set { row[colReportName] = value; }
		}

        public string Criterias
        {
            [DebuggerNonUserCode()]
            get { return row.IsNull(colCriterias) ? null : (string)row[colCriterias]; }
            [DebuggerNonUserCode()]
            set { row[colCriterias] = value; }
        }

        /// <summary>
        /// A null cell reads as Document, and the enum is stored as its int value.
        /// </summary>
        public LayoutType ReportLayoutType
		{
			[DebuggerNonUserCode()]
			get { return row.IsNull(colLayoutType) ? LayoutType.Document : (LayoutType) row[colLayoutType]; }
			[DebuggerNonUserCode()]
			set { row[colLayoutType] = (int) value; }
		}

		/// <summary>
		/// Zero means no owner: setting 0 writes DBNull, and a null cell reads back as 0.
		/// </summary>
		public long OwnerID
		{
			[DebuggerNonUserCode()]
			get { return row.IsNull(colOwnerID) ? 0 : (long) row[colOwnerID]; }
			[DebuggerNonUserCode()]
			set { row[colOwnerID] = value == 0 ? System.DBNull.Value : (object) value; }
		}
		
		private ReportPrincipalsCollection reportPrincipals;
		public ReportPrincipalsCollection ReportPrincipals
		{
			get
			{
				if (reportPrincipals == null)
				{
					reportPrincipals = new ReportPrincipalsCollection(this);
				}
				return reportPrincipals;
			}
		}
		
		/// <summary>
		/// Returns the entry whose PrincipalID matches exactly. If none matches, it falls back to
		/// the Group.SystemGroupID entry, and if that is missing too it returns null. For example,
		/// asking for 42 when only 7 and the system group have entries yields the system group's
		/// entry.
		/// </summary>
		public ReportPrincipal this[long principalID]
		{
			get
			{
                ReportPrincipal result = null;
                ReportPrincipal system = null;
				foreach (ReportPrincipal rp in ReportPrincipals)
				{
					if (rp.PrincipalID == principalID) 
					{
                        result = rp;
						break;
					}
                    if (rp.PrincipalID == Group.SystemGroupID)
                    {
                        system = rp;
                    }
				}
                return result ?? system;
			}
		}
		
		/// <summary>
		/// A null cell reads as false, and there is no setter.
		/// </summary>
		public bool ResponseColumn
		{
			[DebuggerNonUserCode()]
			get { return !row.IsNull(colResponseColumn) && (bool) row[colResponseColumn]; }
		}
		
		public bool StatusColumn
		{	
			[DebuggerNonUserCode()]
			get { return !row.IsNull(colStatusColumn) && (bool) row[colStatusColumn]; }
		}
		
		public ReportAccessRight DirectRight(long accountID)
		{
			ReportPrincipal rp = this[accountID];
			return rp != null ? rp.AccessRight : ReportAccessRight.None;
		}

		/// <summary>
		/// Only Administrator passes through; every other right becomes None.
		/// </summary>
		public ReportAccessRight IndirectRight(long accountID)
		{
			ReportAccessRight result = DirectRight(accountID);
			return result == ReportAccessRight.Administrator ? result : ReportAccessRight.None;
		}

		/// <summary>
		/// Tests for exactly this right, not for at least this right, so any other value gives
		/// false, even a numerically higher one.
		/// </summary>
		public bool HasRight(long accountID, ReportAccessRight right)
		{
			bool result = false;
			ReportAccessRight right2 = DirectRight(accountID);
			if (right2 == right)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Starts from the account's direct right and raises it to the highest right held by any
		/// containing group; an account that PrincipalCache does not know gets None.
		/// </summary>
		public ReportAccessRight NestedRight(long accountID, bool forceRead)
		{
			Principal p = PrincipalCache.GetPrincipal(accountID);
			if (p == null) return ReportAccessRight.None;
			
			// Through the indexer, this call also creates the reportPrincipals collection, which
			// the loop below reads through the field.
			ReportAccessRight result = DirectRight(accountID);
			long[] accountIDs = p.GetContainingGroups(true, forceRead);
			foreach (long containingGroupID in accountIDs)
			{
				foreach (ReportPrincipal rp in reportPrincipals)
				{
					if (rp.PrincipalID == containingGroupID) 
					{
						result = MaxRight(result, rp.AccessRight);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Relies on higher enum values meaning stronger rights.
		/// </summary>
		private ReportAccessRight MaxRight(ReportAccessRight right1, ReportAccessRight right2)
		{
			return (ReportAccessRight) Math.Max((int) right1, (int) right2);
		}

		/// <summary>
		/// If the nested right is None, for instance because PrincipalCache does not know the
		/// account, the system group's entry decides.
		/// </summary>
		public bool CanRun
		{
			get
			{
				ReportAccessRight right = NestedRight(AccountID, true);
                if (right == ReportAccessRight.None)
                {
                    right = DirectRight(Group.SystemGroupID);
                }
                return right != ReportAccessRight.None;
			}
		}
		
		/// <summary>
		/// Only a nested Administrator right allows editing, whether held directly or through a
		/// group.
		/// </summary>
		public bool CanEdit
		{
			get
			{
				ReportAccessRight right = NestedRight(AccountID, true);
				return right == ReportAccessRight.Administrator;
			}
		}

    }
}
