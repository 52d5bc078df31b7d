/*
 * Task items count as completed only at the Completed status; everything else follows the base
 * filter.
 */
using SelraNia.Common.Types;

namespace SelraNia.Office.OutlookAddIn.UI.Filters
{
	internal class TaskFilter : Filter
	{
		protected override ABMailType MailType
		{
			get { return ABMailType.Task; }
		}

		protected override void AppendStatus_Completed(Operator op)
		{
			AppendStatus(StatusEnum.Completed, op);
		}
	}
}
