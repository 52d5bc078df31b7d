/*
 * Report operations for one account: listing, favorites, deleting, fetching and updating report
 * data sets, and pulling cell data or Excel output for chosen entities.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.ReportService;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
	public interface IReports
	{
		CEntityList GetAllAvailableReports(long accountID);
		void AddToFavorites(long accountID, long[] reportIDs);
		void RemoveFromFavorites(long accountID, long[] reportIDs);
		void DeleteReports(long accountID, long[] reportIDs);
		ReportDataSet[] GetReportsByIDs(long accountID, long[] reportIDs);
		void OpenReport(long accountID, ReportDataSet reportDataSet);
		ReportDataSet[] UpdateReports(long accountID, ReportDataSet[] reportDataSets);

		EntityIDDataSet GetEntityIDs(long accountID, long reportID);
		/// <summary>
		/// Returns a jagged array of cells, and includeHeaderCells decides whether header cells are
		/// part of it.
		/// </summary>
		ReportCell[][] GetReportData(long accountID, long reportID, long[] entityIDs, bool includeHeaderCells);

		/// <summary>
		/// The Excel result comes back as a string, not bytes. A previous file is passed in as a
		/// string as well.
		/// </summary>
		string GetExcelReport(long accountID, long reportID, long[] entityIDs, string oldFileBase64);

		string GetExcelByViewID(long accountID, long viewID, string additionalInfo);

		void OpenView(long accountID, long viewID, string base64String);

	}
}
