/*
 * Event data for a finished report export; it carries a read-only count of errors recorded during
 * the export.
 */
using System;

namespace SelraNia.Client.Logic.Controllers.Report
{
	public class ReportExportCompletedEventArgs : EventArgs
	{
		private Int32 _errorCount;
		public ReportExportCompletedEventArgs(Int32 errorCount)
		{
			this._errorCount = errorCount;
		}

		public Int32 ErrorCount
		{
			get { return _errorCount; }
		}
	}
}
