// Stands in for the SelraNia dashboard's DataHandler.ashx as the viewer add-in (023 DashboardHandler)
// calls it: Key=GetAttachment&AttachID=.. answers the file; Key=AddAttachment&DocID=..&DelegateID=..
// &Name=.. and Key=ReplaceAttachment&..&AttachID=.. store the request's body as the item's attachment.
// The client process (005 DashboardHandler) posts the user look-ups (GetUserName, GetUserEmail,
// GetUsersString, ProcessManagerOf), its log (SendClientLogToSystem) and a view's workbook (GetExcelView).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Server
{
    /// <summary>
    /// The dashboard's attachment handler. The account is DelegateID when given (the caller must be
    /// it or its delegate), else the caller.
    /// </summary>
    public class DataHandler : IHttpHandler
    {
        private static readonly string[] ClientProcessKeys = { "GetUserName", "GetUserEmail", "GetUsersString", "ProcessManagerOf", "SendClientLogToSystem", "GetExcelView" };

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            string key = Param(request, "Key");
            try
            {
                long callerID = (long)context.Items[IdentityModule.CallerKey];
                long delegateID = Number(request, "DelegateID", 0);
                long account = Account(callerID, delegateID > 0 ? delegateID : callerID);
                string text;
                switch (key)
                {
                    case "GetUserName":
                    case "GetUserEmail":
                        long userID = Number(request, "UserID", 0);
                        lock (Store.Sync)
                        {
                            text = key == "GetUserName" ? Users.Name(userID) : Users.Email(userID);
                        }
                        Send(context.Response, text);
                        return;
                    case "GetUsersString":
                        lock (Store.Sync)
                        {
                            text = UsersByEmails(Param(request, "Emails"));
                        }
                        Send(context.Response, text);
                        return;
                    case "ProcessManagerOf":
                        lock (Store.Sync)
                        {
                            text = ProcessManagerOf(Account(callerID, Number(request, "UserID", 0)));
                        }
                        Send(context.Response, text);
                        return;
                    case "SendClientLogToSystem":
                        StoreClientLog(Account(callerID, Number(request, "PrincipalID", 0)), Param(request, "LogFile"));
                        Answer(context.Response, string.Empty);
                        return;
                    case "GetExcelView":
                        lock (Store.Sync)
                        {
                            text = ExcelView(callerID, Number(request, "UserID", 0), Number(request, "ViewID", 0));
                        }
                        Send(context.Response, text);
                        return;
                    case "GetAttachment":
                        SendAttachment(context.Response, account, Number(request, "AttachID", 0));
                        return;
                    case "AddAttachment":
                    case "ReplaceAttachment":
                        byte[] data = new byte[request.InputStream.Length];
                        request.InputStream.Read(data, 0, data.Length);
                        lock (Store.Sync)
                        {
                            try
                            {
                                StoreAttachment(account, callerID, Number(request, "DocID", 0), key == "ReplaceAttachment" ? Number(request, "AttachID", 0) : 0,
                                    Param(request, "Name"), data);
                                Store.Instance.Save();
                            }
                            catch
                            {
                                Store.Revert();
                                throw;
                            }
                        }
                        Answer(context.Response, string.Empty);
                        return;
                    default:
                        throw new InvalidOperationException("Unknown key '" + key + "'.");
                }
            }
            catch (Exception ex)
            {
                if (Array.IndexOf(ClientProcessKeys, key) >= 0)
                {
                    // The client process reads these answers as the value itself: a failure must not read as one.
                    context.Response.StatusCode = 500;
                }
                Answer(context.Response, ex.Message);
            }
        }

        private static void SendAttachment(HttpResponse response, long account, long attachID)
        {
            string name = null;
            byte[] data = null;
            lock (Store.Sync)
            {
                foreach (CDocDataSet item in Store.Instance.Items)
                {
                    CDocDataSet.AttachmentsRow row = item.Attachments.FindByAttachID(attachID);
                    if (row != null && Items.RightOf(item, account) != DocRightsEnum.NONE)
                    {
                        name = row.IsNull("Name") ? "attachment" : row.Name;
                        data = row.IsNull("BinaryData") ? new byte[0] : row.BinaryData;
                    }
                }
            }
            if (data == null)
            {
                throw new InvalidOperationException("Attachment #" + attachID + " does not exist.");
            }
            response.ContentType = "application/octet-stream";
            response.AddHeader("Content-Disposition", "attachment; filename=" + name);
            response.AddHeader("Content-Size", data.Length.ToString());
            response.BinaryWrite(data);
        }

        /// <summary>
        /// Adds the file to the item (or replaces the data of its attachment), as the item's
        /// UpdateDocs would.
        /// </summary>
        private static void StoreAttachment(long account, long callerID, long docID, long attachID, string name, byte[] data)
        {
            CDocDataSet item = Items.Get(docID, account);
            DocRightsEnum right = Items.RightOf(item, account);
            if (right != DocRightsEnum.ADMINISTRATOR && right != DocRightsEnum.RECIPIENT)
            {
                throw new InvalidOperationException("User #" + account + " may not add attachments to item #" + docID + ".");
            }
            CDocDataSet.AttachmentsRow row;
            if (attachID > 0)
            {
                row = item.Attachments.FindByAttachID(attachID);
                if (row == null)
                {
                    throw new InvalidOperationException("Attachment #" + attachID + " does not exist.");
                }
                Items.AddActivity(item, account, callerID, ActivityTypeEnum.SystemAttachUpdated, row.IsNull("Name") ? string.Empty : row.Name);
            }
            else
            {
                row = item.Attachments.NewAttachmentsRow();
                row.AttachID = Store.Instance.NextID("Attachment");
                row.AttachType = (int)AttachmentTypeEnum.EMBEDDED;
                row.AttachedBy = account;
                if (callerID != account)
                {
                    row.AttachedByDelegate = callerID;
                }
                row.AttachedOn = DateTime.Now;
                item.Attachments.AddAttachmentsRow(row);
                Items.AddActivity(item, account, callerID, ActivityTypeEnum.SystemAttachAdded, name ?? string.Empty);
            }
            if (!string.IsNullOrEmpty(name))
            {
                row.Name = row.DisplayText = Path.GetFileName(name);
            }
            row.BinaryData = data;
            Items.Changed(item, DistributionEventTypeEnum.UPDATE);
        }

        /// <summary>
        /// The account when the caller may act for it (itself or one it is a delegate of).
        /// </summary>
        private static long Account(long callerID, long accountID)
        {
            if (!Users.MayActFor(callerID, accountID))
            {
                throw new InvalidOperationException("User #" + callerID + " may not act for user #" + accountID + ".");
            }
            return accountID;
        }

        /// <summary>
        /// The principals of the e-mails (separated by commas or semicolons) as the client parses
        /// them: "id|name|email" entries separated by commas; unknown e-mails are left out.
        /// </summary>
        private static string UsersByEmails(string emails)
        {
            List<string> entries = new List<string>();
            foreach (string email in (emails ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long id = Users.ByEmail(email.Trim());
                if (id > 0)
                {
                    entries.Add(id + "|" + Users.Name(id) + "|" + Users.Email(id));
                }
            }
            return string.Join(",", entries);
        }

        /// <summary>
        /// The templates (their IDs separated by commas) whose process the account manages. The
        /// store keeps no process-manager role, so these are the templates the account owns or
        /// administers (an ADMINISTRATOR template right of its own or of one of its groups).
        /// </summary>
        private static string ProcessManagerOf(long accountID)
        {
            HashSet<long> principals = new HashSet<long>(Users.GroupsOf(accountID));
            principals.Add(accountID);
            return string.Join(",", Store.Instance.Templates
                .Where(t => (!t.Template[0].IsNull("OwnerID") && t.Template[0].OwnerID == accountID) ||
                    t.TemplateRights.Any(r => principals.Contains(r.PrincipalID) && r.Right == (int)TemplateAccessRightsEnum.ADMINISTRATOR))
                .Select(t => t.Template[0].TemplateID.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Keeps the client's log (Base64 of the log file) in App_Data/ClientLogs, one file per
        /// user and time it was sent.
        /// </summary>
        private static void StoreClientLog(long principalID, string logFile)
        {
            string folder = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "ClientLogs");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, principalID + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + ".log"),
                Convert.FromBase64String(logFile ?? string.Empty));
        }

        /// <summary>
        /// A view (a saved search) as the Excel add-in's workbook, written as GetExcelReport writes
        /// a report's: its items with the columns ID, Subject, To, Due date and Status. The report
        /// stands under the view's negated ID, so the workbook's ID is the view's (positive: a view).
        /// "NoPermission" when the account may not use the view, empty when there is none.
        /// </summary>
        private static string ExcelView(long callerID, long accountID, long viewID)
        {
            CSearchDataSet view = Searches.Find(viewID);
            if (view == null)
            {
                return string.Empty;
            }
            if (!Users.MayActFor(callerID, accountID) || Searches.RightOf(view, accountID) == SearchAccessRight.None)
            {
                return "NoPermission";
            }
            ReportDataSet report = new ReportDataSet();
            ReportDataSet.ABReportsRow row = report.ABReports.NewABReportsRow();
            row.ReportID = -viewID;
            row.Name = Users.Text(view.Search[0], "Name");
            row.StatusColumn = true;
            report.ABReports.AddABReportsRow(row);
            string[] columns = { "DocID", "Subject", "Recipients", "DueDate" };
            for (int i = 0; i < columns.Length; i++)
            {
                report.ReportFields.AddReportFieldsRow(0, columns[i], false, false, false, 0, i);
            }
            return Reports.Excel(report, Searches.Run(view, accountID), accountID, callerID);
        }

        private static void Send(HttpResponse response, string text)
        {
            response.ContentType = "text/plain";
            response.Write(text);
        }

        private static void Answer(HttpResponse response, string error)
        {
            response.ContentType = "application/json";
            StringBuilder text = new StringBuilder();
            foreach (char c in error)
            {
                text.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? " " : c.ToString());
            }
            response.Write("{\"ErrorMsg\":\"" + text + "\"}");
        }

        private static string Param(HttpRequest request, string name)
        {
            return request.QueryString[name] ?? request.Form[name];
        }

        private static long Number(HttpRequest request, string name, long defaultValue)
        {
            long value;
            return long.TryParse(Param(request, name), out value) ? value : defaultValue;
        }
    }
}
