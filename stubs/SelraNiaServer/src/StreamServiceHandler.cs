// Stands in for the SelraNia server's WCF streaming services DocService.svc, TaskService.svc and
// MeetingService.svc (contract namespace http://selrania.com/services/, BasicHttpBinding with MTOM):
// reads the SOAP 1.1 message (MTOM or plain text), unpacks the item and its attachments from the
// stream parts the client packs (021 StreamingServices), runs the operation as the SOAP services do
// and answers DocResult as text SOAP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Helpers;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities.Compressors;
using SelraNia.Server.Services;

namespace SelraNia.Server
{
    /// <summary>
    /// The documents an operation answers (the client's DocWrapper).
    /// </summary>
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/SelraNia.Server.WebApp")]
    public class DocWrapper
    {
        [XmlArray(IsNullable = true, Order = 0)]
        [XmlArrayItem("CDocDataSet", Namespace = "http://schemas.datacontract.org/2004/07/SelraNia.Common.ClientDataSets")]
        public CDocDataSet[] Docs;
    }

    /// <summary>
    /// The handler of the *.svc services.
    /// </summary>
    public class StreamServiceHandler : IHttpHandler
    {
        private const string Ns = "http://selrania.com/services/";
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const long MeetingFilePart = long.MaxValue;

        private static readonly XmlSerializer s_wrapper = new XmlSerializer(typeof(DocWrapper), new XmlRootAttribute("Wrapper") { Namespace = Ns });

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                long callerID = (long)context.Items[IdentityModule.CallerKey];
                byte[] body = new byte[context.Request.InputStream.Length];
                context.Request.InputStream.Read(body, 0, body.Length);
                Dictionary<string, byte[]> attachments;
                XmlDocument envelope = ReadMessage(context.Request.ContentType, body, out attachments);
                XmlElement header = Child(envelope.DocumentElement, "Header");
                XmlElement request = Child(envelope.DocumentElement, "Body").ChildNodes.OfType<XmlElement>().First();
                string action = (context.Request.Headers["SOAPAction"] ?? string.Empty).Trim('"');
                string operation = action.Substring(action.LastIndexOf('/') + 1);

                long account = long.Parse(Text(header, "AccoutID") ?? "0");
                if (!Users.MayActFor(callerID, account))
                {
                    throw new InvalidOperationException("User #" + callerID + " may not act for user #" + account + ".");
                }
                byte[] meetingFile;
                CDocDataSet data = Unpack(StreamBytes(Child(request, "Stream"), attachments), header, out meetingFile);

