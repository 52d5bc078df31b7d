// Stands in for the SelraNia server's ReportAPI.asmx (SOAP namespace http://selrania.com/webservices/):
// saved reports and their data, read from the stored items.
using System.Data;
using System.Linq;
using System.Web.Services;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.ReportService;
using SelraNia.Common.Types;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The report service.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "ReportAPISoap", Namespace = Namespace)]
    public class ReportAPI : ServiceBase
    {
        [WebMethod]
        [return: XmlArrayItem("ReportDataSet")]
        public ReportDataSet[] GetReportsByIDs(long accountID, long[] reportIDs)
        {
            long account = Account(accountID);
            return Read(() => (reportIDs ?? new long[0]).Select(Reports.Find)
                .Where(r => r != null && Reports.RightOf(r, account) != ReportAccessRight.None)
                .Select(r => Reports.View(r, account)).ToArray());
        }

        /// <summary>
        /// Stores new reports (ID not the server's) and the changes to those the account
        /// administers.
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("ReportDataSet")]
        public ReportDataSet[] UpdateReports(long accountID, [XmlArrayItem("ReportDataSet")] ReportDataSet[] reportDataSets)
        {
            long account = Account(accountID);
            return Change(() => (reportDataSets ?? new ReportDataSet[0]).Select(r => Reports.View(Reports.Save(r, account), account)).ToArray());
        }

        [WebMethod]
        public void DeleteReports(long accountID, long[] reportIDs)
        {
            long account = Account(accountID);
            Change(() =>
            {
                foreach (long id in reportIDs ?? new long[0])
                {
                    ReportDataSet report = Reports.Get(id, account);
                    if (Reports.RightOf(report, account) != ReportAccessRight.Administrator)
                    {
                        throw Fail(ServerErrorCodes.NO_PERMISSION, "User #" + account + " may not delete report #" + id + ".");
                    }
                    S.Reports.Remove(report);
                    foreach (DataRow row in S.Favorites.Select("Kind = 'Report' AND EntityID = " + id))
                    {
                        S.Favorites.Rows.Remove(row);
                    }
                }
            });
        }

        [WebMethod]
        public void AddToFavorites(long accountID, long[] reportIDs)
        {
            long account = Account(accountID);
            Change(() =>
            {
                foreach (long id in reportIDs ?? new long[0])
                {
                    Reports.Get(id, account);
                }
                Favorites.Add(account, "Report", reportIDs ?? new long[0]);
            });
        }

        [WebMethod]
        public void RemoveFromFavorites(long accountID, long[] reportIDs)
        {
            long account = Account(accountID);
            Change(() => Favorites.Remove(account, "Report", reportIDs ?? new long[0]));
        }

        [WebMethod]
        public CEntityList GetAllAvailableReports(long accountID)
        {
            long account = Account(accountID);
            return Read(() => Reports.List(Reports.Available(account), account));
        }

        /// <summary>
        /// The items the report's criteria find for the account.
        /// </summary>
        [WebMethod]
        public EntityIDDataSet GetEntityIDs(long accountID, long reportID)
        {
            long account = Account(accountID);
            return Read(() => Searches.Ids(Reports.EntityIDs(Reports.Get(reportID, account), account)));
        }

        /// <summary>
        /// The report's rows for the items (a header row first when asked).
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("ArrayOfReportCell")]
        [return: XmlArrayItem(NestingLevel = 1)]
        public ReportCell[][] GetReportData(long accountID, long reportID, long[] entityIDs, bool includeHeaderCells)
        {
            long account = Account(accountID);
            return Read(() => Reports.Data(Reports.Get(reportID, account), entityIDs ?? new long[0], account, includeHeaderCells));
        }

        /// <summary>
        /// The report's items as the Excel add-in's workbook, Base64-encoded (a new workbook: the
        /// client's earlier file is not reused).
        /// </summary>
        [WebMethod]
        public string GetExcelReport(long accountID, long reportID, long[] entityIDs, string oldFileBase64)
        {
            long account = Account(accountID);
            return Read(() => Reports.Excel(Reports.Get(reportID, account), entityIDs ?? new long[0], account, CallerID));
        }
    }
}
