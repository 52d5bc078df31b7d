/*
 * Maps each supported mail type to one filter instance, created once. Every call for the same type
 * returns that same object, so field values set by one caller remain for the next.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Types;

namespace SelraNia.Office.OutlookAddIn.UI.Filters
{
	internal static class FilterFactory
	{
		private static readonly Dictionary<ABMailType, Filter> _filters =
			new Dictionary<ABMailType, Filter>
				{
					{ABMailType.Decision, new DecisionFilter()},
					{ABMailType.Meeting, new MeetingFilter()},
					{ABMailType.MTD, new MTDFilter()},
					{ABMailType.Task, new TaskFilter()},
				};

		public static Filter CreateFilter(ABMailType mailType)
		{
			if (!_filters.ContainsKey(mailType))
			{
				throw new NotSupportedException(string.Format("ABMailType '{0}' is not supported.", mailType));
			}
			return _filters[mailType];
		}
	}
}
