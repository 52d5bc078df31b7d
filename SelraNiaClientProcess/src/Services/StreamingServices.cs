/*
 * Uploads a document dataset and its embedded attachment bytes to the document, task and meeting
 * services as one compressed multipart stream. Each public method builds the stream through
 * CreateMultiStream, opens a context scope on the target service client's channel, logs start and
 * finish with the stream length, makes one service call with the part descriptors and the stream,
 * and returns the documents in the server's reply. The part list and the stream are filled in the
 * same order, so each part's Uid and Length line up with a segment of the stream. The stream is
 * closed in a finally block whatever the call does.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Text;

using SelraNia.Common.Streaming;
using SelraNia.Common.Logging;

using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Web;
using SelraNia.Common.Helpers;
using SelraNia.Common.Utilities.Compressors;

namespace SelraNia.Client.Process.Services
{
    public sealed class StreamingServices
    {
        /// <summary>
        /// The action picks the document service operation: Create, Start or Update. Any other
        /// value throws NotImplementedException before a call is made, and the finally block still
        /// closes the stream.
        /// </summary>
        public static CDocDataSet[] StreamDoc(long accountID, CDocDataSet data,
            SelraNia.Common.SoapExtension.ProgressNotifierDetails callback, DocStreamAction action)
        {
            List<StreamPart> parts = null;
            // CreateMultiStream fills parts, which must be sent in the same order as the stream
            // contents. The finally block and the using block both close ms, so a throw anywhere
            // inside still closes it.
            using (MultiStream ms = CreateMultiStream(data, callback, out parts))
            {
                try
                {
                    // The scope covers only the service call and the logging. It is disposed
                    // before the finally block closes the stream.
                    using (WcfProxyTools.CreateContextScope(DocServiceClient.Instance.InnerChannel))
                    {
                        LogStreamingStart(data.PrimaryDoc.DocID, ms.Length);

                        DocWrapper dw = null;
                        switch (action)
                        {
                            case DocStreamAction.Create:
                                dw = DocServiceClient.Instance.CreateDoc(accountID, parts.ToArray(), ms);
                                break;
                            case DocStreamAction.Start:
                                dw = DocServiceClient.Instance.StartItem(accountID, parts.ToArray(), ms);
                                break;
                            case DocStreamAction.Update:
                                dw = DocServiceClient.Instance.UpdateDoc(accountID, parts.ToArray(), ms);
                                break;
                            default:
                                throw new NotImplementedException();
                        }

                        LogStreamingFinish(data.PrimaryDoc.DocID, ms.Length);

                        return dw.Docs;
                    }
                }
                finally
                {
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// Follows the same flow as StreamDoc, but always calls SendItemByEmail with the given
        /// options.
        /// </summary>
        public static CDocDataSet[] SendItemByEmail(long accountID, CDocDataSet data, SelraNia.Common.Types.SendEmailOptions options,
            SelraNia.Common.SoapExtension.ProgressNotifierDetails callback)
        {
            List<StreamPart> parts = null;
            using (MultiStream ms = CreateMultiStream(data, callback, out parts))
            {
                try
                {
                    using (WcfProxyTools.CreateContextScope(DocServiceClient.Instance.InnerChannel))
                    {

                        LogStreamingStart(data.PrimaryDoc.DocID, ms.Length);

                        DocWrapper dw = DocServiceClient.Instance.SendItemByEmail(accountID, options, parts.ToArray(), ms);

                        LogStreamingFinish(data.PrimaryDoc.DocID, ms.Length);

                        return dw.Docs;
                    }
                }
                finally
                {
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// The CompleteAction in details selects Complete, Freeze or Cancel, and all three receive
        /// the same comment, completion date, recycle flag and rich comment. Any other action
        /// throws NotImplementedException.
        /// </summary>
        public static CDocDataSet[] StreamTask(long accountID, CDocDataSet data,
            SelraNia.Common.SoapExtension.ProgressNotifierDetails callback, SelraNia.Common.Types.TaskComplete details)
        {
            List<StreamPart> parts = null;
            using (MultiStream ms = CreateMultiStream(data, callback, out parts))
            {
                try
                {
                    using (WcfProxyTools.CreateContextScope(TaskServiceClient.Instance.InnerChannel))
                    {

                        LogStreamingStart(data.PrimaryDoc.DocID, ms.Length);

                        DocWrapper dw = null;
                        switch (details.CompleteAction)
                        {
                            case SelraNia.Common.Types.CompleteActionEnum.COMPLETE:
                                dw = TaskServiceClient.Instance.Complete(accountID, details.Comment, details.DateComplete,
                                details.MoveToRecycle, parts.ToArray(), details.RichComment, ms);
                                break;
                            case SelraNia.Common.Types.CompleteActionEnum.FREEZE:
                                dw = TaskServiceClient.Instance.Freeze(accountID, details.Comment, details.DateComplete,
                                details.MoveToRecycle, parts.ToArray(), details.RichComment, ms);
                                break;
                            case SelraNia.Common.Types.CompleteActionEnum.CANCEL:
                                dw = TaskServiceClient.Instance.Cancel(accountID, details.Comment, details.DateComplete,
                                details.MoveToRecycle, parts.ToArray(), details.RichComment, ms);
                                break;
                            default:
                                throw new NotImplementedException();
                        }

                        LogStreamingFinish(data.PrimaryDoc.DocID, ms.Length);

                        return dw.Docs;
                    }
                }
                finally
                {
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// This Reopen overload is chosen by the TaskReopen argument type. It sends the comment,
        /// the users to reopen for and the rich comment.
        /// </summary>
        public static CDocDataSet[] StreamTask(long accountID, CDocDataSet data,
            SelraNia.Common.SoapExtension.ProgressNotifierDetails callback, SelraNia.Common.Types.TaskReopen details)
        {
            List<StreamPart> parts = null;
            using (MultiStream ms = CreateMultiStream(data, callback, out parts))
            {
                try
                {
                    using (WcfProxyTools.CreateContextScope(TaskServiceClient.Instance.InnerChannel))
                    {

                        LogStreamingStart(data.PrimaryDoc.DocID, ms.Length);

                        DocWrapper dw = TaskServiceClient.Instance.Reopen(accountID, details.Comment,
                            parts.ToArray(), details.ReopenForUsers, details.RichComment, ms);

                        LogStreamingFinish(data.PrimaryDoc.DocID, ms.Length);

                        return dw.Docs;
                    }
                }
                finally
                {
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// This Reject overload is chosen by the TaskReject argument type. It sends the comment and
        /// the rich comment.
        /// </summary>
        public static CDocDataSet[] StreamTask(long accountID, CDocDataSet data,
            SelraNia.Common.SoapExtension.ProgressNotifierDetails callback, SelraNia.Common.Types.TaskReject details)
        {
            List<StreamPart> parts = null;
            using (MultiStream ms = CreateMultiStream(data, callback, out parts))
            {
                try
                {
                    using (WcfProxyTools.CreateContextScope(TaskServiceClient.Instance.InnerChannel))
                    {

                        LogStreamingStart(data.PrimaryDoc.DocID, ms.Length);

                        DocWrapper dw = TaskServiceClient.Instance.Reject(accountID, details.Comment, parts.ToArray(),
                            details.RichComment, ms);

                        LogStreamingFinish(data.PrimaryDoc.DocID, ms.Length);

                        return dw.Docs;
                    }
                }
                finally
                {
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// Takes no account ID and sends the user ID from details instead. details is also passed
        /// to CreateMultiStream, so its DocumentFile, when set, travels as an extra part after the
        /// attachments.
        /// </summary>
        public static CDocDataSet[] StreamMeeting(CDocDataSet data, 
            SelraNia.Common.SoapExtension.ProgressNotifierDetails callback, SelraNia.Common.Meeting.DocumentPublishData details)
        {
            List<StreamPart> parts = null;
            using (MultiStream ms = CreateMultiStream(data, callback, details, out parts))
            {
                try
                {
                    using (WcfProxyTools.CreateContextScope(MeetingServiceClient.Instance.InnerChannel))
                    {

                        LogStreamingStart(data.PrimaryDoc.DocID, ms.Length);

                        DocWrapper dw = MeetingServiceClient.Instance.Publish(details.UserID, details.CurrentItemsOnDocument.ToArray(), 
                            details.DocSendAction, details.DocSubType, details.Link, parts.ToArray(), ms);

                        LogStreamingFinish(data.PrimaryDoc.DocID, ms.Length);

                        return dw.Docs;
                    }
                }
                finally
                {
                    ms.Close();
                }
            }
        }

        #region Misc

        private static void LogStreamingStart(long id, long length)
        {
            SelraNia.Common.Logging.Log.ClientLog.DebugFormat(
                "Streaming of item #{0} ({1} bytes) started.", id, length);
        }

        private static void LogStreamingFinish(long id, long length)
        {
            SelraNia.Common.Logging.Log.ClientLog.DebugFormat(
                "Streaming of item #{0} ({1} bytes) finished.", id, length);
        }

        /// <summary>
        /// Overload for callers with no meeting file. It passes null, so no meeting part is added.
        /// </summary>
        private static MultiStream CreateMultiStream(CDocDataSet ds, SelraNia.Common.SoapExtension.ProgressNotifierDetails callback,
            out List<StreamPart> parts)
        {
            return CreateMultiStream(ds, callback, null, out parts);
        }

        /// <summary>
        /// Builds the upload from a copy of the dataset, so the caller's dataset keeps its
        /// attachment bytes. The part order is fixed: first the serialized dataset with Uid 0, then
        /// each embedded attachment that has binary data with its AttachID, then the meeting file
        /// with Uid long.MaxValue when one is given. For example, a document with two attachments
        /// holding data and no meeting file yields three parts, with Uids 0, A1 and A2.
        /// </summary>
        private static MultiStream CreateMultiStream(CDocDataSet data, SelraNia.Common.SoapExtension.ProgressNotifierDetails callback,
            SelraNia.Common.Meeting.DocumentPublishData meeting, out List<StreamPart> parts)
        {
            MultiStream ms = new MultiStream(callback);
            using (CDocDataSet ds = (CDocDataSet)data.Copy())
            {
                DataRow[] rows = ds.GetEmbeddedAttachments(false);
                List<StreamInfo> streams = new List<StreamInfo>();
                foreach (CDocDataSet.AttachmentsRow row in rows)
                {
                    // Attachments without binary data are skipped and get no part.
                    if (!row.IsBinaryDataNull())
                    {
                        SmartStream stream = new SmartStream(new MemoryStream(
                            ABCompressor.Instance.Compress(row.BinaryData)));
                        StreamInfo stm = new StreamInfo(row.AttachID, row.Name, stream);

                        streams.Add(stm);
                        // The bytes are cleared in the copy after they are captured, which keeps
                        // them out of the dataset XML, so each attachment is sent once, in its own
                        // part.
                        row.BinaryData = null;
                    }
                }

                // DiffGram mode keeps row states and original values, so added, changed and
                // deleted rows stay distinguishable in the sent XML.
                string strds = DataSetHelper.GetXmlWithExtendedProperties(ds, XmlWriteMode.DiffGram);

                // The XML is UTF-8 encoded and compressed like the attachments. It is then
                // inserted at index 0 under the primary document's subject, so it comes before
                // every other part.
                byte[] arr = Encoding.UTF8.GetBytes(strds);
                SmartStream dsStm = new SmartStream(new
                    MemoryStream(ABCompressor.Instance.Compress(arr)));
                StreamInfo dsInfo = new StreamInfo(0, ds.PrimaryDoc.Subject, dsStm);
                streams.Insert(0, dsInfo);

                if (meeting != null && meeting.DocumentFile != null)
                {
                    SmartStream dsMeetingStm = new SmartStream(new
                        MemoryStream(ABCompressor.Instance.Compress(meeting.DocumentFile)));
                    // The meeting file is marked by Uid long.MaxValue and named by the meeting
                    // link.
                    StreamInfo dsMeetingInfo = new StreamInfo(long.MaxValue, meeting.Link, dsMeetingStm);
                    streams.Add(dsMeetingInfo);
                }

                if (streams.Count == 0)
                    throw new Exception("Nothing to stream.");

                // A count of one means only the dataset part exists, with no attachment bytes and
                // no meeting file, and that case throws instead of uploading.
                if (streams.Count == 1)
                    throw new Exception("No binary data found.");

                parts = new List<StreamPart>();
                foreach (StreamInfo stm in streams)
                {
                    StreamPart sp = new StreamPart();
                    sp.Uid = stm.Uid;
                    // Length is the compressed size, which is what the stream carries for that
                    // part.
                    sp.Length = stm.Stream.Length;

                    parts.Add(sp);

					ms.Add(stm);
                }
            }

            return ms;
        }

        /// <summary>
        /// The true argument to Obsolete turns any call to this method into a compile error. The
        /// method writes the dataset as DiffGram XML into a string.
        /// </summary>
        [Obsolete("Use DataSet helper methods.", true)]
        private static string ReadDataSetXml(DataSet ds)
        {
            StringBuilder sb = new StringBuilder();
            using (TextWriter tw = new StringWriter(sb))
            {
                ds.WriteXml(tw, XmlWriteMode.DiffGram);
                tw.Close();
            }
            return sb.ToString();
        }
        #endregion
    }
}
