/*
 * Matches items whose document type is either the task or the meeting type. Both Completed and
 * MeetingEnded count as completed, while the open option keeps the base active-status list.
 */
using SelraNia.Common.Types;

namespace SelraNia.Office.OutlookAddIn.UI.Filters
{
	internal class MTDFilter : Filter
	{
		protected override void AppendDocTypeFilter()
		{
			_filter.AppendFormat("(\"{0}\" = '{1}' OR \"{2}\" = '{1}' OR \"{0}\" = '{3}' OR \"{2}\" = '{3}')",
                                 TYPE_VALUE_FIELD, (int)EnumConvert.ToDocTypeEnum(ABMailType.Task), TYPE_VALUE_FIELD_WITH_TYPE_CODE, (int)EnumConvert.ToDocTypeEnum(ABMailType.Meeting));
		}

		protected override ABMailType MailType
		{
			get { return ABMailType.MTD; }
		}

		protected override void AppendStatus_Completed(Operator op)
		{
			StatusEnum[] completedStatuses =
				{
					(StatusEnum.Completed),
					(StatusEnum.MeetingEnded)
				};

			AppendStatuses(op, completedStatuses);
		}
	}
}
