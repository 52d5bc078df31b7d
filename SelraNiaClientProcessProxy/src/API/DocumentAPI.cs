/*
 * Forwards document publishing, attachment and permission operations to the entity handler fetched
 * through GetRemoteObject. Publish is the one call that asks Base to wait for the IPC invoker to
 * load before fetching the handler in local mode. The two PublishDocument overloads also raise an
 * entities-updated event with the document the handler returns, so listeners learn of the publish
 * from this layer.
 */
using SelraNia.Client.Common.Interfaces.IpcProcess.Entity;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Meeting;
using SelraNia.Client.Process.Proxy.Helpers;
using System.Collections.Generic;
using SelraNia.Common.Types;

namespace SelraNia.Client.Process.Proxy.API
{

    public class DocumentAPI : Base , IDocument
    {

        #region IDocument Members

        public void Publish(long accountID, PublishMeetingData documentData, out string operationGuid)
        {
            // Passing true makes GetRemoteObject call IPCHelper.WaitForIPCLoad first when the
            // client is not the IPC process; inside the IPC process the flag has no effect.
            GetRemoteObject<IEntityHandler>(true).Publish(accountID, documentData, out operationGuid);
        }

        public DocumentPublishOperationInfo GetDocumentPublishOperationInfo(string guid)
        {
            // This and the remaining calls fetch the handler without waiting for the IPC invoker.
            return GetRemoteObject<IEntityHandler>().GetDocumentPublishOperationInfo(guid);
        }

        public void SendRefreshStartedNotificationAfterDocPublish(string guid)
        {
            GetRemoteObject<IEntityHandler>().SendRefreshStartedNotificationAfterDocPublish(guid);
        }

        public void SendRefreshCompletedNotificationAfterDocPublish(string guid)
        {
            GetRemoteObject<IEntityHandler>().SendRefreshCompletedNotificationAfterDocPublish(guid);
        }

        public EntityNameDataSet UpdateDetailsTimestamps(long accountID, EntityNameDataSet entities)
        {
            return GetRemoteObject<IEntityHandler>().UpdateDetailsTimestamps(accountID, entities);
        }

        public void DetachFromDocument(long accountID, string documentGuid, List<string> guids)
        {
            GetRemoteObject<IEntityHandler>().DetachFromDocument(accountID, documentGuid, guids);
        }

        public void AddDocumentAttachment(long accountID, string docGuid, string fullFileName, bool isDocumentEmbeddedAttachment, byte[] bytes)
        {
            GetRemoteObject<IEntityHandler>().AddDocumentAttachment(accountID, docGuid, fullFileName, isDocumentEmbeddedAttachment, bytes);
        }

        public PublushPermissionsReturnData HasPermissionsToPublish(long accountID, string docGuid, long docType)
        {
            return GetRemoteObject<IEntityHandler>().HasPermissionsToPublish(accountID, docGuid, docType);
        }

        public CDocDataSet PublishDocument(long accountID, CDocDataSet doc, List<string> currentDocumentItems, string fullFileName, bool isDocumentEmbeddedAttachment, byte[] bytes, DocSubTypeEnum docSubType)
        {
            CDocDataSet ret = GetRemoteObject<IEntityHandler>().PublishDocument(accountID, doc, currentDocumentItems, fullFileName, isDocumentEmbeddedAttachment, bytes, docSubType);
            // The event fires only after the handler returns, so if the publish throws no update
            // event is raised; the returned set is wrapped in a one-element DataSet array because
            // the helper takes a batch.
            SelraNia.Client.Process.Proxy.Helpers.EntityEventsHelper.OnEntitiesUpdated(accountID, new System.Data.DataSet[] { ret });
            return ret;
        }


        public CDocDataSet PublishDocument(CDocDataSet doc, DocumentPublishData publishData)
        {
            CDocDataSet ret = GetRemoteObject<IEntityHandler>().PublishDocument(doc, publishData);
            // This overload takes the user ID for the event from publishData.UserID rather than
            // from a separate accountID argument.
            SelraNia.Client.Process.Proxy.Helpers.EntityEventsHelper.OnEntitiesUpdated(publishData.UserID, new System.Data.DataSet[] { ret });
            
            return ret;
        }

        public bool GetIsUserAdmin(long accountID, long docID)
        { 
            return GetRemoteObject<IEntityHandler>().GetIsUserAdmin(accountID, docID);
        }

        public void EndClientOperation(string guid)
        { 
            GetRemoteObject<IEntityHandler>().EndClientOperation(guid);
        }

        #endregion
    }
}
