/*
 * Registered under the attribute's name. It carries the same twelve report methods, with the same
 * signatures, as IReports.
 */
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.ReportService;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Reports
{
	[WellKnownClientType("reportshandler.rem")]
	public interface IReportsHandler
	{
		CEntityList GetAllAvailableReports(long accountID);
		void AddToFavorites(long accountID, long[] reportIDs);
		void RemoveFromFavorites(long accountID, long[] reportIDs);
		void DeleteReports(long accountID, long[] reportIDs);
		ReportDataSet[] GetReportsByIDs(long accountID, long[] reportIDs);
		void OpenReport(long accountID, ReportDataSet reportDataSet);
		ReportDataSet[] UpdateReports(long accountID, ReportDataSet[] reportDataSets);

		EntityIDDataSet GetEntityIDs(long accountID, long reportID);
		ReportCell[][] GetReportData(long accountID, long reportID, long[] entityIDs, bool includeHeaderCells);

		/// <summary>
		/// Excel output travels as a string, and the previous file is passed in as a string too.
		/// </summary>
		string GetExcelReport(long accountID, long reportID, long[] entityIDs, string oldFileBase64);

		string GetExcelByViewID(long accountID, long viewID, string additionalInfo);

		/// <summary>
		/// Opening a view takes its ID plus a string payload rather than a data set.
		/// </summary>
		void OpenView(long accountID, long viewID, string base64String);
	}
}
