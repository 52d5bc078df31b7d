// Stands in for the SelraNia dashboard's DataHandler.ashx as the viewer add-in (023 DashboardHandler)
// calls it: Key=GetAttachment&AttachID=.. answers the file; Key=AddAttachment&DocID=..&DelegateID=..
// &Name=.. and Key=ReplaceAttachment&..&AttachID=.. store the request's body as the item's attachment.
using System;
using System.IO;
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
                long account = delegateID > 0 ? delegateID : callerID;
                if (!Users.MayActFor(callerID, account))
                {
                    throw new InvalidOperationException("User #" + callerID + " may not act for user #" + account + ".");
                }
                switch (key)
                {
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
