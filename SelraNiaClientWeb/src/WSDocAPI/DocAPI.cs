#pragma warning disable 1591

namespace SelraNia.Client.Web.WSDocAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
	using SelraNia.Common.DataSets;
	using SelraNia.Common.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DocAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class DocAPI : ABSoapHttpClientProtocolProgressNotifier {
        
        private System.Threading.SendOrPostCallback GetDocsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocsInFolderOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDocsInFolder1OperationCompleted;
        
        private System.Threading.SendOrPostCallback SetCustomFieldValuesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddToParentOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveFromParentOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChangeParentOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddAttachmentOperationCompleted;
     public DocAPI() {
            this.Url = "http://localhost/AB/DocAPI.asmx";
        }
        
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
        public event UpdateDocsCompletedEventHandler UpdateDocsSchedulingCompleted;
        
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
        public event GetDocsByKeyFieldCompletedEventHandler GetDocsByKeyFieldCompleted;
        
        /// <remarks/>
        public event GetDocsByCalendarReferenceCompletedEventHandler GetDocsByCalendarReferenceCompleted;
        
        /// <remarks/>
        public event GetDocsCalendarReferenceByUserIDCompletedEventHandler GetDocsCalendarReferenceByUserIDCompleted;
        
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
        public event GetInfluencingValuesCompletedEventHandler GetInfluencingValuesCompleted;
        #region MethodsWithOutStatus
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet GetDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.Invoke("GetDocs", new object[] {
                        accountID,
                        ds})[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocs", new object[] {
                        accountID,
                        ds}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndGetDocs(System.IAsyncResult asyncResult) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.EndInvoke(asyncResult)[0]));
        }
        
        /// <remarks/>
        public void GetDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds) {
            this.GetDocsAsync(accountID, ds, null);
        }
        
        /// <remarks/>
        public void GetDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds, object userState) {
            if ((this.GetDocsOperationCompleted == null)) {
                this.GetDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsOperationCompleted);
            }
            this.InvokeAsync("GetDocs", new object[] {
                        accountID,
                        ds}, this.GetDocsOperationCompleted, userState);
        }
        
        private void OnGetDocsOperationCompleted(object arg) {
            if ((this.GetDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsCompleted(this, new GetDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet GetDoc(long accountID, long docID) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.Invoke("GetDoc", new object[] {
                        accountID,
                        docID})[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndGetDoc(System.IAsyncResult asyncResult) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.EndInvoke(asyncResult)[0]));
        }
        
        /// <remarks/>
        public void GetDocAsync(long accountID, long docID) {
            this.GetDocAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetDocAsync(long accountID, long docID, object userState) {
            if ((this.GetDocOperationCompleted == null)) {
                this.GetDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocOperationCompleted);
            }
            this.InvokeAsync("GetDoc", new object[] {
                        accountID,
                        docID}, this.GetDocOperationCompleted, userState);
        }
        
        private void OnGetDocOperationCompleted(object arg) {
            if ((this.GetDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocCompleted(this, new GetDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsInFolder_SingleStatus", RequestElementName="GetDocsInFolder_SingleStatus", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="GetDocsInFolder_SingleStatusResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDocsInFolder_SingleStatusResult")]
        public SelraNia.Common.DataSets.EntityIDDataSet GetDocsInFolder(
                    long accountID, 
                    long folderID, 
                    bool showModifyOnly, 
                    SelraNia.Common.Types.RoleFlags Role,
                    SelraNia.Common.Types.StatusEnum status) {
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(this.Invoke("GetDocsInFolder", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        status})[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocsInFolder(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocsInFolder", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        status}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetDocsInFolder(System.IAsyncResult asyncResult) {
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(this.EndInvoke(asyncResult)[0]));
        }
        
        /// <remarks/>
        public void GetDocsInFolderAsync(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status) {
            this.GetDocsInFolderAsync(accountID, folderID, showModifyOnly, Role, status, null);
        }
        
        /// <remarks/>
        public void GetDocsInFolderAsync(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status, object userState) {
            if ((this.GetDocsInFolderOperationCompleted == null)) {
                this.GetDocsInFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsInFolderOperationCompleted);
            }
            this.InvokeAsync("GetDocsInFolder", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        status}, this.GetDocsInFolderOperationCompleted, userState);
        }
        
        private void OnGetDocsInFolderOperationCompleted(object arg) {
            if ((this.GetDocsInFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsInFolderCompleted(this, new GetDocsInFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        #region MethodsWithStatus
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsInFolder_StatusArray", RequestElementName="GetDocsInFolder_StatusArray", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="GetDocsInFolder_StatusArrayResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDocsInFolder_StatusArrayResult")]
        [System.Web.Services.WebMethod(MessageName="GetDocsInFolder1")]
        public SelraNia.Common.DataSets.EntityIDDataSet GetDocsInFolder(
                    long accountID, 
                    long folderID, 
                    bool showModifyOnly, 
                    SelraNia.Common.Types.RoleFlags Role,
                    SelraNia.Common.Types.StatusEnum[] statuses) {
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(this.Invoke("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses})[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocsInFolder1(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetDocsInFolder1(System.IAsyncResult asyncResult) {
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(this.EndInvoke(asyncResult)[0]));
        }
        
        /// <remarks/>
        public void GetDocsInFolder1Async(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses) {
            this.GetDocsInFolder1Async(accountID, folderID, showModifyOnly, Role, statuses, null);
        }
        
        /// <remarks/>
        public void GetDocsInFolder1Async(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses, object userState) {
            if ((this.GetDocsInFolder1OperationCompleted == null)) {
                this.GetDocsInFolder1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsInFolder1OperationCompleted);
            }
            this.InvokeAsync("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses}, this.GetDocsInFolder1OperationCompleted, userState);
        }
        
        private void OnGetDocsInFolder1OperationCompleted(object arg) {
            if ((this.GetDocsInFolder1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsInFolder1Completed(this, new GetDocsInFolder1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        #endregion
        #region Other Methods
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetCustomFieldValues(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.Invoke("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields})[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetCustomFieldValues(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetCustomFieldValues(System.IAsyncResult asyncResult) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.EndInvoke(asyncResult)[0]));
        }
        
        /// <remarks/>
        public void SetCustomFieldValuesAsync(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            this.SetCustomFieldValuesAsync(accountID, docID, customFields, null);
        }
        
        /// <remarks/>
        public void SetCustomFieldValuesAsync(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields, object userState) {
            if ((this.SetCustomFieldValuesOperationCompleted == null)) {
                this.SetCustomFieldValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetCustomFieldValuesOperationCompleted);
            }
            this.InvokeAsync("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields}, this.SetCustomFieldValuesOperationCompleted, userState);
        }
        
        private void OnSetCustomFieldValuesOperationCompleted(object arg) {
            if ((this.SetCustomFieldValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetCustomFieldValuesCompleted(this, new SetCustomFieldValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddToParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet AddToParent(long accountID, long parentID, long childID, bool copyFromParent) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.Invoke("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent})[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddToParent(long accountID, long parentID, long childID, bool copyFromParent, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndAddToParent(System.IAsyncResult asyncResult) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.EndInvoke(asyncResult)[0]));
        }
        
        /// <remarks/>
        public void AddToParentAsync(long accountID, long parentID, long childID, bool copyFromParent) {
            this.AddToParentAsync(accountID, parentID, childID, copyFromParent, null);
        }
        
        /// <remarks/>
        public void AddToParentAsync(long accountID, long parentID, long childID, bool copyFromParent, object userState) {
            if ((this.AddToParentOperationCompleted == null)) {
                this.AddToParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddToParentOperationCompleted);
            }
            this.InvokeAsync("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent}, this.AddToParentOperationCompleted, userState);
        }
        
        private void OnAddToParentOperationCompleted(object arg) {
            if ((this.AddToParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddToParentCompleted(this, new AddToParentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RemoveFromParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet RemoveFromParent(long accountID, long parentID, long childID) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.Invoke("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID})[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRemoveFromParent(long accountID, long parentID, long childID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndRemoveFromParent(System.IAsyncResult asyncResult) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.EndInvoke(asyncResult)[0]));
        }
        
        /// <remarks/>
        public void RemoveFromParentAsync(long accountID, long parentID, long childID) {
            this.RemoveFromParentAsync(accountID, parentID, childID, null);
        }
        
        /// <remarks/>
        public void RemoveFromParentAsync(long accountID, long parentID, long childID, object userState) {
            if ((this.RemoveFromParentOperationCompleted == null)) {
                this.RemoveFromParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveFromParentOperationCompleted);
            }
            this.InvokeAsync("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID}, this.RemoveFromParentOperationCompleted, userState);
        }
        
        private void OnRemoveFromParentOperationCompleted(object arg) {
            if ((this.RemoveFromParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveFromParentCompleted(this, new RemoveFromParentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ChangeParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet ChangeParent(long accountID, long oldParentID, long newParentID, long childID) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.Invoke("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID})[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginChangeParent(long accountID, long oldParentID, long newParentID, long childID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndChangeParent(System.IAsyncResult asyncResult) {
            return ((SelraNia.Common.DataSets.DocDataSet)(this.EndInvoke(asyncResult)[0]));
        }
        
        /// <remarks/>
        public void ChangeParentAsync(long accountID, long oldParentID, long newParentID, long childID) {
            this.ChangeParentAsync(accountID, oldParentID, newParentID, childID, null);
        }
        
        /// <remarks/>
        public void ChangeParentAsync(long accountID, long oldParentID, long newParentID, long childID, object userState) {
            if ((this.ChangeParentOperationCompleted == null)) {
                this.ChangeParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnChangeParentOperationCompleted);
            }
            this.InvokeAsync("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID}, this.ChangeParentOperationCompleted, userState);
        }
        
        private void OnChangeParentOperationCompleted(object arg) {
            if ((this.ChangeParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ChangeParentCompleted(this, new ChangeParentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddAttachment", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddAttachment(long accountId, long docId, string fileName, string comment, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, string displayText) {
            this.Invoke("AddAttachment", new object[] {
                        accountId,
                        docId,
                        fileName,
                        comment,
                        data,
                        displayText});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddAttachment(long accountId, long docId, string fileName, string comment, byte[] data, string displayText, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddAttachment", new object[] {
                        accountId,
                        docId,
                        fileName,
                        comment,
                        data,
                        displayText}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndAddAttachment(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void AddAttachmentAsync(long accountId, long docId, string fileName, string comment, byte[] data, string displayText) {
            this.AddAttachmentAsync(accountId, docId, fileName, comment, data, displayText, null);
        }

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

        private System.Threading.SendOrPostCallback UpdateDocsSchedulingOperationCompleted;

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

        private System.Threading.SendOrPostCallback GetDocsByKeyFieldOperationCompleted;

        private System.Threading.SendOrPostCallback GetDocsByCalendarReferenceOperationCompleted;

        private System.Threading.SendOrPostCallback GetDocsCalendarReferenceByUserIDOperationCompleted;

        private System.Threading.SendOrPostCallback AddDocActivityOperationCompleted;

        private System.Threading.SendOrPostCallback GetActivityOperationCompleted;

        private System.Threading.SendOrPostCallback GetDocActivitiesOperationCompleted;

        private System.Threading.SendOrPostCallback GetActivitiesOperationCompleted;

        private System.Threading.SendOrPostCallback ActivityBatchUpdateOperationCompleted;

        private System.Threading.SendOrPostCallback HandshakeOperationCompleted;

        private System.Threading.SendOrPostCallback AuthenticateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInfluencingValuesOperationCompleted;
        
        #endregion
    }
}

#pragma warning restore 1591
