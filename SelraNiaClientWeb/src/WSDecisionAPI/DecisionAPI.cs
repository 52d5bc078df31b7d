namespace SelraNia.Client.Web.WSDecisionAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DecisionAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class DecisionAPI : ABSoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback CreateDecisionOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateDecision1OperationCompleted;
        
        private System.Threading.SendOrPostCallback SetDecisionDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateUsersOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetDecisionDetails1OperationCompleted;
        
        private System.Threading.SendOrPostCallback AddToRecipientsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveToRecipientsOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddCCRecipientsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveCCRecipientsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteDecisionOperationCompleted;
        
        private System.Threading.SendOrPostCallback FreezeDecisionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UnfreezeDecisionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteDecisionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback FreezeDecisions1OperationCompleted;
        
        private System.Threading.SendOrPostCallback UnfreezeDecisions1OperationCompleted;
        
        private System.Threading.SendOrPostCallback ReopenDecisionsOperationCompleted;
        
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
        public DecisionAPI() {
        }

        
        /// <remarks/>
        public event CreateDecisionCompletedEventHandler CreateDecisionCompleted;
        
        /// <remarks/>
        public event CreateDecision1CompletedEventHandler CreateDecision1Completed;
        
        /// <remarks/>
        public event SetDecisionDetailsCompletedEventHandler SetDecisionDetailsCompleted;
        
        /// <remarks/>
        public event UpdateUsersCompletedEventHandler UpdateUsersCompleted;
        
        /// <remarks/>
        public event SetDecisionDetails1CompletedEventHandler SetDecisionDetails1Completed;
        
        /// <remarks/>
        public event AddToRecipientsCompletedEventHandler AddToRecipientsCompleted;
        
        /// <remarks/>
        public event RemoveToRecipientsCompletedEventHandler RemoveToRecipientsCompleted;
        
        /// <remarks/>
        public event AddCCRecipientsCompletedEventHandler AddCCRecipientsCompleted;
        
        /// <remarks/>
        public event RemoveCCRecipientsCompletedEventHandler RemoveCCRecipientsCompleted;
        
        /// <remarks/>
        public event DeleteDecisionCompletedEventHandler DeleteDecisionCompleted;
        
        /// <remarks/>
        public event FreezeDecisionsCompletedEventHandler FreezeDecisionsCompleted;
        
        /// <remarks/>
        public event UnfreezeDecisionsCompletedEventHandler UnfreezeDecisionsCompleted;
        
        /// <remarks/>
        public event DeleteDecisionsCompletedEventHandler DeleteDecisionsCompleted;
        
        /// <remarks/>
        public event FreezeDecisions1CompletedEventHandler FreezeDecisions1Completed;
        
        /// <remarks/>
        public event UnfreezeDecisions1CompletedEventHandler UnfreezeDecisions1Completed;
        
        /// <remarks/>
        public event ReopenDecisionsCompletedEventHandler ReopenDecisionsCompleted;
        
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateDecision_NoCustomFieldValues", RequestElementName="CreateDecision_NoCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="CreateDecision_NoCustomFieldValuesResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CreateDecision_NoCustomFieldValuesResult")]
        public SelraNia.Common.DataSets.DocDataSet CreateDecision(long accountID, SelraNia.Common.Types.DecisionDetails details) {
            object[] results = this.Invoke("CreateDecision", new object[] {
                        accountID,
                        details});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateDecision(long accountID, SelraNia.Common.Types.DecisionDetails details, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateDecision", new object[] {
                        accountID,
                        details}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndCreateDecision(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void CreateDecisionAsync(long accountID, SelraNia.Common.Types.DecisionDetails details) {
            this.CreateDecisionAsync(accountID, details, null);
        }
        
        /// <remarks/>
        public void CreateDecisionAsync(long accountID, SelraNia.Common.Types.DecisionDetails details, object userState) {
            if ((this.CreateDecisionOperationCompleted == null)) {
                this.CreateDecisionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateDecisionOperationCompleted);
            }
            this.InvokeAsync("CreateDecision", new object[] {
                        accountID,
                        details}, this.CreateDecisionOperationCompleted, userState);
        }
        
        private void OnCreateDecisionOperationCompleted(object arg) {
            if ((this.CreateDecisionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateDecisionCompleted(this, new CreateDecisionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.WebMethodAttribute(MessageName="CreateDecision1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateDecision_WithCustomFieldValues", RequestElementName="CreateDecision_WithCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="CreateDecision_WithCustomFieldValuesResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CreateDecision_WithCustomFieldValuesResult")]
        public SelraNia.Common.DataSets.DocDataSet CreateDecision(long accountID, SelraNia.Common.Types.DecisionDetails details, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            object[] results = this.Invoke("CreateDecision1", new object[] {
                        accountID,
                        details,
                        customFields});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateDecision1(long accountID, SelraNia.Common.Types.DecisionDetails details, SelraNia.Common.Types.CustomFieldStruct[] customFields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateDecision1", new object[] {
                        accountID,
                        details,
                        customFields}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndCreateDecision1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void CreateDecision1Async(long accountID, SelraNia.Common.Types.DecisionDetails details, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            this.CreateDecision1Async(accountID, details, customFields, null);
        }
        
        /// <remarks/>
        public void CreateDecision1Async(long accountID, SelraNia.Common.Types.DecisionDetails details, SelraNia.Common.Types.CustomFieldStruct[] customFields, object userState) {
            if ((this.CreateDecision1OperationCompleted == null)) {
                this.CreateDecision1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateDecision1OperationCompleted);
            }
            this.InvokeAsync("CreateDecision1", new object[] {
                        accountID,
                        details,
                        customFields}, this.CreateDecision1OperationCompleted, userState);
        }
        
        private void OnCreateDecision1OperationCompleted(object arg) {
            if ((this.CreateDecision1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateDecision1Completed(this, new CreateDecision1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDecisionDetails_NoCustomFieldValues", RequestElementName="SetDecisionDetails_NoCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="SetDecisionDetails_NoCustomFieldValuesResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetDecisionDetails_NoCustomFieldValuesResult")]
        public SelraNia.Common.DataSets.DocDataSet SetDecisionDetails(long accountID, long decisionID, SelraNia.Common.Types.DecisionDetails decisionDetails) {
            object[] results = this.Invoke("SetDecisionDetails", new object[] {
                        accountID,
                        decisionID,
                        decisionDetails});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetDecisionDetails(long accountID, long decisionID, SelraNia.Common.Types.DecisionDetails decisionDetails, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDecisionDetails", new object[] {
                        accountID,
                        decisionID,
                        decisionDetails}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetDecisionDetails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetDecisionDetailsAsync(long accountID, long decisionID, SelraNia.Common.Types.DecisionDetails decisionDetails) {
            this.SetDecisionDetailsAsync(accountID, decisionID, decisionDetails, null);
        }
        
        /// <remarks/>
        public void SetDecisionDetailsAsync(long accountID, long decisionID, SelraNia.Common.Types.DecisionDetails decisionDetails, object userState) {
            if ((this.SetDecisionDetailsOperationCompleted == null)) {
                this.SetDecisionDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDecisionDetailsOperationCompleted);
            }
            this.InvokeAsync("SetDecisionDetails", new object[] {
                        accountID,
                        decisionID,
                        decisionDetails}, this.SetDecisionDetailsOperationCompleted, userState);
        }
        
        private void OnSetDecisionDetailsOperationCompleted(object arg) {
            if ((this.SetDecisionDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDecisionDetailsCompleted(this, new SetDecisionDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateUsers", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet UpdateUsers(long accountID, long decisionID, long[] toRecipients, long[] ccRecipients) {
            object[] results = this.Invoke("UpdateUsers", new object[] {
                        accountID,
                        decisionID,
                        toRecipients,
                        ccRecipients});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateUsers(long accountID, long decisionID, long[] toRecipients, long[] ccRecipients, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateUsers", new object[] {
                        accountID,
                        decisionID,
                        toRecipients,
                        ccRecipients}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndUpdateUsers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateUsersAsync(long accountID, long decisionID, long[] toRecipients, long[] ccRecipients) {
            this.UpdateUsersAsync(accountID, decisionID, toRecipients, ccRecipients, null);
        }
        
        /// <remarks/>
        public void UpdateUsersAsync(long accountID, long decisionID, long[] toRecipients, long[] ccRecipients, object userState) {
            if ((this.UpdateUsersOperationCompleted == null)) {
                this.UpdateUsersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateUsersOperationCompleted);
            }
            this.InvokeAsync("UpdateUsers", new object[] {
                        accountID,
                        decisionID,
                        toRecipients,
                        ccRecipients}, this.UpdateUsersOperationCompleted, userState);
        }
        
        private void OnUpdateUsersOperationCompleted(object arg) {
            if ((this.UpdateUsersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateUsersCompleted(this, new UpdateUsersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.WebMethodAttribute(MessageName="SetDecisionDetails1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDecisionDetails_WithCustomFieldValues", RequestElementName="SetDecisionDetails_WithCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="SetDecisionDetails_WithCustomFieldValuesResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetDecisionDetails_WithCustomFieldValuesResult")]
        public SelraNia.Common.DataSets.DocDataSet SetDecisionDetails(long accountID, long decisionID, SelraNia.Common.Types.DecisionDetails decisionDetails, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            object[] results = this.Invoke("SetDecisionDetails1", new object[] {
                        accountID,
                        decisionID,
                        decisionDetails,
                        customFields});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetDecisionDetails1(long accountID, long decisionID, SelraNia.Common.Types.DecisionDetails decisionDetails, SelraNia.Common.Types.CustomFieldStruct[] customFields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDecisionDetails1", new object[] {
                        accountID,
                        decisionID,
                        decisionDetails,
                        customFields}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetDecisionDetails1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetDecisionDetails1Async(long accountID, long decisionID, SelraNia.Common.Types.DecisionDetails decisionDetails, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            this.SetDecisionDetails1Async(accountID, decisionID, decisionDetails, customFields, null);
        }
        
        /// <remarks/>
        public void SetDecisionDetails1Async(long accountID, long decisionID, SelraNia.Common.Types.DecisionDetails decisionDetails, SelraNia.Common.Types.CustomFieldStruct[] customFields, object userState) {
            if ((this.SetDecisionDetails1OperationCompleted == null)) {
                this.SetDecisionDetails1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDecisionDetails1OperationCompleted);
            }
            this.InvokeAsync("SetDecisionDetails1", new object[] {
                        accountID,
                        decisionID,
                        decisionDetails,
                        customFields}, this.SetDecisionDetails1OperationCompleted, userState);
        }
        
        private void OnSetDecisionDetails1OperationCompleted(object arg) {
            if ((this.SetDecisionDetails1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDecisionDetails1Completed(this, new SetDecisionDetails1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddToRecipients", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet AddToRecipients(long accountID, long decisionID, long[] toRecipients) {
            object[] results = this.Invoke("AddToRecipients", new object[] {
                        accountID,
                        decisionID,
                        toRecipients});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddToRecipients(long accountID, long decisionID, long[] toRecipients, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddToRecipients", new object[] {
                        accountID,
                        decisionID,
                        toRecipients}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndAddToRecipients(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void AddToRecipientsAsync(long accountID, long decisionID, long[] toRecipients) {
            this.AddToRecipientsAsync(accountID, decisionID, toRecipients, null);
        }
        
        /// <remarks/>
        public void AddToRecipientsAsync(long accountID, long decisionID, long[] toRecipients, object userState) {
            if ((this.AddToRecipientsOperationCompleted == null)) {
                this.AddToRecipientsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddToRecipientsOperationCompleted);
            }
            this.InvokeAsync("AddToRecipients", new object[] {
                        accountID,
                        decisionID,
                        toRecipients}, this.AddToRecipientsOperationCompleted, userState);
        }
        
        private void OnAddToRecipientsOperationCompleted(object arg) {
            if ((this.AddToRecipientsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddToRecipientsCompleted(this, new AddToRecipientsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RemoveToRecipients", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet RemoveToRecipients(long accountID, long decisionID, long[] toRecipients) {
            object[] results = this.Invoke("RemoveToRecipients", new object[] {
                        accountID,
                        decisionID,
                        toRecipients});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRemoveToRecipients(long accountID, long decisionID, long[] toRecipients, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveToRecipients", new object[] {
                        accountID,
                        decisionID,
                        toRecipients}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndRemoveToRecipients(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void RemoveToRecipientsAsync(long accountID, long decisionID, long[] toRecipients) {
            this.RemoveToRecipientsAsync(accountID, decisionID, toRecipients, null);
        }
        
        /// <remarks/>
        public void RemoveToRecipientsAsync(long accountID, long decisionID, long[] toRecipients, object userState) {
            if ((this.RemoveToRecipientsOperationCompleted == null)) {
                this.RemoveToRecipientsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveToRecipientsOperationCompleted);
            }
            this.InvokeAsync("RemoveToRecipients", new object[] {
                        accountID,
                        decisionID,
                        toRecipients}, this.RemoveToRecipientsOperationCompleted, userState);
        }
        
        private void OnRemoveToRecipientsOperationCompleted(object arg) {
            if ((this.RemoveToRecipientsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveToRecipientsCompleted(this, new RemoveToRecipientsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
