/*
 * Forwards the report operations of IReports to the IReportsHandler obtained from the inherited
 * GetRemoteObject on each call, passing arguments unchanged and returning results as is. None of
 * these methods, including DeleteReports and UpdateReports, report changes to EntityEventsHelper
 * the way EntityAPI's updates do. The class holds no state of its own, so its instances are
 * interchangeable.
 */
#region
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.IpcProcess.Reports;
using SelraNia.Common.Logging;
using SelraNia.Common.DataSets;
using SelraNia.Common.ReportService;
using SelraNia.Client.Common.Interfaces.ClientProxy;

#endregion
namespace SelraNia.Client.Process.Proxy.API
{
    public class ReportsAPI : Base, IReports
    {
        #region IReports Members

        #region Repository Methods

        public CEntityList GetAllAvailableReports(long accountID)
        {
            return GetRemoteObject<IReportsHandler>().GetAllAvailableReports(accountID);
        }

        /// <summary>
        /// AddToFavorites, RemoveFromFavorites and DeleteReports take arrays, so several reports
        /// are handled in one handler call, and they return nothing.
        /// </summary>
        public void AddToFavorites(long accountID, long[] reportIDs)
        {
            GetRemoteObject<IReportsHandler>().AddToFavorites(accountID, reportIDs);
        }

        public void RemoveFromFavorites(long accountID, long[] reportIDs)
        {
            GetRemoteObject<IReportsHandler>().RemoveFromFavorites(accountID, reportIDs);
        }

        public void DeleteReports(long accountID, long[] reportIDs)
        {
            GetRemoteObject<IReportsHandler>().DeleteReports(accountID, reportIDs);
        }

        public ReportDataSet[] GetReportsByIDs(long accountID, long[] reportIDs)
        {
            return GetRemoteObject<IReportsHandler>().GetReportsByIDs(accountID, reportIDs);
        }

        public ReportDataSet[] UpdateReports(long accountID, ReportDataSet[] reportDataSets)
        {
            return GetRemoteObject<IReportsHandler>().UpdateReports(accountID, reportDataSets);
        }

        #endregion

        #region OCCM Methods

        public void OpenReport(long accountID, ReportDataSet reportDataSet)
        {
            GetRemoteObject<IReportsHandler>().OpenReport(accountID, reportDataSet);
        }

        public EntityIDDataSet GetEntityIDs(long accountID, long reportID)
        {
            return GetRemoteObject<IReportsHandler>().GetEntityIDs(accountID, reportID);
        }

        /// <summary>
        /// Returns a jagged array of cells; includeHeaderCells is passed to the handler, which
        /// decides whether header cells appear in the result.
        /// </summary>
        public ReportCell[][] GetReportData(long accountID, long reportID, long[] entityIDs, bool includeHeaderCells)
        {
            return GetRemoteObject<IReportsHandler>().GetReportData(accountID, reportID, entityIDs, includeHeaderCells);
        }

        /// <summary>
        /// The old file and the result travel as strings. The parameter name marks oldFileBase64 as
        /// Base64 text, and this method neither encodes nor decodes it.
        /// </summary>
        public string GetExcelReport(long accountID, long reportID, long[] entityIDs, string oldFileBase64)
        {
            return GetRemoteObject<IReportsHandler>().GetExcelReport(accountID, reportID, entityIDs, oldFileBase64);
        }

        public string GetExcelByViewID(long accountID, long viewID, string additionalInfo)
        {
            return GetRemoteObject<IReportsHandler>().GetExcelByViewID(accountID, viewID, additionalInfo);
        }

        /// <summary>
        /// Returns nothing, so, as with OpenReport, the caller gets no result back from this call.
        /// </summary>
        public void OpenView(long accountID, long viewID, string base64String)
        {
            GetRemoteObject<IReportsHandler>().OpenView(accountID, viewID, base64String);
        }

        #endregion

        #endregion
    }
}
