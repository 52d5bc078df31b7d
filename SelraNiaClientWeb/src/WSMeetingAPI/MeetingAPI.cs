using System;
using System.Web.Services;
using System.Diagnostics;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.ComponentModel;
using SelraNia.Common.DataSets;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common;
using SelraNia.Common.Meeting;

namespace SelraNia.Client.Web.WSMeetingAPI
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "MeetingAPISoap", Namespace = "http://selrania.com/webservices/")]
    public partial class MeetingAPI : ABSoapHttpClientProtocol
    {
        private System.Threading.SendOrPostCallback DeleteMeetingOperationCompleted;
        private System.Threading.SendOrPostCallback DeleteMeetingsOperationCompleted;
        private System.Threading.SendOrPostCallback PublishFromWordOperationCompleted;
        private System.Threading.SendOrPostCallback DetachFromDocumentOperationCompleted;
        private System.Threading.SendOrPostCallback AddDocumentAttachmentOperationCompleted;
        private System.Threading.SendOrPostCallback HasPermissionsToPublishOperationCompleted;
        private System.Threading.SendOrPostCallback PublishDocumentOperationCompleted;
        private System.Threading.SendOrPostCallback PublishDocument1OperationCompleted;
        private System.Threading.SendOrPostCallback SynchronizeTemplatesOperationCompleted;
        private System.Threading.SendOrPostCallback GetDocsOperationCompleted;
        private System.Threading.SendOrPostCallback GetDocOperationCompleted;
        private System.Threading.SendOrPostCallback GetDocsInFolderOperationCompleted;
        private System.Threading.SendOrPostCallback GetDocsInFolder1OperationCompleted;
        private System.Threading.SendOrPostCallback SetCustomFieldValuesOperationCompleted;
        private System.Threading.SendOrPostCallback AddToParentOperationCompleted;
        private System.Threading.SendOrPostCallback RemoveFromParentOperationCompleted;
        private System.Threading.SendOrPostCallback ChangeParentOperationCompleted;
        private System.Threading.SendOrPostCallback AddAttachmentOperationCompleted;
        private System.Threading.SendOrPostCallback MoveToRecycleOperationCompleted;
        private System.Threading.SendOrPostCallback RestoreFromRecycleOperationCompleted;
        private System.Threading.SendOrPostCallback GetSubDocsOperationCompleted;
        private System.Threading.SendOrPostCallback SetDocDirtyOperationCompleted;
        private System.Threading.SendOrPostCallback SetDocPropertyOperationCompleted;
        private System.Threading.SendOrPostCallback GetDocPropertyOperationCompleted;
        private System.Threading.SendOrPostCallback GetDocPropertiesOperationCompleted;
        private System.Threading.SendOrPostCallback SetDocPropertiesOperationCompleted;
        private System.Threading.SendOrPostCallback GetUserPropertyOperationCompleted;
        private System.Threading.SendOrPostCallback GetUserPropertiesOperationCompleted;
        private System.Threading.SendOrPostCallback SetUserPropertiesOperationCompleted;
        private System.Threading.SendOrPostCallback SetUserPropertyOperationCompleted;
        private System.Threading.SendOrPostCallback PublishDocOperationCompleted;
        private System.Threading.SendOrPostCallback GetAttachmentDataOperationCompleted;
        private System.Threading.SendOrPostCallback GetIsUserAdminOperationCompleted;
        private System.Threading.SendOrPostCallback SetAccountDirtyStateOperationCompleted;
        private System.Threading.SendOrPostCallback GetUpdatedDocsOperationCompleted;
        private System.Threading.SendOrPostCallback UpdateTimestampsOperationCompleted;
        private System.Threading.SendOrPostCallback UpdateTimestamps1OperationCompleted;
        private System.Threading.SendOrPostCallback DocIDsByReferencesOperationCompleted;
        private System.Threading.SendOrPostCallback GetProcessItemsOperationCompleted;
        private System.Threading.SendOrPostCallback SetDocDeletedStateOperationCompleted;
        private System.Threading.SendOrPostCallback UpdateRemindersOperationCompleted;
        private System.Threading.SendOrPostCallback GetClientDocOperationCompleted;
        private System.Threading.SendOrPostCallback GetClientDocsOperationCompleted;
        private System.Threading.SendOrPostCallback GetClientDocsExOperationCompleted;
        private System.Threading.SendOrPostCallback CreateDocOperationCompleted;
        private System.Threading.SendOrPostCallback UpdateDocsOperationCompleted;
        private System.Threading.SendOrPostCallback PublishDocsOperationCompleted;
        private System.Threading.SendOrPostCallback GetNewestVersionsMTDsOperationCompleted;
        private System.Threading.SendOrPostCallback GetNewestVersionsMTDsThickOperationCompleted;
        private System.Threading.SendOrPostCallback GetDocPreviewOperationCompleted;
        private System.Threading.SendOrPostCallback StartItemOperationCompleted;
        private System.Threading.SendOrPostCallback GetItemActivitiesOperationCompleted;
        private System.Threading.SendOrPostCallback GetUserActivitiesOperationCompleted;
        private System.Threading.SendOrPostCallback SendItemByEmailOperationCompleted;
        private System.Threading.SendOrPostCallback UpdateItemsFolderOperationCompleted;
        private System.Threading.SendOrPostCallback MoveFolderItemsOperationCompleted;
        private System.Threading.SendOrPostCallback AddDocActivityOperationCompleted;
        private System.Threading.SendOrPostCallback GetActivityOperationCompleted;
        private System.Threading.SendOrPostCallback GetDocActivitiesOperationCompleted;
        private System.Threading.SendOrPostCallback GetActivitiesOperationCompleted;
        private System.Threading.SendOrPostCallback ActivityBatchUpdateOperationCompleted;
        private System.Threading.SendOrPostCallback HandshakeOperationCompleted;
        private System.Threading.SendOrPostCallback AuthenticateOperationCompleted;

        /// <remarks/>
        public MeetingAPI()
        {
        }

        /// <remarks/>
        public event DeleteMeetingCompletedEventHandler DeleteMeetingCompleted;
        /// <remarks/>
        public event DeleteMeetingsCompletedEventHandler DeleteMeetingsCompleted;
        /// <remarks/>
        public event PublishFromWordCompletedEventHandler PublishFromWordCompleted;
        /// <remarks/>
        public event DetachFromDocumentCompletedEventHandler DetachFromDocumentCompleted;
        /// <remarks/>
        public event AddDocumentAttachmentCompletedEventHandler AddDocumentAttachmentCompleted;
        /// <remarks/>
        public event HasPermissionsToPublishCompletedEventHandler HasPermissionsToPublishCompleted;
        /// <remarks/>
        public event PublishDocumentCompletedEventHandler PublishDocumentCompleted;
        /// <remarks/>
        public event PublishDocument1CompletedEventHandler PublishDocument1Completed;
        /// <remarks/>
        public event SynchronizeTemplatesCompletedEventHandler SynchronizeTemplatesCompleted;
        /// <remarks/>
        public event GetDocsCompletedEventHandler GetDocsCompleted;
        /// <remarks/>
        public event GetDocCompletedEventHandler GetDocCompleted;
        /// <remarks/>
        public event GetDocsInFolderCompletedEventHandler GetDocsInFolderCompleted;
        /// <remarks/>
        public event GetDocsInFolder1CompletedEventHandler GetDocsInFolder1Completed;
        /// <remarks/>
        public event SetCustomFieldValuesCompletedEventHandler SetCustomFieldValuesCompleted;
        /// <remarks/>
        public event AddToParentCompletedEventHandler AddToParentCompleted;
        /// <remarks/>
        public event RemoveFromParentCompletedEventHandler RemoveFromParentCompleted;
        /// <remarks/>
        public event ChangeParentCompletedEventHandler ChangeParentCompleted;
        /// <remarks/>
        public event AddAttachmentCompletedEventHandler AddAttachmentCompleted;
        /// <remarks/>
        public event MoveToRecycleCompletedEventHandler MoveToRecycleCompleted;
        /// <remarks/>
        public event RestoreFromRecycleCompletedEventHandler RestoreFromRecycleCompleted;
        /// <remarks/>
        public event GetSubDocsCompletedEventHandler GetSubDocsCompleted;
        /// <remarks/>
        public event SetDocDirtyCompletedEventHandler SetDocDirtyCompleted;
        /// <remarks/>
        public event SetDocPropertyCompletedEventHandler SetDocPropertyCompleted;
        /// <remarks/>
        public event GetDocPropertyCompletedEventHandler GetDocPropertyCompleted;
        /// <remarks/>
        public event GetDocPropertiesCompletedEventHandler GetDocPropertiesCompleted;
        /// <remarks/>
        public event SetDocPropertiesCompletedEventHandler SetDocPropertiesCompleted;
        /// <remarks/>
        public event GetUserPropertyCompletedEventHandler GetUserPropertyCompleted;
        /// <remarks/>
        public event GetUserPropertiesCompletedEventHandler GetUserPropertiesCompleted;
        /// <remarks/>
        public event SetUserPropertiesCompletedEventHandler SetUserPropertiesCompleted;
        /// <remarks/>
        public event SetUserPropertyCompletedEventHandler SetUserPropertyCompleted;
        /// <remarks/>
        public event PublishDocCompletedEventHandler PublishDocCompleted;
        /// <remarks/>
        public event GetAttachmentDataCompletedEventHandler GetAttachmentDataCompleted;
        /// <remarks/>
        public event GetIsUserAdminCompletedEventHandler GetIsUserAdminCompleted;
        /// <remarks/>
        public event SetAccountDirtyStateCompletedEventHandler SetAccountDirtyStateCompleted;
        /// <remarks/>
        public event GetUpdatedDocsCompletedEventHandler GetUpdatedDocsCompleted;
        /// <remarks/>
        public event UpdateTimestampsCompletedEventHandler UpdateTimestampsCompleted;
        /// <remarks/>
        public event UpdateTimestamps1CompletedEventHandler UpdateTimestamps1Completed;
        /// <remarks/>
        public event DocIDsByReferencesCompletedEventHandler DocIDsByReferencesCompleted;
        /// <remarks/>
        public event GetProcessItemsCompletedEventHandler GetProcessItemsCompleted;
        /// <remarks/>
        public event SetDocDeletedStateCompletedEventHandler SetDocDeletedStateCompleted;
        /// <remarks/>
        public event UpdateRemindersCompletedEventHandler UpdateRemindersCompleted;
        /// <remarks/>
        public event GetClientDocCompletedEventHandler GetClientDocCompleted;
        /// <remarks/>
        public event GetClientDocsCompletedEventHandler GetClientDocsCompleted;
        /// <remarks/>
        public event GetClientDocsExCompletedEventHandler GetClientDocsExCompleted;
        /// <remarks/>
        public event CreateDocCompletedEventHandler CreateDocCompleted;
        /// <remarks/>
        public event UpdateDocsCompletedEventHandler UpdateDocsCompleted;
        /// <remarks/>
        public event PublishDocsCompletedEventHandler PublishDocsCompleted;
        /// <remarks/>
        public event GetNewestVersionsMTDsCompletedEventHandler GetNewestVersionsMTDsCompleted;
        /// <remarks/>
        public event GetNewestVersionsMTDsThickCompletedEventHandler GetNewestVersionsMTDsThickCompleted;
        /// <remarks/>
        public event GetDocPreviewCompletedEventHandler GetDocPreviewCompleted;
        /// <remarks/>
        public event StartItemCompletedEventHandler StartItemCompleted;
        /// <remarks/>
        public event GetItemActivitiesCompletedEventHandler GetItemActivitiesCompleted;
        /// <remarks/>
        public event GetUserActivitiesCompletedEventHandler GetUserActivitiesCompleted;
        /// <remarks/>
        public event SendItemByEmailCompletedEventHandler SendItemByEmailCompleted;
        /// <remarks/>
        public event UpdateItemsFolderCompletedEventHandler UpdateItemsFolderCompleted;
        /// <remarks/>
        public event MoveFolderItemsCompletedEventHandler MoveFolderItemsCompleted;
        /// <remarks/>
        public event AddDocActivityCompletedEventHandler AddDocActivityCompleted;
        /// <remarks/>
        public event GetActivityCompletedEventHandler GetActivityCompleted;
        /// <remarks/>
        public event GetDocActivitiesCompletedEventHandler GetDocActivitiesCompleted;
        /// <remarks/>
        public event GetActivitiesCompletedEventHandler GetActivitiesCompleted;
        /// <remarks/>
        public event ActivityBatchUpdateCompletedEventHandler ActivityBatchUpdateCompleted;
        /// <remarks/>
        public event HandshakeCompletedEventHandler HandshakeCompleted;
        /// <remarks/>
        public event AuthenticateCompletedEventHandler AuthenticateCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DeleteMeeting", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocDataSet DeleteMeeting(long accountID, long[] meetingIDs)
        {
            object[] results = this.Invoke("DeleteMeeting", new object[] {
                        accountID,
                        meetingIDs});
            return ((DocDataSet)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginDeleteMeeting(long accountID, long[] meetingIDs, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("DeleteMeeting", new object[] {
                        accountID,
                        meetingIDs}, callback, asyncState);
        }

        /// <remarks/>
        public DocDataSet EndDeleteMeeting(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((DocDataSet)(results[0]));
        }

        /// <remarks/>
        public void DeleteMeetingAsync(long accountID, long[] meetingIDs)
        {
            this.DeleteMeetingAsync(accountID, meetingIDs, null);
        }

        /// <remarks/>
        public void DeleteMeetingAsync(long accountID, long[] meetingIDs, object userState)
        {
            if ((this.DeleteMeetingOperationCompleted == null))
            {
                this.DeleteMeetingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteMeetingOperationCompleted);
            }
            this.InvokeAsync("DeleteMeeting", new object[] {
                        accountID,
                       meetingIDs}, this.DeleteMeetingOperationCompleted, userState);
        }

        private void OnDeleteMeetingOperationCompleted(object arg)
        {
            if ((this.DeleteMeetingCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteMeetingCompleted(this, new DeleteMeetingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DeleteMeetings", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] DeleteMeetings(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] CDocDataSet[] meetings)
        {
            object[] results = this.Invoke("DeleteMeetings", new object[] {
                        accountID,
                        meetings});
            return ((CDocDataSet[])(results[0])); 
        }   

        /// <remarks/>
        public System.IAsyncResult BeginDeleteMeetings(long accountID, CDocDataSet[] meetings, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("DeleteMeetings", new object[] {
                        accountID,
                        meetings}, callback, asyncState);
        }

        /// <remarks/>
        public CDocDataSet[] EndDeleteMeetings(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((CDocDataSet[])(results[0]));
        }

        /// <remarks/>
        public void DeleteMeetingsAsync(long accountID, CDocDataSet[] meetings)
        {
            this.DeleteMeetingsAsync(accountID, meetings, null);
        }

        /// <remarks/>
        public void DeleteMeetingsAsync(long accountID, CDocDataSet[] meetings, object userState)
        {
            if ((this.DeleteMeetingsOperationCompleted == null))
            {
                this.DeleteMeetingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteMeetingsOperationCompleted);
            }
            this.InvokeAsync("DeleteMeetings", new object[] {
                        accountID,
                       meetings}, this.DeleteMeetingsOperationCompleted, userState);
        }

        private void OnDeleteMeetingsOperationCompleted(object arg)
        {
            if ((this.DeleteMeetingsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteMeetingsCompleted(this, new DeleteMeetingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishFromWord", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]    
        public PublishMeetingReturnData PublishFromWord(long accountID, PublishMeetingData publishMeetingData)
        {
            object[] results = this.Invoke("PublishFromWord", new object[] {
                        accountID,
                        publishMeetingData});
            return ((PublishMeetingReturnData)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishFromWord(long accountID, PublishMeetingData publishMeetingData, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("PublishFromWord", new object[] {
                        accountID,
                        publishMeetingData}, callback, asyncState);
        }
        
        /// <remarks/>
        public PublishMeetingReturnData EndPublishFromWord(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((PublishMeetingReturnData)(results[0]));
        }
        
        /// <remarks/>
        public void PublishFromWordAsync(long accountID, PublishMeetingData publishMeetingData)
        {
            this.PublishFromWordAsync(accountID, publishMeetingData, null);
        }
        
        /// <remarks/>
        public void PublishFromWordAsync(long accountID, PublishMeetingData publishMeetingData, object userState)
        {
            if ((this.PublishFromWordOperationCompleted == null))
            {
                this.PublishFromWordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishFromWordOperationCompleted);
            }
            this.InvokeAsync("PublishFromWord", new object[] {
                        accountID,
                        publishMeetingData}, this.PublishFromWordOperationCompleted, userState);
        }
        
        private void OnPublishFromWordOperationCompleted(object arg)
        {
            if ((this.PublishFromWordCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PublishFromWordCompleted(this, new PublishFromWordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DetachFromDocument", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DetachFromDocument(long accountID, string documentGuid, string[] guids)
        {
            this.Invoke("DetachFromDocument", new object[] {
                        accountID,
                        documentGuid,
                        guids});
        }

        /// <remarks/>
        public System.IAsyncResult BeginDetachFromDocument(long accountID, string documentGuid, string[] guids, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("DetachFromDocument", new object[] {
                        accountID,
                        documentGuid,
                        guids}, callback, asyncState);
        }

        /// <remarks/>
        public void EndDetachFromDocument(System.IAsyncResult asyncResult)
        {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void DetachFromDocumentAsync(long accountID, string documentGuid, string[] guids)
        {
            this.DetachFromDocumentAsync(accountID, documentGuid, guids, null);
        }

        /// <remarks/>
        public void DetachFromDocumentAsync(long accountID, string documentGuid, string[] guids, object userState)
        {
            if ((this.DetachFromDocumentOperationCompleted == null))
            {
                this.DetachFromDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDetachFromDocumentOperationCompleted);
            }
            this.InvokeAsync("DetachFromDocument", new object[] {
                        accountID,
                        documentGuid,
                        guids}, this.DetachFromDocumentOperationCompleted, userState);
        }

        private void OnDetachFromDocumentOperationCompleted(object arg)
        {
            if ((this.DetachFromDocumentCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DetachFromDocumentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddDocumentAttachment", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddDocumentAttachment(long accountID, string documentGuid, string fullFileName, bool isDocumentEmbeddedattachment, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] bytes)
        {
            this.Invoke("AddDocumentAttachment", new object[] {
                        accountID,
                        documentGuid,
                        fullFileName,
                        isDocumentEmbeddedattachment,
                        bytes});
        }

        /// <remarks/>
        public System.IAsyncResult BeginAddDocumentAttachment(long accountID, string documentGuid, string fullFileName, bool isDocumentEmbeddedattachment, byte[] bytes, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("AddDocumentAttachment", new object[] {
                        accountID,
                        documentGuid,
                        fullFileName,
                        isDocumentEmbeddedattachment,
                        bytes}, callback, asyncState);
        }

        /// <remarks/>
        public void EndAddDocumentAttachment(System.IAsyncResult asyncResult)
        {
            this.EndInvoke(asyncResult);
        }

        /// <remarks/>
        public void AddDocumentAttachmentAsync(long accountID, string documentGuid, string fullFileName, bool isDocumentEmbeddedattachment, byte[] bytes)
        {
            this.AddDocumentAttachmentAsync(accountID, documentGuid, fullFileName, isDocumentEmbeddedattachment, bytes, null);
        }

        /// <remarks/>
        public void AddDocumentAttachmentAsync(long accountID, string documentGuid, string fullFileName, bool isDocumentEmbeddedattachment, byte[] bytes, object userState)
        {
            if ((this.AddDocumentAttachmentOperationCompleted == null))
            {
                this.AddDocumentAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDocumentAttachmentOperationCompleted);
            }
            this.InvokeAsync("AddDocumentAttachment", new object[] {
                        accountID,
                        documentGuid,
                        fullFileName,
                        isDocumentEmbeddedattachment,
                        bytes}, this.AddDocumentAttachmentOperationCompleted, userState);
        }

        private void OnAddDocumentAttachmentOperationCompleted(object arg)
        {
            if ((this.AddDocumentAttachmentCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddDocumentAttachmentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/HasPermissionsToPublish", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PublushPermissionsReturnData HasPermissionsToPublish(long accountID, string docGuid, long docTemplate)
        {
            object[] results = this.Invoke("HasPermissionsToPublish", new object[] {
                        accountID,
                        docGuid,
                        docTemplate});
            return ((PublushPermissionsReturnData)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginHasPermissionsToPublish(long accountID, string docGuid, long docTemplate, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("HasPermissionsToPublish", new object[] {
                        accountID,
                        docGuid,
                        docTemplate}, callback, asyncState);
        }

        /// <remarks/>
        public PublushPermissionsReturnData EndHasPermissionsToPublish(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((PublushPermissionsReturnData)(results[0]));
        }

        /// <remarks/>
        public void HasPermissionsToPublishAsync(long accountID, string docGuid, long docTemplate)
        {
            this.HasPermissionsToPublishAsync(accountID, docGuid, docTemplate, null);
        }

        /// <remarks/>
        public void HasPermissionsToPublishAsync(long accountID, string docGuid, long docTemplate, object userState)
        {
            if ((this.HasPermissionsToPublishOperationCompleted == null))
            {
                this.HasPermissionsToPublishOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasPermissionsToPublishOperationCompleted);
            }
            this.InvokeAsync("HasPermissionsToPublish", new object[] {
                        accountID,
                        docGuid,
                        docTemplate}, this.HasPermissionsToPublishOperationCompleted, userState);
        }

        private void OnHasPermissionsToPublishOperationCompleted(object arg)
        {
            if ((this.HasPermissionsToPublishCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasPermissionsToPublishCompleted(this, new HasPermissionsToPublishCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishDocument", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]    
        public CDocDataSet PublishDocument(long accountID, CDocDataSet doc, string[] currentDocumentItems, string fullFileName,bool isDocumentEmbeddedattachment, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] bytes, DocSubTypeEnum docSubType)
        {
            object[] results = this.Invoke("PublishDocument", new object[] {
                        accountID,
                        doc,
                        currentDocumentItems,
                        fullFileName,
                        isDocumentEmbeddedattachment,
                        bytes,
                        docSubType});
            return ((CDocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishDocument(long accountID, CDocDataSet doc, string[] currentDocumentItems, string fullFileName, bool isDocumentEmbeddedattachment, byte[] bytes, DocSubTypeEnum docSubType, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("PublishDocument", new object[] {
                        accountID,
                        doc,
                        currentDocumentItems,
                        fullFileName,
                        isDocumentEmbeddedattachment,
                        bytes,
                        docSubType}, callback, asyncState);
        }
        
        /// <remarks/>
        public CDocDataSet EndPublishDocument(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((CDocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void PublishDocumentAsync(long accountID, CDocDataSet doc, string[] currentDocumentItems, string fullFileName, bool isDocumentEmbeddedattachment, byte[] bytes, DocSubTypeEnum docSubType)
        {
            this.PublishDocumentAsync(accountID, doc, currentDocumentItems, fullFileName, isDocumentEmbeddedattachment, bytes, docSubType, null);
        }
        
        /// <remarks/>
        public void PublishDocumentAsync(long accountID, CDocDataSet doc, string[] currentDocumentItems, string fullFileName, bool isDocumentEmbeddedattachment, byte[] bytes, DocSubTypeEnum docSubType, object userState)
        {
            if ((this.PublishDocumentOperationCompleted == null))
            {
                this.PublishDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishDocumentOperationCompleted);
            }
            this.InvokeAsync("PublishDocument", new object[] {
                        accountID,
                        doc,
                        currentDocumentItems,
                        fullFileName,
                        isDocumentEmbeddedattachment,
                        bytes,
                        docSubType}, this.PublishDocumentOperationCompleted, userState);
        }

        private void OnPublishDocumentOperationCompleted(object arg)
        {
            if ((this.PublishDocumentCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PublishDocumentCompleted(this, new PublishDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.WebMethodAttribute(MessageName = "PublishDocument1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishDocumentNew", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped, RequestElementName="PublishDocumentNew", ResponseElementName="PublishDocumentNewResponse")]
        [return: System.Xml.Serialization.XmlElementAttribute("PublishDocumentNewResult")]
        public CDocDataSet PublishDocument(CDocDataSet doc, DocumentPublishData publishData)
        {
            object[] results = this.Invoke("PublishDocument1", new object[] {
                        doc,
                        publishData});
            return ((CDocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishDocument1(CDocDataSet doc, DocumentPublishData publishData, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("PublishDocument1", new object[] {
                        doc,
                        publishData}, callback, asyncState);
        }
        
        /// <remarks/>
        public CDocDataSet EndPublishDocument1(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((CDocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void PublishDocument1Async(CDocDataSet doc, DocumentPublishData publishData)
        {
            this.PublishDocument1Async(doc, publishData, null);
        }
        
        /// <remarks/>
        public void PublishDocument1Async(CDocDataSet doc, DocumentPublishData publishData, object userState)
        {
            if ((this.PublishDocument1OperationCompleted == null))
            {
                this.PublishDocument1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishDocument1OperationCompleted);
            }
            this.InvokeAsync("PublishDocument1", new object[] {
                        doc,
                        publishData}, this.PublishDocument1OperationCompleted, userState);
        }
    }
}
