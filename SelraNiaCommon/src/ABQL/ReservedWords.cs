/*
 * Groups the words ABQL treats as reserved into nested enums; member names are written straight
 * into query text, as DateDescriptor does with date constants, units and functions.
 */
using System.Xml.Serialization;

namespace SelraNia.Common.ABQL
{
	/// <summary>
	/// Central container for words with special meaning in ABQL.
	/// </summary>
	public class ReservedWords
	{
		public enum Aggregates
		{
			Avg,
			Count,
			Min,
			Max,
			Sum,
			StDev,
			StDevP,
			Var,
			VarP
		}

		public enum DateConstants
		{
			Today,
			Yesterday,
			Tomorrow,
			ThisWeek,
			LastWeek,
			NextWeek,
			ThisMonth,
			LastMonth,
			NextMonth,
			ThisQuarter,
			LastQuarter,
			NextQuarter,
			ThisYear,
			LastYear,
			NextYear,
			Following,
			Previous
		}

		public enum DateUnits
		{
			Days,
			Weeks,
			Months,
			Quarters,
			Years
		}

		public enum Directives
		{
			User,
			UserEmail,
			Param,
			Folders,
			DeletedState,
			Employees
		}

		[XmlRoot(Namespace = "SelraNia.Common.ABQL.ReservedWords")]
		public enum Fields
		{
			ID
		}

		public enum Functions
		{
			/// <summary>
			/// A positive offset picks NextX and any other picks LastX, with the absolute offset,
			/// so -3 Days becomes LastX(3,Days).
			/// </summary>
			LastX,
			NextX
		}

		public enum Objects
		{
			Doc,
			Parent,
			Child,
			Ancestor,
			Descendant,
			Activity,
			Attachment,
			Recipient,
			Template,
			Folder,
			AllRecipients,
			Creator,
			Group,
			F
		}
	}
}
