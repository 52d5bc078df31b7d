/*
 * Builds a text query that selects items by document type, user status and the user's relation to
 * them. CreateFilterString resets a shared StringBuilder and appends three parts in a fixed order.
 * The document-type clause comes first with no leading operator. The status and relation parts
 * each start with AND, or add nothing when their option is All. Subclasses supply the mail type
 * and the completed-status rule, and may override other steps.
 */
using System;
using System.Text;
using SelraNia.Common.Types;

namespace SelraNia.Office.OutlookAddIn.UI.Filters
{
	internal abstract class Filter
	{
		protected const string BASE_FIELD_NAME = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/";
		protected const string TYPE_VALUE_FIELD = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/TypeValue";
		protected const string TYPE_VALUE_FIELD_WITH_TYPE_CODE = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/TypeValue/0x00000005";
		protected const string USER_STATUS_FIELD = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/UserStatusValue";
		protected const string USER_STATUS_FIELD_WITH_TYPE_CODE = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/UserStatusValue/0x00000005";


		/// <summary>
		/// The caller sets these public fields before CreateFilterString. Username must be non-null
		/// when RelationOpt is From, To or CC, because escaping calls Replace on it.
		/// </summary>
		public string Username;
		public DocTypeOptions DocTypeOpt;
		public RelationOptions RelationOpt;
		public StatusOptions StatusOpt;

		/// <summary>
		/// The append helpers all write here, so they work only after CreateFilterString has
		/// created the builder.
		/// </summary>
		protected StringBuilder _filter;

		protected enum Operator
		{
			None,
			And,
			Or
		}

		protected abstract void AppendStatus_Completed(Operator op);
		protected abstract ABMailType MailType { get; }

		/// <summary>
		/// Example for a task filter with status Completed, relation From and Username O'Neil: the
		/// doc-type group, then AND with the status group, then AND "...FromUser" like '%O''Neil%'.
		/// </summary>
		public string CreateFilterString()
		{
			_filter = new StringBuilder();

			AppendDocTypeFilter();
			AppendStatusOptions();
			AppendRelationOptions();

			return _filter.ToString();
		}

		protected virtual void AppendDocTypeFilter()
		{
            _filter.AppendFormat("(\"{0}\" = '{1}' or \"{2}\" = '{1}')", TYPE_VALUE_FIELD, (int)EnumConvert.ToDocTypeEnum(MailType), TYPE_VALUE_FIELD_WITH_TYPE_CODE);
		}

		protected virtual void AppendDocTypeOptions()
		{
		}

		protected virtual void AppendRelationOptions()
		{
			switch (RelationOpt)
			{
				case RelationOptions.From:
					AppendRelation_From();
					break;
				case RelationOptions.To:
					AppendRelation_To();
					break;
				case RelationOptions.CC:
					AppendRelation_Cc();
					break;
				case RelationOptions.All:
					break;
				// Any RelationOptions value other than the four listed throws.
				default:
					throw new NotImplementedException();
			}
		}

		protected virtual void AppendRelation_From()
		{
			AppendLikeExpression(BASE_FIELD_NAME + "FromUser", EscapeSqlString(Username), Operator.And);
		}

		protected virtual void AppendRelation_To()
		{
			AppendLikeExpression("urn:schemas:httpmail:displayto", EscapeSqlString(Username), Operator.And);
		}

		protected virtual void AppendRelation_Cc()
		{
			AppendLikeExpression(BASE_FIELD_NAME + "Viewers", EscapeSqlString(Username), Operator.And);
		}

		protected virtual void AppendStatusOptions()
		{
			switch (StatusOpt)
			{
				case StatusOptions.Unread:
					AppendStatus_Unread(Operator.And);
					break;
				case StatusOptions.Open:
					AppendStatus_Open(Operator.And);
					break;
				case StatusOptions.Completed:
					AppendStatus_Completed(Operator.And);
					break;
				case StatusOptions.All:
					break;
				default:
					throw new NotImplementedException();
			}
		}

		protected virtual void AppendStatus_Unread(Operator op)
		{
			AppendEqualsExpression("urn:schemas:httpmail:read", 0, op);
		}

		protected virtual void AppendStatus_Open(Operator op)
		{
			AppendActiveStatuses(op);
		}

		private void AppendActiveStatuses(Operator op)
		{
			// An item matches if its status is any one of these, joined with OR inside one
			// bracketed group.
			StatusEnum[] activeStatuses =
				{
					(StatusEnum.Created),
					(StatusEnum.Modified),
					(StatusEnum.Sent),
					(StatusEnum.Pending),
					(StatusEnum.Expired),
					(StatusEnum.Accepted),
					(StatusEnum.WaitingForSubtasks),
					(StatusEnum.MeetingTaskStarted),
					(StatusEnum.Expired)
				};

			AppendStatuses(op, activeStatuses);
		}

		/// <summary>
		/// Writes op, then one bracketed group: the first status gets no operator and the rest get
		/// OR. For example, two statuses with And give " AND ((A...) OR (B...))". Null or empty
		/// input throws before anything is written.
		/// </summary>
		protected void AppendStatuses(Operator op, StatusEnum[] statuses)
		{
			if (statuses == null)
			{
				throw new ArgumentNullException("statuses");
			}
			if (statuses.Length == 0)
			{
				throw new ArgumentException("List of statuses must not be empty.", "statuses");
			}

			AppendOperator(op);
			_filter.Append("(");

			bool first = true;
			foreach (StatusEnum status in statuses)
			{
				AppendStatus(status, first ? Operator.None : Operator.Or);
				if (first)
				{
					first = false;
				}
			}

			_filter.Append(")");
		}

		protected void AppendStatus(StatusEnum status, Operator op)
		{
			AppendOperator(op);
			// Checks both the plain and the type-suffixed property name, so an item matches when
			// either one holds the status number. Unlike the doc-type value, this number is not
			// quoted.
			_filter.AppendFormat("(\"{0}\" = {1} or \"{2}\" = {1})", USER_STATUS_FIELD, (int)status, USER_STATUS_FIELD_WITH_TYPE_CODE);
		}

		protected void AppendOperator(Operator op)
		{
			// None appends nothing, which is how the first clause of a group avoids a leading
			// operator.
			switch (op)
			{
				case Operator.And:
					_filter.Append(" AND ");
					break;
				case Operator.Or:
					_filter.Append(" OR ");
					break;
			}
		}

		protected void AppendLikeExpression(string fieldName, string value, Operator op)
		{
			AppendOperator(op);
			// Wraps the value in % wildcards so it matches anywhere in the field text. Callers
			// pass an already escaped value.
			_filter.AppendFormat("\"{0}\" like '%{1}%' ", fieldName, value);
		}

		protected void AppendEqualsExpression(string fieldName, int value, Operator op)
		{
			AppendOperator(op);
			_filter.AppendFormat("\"{0}\" = {1} ", fieldName, value);
		}

		protected void AppendEqualsExpression(string fieldName, string value, Operator op)
		{
			AppendOperator(op);
			_filter.AppendFormat("\"{0}\" = '{1}' ", fieldName, value);
		}

		private string EscapeSqlString(string s)
		{
			// Doubles single quotes so a name like O'Neil stays inside its quoted literal.
			return s.Replace("'", "''");
		}
	}
}
