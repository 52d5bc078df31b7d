/*
 * Builds new report datasets for a user, seeding a principal row, a rights row and one report row
 * whose criteria are stored as search-dataset XML. DuplicateReport builds on CreateReport, then
 * copies only the source's criteria and report fields into the new report. Before the criteria are
 * copied, clearAdminSearchPermission resets the cross-data flag when the server says the user may
 * not create admin searches.
 */
using System;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Factories
{
   public class ReportFactory
    {
       /// <summary>
       /// creates new report
       /// </summary>
       /// <param name="userID"></param>
       public static ReportDataSet CreateReport(long userID)
       {
           // An empty search dataset is serialised as the criteria.
           return CreateReport(userID, new CSearchDataSet());
       }

       /// <summary>
       /// creates new report
       /// </summary>
       /// <param name="userID"></param>
       public static ReportDataSet CreateReport(long userID, CSearchDataSet criterias)
       {
           var dsReport = new ReportDataSet();

           ReportDataSet.PrincipalsRow row;

           // The same principal row is passed to the report row as several references, and the
           // user name is read from the proxy.
           row = dsReport.Principals.AddPrincipalsRow(userID, 0, ClientProxy.Instance.DelegateAgentAPI.UserName
               , 1, string.Empty, string.Empty, string.Empty);
                                              
           dsReport.Rights.AddRightsRow(row, 2);

           dsReport.ABReports.AddABReportsRow(-1, row, row, DateTime.Now
               , row, string.Empty, string.Empty, 0
               , criterias.GetXml(), 0
               , true, true, true, false, false);

          return dsReport;
        }

       /// <summary>
       /// clears admin search permission
       /// </summary>
       /// <param name="criterias"></param>
       /// <param name="userID"></param>
       /// <returns></returns>
       private static string clearAdminSearchPermission(string criterias, long userID)
       {
           // Empty text and text ending in "/>" are returned unchanged without parsing or a server
           // call.
           if (string.IsNullOrEmpty(criterias) || criterias.Trim().EndsWith("/>")) return criterias;

           var searchDataSet = new CSearchDataSet();
           searchDataSet.ReadXml(new System.IO.StringReader(criterias));
                                 
           // Starts true, so a failed settings call leaves the criteria untouched; the failure is
           // only logged.
           var val = true;
           try
           {
               val = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(userID).CanCreateAdminSearch;
           }
           catch (Exception exp)
           {
               SelraNia.Common.Logging.Log.ClientLog.Error("Failed to  set user role's permission for create/ edit serch (Factory)", exp);
           }

           // Requires at least one Search row. Example: CrossData 1 and permission false gives
           // CrossData 0; any other combination is kept.
           if (!searchDataSet.Search[0].IsCrossDataNull() && searchDataSet.Search[0].CrossData == 1 && !val)
           {
               searchDataSet.Search[0].CrossData = 0;
           }

           return searchDataSet.GetXml();
       }

       /// <summary>
       /// duplicates report
       /// </summary>
       /// <param name="userID"></param>
       /// <param name="dataSet"></param>
       /// <returns></returns>
       public static ReportDataSet DuplicateReport(long userID, ReportDataSet dataSet)
        {
            // Stays null when the source has no report row, so callers must handle a null result.
            ReportDataSet newReport = null;
            if (dataSet.ABReports.Rows.Count > 0)
            {
                newReport = CreateReport(userID);
                // Only the first source report row's criteria are copied, after the permission
                // filter; the rest of the report row comes from CreateReport.
                newReport.ABReports[0].Criterias = clearAdminSearchPermission(dataSet.ABReports[0].Criterias, userID);

                foreach (ReportDataSet.ReportFieldsRow reportField in dataSet.ReportFields.Rows)
                {
                    // ImportRow copies each field row's values and row state into the new report.
                    newReport.ReportFields.ImportRow(reportField);
                }
            }

            return newReport;
        }
    }
}
