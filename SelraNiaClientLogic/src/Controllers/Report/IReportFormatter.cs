/*
 * Declares a report formatter that takes report cells in batches, is finalized with a cancelled
 * flag and exposes error and cancelable before-view events, alongside an export-completed
 * delegate.
 */
using System;
using System.ComponentModel;
using SelraNia.Client.Common;
using SelraNia.Common.ReportService;

namespace SelraNia.Client.Logic.Controllers.Report
{
	public delegate void ReportExportCompletedEventHandler(object sender, ReportExportCompletedEventArgs args);

	internal interface IReportFormatter
	{
		void Initialize ();
		void FinalizeWork (bool cancelled);

		void ProcessBatch (ReportCell[][] cells);

		string GetWarningMessage ();

		event EventHandler<EventArgs<Exception>> Error;
		event CancelEventHandler BeforeView;
	}
}