                CDocDataSet result;
                lock (Store.Sync)
                {
                    try
                    {
                        result = Items.View(Run(operation, data, header, account, callerID, meetingFile), account);
                        Store.Instance.Save();
                    }
                    catch
                    {
                        Store.Revert();
                        throw;
                    }
                }
                Answer(context.Response, result);
            }
            catch (Exception ex)
            {
                Fault(context.Response, ex);
            }
        }

        /// <summary>
        /// Runs the operation named by the SOAP action on the unpacked item.
        /// </summary>
        private static CDocDataSet Run(string operation, CDocDataSet data, XmlElement header, long account, long callerID, byte[] meetingFile)
        {
            string comment = Text(header, "Comment");
            string richComment = Text(header, "RichComment");
            switch (operation)
            {
                case "CreateDoc":
                    return Items.Create(data, account, callerID);
                case "UpdateDoc":
                    return Items.Update(data, account, callerID, false);
                case "StartItem":
                    return Items.Start(data, account, callerID);
                case "SendItemByEmail":
                    CDocDataSet sent = Items.Get(data.PrimaryDoc.DocID, account);
                    Items.SentByEmail(sent, account, callerID, (SendEmailOptions)Enum.Parse(typeof(SendEmailOptions), Text(header, "Options") ?? "None"));
                    return sent;
                case "Complete":
                case "Freeze":
                case "Cancel":
                    CDocDataSet task = Items.Update(data, account, callerID, false);
                    CompleteActionEnum completeAction = operation == "Complete" ? CompleteActionEnum.COMPLETE : operation == "Freeze" ? CompleteActionEnum.FREEZE : CompleteActionEnum.CANCEL;
                    Items.Complete(task, account, callerID, completeAction, comment, richComment, Text(header, "MoveToRecycle") == "true");
                    Items.Changed(task, DistributionEventTypeEnum.COMPLETE);
                    return task;
                case "Reject":
                    CDocDataSet rejected = Items.Update(data, account, callerID, false);
                    Items.Act(rejected, account, callerID, SelraNia.Common.StateMachines.ActionName.Reject, ActivityTypeEnum.SystemReject, comment, richComment);
                    Items.Changed(rejected, DistributionEventTypeEnum.UPDATE);
                    return rejected;
                case "Reopen":
                    CDocDataSet reopened = Items.Update(data, account, callerID, false);
                    long[] users = Children(header, "ReopenForUsers").Select(e => long.Parse(e.InnerText)).ToArray();
                    Items.Reopen(reopened, account, callerID, comment, users);
                    Items.Changed(reopened, DistributionEventTypeEnum.UPDATE);
                    return reopened;
                case "Publish":
                    string[] items = Children(header, "CurrentItemsOnDocument").Select(e => e.InnerText).ToArray();
                    return MeetingAPI.Publish(data, account, callerID, items, Text(header, "Link"), true, meetingFile);
                default:
                    throw new InvalidOperationException("Unknown operation '" + operation + "'.");
            }
        }

        #region Message

        /// <summary>
        /// The SOAP envelope, and for MTOM the binary parts by content ID.
        /// </summary>
        private static XmlDocument ReadMessage(string contentType, byte[] body, out Dictionary<string, byte[]> parts)
        {
            parts = new Dictionary<string, byte[]>();
            XmlDocument envelope = new XmlDocument();
            if (contentType == null || !contentType.StartsWith("multipart/related", StringComparison.OrdinalIgnoreCase))
            {
                envelope.Load(new MemoryStream(body));
                return envelope;
            }
            string boundary = Parameter(contentType, "boundary");
            string start = Parameter(contentType, "start");
            byte[] separator = Encoding.ASCII.GetBytes("--" + boundary);
            List<int> marks = new List<int>();
            for (int i = IndexOf(body, separator, 0); i >= 0; i = IndexOf(body, separator, i + separator.Length))
            {
                marks.Add(i);
            }
            byte[] root = null;
            for (int m = 0; m + 1 < marks.Count; m++)
            {
                int from = marks[m] + separator.Length + 2;
                int headersEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), from);
                string headers = Encoding.ASCII.GetString(body, from, headersEnd - from);
                int contentStart = headersEnd + 4;
                byte[] content = new byte[marks[m + 1] - 2 - contentStart];
                Array.Copy(body, contentStart, content, 0, content.Length);
                string id = headers.Split(new[] { "\r\n" }, StringSplitOptions.None)
                    .Where(h => h.StartsWith("Content-ID:", StringComparison.OrdinalIgnoreCase))
                    .Select(h => h.Substring(11).Trim().Trim('<', '>')).FirstOrDefault() ?? string.Empty;
                if (root == null && (start == null || start.Trim('<', '>') == id))
                {
                    root = content;
                }
                else
                {
                    parts[id] = content;
                }
            }
            envelope.Load(new MemoryStream(root));
            return envelope;
        }

        private static string Parameter(string contentType, string name)
        {
            foreach (string part in contentType.Split(';'))
            {
                string[] pair = part.Trim().Split(new[] { '=' }, 2);
                if (pair.Length == 2 && pair[0].Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return pair[1].Trim('"');
                }
            }
            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The Stream element's bytes: base64 text, or the MTOM part its xop:Include names.
        /// </summary>
        private static byte[] StreamBytes(XmlElement stream, Dictionary<string, byte[]> parts)
        {
            XmlElement include = stream.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "Include");
            if (include == null)
            {
                return Convert.FromBase64String(stream.InnerText);
            }
            string id = Uri.UnescapeDataString(include.GetAttribute("href").Substring(4));
            return parts[id];
        }

        /// <summary>
        /// Splits the stream by the Parts header (each part compressed): Uid 0 is the item's data
        /// set, Uid long.MaxValue the meeting's document file, any other Uid the data of that
        /// attachment.
        /// </summary>
        private static CDocDataSet Unpack(byte[] stream, XmlElement header, out byte[] meetingFile)
        {
            CDocDataSet data = new CDocDataSet();
            meetingFile = null;
            Dictionary<long, byte[]> attachments = new Dictionary<long, byte[]>();
            int offset = 0;
            foreach (XmlElement part in Children(header, "Parts"))
            {
                int length = (int)long.Parse(Text(part, "Length"));
                long uid = long.Parse(Text(part, "Uid"));
                byte[] compressed = new byte[length];
                Array.Copy(stream, offset, compressed, 0, length);
                offset += length;
                byte[] bytes = ABCompressor.Instance.Decompress(compressed);
                if (uid == 0)
                {
                    DataSetHelper.ReadXmlWithExtendedProperties(data, new StreamReader(new MemoryStream(bytes), true).ReadToEnd());
                }
                else if (uid == MeetingFilePart)
                {
                    meetingFile = bytes;
                }
                else
                {
                    attachments[uid] = bytes;
                }
            }
            foreach (KeyValuePair<long, byte[]> attachment in attachments)
            {
                CDocDataSet.AttachmentsRow row = data.Attachments.FindByAttachID(attachment.Key);
                if (row != null)
                {
                    row.BinaryData = attachment.Value;
                }
            }
            return data;
        }

        private static XmlElement Child(XmlElement parent, string localName)
        {
            return parent == null ? null : parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == localName);
        }

        private static IEnumerable<XmlElement> Children(XmlElement parent, string localName)
        {
            XmlElement list = Child(parent, localName);
            return list == null ? Enumerable.Empty<XmlElement>() : list.ChildNodes.OfType<XmlElement>();
        }

        private static string Text(XmlElement parent, string localName)
        {
            XmlElement element = Child(parent, localName);
            return element == null || element.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance") == "true" ? null : element.InnerText;
        }

        private static void Answer(HttpResponse response, CDocDataSet result)
        {
            response.ContentType = "text/xml; charset=utf-8";
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(response.OutputStream, settings))
            {
                writer.WriteStartElement("s", "Envelope", SoapNs);
                writer.WriteStartElement("s", "Body", SoapNs);
                writer.WriteStartElement("DocResult", Ns);
                s_wrapper.Serialize(writer, new DocWrapper { Docs = new[] { result } });
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        private static void Fault(HttpResponse response, Exception error)
        {
            response.StatusCode = 500;
            response.ContentType = "text/xml; charset=utf-8";
            using (XmlWriter writer = XmlWriter.Create(response.OutputStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("s", "Envelope", SoapNs);
                writer.WriteStartElement("s", "Body", SoapNs);
                writer.WriteStartElement("s", "Fault", SoapNs);
                writer.WriteElementString("faultcode", "s:Server");
                writer.WriteElementString("faultstring", error.Message);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
