/*
 * Declares document publishing and attachment operations. Publish hands back an operationGuid
 * through an out parameter. Several later members take a guid string, including
 * GetDocumentPublishOperationInfo, the refresh-started and refresh-completed notifications, and
 * EndClientOperation.
 */
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Entities.Objects;
using SelraNia.Common.Excel;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.Meeting;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using SelraNia.Client.Common.Interfaces.IpcProcess.Shell;
using SelraNia.Client.Common.View;
using System.Collections.Generic;


namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface IDocument
    {
        void Publish(long accountID, PublishMeetingData documentData, out string operationGuid);
        DocumentPublishOperationInfo GetDocumentPublishOperationInfo(string guid);
        void SendRefreshStartedNotificationAfterDocPublish(string guid);
        void SendRefreshCompletedNotificationAfterDocPublish(string guid);
        EntityNameDataSet UpdateDetailsTimestamps(long accountID, EntityNameDataSet entities);
        void DetachFromDocument(long accountID, string documentGuid, List<string> guids);
        /// <summary>
        /// The attachment content travels as a byte array together with its full file name.
        /// </summary>
        void AddDocumentAttachment(long accountID, string docGuid, string fullFileName, bool isDocumentEmbeddedAttachment, byte[] bytes);
        PublushPermissionsReturnData HasPermissionsToPublish(long accountID, string docGuid, long docType);
        /// <summary>
        /// The longer overload passes the file bytes, the current item GUIDs and the sub-type as
        /// separate arguments. The shorter one bundles its inputs in a DocumentPublishData.
        /// </summary>
        CDocDataSet PublishDocument(long accountID, CDocDataSet doc, List<string> currentDocumentItems,
                                          string fullFileName, bool isDocumentEmbeddedattachment, byte[] bytes,
                                          DocSubTypeEnum docSubType);
        CDocDataSet PublishDocument(CDocDataSet doc, DocumentPublishData publishData);
        bool GetIsUserAdmin(long accountID, long docID);
        void EndClientOperation(string guid);
    }
}
