/*
 * Filters decision items: the open option matches only the Opened status, and the completed option
 * matches only Decided.
 */
using SelraNia.Common.Types;

namespace SelraNia.Office.OutlookAddIn.UI.Filters
{
	internal class DecisionFilter : Filter
	{
		protected override void AppendStatus_Open(Operator op)
		{
			AppendStatus(StatusEnum.Opened, op);
		}

		protected override void AppendStatus_Completed(Operator op)
		{
			AppendStatus(StatusEnum.Decided, op);
		}

		protected override ABMailType MailType
		{
			get { return ABMailType.Decision; }
		}
	}
}
