/*
 * Handles report and view requests from the client process. Most members pass the call to the
 * ReportAPI singleton inside the same two catch clauses, returning null after a handled failure.
 * GetReportData, GetExcelReport and GetEntityIDs forward with no catch, so their exceptions reach
 * the caller. GetExcelByViewID instead builds a key/value request for
 * DashboardHandler.GetResponse. OpenReport and OpenView defer their work to a one-shot 500 ms
 * System.Timers.Timer; on the timer's thread they write an Excel file from Base64 data and start a
 * process on it, so both return before the file exists.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using SelraNia.Common;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Properties;
using SelraNia.Common.Types;
using SelraNia.Client.Logic;
using SelraNia.Client.UI;
using SelraNia.Client.Web;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.ReportService;
using SelraNia.Client.Process.Folders;
using SelraNia.Client.Common.Interfaces.IpcProcess.Reports;
using SelraNia.Client.Logic.Controllers.Report;
using System.IO;
using System.Diagnostics;
using SelraNia.Client.Web.HttpHandlers;
using static SelraNia.Client.Logic.Controllers.Report.ExcelFormatter;

namespace SelraNia.Client.Process.RemoteObjects
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to its assembly.
    /// </summary>
    class ReportsHandler : BaseHandler, IReportsHandler
    {
        public void AddToFavorites(long accountID, long[] reportIDs)
        {
            try
            {
                ReportAPI.Instance.AddToFavorites(accountID, reportIDs);
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                HandleSoapException(ex);
            }
            catch (System.Net.WebException ex)
            {
                HandleWebException(ex);
            }
        }

        public void DeleteReports(long accountID, long[] reportIDs)
        {
            try
            {
                ReportAPI.Instance.DeleteReports(accountID, reportIDs);
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                HandleSoapException(ex);
            }
            catch (System.Net.WebException ex)
            {
                HandleWebException(ex);
            }
        }

        public CEntityList GetAllAvailableReports(long accountID)
        {
            // Null fallback, unlike the empty data sets of the folder handler; callers must check
            // for null after a handled failure.
            CEntityList result = null;
            try
            {
                result = ReportAPI.Instance.GetAllAvailableReports(accountID);
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                HandleSoapException(ex);
            }
            catch (System.Net.WebException ex)
            {
                HandleWebException(ex);
            }

            return result;
        }
        
        public ReportDataSet[] GetReportsByIDs(long accountID, long[] reportIDs)
        {
            ReportDataSet[] result = null;
            try
            {
                result = ReportAPI.Instance.GetReportsByIDs(accountID, reportIDs);
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                HandleSoapException(ex);
            }
            catch (System.Net.WebException ex)
            {
                HandleWebException(ex);
            }

            return result;
        }

        public void OpenReport(long accountID, ReportDataSet reportDataSet)
        {
            // This log line runs before the try and reads the first row of ABReports, so an
            // exception here goes to the caller instead of the log.
            Log.ClientLog.Debug("Entering OpenReport, accoundID: " + accountID + ", reportID: " + reportDataSet.ABReports[0].ReportID);
            try
            {
                // System.Timers.Timer raises Elapsed on a thread pool thread, so the export runs
                // off the calling thread after about half a second and OpenReport returns at once.
                var timer = new System.Timers.Timer {Interval = 500};
                
                timer.Elapsed += (sender, e) =>
                {
                    // The timer repeats by default; stopping it first makes the handler run once
                    // even when the export outlasts the 500 ms interval.
                    timer.Stop();
                    // The timer would drop an exception of this handler, so the handler logs its own.
                    try
                    {
                        ReportExporter reportExporter = new ReportExporter(accountID, reportDataSet);
                        // The entity IDs come from the exporter itself and are fed straight back
                        // into GetReportString.
                        long[] entityIDs = reportExporter.GetEntityIDs();
                        string savedPath = "";
                        // The exporter chooses the save path and passes it back through the out
                        // argument. The data comes back as Base64 and is decoded to raw file bytes.
                        var result = Convert.FromBase64String(reportExporter.GetReportString(entityIDs, out savedPath));
                        // WriteAllBytes creates or overwrites the file at savedPath.
                        File.WriteAllBytes(savedPath, result);
                        // Starts a process with the saved file as its FileName; the Process object
                        // is not kept.
                        new System.Diagnostics.Process
                        {
                            StartInfo = new ProcessStartInfo {FileName = savedPath}
                        }.Start();
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("Excel report failed to open report ", ex);
                    }
                };
                timer.Start();
            }
            catch (Exception e)
            {
                // Only timer setup can fail here; failures inside the handler are caught and
                // logged by the inner catch.
                Log.ClientLog.Error("Excel report failed to open report ", e);
            }
        }

        public void RemoveFromFavorites(long accountID, long[] reportIDs)
        {
            try
            {
                ReportAPI.Instance.RemoveFromFavorites(accountID, reportIDs);
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                HandleSoapException(ex);
            }
            catch (System.Net.WebException ex)
            {
                HandleWebException(ex);
            }
        }

        public ReportDataSet[] UpdateReports(long accountID, ReportDataSet[] reportDataSets)
        {
            ReportDataSet[] result = null;
            try
            {
                result = ReportAPI.Instance.UpdateReports(accountID, reportDataSets);

            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                HandleSoapException(ex);
            }
            catch (System.Net.WebException ex)
            {
                HandleWebException(ex);
            }

            return result;
        }

        public ReportCell[][] GetReportData(long accountID, long reportID, long[] entityIDs, bool includeHeaderCells)
        {
            // No catch here: SOAP and web failures propagate to the caller, unlike the wrapped
            // members above.
            return ReportAPI.Instance.GetReportData(accountID, reportID, entityIDs, includeHeaderCells);
        }

        public string GetExcelReport(long accountID, long reportID, long[] entityIDs, string oldFileBase64)
        {
            // oldFileBase64 goes to the server as is, and the server's string comes back
            // unchanged.
            return ReportAPI.Instance.GetExcelReport(accountID, reportID, entityIDs, oldFileBase64);
        }

        public EntityIDDataSet GetEntityIDs(long accountID, long reportID)
        {
            return ReportAPI.Instance.GetEntityIDs(accountID, reportID);
        }

        public string GetExcelByViewID(long accountID, long viewID, string additionalInfo)
        {
            // Keys are fixed names: the request type is GetExcelView and accountID is sent under
            // UserID. For accountID 7 and viewID 12 the values are "7" and "12".
            var list = new List<KeyValue>
            {
                new KeyValue {Key = "Key", Value = "GetExcelView"},
                new KeyValue {Key = "UserID", Value = accountID.ToString()},
                new KeyValue {Key = "ViewID", Value = viewID.ToString()},
                new KeyValue {Key = "AdditionalInfo", Value = additionalInfo}
            };
            // Whatever DashboardHandler.GetResponse returns is passed back unchanged, with no
            // exception handling.
            return DashboardHandler.GetResponse(list);
        }

        public void OpenView(long accountID, long viewID, string base64String)
        {
            Log.ClientLog.Debug("Entering OpenView, accoundID: " + accountID + ", viewID: " + viewID);
            try
            {
                // Deferred the same way as OpenReport, so a failure during writing or opening
                // happens on the timer thread and is logged there.
                var timer = new System.Timers.Timer {Interval = 500};

                timer.Elapsed += (sender, e) =>
                {
                    timer.Stop();
                    try
                    {
                        var reportFolder = GetReportFolder();
                        // The name depends only on view and account, e.g. viewID 12 and accountID
                        // 7 give ViewReport_12_7.xlsx, so repeated opens reuse one path.
                        var fileName = $"ViewReport_{viewID}_{accountID}.xlsx";
                        var path = System.IO.Path.Combine(reportFolder, fileName);
                        // The old file is deleted first. If it is still open in another program,
                        // Delete throws, the new export is not written and the failure is logged.
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }
                        // Decoding comes after the delete, so invalid Base64 throws a
                        // FormatException, leaves no file at path, and is logged below.
                        var file = Convert.FromBase64String(base64String);
                        File.WriteAllBytes(path, file);
                        new System.Diagnostics.Process
                        {
                            StartInfo = new ProcessStartInfo {FileName = path}
                        }.Start();
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("Failed to open view ", ex);
                    }
                };
                // Starts the countdown; the method returns before the file is written.
                timer.Start();
            }
            catch (Exception e)
            {
                // Covers only timer creation and start, as in OpenReport.
                Log.ClientLog.Error("Failed to open view ", e);
            }
        }
    }
}
