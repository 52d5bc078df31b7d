/*
 * Carries a fixed status text and completed count to report event handlers. Both values are set in
 * the constructor and cannot change afterwards.
 */
using System;

using SelraNia.Common.ClientDataSets;

using SelraNia.Shared.Resources.Messages;


namespace SelraNia.Common.ReportService
{
	public class ReportEventArgs : EventArgs
	{
		private readonly string _status;
		private readonly int _completed;

		public ReportEventArgs(string status, int completed)
		{
			_status = status;
			_completed = completed;
		}

		public string Status
		{
			get
			{
				return _status;
			}
		}

		public int Completed
		{
			get
			{
				return _completed;
			}
		}
	}
}
