// Stands in for the SelraNia server's MeetingAPI.asmx (SOAP namespace http://selrania.com/webservices/):
// the shared document operations and the publishing of meeting documents. A meeting document is known
// by its GUID, the meeting's Reference; the items it holds name it in their AppearsIn.
using System;
using System.IO;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The meeting service.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "MeetingAPISoap", Namespace = Namespace)]
    public class MeetingAPI : DocServiceBase
    {
        [WebMethod]
        public CDocDataSet PublishDocument(long accountID, CDocDataSet doc, string[] currentDocumentItems, string fullFileName, bool isDocumentEmbeddedattachment,
            [XmlElement(DataType = "base64Binary")] byte[] bytes, DocSubTypeEnum docSubType)
        {
            long account = Account(accountID);
            return Change(() => Items.View(Publish(doc, account, CallerID, currentDocumentItems, fullFileName, isDocumentEmbeddedattachment, bytes), account));
        }

        [WebMethod(MessageName = "PublishDocument1")]
        [SoapDocumentMethod(Namespace + "PublishDocumentNew", RequestElementName = "PublishDocumentNew", ResponseElementName = "PublishDocumentNewResponse")]
        [return: XmlElement("PublishDocumentNewResult")]
        public CDocDataSet PublishDocumentNew(CDocDataSet doc, DocumentPublishData publishData)
        {
            long account = Account(publishData.UserID);
            return Change(() => Items.View(Publish(doc, account, CallerID, (publishData.CurrentItemsOnDocument ?? new System.Collections.Generic.List<string>()).ToArray(),
                publishData.Link, true, publishData.DocumentFile), account));
        }

        /// <summary>
        /// Creates (or saves and sends) the meeting, stores the document file as its document
        /// attachment and marks the document's items as appearing in it.
        /// </summary>
        internal static CDocDataSet Publish(CDocDataSet doc, long account, long callerID, string[] items, string fileName, bool embedded, byte[] bytes)
        {
            CDocDataSet meeting;
            if (doc.PrimaryDoc.DocID <= 0)
            {
                doc.PrimaryDoc.Status = (int)StatusEnum.MeetingPublished;
                meeting = Items.Create(doc, account, callerID);
            }
            else
            {
                meeting = Items.Update(doc, account, callerID, true);
            }
            if (bytes != null && bytes.Length > 0)
            {
                Attach(meeting, account, fileName, embedded, bytes);
            }
            string documentGuid = meeting.PrimaryDoc.IsNull("Reference") ? meeting.PrimaryDoc.DocID.ToString() : meeting.PrimaryDoc.Reference;
            foreach (CDocDataSet item in S.Items.Where(i => !i.PrimaryDoc.IsNull("Reference") && (items ?? new string[0]).Contains(i.PrimaryDoc.Reference)))
            {
                item.PrimaryDoc.AppearsIn = documentGuid;
                Items.Changed(item, DistributionEventTypeEnum.UPDATE);
            }
            Items.AddActivity(meeting, account, callerID, ActivityTypeEnum.SystemMeetingPublish, "Published.");
            Items.Changed(meeting, DistributionEventTypeEnum.UPDATE);
            return meeting;
        }

        /// <summary>
        /// Stores the file as the meeting's document attachment (replacing one of that name).
        /// </summary>
        private static void Attach(CDocDataSet meeting, long account, string fullFileName, bool embedded, byte[] bytes)
        {
            string name = Path.GetFileName(fullFileName ?? "Document");
            CDocDataSet.AttachmentsRow row = meeting.Attachments.FirstOrDefault(a => !a.IsNull("Name") && a.Name == name);
            if (row == null)
            {
                row = meeting.Attachments.NewAttachmentsRow();
                row.AttachID = S.NextID("Attachment");
                row.Name = name;
                row.AttachedBy = account;
                row.AttachedOn = System.DateTime.Now;
                meeting.Attachments.AddAttachmentsRow(row);
            }
            row.AttachType = (int)(embedded ? AttachmentTypeEnum.DOCUMENT_EMBEDDED : AttachmentTypeEnum.DOCUMENT_LINK);
            row.BinaryData = bytes;
            row.DisplayText = name;
        }

        private static CDocDataSet Document(string documentGuid)
        {
            return S.Items.FirstOrDefault(i => i.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting && !i.PrimaryDoc.IsNull("Reference") && i.PrimaryDoc.Reference == documentGuid);
        }

        [WebMethod]
        public void AddDocumentAttachment(long accountID, string documentGuid, string fullFileName, bool isDocumentEmbeddedattachment,
            [XmlElement(DataType = "base64Binary")] byte[] bytes)
        {
            long account = Account(accountID);
            Change(() =>
            {
                CDocDataSet meeting = Document(documentGuid);
                if (meeting == null)
                {
                    throw Fail(ServerErrorCodes.DOC_DOESNT_EXIST, "No meeting has the document " + documentGuid + ".");
                }
                Items.Get(meeting.PrimaryDoc.DocID, account);
                Attach(meeting, account, fullFileName, isDocumentEmbeddedattachment, bytes);
                Items.AddActivity(meeting, account, CallerID, ActivityTypeEnum.SystemAttachAdded, Path.GetFileName(fullFileName ?? string.Empty));
                Items.Changed(meeting, DistributionEventTypeEnum.UPDATE);
            });
        }

        /// <summary>
        /// The items of those references no longer appear in the document.
        /// </summary>
        [WebMethod]
        public void DetachFromDocument(long accountID, string documentGuid, string[] guids)
        {
            long account = Account(accountID);
            Change(() =>
            {
                foreach (CDocDataSet item in Items.Visible(account).Where(i => !i.PrimaryDoc.IsNull("Reference") && (guids ?? new string[0]).Contains(i.PrimaryDoc.Reference) &&
                    !i.PrimaryDoc.IsNull("AppearsIn") && i.PrimaryDoc.AppearsIn == documentGuid).ToArray())
                {
                    item.PrimaryDoc["AppearsIn"] = DBNull.Value;
                    Items.Changed(item, DistributionEventTypeEnum.UPDATE);
                }
            });
        }

        /// <summary>
        /// Another user's published document may be published again only by its publisher; a
        /// document of an unknown template is published by type.
        /// </summary>
        [WebMethod]
        public PublushPermissionsReturnData HasPermissionsToPublish(long accountID, string docGuid, long docTemplate)
        {
            long account = Account(accountID);
            return Read(() =>
            {
                CDocDataSet meeting = Document(docGuid);
                CTemplateDataset template = Templates.Find(docTemplate);
                string typeName = template == null ? string.Empty : template.Template[0].Name;
                if (meeting != null && Items.RightOf(meeting, account) != DocRightsEnum.ADMINISTRATOR)
                {
                    return new PublushPermissionsReturnData(PublushPermissionsResult.OriginalPublisher, Users.Name(meeting.PrimaryDoc.CreatedBy), template == null, docTemplate, typeName);
                }
                if (template == null)
                {
                    return new PublushPermissionsReturnData(PublushPermissionsResult.BasedOnType, Users.Name(account), true, docTemplate, typeName);
                }
                return new PublushPermissionsReturnData(PublushPermissionsResult.Allowed, Users.Name(account), false, docTemplate, typeName);
            });
        }

        /// <summary>
        /// The stand-in keeps no Word document templates, so there is nothing to hand the client.
        /// </summary>
        [WebMethod]
        public DocumentTemplateInfo[] SynchronizeTemplates(long accountID, DocumentTemplateInfo[] infos, DocumentTemplateInfoLevel level)
        {
            Account(accountID);
            return new DocumentTemplateInfo[0];
        }
    }
}
