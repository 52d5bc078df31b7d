namespace SelraNia.Client.Web.WSTaskAPI {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Web;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TaskAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class TaskAPI : ABSoapHttpClientProtocolProgressNotifier {
        
        private System.Threading.SendOrPostCallback CreateTaskOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateTask1OperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateUsersOperationCompleted;
        
        private System.Threading.SendOrPostCallback RejectTaskOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReopenTaskOperationCompleted;
        
        private System.Threading.SendOrPostCallback ForwardTaskOperationCompleted;
        
        private System.Threading.SendOrPostCallback CompleteTaskOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTaskDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetTaskDetails1OperationCompleted;
        
        private System.Threading.SendOrPostCallback CompleteTasksOperationCompleted;
        
        private System.Threading.SendOrPostCallback ForwardTasksOperationCompleted;
        
        private System.Threading.SendOrPostCallback RejectTasksOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReopenTasksOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReopenTasks1OperationCompleted;
        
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
        public TaskAPI() {
        }
        
        /// <remarks/>
        public event CreateTaskCompletedEventHandler CreateTaskCompleted;
        
        /// <remarks/>
        public event CreateTask1CompletedEventHandler CreateTask1Completed;
        
        /// <remarks/>
        public event UpdateUsersCompletedEventHandler UpdateUsersCompleted;
        
        /// <remarks/>
        public event RejectTaskCompletedEventHandler RejectTaskCompleted;
        
        /// <remarks/>
        public event ReopenTaskCompletedEventHandler ReopenTaskCompleted;
        
        /// <remarks/>
        public event ForwardTaskCompletedEventHandler ForwardTaskCompleted;
        
        /// <remarks/>
        public event CompleteTaskCompletedEventHandler CompleteTaskCompleted;
        
        /// <remarks/>
        public event SetTaskDetailsCompletedEventHandler SetTaskDetailsCompleted;
        
        /// <remarks/>
        public event SetTaskDetails1CompletedEventHandler SetTaskDetails1Completed;
        
        /// <remarks/>
        public event CompleteTasksCompletedEventHandler CompleteTasksCompleted;
        
        /// <remarks/>
        public event ForwardTasksCompletedEventHandler ForwardTasksCompleted;
        
        /// <remarks/>
        public event RejectTasksCompletedEventHandler RejectTasksCompleted;
        
        /// <remarks/>
        public event ReopenTasksCompletedEventHandler ReopenTasksCompleted;
        
        /// <remarks/>
        public event ReopenTasks1CompletedEventHandler ReopenTasks1Completed;
        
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateTask_NoCustomFieldValues", RequestElementName="CreateTask_NoCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="CreateTask_NoCustomFieldValuesResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CreateTask_NoCustomFieldValuesResult")]
        public SelraNia.Common.DataSets.DocDataSet CreateTask(long accountID, SelraNia.Common.Types.TaskDetails details) {
            object[] results = this.Invoke("CreateTask", new object[] {
                        accountID,
                        details});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateTask(long accountID, SelraNia.Common.Types.TaskDetails details, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateTask", new object[] {
                        accountID,
                        details}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndCreateTask(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void CreateTaskAsync(long accountID, SelraNia.Common.Types.TaskDetails details) {
            this.CreateTaskAsync(accountID, details, null);
        }
        
        /// <remarks/>
        public void CreateTaskAsync(long accountID, SelraNia.Common.Types.TaskDetails details, object userState) {
            if ((this.CreateTaskOperationCompleted == null)) {
                this.CreateTaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTaskOperationCompleted);
            }
            this.InvokeAsync("CreateTask", new object[] {
                        accountID,
                        details}, this.CreateTaskOperationCompleted, userState);
        }
        
        private void OnCreateTaskOperationCompleted(object arg) {
            if ((this.CreateTaskCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTaskCompleted(this, new CreateTaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.WebMethodAttribute(MessageName="CreateTask1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateTask_WithCustomFieldValues", RequestElementName="CreateTask_WithCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="CreateTask_WithCustomFieldValuesResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CreateTask_WithCustomFieldValuesResult")]
        public SelraNia.Common.DataSets.DocDataSet CreateTask(long accountID, SelraNia.Common.Types.TaskDetails details, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            object[] results = this.Invoke("CreateTask1", new object[] {
                        accountID,
                        details,
                        customFields});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateTask1(long accountID, SelraNia.Common.Types.TaskDetails details, SelraNia.Common.Types.CustomFieldStruct[] customFields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateTask1", new object[] {
                        accountID,
                        details,
                        customFields}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndCreateTask1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void CreateTask1Async(long accountID, SelraNia.Common.Types.TaskDetails details, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            this.CreateTask1Async(accountID, details, customFields, null);
        }
        
        /// <remarks/>
        public void CreateTask1Async(long accountID, SelraNia.Common.Types.TaskDetails details, SelraNia.Common.Types.CustomFieldStruct[] customFields, object userState) {
            if ((this.CreateTask1OperationCompleted == null)) {
                this.CreateTask1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateTask1OperationCompleted);
            }
            this.InvokeAsync("CreateTask1", new object[] {
                        accountID,
                        details,
                        customFields}, this.CreateTask1OperationCompleted, userState);
        }
        
        private void OnCreateTask1OperationCompleted(object arg) {
            if ((this.CreateTask1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateTask1Completed(this, new CreateTask1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateUsers", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet UpdateUsers(long accountID, long taskID, long[] toRecipients, long[] ccRecipients) {
            object[] results = this.Invoke("UpdateUsers", new object[] {
                        accountID,
                        taskID,
                        toRecipients,
                        ccRecipients});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateUsers(long accountID, long taskID, long[] toRecipients, long[] ccRecipients, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateUsers", new object[] {
                        accountID,
                        taskID,
                        toRecipients,
                        ccRecipients}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndUpdateUsers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateUsersAsync(long accountID, long taskID, long[] toRecipients, long[] ccRecipients) {
            this.UpdateUsersAsync(accountID, taskID, toRecipients, ccRecipients, null);
        }
        
        /// <remarks/>
        public void UpdateUsersAsync(long accountID, long taskID, long[] toRecipients, long[] ccRecipients, object userState) {
            if ((this.UpdateUsersOperationCompleted == null)) {
                this.UpdateUsersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateUsersOperationCompleted);
            }
            this.InvokeAsync("UpdateUsers", new object[] {
                        accountID,
                        taskID,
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RejectTask", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet RejectTask(long accountID, long taskID, string comment, string richComment, SelraNia.Common.Types.SendMailEnum mailOptionsKeys) {
            object[] results = this.Invoke("RejectTask", new object[] {
                        accountID,
                        taskID,
                        comment,
                        richComment,
                        mailOptionsKeys});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRejectTask(long accountID, long taskID, string comment, string richComment, SelraNia.Common.Types.SendMailEnum mailOptionsKeys, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RejectTask", new object[] {
                        accountID,
                        taskID,
                        comment,
                        richComment,
                        mailOptionsKeys}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndRejectTask(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void RejectTaskAsync(long accountID, long taskID, string comment, string richComment, SelraNia.Common.Types.SendMailEnum mailOptionsKeys) {
            this.RejectTaskAsync(accountID, taskID, comment, richComment, mailOptionsKeys, null);
        }
        
        /// <remarks/>
        public void RejectTaskAsync(long accountID, long taskID, string comment, string richComment, SelraNia.Common.Types.SendMailEnum mailOptionsKeys, object userState) {
            if ((this.RejectTaskOperationCompleted == null)) {
                this.RejectTaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRejectTaskOperationCompleted);
            }
            this.InvokeAsync("RejectTask", new object[] {
                        accountID,
                        taskID,
                        comment,
                        richComment,
                        mailOptionsKeys}, this.RejectTaskOperationCompleted, userState);
        }
        
        private void OnRejectTaskOperationCompleted(object arg) {
            if ((this.RejectTaskCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RejectTaskCompleted(this, new RejectTaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ReopenTask", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet ReopenTask(long accountID, long taskID, string comment, string richComment, SelraNia.Common.Types.SendMailEnum mailOptionsKeys, long[] reopenForUsers) {
            object[] results = this.Invoke("ReopenTask", new object[] {
                        accountID,
                        taskID,
                        comment,
                        richComment,
                        mailOptionsKeys,
                        reopenForUsers});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReopenTask(long accountID, long taskID, string comment, string richComment, SelraNia.Common.Types.SendMailEnum mailOptionsKeys, long[] reopenForUsers, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReopenTask", new object[] {
                        accountID,
                        taskID,
                        comment,
                        richComment,
                        mailOptionsKeys,
                        reopenForUsers}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndReopenTask(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void ReopenTaskAsync(long accountID, long taskID, string comment, string richComment, SelraNia.Common.Types.SendMailEnum mailOptionsKeys, long[] reopenForUsers) {
            this.ReopenTaskAsync(accountID, taskID, comment, richComment, mailOptionsKeys, reopenForUsers, null);
        }
        
        /// <remarks/>
        public void ReopenTaskAsync(long accountID, long taskID, string comment, string richComment, SelraNia.Common.Types.SendMailEnum mailOptionsKeys, long[] reopenForUsers, object userState) {
            if ((this.ReopenTaskOperationCompleted == null)) {
                this.ReopenTaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReopenTaskOperationCompleted);
            }
            this.InvokeAsync("ReopenTask", new object[] {
                        accountID,
                        taskID,
                        comment,
                        richComment,
                        mailOptionsKeys,
                        reopenForUsers}, this.ReopenTaskOperationCompleted, userState);
        }
        
        private void OnReopenTaskOperationCompleted(object arg) {
            if ((this.ReopenTaskCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReopenTaskCompleted(this, new ReopenTaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ForwardTask", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet ForwardTask(long accountID, long taskID, string comment, string richComment, long[] newRecipients, SelraNia.Common.Types.SendMailEnum mailOptionsKeys, bool addCurrentOwnerToCC) {
            object[] results = this.Invoke("ForwardTask", new object[] {
                        accountID,
                        taskID,
                        comment,
                        richComment,
                        newRecipients,
                        mailOptionsKeys,
                        addCurrentOwnerToCC});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginForwardTask(long accountID, long taskID, string comment, string richComment, long[] newRecipients, SelraNia.Common.Types.SendMailEnum mailOptionsKeys, bool addCurrentOwnerToCC, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ForwardTask", new object[] {
                        accountID,
                        taskID,
                        comment,
                        richComment,
                        newRecipients,
                        mailOptionsKeys,
                        addCurrentOwnerToCC}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndForwardTask(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void ForwardTaskAsync(long accountID, long taskID, string comment, string richComment, long[] newRecipients, SelraNia.Common.Types.SendMailEnum mailOptionsKeys, bool addCurrentOwnerToCC) {
            this.ForwardTaskAsync(accountID, taskID, comment, richComment, newRecipients, mailOptionsKeys, addCurrentOwnerToCC, null);
        }
        
        /// <remarks/>
        public void ForwardTaskAsync(long accountID, long taskID, string comment, string richComment, long[] newRecipients, SelraNia.Common.Types.SendMailEnum mailOptionsKeys, bool addCurrentOwnerToCC, object userState) {
            if ((this.ForwardTaskOperationCompleted == null)) {
                this.ForwardTaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnForwardTaskOperationCompleted);
            }
            this.InvokeAsync("ForwardTask", new object[] {
                        accountID,
                        taskID,
                        comment,
                        richComment,
                        newRecipients,
                        mailOptionsKeys,
                        addCurrentOwnerToCC}, this.ForwardTaskOperationCompleted, userState);
        }
        
        private void OnForwardTaskOperationCompleted(object arg) {
            if ((this.ForwardTaskCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ForwardTaskCompleted(this, new ForwardTaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CompleteTask", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet CompleteTask(long accountID, long[] taskIDs, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.TaskComplete[] taskComplete) {
            object[] results = this.Invoke("CompleteTask", new object[] {
                        accountID,
                        taskIDs,
                        taskComplete});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCompleteTask(long accountID, long[] taskIDs, SelraNia.Common.Types.TaskComplete[] taskComplete, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CompleteTask", new object[] {
                        accountID,
                        taskIDs,
                        taskComplete}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndCompleteTask(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void CompleteTaskAsync(long accountID, long[] taskIDs, SelraNia.Common.Types.TaskComplete[] taskComplete) {
            this.CompleteTaskAsync(accountID, taskIDs, taskComplete, null);
        }
        
        /// <remarks/>
        public void CompleteTaskAsync(long accountID, long[] taskIDs, SelraNia.Common.Types.TaskComplete[] taskComplete, object userState) {
            if ((this.CompleteTaskOperationCompleted == null)) {
                this.CompleteTaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCompleteTaskOperationCompleted);
            }
            this.InvokeAsync("CompleteTask", new object[] {
                        accountID,
                        taskIDs,
                        taskComplete}, this.CompleteTaskOperationCompleted, userState);
        }
        
        private void OnCompleteTaskOperationCompleted(object arg) {
            if ((this.CompleteTaskCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CompleteTaskCompleted(this, new CompleteTaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetTaskDetails_NoCustomFieldValues", RequestElementName="SetTaskDetails_NoCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="SetTaskDetails_NoCustomFieldValuesResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetTaskDetails_NoCustomFieldValuesResult")]
        public SelraNia.Common.DataSets.DocDataSet SetTaskDetails(long accountID, long taskID, SelraNia.Common.Types.TaskDetails taskDetails) {
            object[] results = this.Invoke("SetTaskDetails", new object[] {
                        accountID,
                        taskID,
                        taskDetails});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
    }
}
