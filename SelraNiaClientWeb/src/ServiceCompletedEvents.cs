#pragma warning disable 1591

namespace SelraNia.Client.Web {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void ActivityBatchUpdateCompletedEventHandler(object sender, ActivityBatchUpdateCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AddAttachmentCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AddCCRecipientsCompletedEventHandler(object sender, AddCCRecipientsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AddDocActivityCompletedEventHandler(object sender, AddDocActivityCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AddDocumentAttachmentCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AddToParentCompletedEventHandler(object sender, AddToParentCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AddToRecipientsCompletedEventHandler(object sender, AddToRecipientsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void AuthenticateCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void ChangeParentCompletedEventHandler(object sender, ChangeParentCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void CompleteTaskCompletedEventHandler(object sender, CompleteTaskCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void CompleteTasksCompletedEventHandler(object sender, CompleteTasksCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void CreateDecision1CompletedEventHandler(object sender, CreateDecision1CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void CreateDecisionCompletedEventHandler(object sender, CreateDecisionCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void CreateDocCompletedEventHandler(object sender, CreateDocCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void CreateTask1CompletedEventHandler(object sender, CreateTask1CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void CreateTaskCompletedEventHandler(object sender, CreateTaskCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void DeleteDecisionCompletedEventHandler(object sender, DeleteDecisionCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void DeleteDecisionsCompletedEventHandler(object sender, DeleteDecisionsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void DeleteMeetingsCompletedEventHandler(object sender, DeleteMeetingsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void DetachFromDocumentCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void DocIDsByReferencesCompletedEventHandler(object sender, DocIDsByReferencesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void ForwardTaskCompletedEventHandler(object sender, ForwardTaskCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void ForwardTasksCompletedEventHandler(object sender, ForwardTasksCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void FreezeDecisions1CompletedEventHandler(object sender, FreezeDecisions1CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void FreezeDecisionsCompletedEventHandler(object sender, FreezeDecisionsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetActivitiesCompletedEventHandler(object sender, GetActivitiesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetActivityCompletedEventHandler(object sender, GetActivityCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetAttachmentDataCompletedEventHandler(object sender, GetAttachmentDataCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetClientDocCompletedEventHandler(object sender, GetClientDocCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetClientDocsCompletedEventHandler(object sender, GetClientDocsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetClientDocsExCompletedEventHandler(object sender, GetClientDocsExCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocActivitiesCompletedEventHandler(object sender, GetDocActivitiesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocCompletedEventHandler(object sender, GetDocCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocPreviewCompletedEventHandler(object sender, GetDocPreviewCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocPropertiesCompletedEventHandler(object sender, GetDocPropertiesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocPropertyCompletedEventHandler(object sender, GetDocPropertyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocsByCalendarReferenceCompletedEventHandler(object sender, GetDocsByCalendarReferenceCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocsByKeyFieldCompletedEventHandler(object sender, GetDocsByKeyFieldCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocsCalendarReferenceByUserIDCompletedEventHandler(object sender, GetDocsCalendarReferenceByUserIDCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocsCompletedEventHandler(object sender, GetDocsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocsInFolder1CompletedEventHandler(object sender, GetDocsInFolder1CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetDocsInFolderCompletedEventHandler(object sender, GetDocsInFolderCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetInfluencingValuesCompletedEventHandler(object sender, GetInfluencingValuesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetIsUserAdminCompletedEventHandler(object sender, GetIsUserAdminCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetItemActivitiesCompletedEventHandler(object sender, GetItemActivitiesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetNewestVersionsMTDsCompletedEventHandler(object sender, GetNewestVersionsMTDsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetNewestVersionsMTDsThickCompletedEventHandler(object sender, GetNewestVersionsMTDsThickCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetProcessItemsCompletedEventHandler(object sender, GetProcessItemsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetSubDocsCompletedEventHandler(object sender, GetSubDocsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetUpdatedDocsCompletedEventHandler(object sender, GetUpdatedDocsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetUserActivitiesCompletedEventHandler(object sender, GetUserActivitiesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetUserPropertiesCompletedEventHandler(object sender, GetUserPropertiesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void GetUserPropertyCompletedEventHandler(object sender, GetUserPropertyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void HandshakeCompletedEventHandler(object sender, HandshakeCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void HasPermissionsToPublishCompletedEventHandler(object sender, HasPermissionsToPublishCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void MoveFolderItemsCompletedEventHandler(object sender, MoveFolderItemsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void MoveToRecycleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void PublishDocCompletedEventHandler(object sender, PublishDocCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void PublishDocsCompletedEventHandler(object sender, PublishDocsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void PublishDocument1CompletedEventHandler(object sender, PublishDocument1CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void PublishDocumentCompletedEventHandler(object sender, PublishDocumentCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void PublishFromWordCompletedEventHandler(object sender, PublishFromWordCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void RejectTaskCompletedEventHandler(object sender, RejectTaskCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void RejectTasksCompletedEventHandler(object sender, RejectTasksCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void RemoveCCRecipientsCompletedEventHandler(object sender, RemoveCCRecipientsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void RemoveFromParentCompletedEventHandler(object sender, RemoveFromParentCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void RemoveToRecipientsCompletedEventHandler(object sender, RemoveToRecipientsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void ReopenDecisionsCompletedEventHandler(object sender, ReopenDecisionsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void ReopenTaskCompletedEventHandler(object sender, ReopenTaskCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void ReopenTasks1CompletedEventHandler(object sender, ReopenTasks1CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void ReopenTasksCompletedEventHandler(object sender, ReopenTasksCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void RestoreFromRecycleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SendItemByEmailCompletedEventHandler(object sender, SendItemByEmailCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetAccountDirtyStateCompletedEventHandler(object sender, SetAccountDirtyStateCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetCustomFieldValuesCompletedEventHandler(object sender, SetCustomFieldValuesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetDecisionDetails1CompletedEventHandler(object sender, SetDecisionDetails1CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetDecisionDetailsCompletedEventHandler(object sender, SetDecisionDetailsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetDocDeletedStateCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetDocDirtyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetDocPropertiesCompletedEventHandler(object sender, SetDocPropertiesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetDocPropertyCompletedEventHandler(object sender, SetDocPropertyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetTaskDetails1CompletedEventHandler(object sender, SetTaskDetails1CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetTaskDetailsCompletedEventHandler(object sender, SetTaskDetailsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetUserPropertiesCompletedEventHandler(object sender, SetUserPropertiesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SetUserPropertyCompletedEventHandler(object sender, SetUserPropertyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void StartItemCompletedEventHandler(object sender, StartItemCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void SynchronizeTemplatesCompletedEventHandler(object sender, SynchronizeTemplatesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UnfreezeDecisions1CompletedEventHandler(object sender, UnfreezeDecisions1CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UnfreezeDecisionsCompletedEventHandler(object sender, UnfreezeDecisionsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UpdateDocsCompletedEventHandler(object sender, UpdateDocsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UpdateItemsFolderCompletedEventHandler(object sender, UpdateItemsFolderCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UpdateRemindersCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UpdateTimestamps1CompletedEventHandler(object sender, UpdateTimestamps1CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UpdateTimestampsCompletedEventHandler(object sender, UpdateTimestampsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void UpdateUsersCompletedEventHandler(object sender, UpdateUsersCompletedEventArgs e);
    
    public partial class ActivityBatchUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal ActivityBatchUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.ActivityDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.ActivityDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class AddCCRecipientsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal AddCCRecipientsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class AddDocActivityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal AddDocActivityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.ActivityDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.ActivityDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class AddToParentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal AddToParentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class AddToRecipientsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal AddToRecipientsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class ChangeParentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal ChangeParentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class CompleteTaskCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal CompleteTaskCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class CompleteTasksCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal CompleteTasksCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class CreateDecision1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal CreateDecision1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class CreateDecisionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal CreateDecisionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class CreateDocCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal CreateDocCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class CreateTask1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal CreateTask1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class CreateTaskCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal CreateTaskCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class DeleteDecisionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal DeleteDecisionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class DeleteDecisionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal DeleteDecisionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class DeleteMeetingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal DeleteMeetingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class DocIDsByReferencesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal DocIDsByReferencesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public long[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((long[])(this.results[0]));
            }
        }
    }
    
    public partial class ForwardTaskCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal ForwardTaskCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class ForwardTasksCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal ForwardTasksCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class FreezeDecisions1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal FreezeDecisions1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class FreezeDecisionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal FreezeDecisionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetActivitiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetActivitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.ActivityDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.ActivityDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetActivityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetActivityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.ActivityDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.ActivityDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetAttachmentDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetAttachmentDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
    
    public partial class GetClientDocCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetClientDocCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class GetClientDocsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetClientDocsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class GetClientDocsExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetClientDocsExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class GetDocActivitiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocActivitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.ActivityDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.ActivityDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetDocCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetDocPreviewCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocPreviewCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class GetDocPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class GetDocPropertyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocPropertyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class GetDocsByCalendarReferenceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocsByCalendarReferenceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[])(this.results[0]));
            }
        }
    }
    
    public partial class GetDocsByKeyFieldCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocsByKeyFieldCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.Entities.Objects.LimitedDoc[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.Entities.Objects.LimitedDoc[])(this.results[0]));
            }
        }
    }
    
    public partial class GetDocsCalendarReferenceByUserIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocsCalendarReferenceByUserIDCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[])(this.results[0]));
            }
        }
    }
    
    public partial class GetDocsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetDocsInFolder1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocsInFolder1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.EntityIDDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.EntityIDDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetDocsInFolderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetDocsInFolderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.EntityIDDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.EntityIDDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetInfluencingValuesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetInfluencingValuesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.Excel.InfluencingField Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.Excel.InfluencingField)(this.results[0]));
            }
        }
    }
    
    public partial class GetIsUserAdminCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetIsUserAdminCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    public partial class GetItemActivitiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetItemActivitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetNewestVersionsMTDsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetNewestVersionsMTDsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.EntityIDDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.EntityIDDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetNewestVersionsMTDsThickCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetNewestVersionsMTDsThickCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class GetProcessItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetProcessItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.Types.ProcessItem[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.Types.ProcessItem[])(this.results[0]));
            }
        }
    }
    
    public partial class GetSubDocsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetSubDocsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.EntityIDDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.EntityIDDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetUpdatedDocsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetUpdatedDocsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class GetUserActivitiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetUserActivitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class GetUserPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetUserPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class GetUserPropertyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal GetUserPropertyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public partial class HandshakeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal HandshakeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ServerAvailability.ServerResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ServerAvailability.ServerResponse)(this.results[0]));
            }
        }
    }
    
    public partial class HasPermissionsToPublishCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal HasPermissionsToPublishCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.Meeting.PublushPermissionsReturnData Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.Meeting.PublushPermissionsReturnData)(this.results[0]));
            }
        }
    }
    
    public partial class MoveFolderItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal MoveFolderItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class PublishDocCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal PublishDocCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class PublishDocsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal PublishDocsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class PublishDocument1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal PublishDocument1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class PublishDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal PublishDocumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class PublishFromWordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal PublishFromWordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.Meeting.PublishMeetingReturnData Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.Meeting.PublishMeetingReturnData)(this.results[0]));
            }
        }
    }
    
    public partial class RejectTaskCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal RejectTaskCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class RejectTasksCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal RejectTasksCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class RemoveCCRecipientsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal RemoveCCRecipientsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class RemoveFromParentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal RemoveFromParentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class RemoveToRecipientsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal RemoveToRecipientsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class ReopenDecisionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal ReopenDecisionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class ReopenTaskCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal ReopenTaskCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class ReopenTasks1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal ReopenTasks1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class ReopenTasksCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal ReopenTasksCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class SendItemByEmailCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SendItemByEmailCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class SetAccountDirtyStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SetAccountDirtyStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class SetCustomFieldValuesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SetCustomFieldValuesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class SetDecisionDetails1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SetDecisionDetails1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class SetDecisionDetailsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SetDecisionDetailsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class SetDocPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SetDocPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class SetDocPropertyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SetDocPropertyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class SetTaskDetails1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SetTaskDetails1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class SetTaskDetailsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SetTaskDetailsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class SetUserPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SetUserPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class SetUserPropertyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SetUserPropertyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class StartItemCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal StartItemCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class SynchronizeTemplatesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal SynchronizeTemplatesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.Meeting.DocumentTemplateInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.Meeting.DocumentTemplateInfo[])(this.results[0]));
            }
        }
    }
    
    public partial class UnfreezeDecisions1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal UnfreezeDecisions1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class UnfreezeDecisionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal UnfreezeDecisionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class UpdateDocsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal UpdateDocsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class UpdateItemsFolderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal UpdateItemsFolderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(this.results[0]));
            }
        }
    }
    
    public partial class UpdateTimestamps1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal UpdateTimestamps1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.EntityNameDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.EntityNameDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class UpdateTimestampsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal UpdateTimestampsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.EntityIDDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.EntityIDDataSet)(this.results[0]));
            }
        }
    }
    
    public partial class UpdateUsersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal UpdateUsersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SelraNia.Common.DataSets.DocDataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SelraNia.Common.DataSets.DocDataSet)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
