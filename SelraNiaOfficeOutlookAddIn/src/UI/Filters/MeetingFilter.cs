/*
 * Meeting items count as completed only when their status is MeetingEnded; every other step uses
 * the base behavior.
 */
using SelraNia.Common.Types;

namespace SelraNia.Office.OutlookAddIn.UI.Filters
{
	internal class MeetingFilter : Filter
	{
		protected override void AppendStatus_Completed(Operator op)
		{
			AppendStatus(StatusEnum.MeetingEnded, op);
		}

		protected override ABMailType MailType
		{
			get { return ABMailType.Meeting; }
		}
	}
}
