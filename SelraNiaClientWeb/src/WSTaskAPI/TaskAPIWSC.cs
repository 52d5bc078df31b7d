/*
 * Client-side SOAP proxy members for a task and document web service, each remote operation
 * offered three ways: a blocking call, a Begin/End pair and an event-based Async call. All of them
 * feed the inherited Invoke, BeginInvoke/EndInvoke and InvokeAsync methods. Each form packs its
 * arguments into an object array in parameter order and passes the name of the proxy method whose
 * SOAP attributes describe the request, then casts element 0 of the results to the declared return
 * type. The Async form caches one SendOrPostCallback per operation, which converts
 * InvokeCompletedEventArgs into a typed args object and raises the matching Completed event.
 */
namespace SelraNia.Client.Web.WSTaskAPI {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using SelraNia.Common;
    using SelraNia.Common.Types;
    using SelraNia.Common.DataSets;
    using SelraNia.Common.ClientDataSets;
    
    
    public partial class TaskAPI : ABSoapHttpClientProtocolProgressNotifier {
        
        /// <summary>
        /// Starts the three-argument SetTaskDetails call without blocking and returns the
        /// IAsyncResult that EndSetTaskDetails needs; callback runs when the reply arrives and
        /// asyncState rides along on the result. The string passed to BeginInvoke names the proxy
        /// method whose attributes shape the request, so it must stay SetTaskDetails here, not
        /// SetTaskDetails1, which is the variant carrying custom fields.
        /// </summary>
        public System.IAsyncResult BeginSetTaskDetails(long accountID, long taskID, TaskDetails taskDetails, System.AsyncCallback callback, object asyncState) {
            // The array must list arguments in the same order as the target method's parameters,
            // because they are serialized by position; swapping accountID and taskID here would
            // send each ID in the other's element.
            return this.BeginInvoke("SetTaskDetails", new object[] {
                        accountID,
                        taskID,
                        taskDetails}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the call started by BeginSetTaskDetails completes; an error from the server
        /// or the transport is thrown from here, not from the Begin call.
        /// </summary>
        public DocDataSet EndSetTaskDetails(System.IAsyncResult asyncResult) {
            // The return value sits at index 0 of the results array; casting a null entry gives
            // null rather than throwing.
            return ((DocDataSet)(this.EndInvoke(asyncResult)[0]));
        }
        
        /// <summary>
        /// Starts the call with no user state, so completion is reported only through
        /// SetTaskDetailsCompleted and handlers cannot tell overlapping calls apart by state.
        /// </summary>
        public void SetTaskDetailsAsync(long accountID, long taskID, TaskDetails taskDetails) {
            this.SetTaskDetailsAsync(accountID, taskID, taskDetails, null);
        }
        
        /// <summary>
        /// Returns at once and later raises SetTaskDetailsCompleted; userState is handed back in
        /// the event args so a caller running several updates can match each completion to its
        /// request.
        /// </summary>
        public void SetTaskDetailsAsync(long accountID, long taskID, TaskDetails taskDetails, object userState) {
            // The completion delegate is created on first use and kept in its field, so later
            // calls reuse the same callback instead of building a new one each time.
            if ((this.SetTaskDetailsOperationCompleted == null)) {
                this.SetTaskDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetTaskDetailsOperationCompleted);
            }
            // InvokeAsync receives the cached delegate as its completion callback, so the field
            // must be set by the check above before this line runs.
            this.InvokeAsync("SetTaskDetails", new object[] {
                        accountID,
                        taskID,
                        taskDetails}, this.SetTaskDetailsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the SetTaskDetails async call; arg is the
        /// InvokeCompletedEventArgs carrying the results array, any error, the cancellation flag
        /// and the caller's user state.
        /// </summary>
        private void OnSetTaskDetailsOperationCompleted(object arg) {
            // With no subscribers the completion is dropped, including any error the call
            // produced, so callers using the Async form must subscribe before starting it.
            if ((this.SetTaskDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Repackages the four values into the operation's own args type and raises the
                // event with this proxy as sender.
                this.SetTaskDetailsCompleted(this, new SetTaskDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// MessageName SetTaskDetails1 gives this overload its own operation identity apart from
        /// the three-argument SetTaskDetails, and it is the name every Invoke call for it must use.
        /// On the wire the SOAP action, request element and result element all use the
        /// SetTaskDetails_WithCustomFieldValues names from the attributes, in literal wrapped style
        /// with each parameter as a child element of the request element.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="SetTaskDetails1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetTaskDetails_WithCustomFieldValues", RequestElementName="SetTaskDetails_WithCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="SetTaskDetails_WithCustomFieldValuesResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetTaskDetails_WithCustomFieldValuesResult")]
        public SelraNia.Common.DataSets.DocDataSet SetTaskDetails(long accountID, long taskID, SelraNia.Common.Types.TaskDetails taskDetails, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            // Passes SetTaskDetails1 rather than the C# method name because both overloads are
            // called SetTaskDetails and only the message name tells them apart; the four values
            // follow this overload's parameter order.
            object[] results = this.Invoke("SetTaskDetails1", new object[] {
                        accountID,
                        taskID,
                        taskDetails,
                        customFields});
            // The response element is read as SetTaskDetails_WithCustomFieldValuesResult because
            // of the return attribute, and its value arrives at index 0.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Begin half of the custom-field variant; the IAsyncResult it returns must later be given
        /// to EndSetTaskDetails1.
        /// </summary>
        public System.IAsyncResult BeginSetTaskDetails1(long accountID, long taskID, SelraNia.Common.Types.TaskDetails taskDetails, SelraNia.Common.Types.CustomFieldStruct[] customFields, System.AsyncCallback callback, object asyncState) {
            // Order mirrors the SetTaskDetails1 parameter list: account, task, details, then the
            // custom field array.
            return this.BeginInvoke("SetTaskDetails1", new object[] {
                        accountID,
                        taskID,
                        taskDetails,
                        customFields}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the SetTaskDetails1 reply and unwraps it; errors raised by the remote call are
        /// thrown here.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndSetTaskDetails1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the custom-field update with no user state; the outcome arrives only through
        /// SetTaskDetails1Completed.
        /// </summary>
        public void SetTaskDetails1Async(long accountID, long taskID, SelraNia.Common.Types.TaskDetails taskDetails, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            this.SetTaskDetails1Async(accountID, taskID, taskDetails, customFields, null);
        }
        
        /// <summary>
        /// Uses its own cached callback and event, separate from the three-argument SetTaskDetails,
        /// so handlers of one variant never receive completions of the other.
        /// </summary>
        public void SetTaskDetails1Async(long accountID, long taskID, SelraNia.Common.Types.TaskDetails taskDetails, SelraNia.Common.Types.CustomFieldStruct[] customFields, object userState) {
            // The field belongs to this proxy instance, so each proxy builds this delegate once
            // and reuses it afterward.
            if ((this.SetTaskDetails1OperationCompleted == null)) {
                this.SetTaskDetails1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetTaskDetails1OperationCompleted);
            }
            // The invoke name SetTaskDetails1 again selects the overload that carries custom
            // fields.
            this.InvokeAsync("SetTaskDetails1", new object[] {
                        accountID,
                        taskID,
                        taskDetails,
                        customFields}, this.SetTaskDetails1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Same pattern as the SetTaskDetails handler but raises SetTaskDetails1Completed with
        /// SetTaskDetails1CompletedEventArgs, doing nothing when no handler is attached.
        /// </summary>
        private void OnSetTaskDetails1OperationCompleted(object arg) {
            if ((this.SetTaskDetails1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetTaskDetails1Completed(this, new SetTaskDetails1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The plain name CompleteTasks serves as both the invoke name and the end of the SOAP
        /// action. On tasks, each array item is written as a CDocDataSet element; on
        /// completeParams, IsNullable=false means null entries are left out of the XML rather than
        /// sent as nil, so the server would receive a shorter array. Returned items are read back
        /// from CDocDataSet elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CompleteTasks", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] CompleteTasks(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.TaskComplete[] completeParams) {
            // Sends the account ID, the task data sets and the completion parameters as one
            // wrapped request; the reply is an array of client data sets.
            object[] results = this.Invoke("CompleteTasks", new object[] {
                        accountID,
                        tasks,
                        completeParams});
            // If the reply carries no array, results[0] is null and the cast passes that null
            // through, so callers should check before iterating.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of CompleteTasks; pass the returned IAsyncResult to EndCompleteTasks
        /// to collect the array.
        /// </summary>
        public System.IAsyncResult BeginCompleteTasks(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskComplete[] completeParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CompleteTasks", new object[] {
                        accountID,
                        tasks,
                        completeParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the CompleteTasks reply arrives and returns its array; remote errors are
        /// thrown here.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndCompleteTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Starts CompleteTasks with no user state, reporting through CompleteTasksCompleted.
        /// </summary>
        public void CompleteTasksAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskComplete[] completeParams) {
            this.CompleteTasksAsync(accountID, tasks, completeParams, null);
        }
        
        /// <summary>
        /// Event-based CompleteTasks; the callback delegate is cached on first use and userState
        /// comes back in CompleteTasksCompletedEventArgs.
        /// </summary>
        public void CompleteTasksAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskComplete[] completeParams, object userState) {
            if ((this.CompleteTasksOperationCompleted == null)) {
                this.CompleteTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCompleteTasksOperationCompleted);
            }
            this.InvokeAsync("CompleteTasks", new object[] {
                        accountID,
                        tasks,
                        completeParams}, this.CompleteTasksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises CompleteTasksCompleted from the framework's InvokeCompletedEventArgs, skipping
        /// the call entirely when no handler is attached.
        /// </summary>
        private void OnCompleteTasksOperationCompleted(object arg) {
            if ((this.CompleteTasksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CompleteTasksCompleted(this, new CompleteTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same wire shape as CompleteTasks, with TaskForward items in forwardParams: task data
        /// sets travel as CDocDataSet elements, null forward entries are omitted from the XML, and
        /// the reply is a CDocDataSet array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ForwardTasks", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] ForwardTasks(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.TaskForward[] forwardParams) {
            // Arguments follow the ForwardTasks parameter order: account, task data sets, forward
            // parameters.
            object[] results = this.Invoke("ForwardTasks", new object[] {
                        accountID,
                        tasks,
                        forwardParams});
            // Element 0 of the results holds the returned array; a missing array comes back as
            // null.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking ForwardTasks; the matching End method is EndForwardTasks.
        /// </summary>
        public System.IAsyncResult BeginForwardTasks(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskForward[] forwardParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ForwardTasks", new object[] {
                        accountID,
                        tasks,
                        forwardParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for the ForwardTasks reply; transport or server errors surface here.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndForwardTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Starts ForwardTasks without user state.
        /// </summary>
        public void ForwardTasksAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskForward[] forwardParams) {
            this.ForwardTasksAsync(accountID, tasks, forwardParams, null);
        }
        
        /// <summary>
        /// Event-based ForwardTasks; completion goes through the cached
        /// ForwardTasksOperationCompleted delegate to ForwardTasksCompleted.
        /// </summary>
        public void ForwardTasksAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskForward[] forwardParams, object userState) {
            if ((this.ForwardTasksOperationCompleted == null)) {
                this.ForwardTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnForwardTasksOperationCompleted);
            }
            this.InvokeAsync("ForwardTasks", new object[] {
                        accountID,
                        tasks,
                        forwardParams}, this.ForwardTasksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the framework completion args into ForwardTasksCompletedEventArgs and raises
        /// the event only when a handler exists.
        /// </summary>
        private void OnForwardTasksOperationCompleted(object arg) {
            if ((this.ForwardTasksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ForwardTasksCompleted(this, new ForwardTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// RejectTasks mirrors CompleteTasks and ForwardTasks, taking TaskReject items;
        /// rejectParams is serialized without nil markers, so null entries drop out of the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RejectTasks", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] RejectTasks(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.TaskReject[] rejectParams) {
            // Arguments follow the RejectTasks parameter order: account, task data sets, reject
            // parameters.
            object[] results = this.Invoke("RejectTasks", new object[] {
                        accountID,
                        tasks,
                        rejectParams});
            // Returns the CDocDataSet array from index 0, or null if the reply held none.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking RejectTasks; finish it with EndRejectTasks.
        /// </summary>
        public System.IAsyncResult BeginRejectTasks(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskReject[] rejectParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RejectTasks", new object[] {
                        accountID,
                        tasks,
                        rejectParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the RejectTasks reply and returns its array, throwing any remote error.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndRejectTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Starts RejectTasks without user state.
        /// </summary>
        public void RejectTasksAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskReject[] rejectParams) {
            this.RejectTasksAsync(accountID, tasks, rejectParams, null);
        }
        
        /// <summary>
        /// Event-based RejectTasks using its own lazily created callback and the
        /// RejectTasksCompleted event.
        /// </summary>
        public void RejectTasksAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskReject[] rejectParams, object userState) {
            if ((this.RejectTasksOperationCompleted == null)) {
                this.RejectTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRejectTasksOperationCompleted);
            }
            this.InvokeAsync("RejectTasks", new object[] {
                        accountID,
                        tasks,
                        rejectParams}, this.RejectTasksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds RejectTasksCompletedEventArgs from the completion data and raises
        /// RejectTasksCompleted if anyone listens.
        /// </summary>
        private void OnRejectTasksOperationCompleted(object arg) {
            if ((this.RejectTasksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RejectTasksCompleted(this, new RejectTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This two-parameter form sends only reopen parameters, with no task data sets, yet still
        /// returns an array of CDocDataSet items; it keeps the plain operation name ReopenTasks.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ReopenTasks", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] ReopenTasks(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.TaskReopen[] reopenParams) {
            // Only two values are packed, matching this overload's accountID and reopenParams.
            object[] results = this.Invoke("ReopenTasks", new object[] {
                        accountID,
                        reopenParams});
            // The reopened tasks come back as the array at index 0; null if the reply had none.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of the two-parameter ReopenTasks; finish it with EndReopenTasks.
        /// </summary>
        public System.IAsyncResult BeginReopenTasks(long accountID, SelraNia.Common.Types.TaskReopen[] reopenParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReopenTasks", new object[] {
                        accountID,
                        reopenParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the two-parameter ReopenTasks reply arrives; errors surface here.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndReopenTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Starts the two-parameter reopen without user state.
        /// </summary>
        public void ReopenTasksAsync(long accountID, SelraNia.Common.Types.TaskReopen[] reopenParams) {
            this.ReopenTasksAsync(accountID, reopenParams, null);
        }
        
        /// <summary>
        /// Event-based two-parameter reopen, reporting through ReopenTasksCompleted, which is
        /// separate from the ReopenTasks1 event.
        /// </summary>
        public void ReopenTasksAsync(long accountID, SelraNia.Common.Types.TaskReopen[] reopenParams, object userState) {
            if ((this.ReopenTasksOperationCompleted == null)) {
                this.ReopenTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReopenTasksOperationCompleted);
            }
            this.InvokeAsync("ReopenTasks", new object[] {
                        accountID,
                        reopenParams}, this.ReopenTasksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ReopenTasksCompleted with the repackaged completion values, or does nothing
        /// without handlers.
        /// </summary>
        private void OnReopenTasksOperationCompleted(object arg) {
            if ((this.ReopenTasksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReopenTasksCompleted(this, new ReopenTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The overload that also sends task data sets is published as message ReopenTasks1 and
        /// travels under the ReopenAndUpdateTasks action and element names. The XmlArray return
        /// attribute names the outer result element ReopenAndUpdateTasksResult, and XmlArrayItem
        /// names each returned item CDocDataSet.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="ReopenTasks1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ReopenAndUpdateTasks", RequestElementName="ReopenAndUpdateTasks", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="ReopenAndUpdateTasksResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        [return: System.Xml.Serialization.XmlArrayAttribute("ReopenAndUpdateTasksResult")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] ReopenTasks(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.TaskReopen[] reopenParams) {
            // ReopenTasks1 must be used here: the plain name would select the two-parameter
            // ReopenTasks operation, whose parameter list does not match this three-element array.
            object[] results = this.Invoke("ReopenTasks1", new object[] {
                        accountID,
                        tasks,
                        reopenParams});
            // Returns the updated tasks from index 0, or null if the reply had no array.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking ReopenAndUpdateTasks; complete it with EndReopenTasks1.
        /// </summary>
        public System.IAsyncResult BeginReopenTasks1(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskReopen[] reopenParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReopenTasks1", new object[] {
                        accountID,
                        tasks,
                        reopenParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the ReopenTasks1 reply and unwraps the CDocDataSet array.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndReopenTasks1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Starts the reopen-and-update call without user state.
        /// </summary>
        public void ReopenTasks1Async(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskReopen[] reopenParams) {
            this.ReopenTasks1Async(accountID, tasks, reopenParams, null);
        }
        
        /// <summary>
        /// Event-based reopen-and-update with its own cached delegate, so its completions go only
        /// to ReopenTasks1Completed.
        /// </summary>
        public void ReopenTasks1Async(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] tasks, SelraNia.Common.Types.TaskReopen[] reopenParams, object userState) {
            if ((this.ReopenTasks1OperationCompleted == null)) {
                this.ReopenTasks1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnReopenTasks1OperationCompleted);
            }
            this.InvokeAsync("ReopenTasks1", new object[] {
                        accountID,
                        tasks,
                        reopenParams}, this.ReopenTasks1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the completion data into ReopenTasks1CompletedEventArgs and raises
        /// ReopenTasks1Completed when subscribed.
        /// </summary>
        private void OnReopenTasks1OperationCompleted(object arg) {
            if ((this.ReopenTasks1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReopenTasks1Completed(this, new ReopenTasks1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches documents for a set of IDs: ds is an EntityIDDataSet, the same type
        /// GetDocsInFolder returns, so a folder listing can be passed straight in to load the full
        /// DocDataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet GetDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds) {
            // Only the account and the ID data set are sent; the ID data set is serialized as a
            // single parameter element.
            object[] results = this.Invoke("GetDocs", new object[] {
                        accountID,
                        ds});
            // The documents come back as a DocDataSet at index 0.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking GetDocs; finish with EndGetDocs.
        /// </summary>
        public System.IAsyncResult BeginGetDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocs", new object[] {
                        accountID,
                        ds}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for the GetDocs reply; remote errors are thrown here.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndGetDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts GetDocs without user state.
        /// </summary>
        public void GetDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds) {
            this.GetDocsAsync(accountID, ds, null);
        }
        
        /// <summary>
        /// Event-based GetDocs; the cached callback leads to GetDocsCompleted.
        /// </summary>
        public void GetDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds, object userState) {
            if ((this.GetDocsOperationCompleted == null)) {
                this.GetDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsOperationCompleted);
            }
            this.InvokeAsync("GetDocs", new object[] {
                        accountID,
                        ds}, this.GetDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetDocsCompleted with GetDocsCompletedEventArgs when a handler is attached.
        /// </summary>
        private void OnGetDocsOperationCompleted(object arg) {
            if ((this.GetDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsCompleted(this, new GetDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Loads a single document by docID within the given account and returns it in a
        /// DocDataSet, the same type as the multi-document GetDocs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet GetDoc(long accountID, long docID) {
            // Two values in parameter order: account, then document ID.
            object[] results = this.Invoke("GetDoc", new object[] {
                        accountID,
                        docID});
            // The document data arrives at index 0.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking GetDoc; finish with EndGetDoc.
        /// </summary>
        public System.IAsyncResult BeginGetDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the GetDoc reply and returns the DocDataSet, throwing any remote error.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndGetDoc(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts GetDoc without user state.
        /// </summary>
        public void GetDocAsync(long accountID, long docID) {
            this.GetDocAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Event-based GetDoc through its own cached callback and GetDocCompleted.
        /// </summary>
        public void GetDocAsync(long accountID, long docID, object userState) {
            if ((this.GetDocOperationCompleted == null)) {
                this.GetDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocOperationCompleted);
            }
            this.InvokeAsync("GetDoc", new object[] {
                        accountID,
                        docID}, this.GetDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Repackages the completion values as GetDocCompletedEventArgs and raises GetDocCompleted
        /// if anyone listens.
        /// </summary>
        private void OnGetDocOperationCompleted(object arg) {
            if ((this.GetDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocCompleted(this, new GetDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Single-status folder query, sent as GetDocsInFolder_SingleStatus and read back from
        /// GetDocsInFolder_SingleStatusResult; it returns IDs only, as an EntityIDDataSet that
        /// GetDocs can expand into documents.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsInFolder_SingleStatus", RequestElementName="GetDocsInFolder_SingleStatus", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="GetDocsInFolder_SingleStatusResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDocsInFolder_SingleStatusResult")]
        public SelraNia.Common.DataSets.EntityIDDataSet GetDocsInFolder(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status) {
            // The plain name GetDocsInFolder selects this single-status overload; the parameter
            // Role keeps its capitalized name on the wire as the element name.
            object[] results = this.Invoke("GetDocsInFolder", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        status});
            // The ID list comes back at index 0 as an EntityIDDataSet.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking single-status folder query; finish with EndGetDocsInFolder.
        /// </summary>
        public System.IAsyncResult BeginGetDocsInFolder(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocsInFolder", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        status}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for the single-status query reply and returns its ID data set.
        /// </summary>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetDocsInFolder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the single-status query without user state.
        /// </summary>
        public void GetDocsInFolderAsync(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status) {
            this.GetDocsInFolderAsync(accountID, folderID, showModifyOnly, Role, status, null);
        }
        
        /// <summary>
        /// Event-based single-status query, reporting through GetDocsInFolderCompleted, separate
        /// from the status-array variant.
        /// </summary>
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
        
        /// <summary>
        /// Raises GetDocsInFolderCompleted with GetDocsInFolderCompletedEventArgs when subscribed.
        /// </summary>
        private void OnGetDocsInFolderOperationCompleted(object arg) {
            if ((this.GetDocsInFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsInFolderCompleted(this, new GetDocsInFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Status-array overload, published as message GetDocsInFolder1 and sent under the
        /// GetDocsInFolder_StatusArray names, so one call can filter by several statuses at once.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="GetDocsInFolder1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsInFolder_StatusArray", RequestElementName="GetDocsInFolder_StatusArray", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="GetDocsInFolder_StatusArrayResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDocsInFolder_StatusArrayResult")]
        public SelraNia.Common.DataSets.EntityIDDataSet GetDocsInFolder(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses) {
            // GetDocsInFolder1 routes the call to this overload; the statuses array takes the
            // place of the single status in fifth position.
            object[] results = this.Invoke("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses});
            // Returns the matching IDs from index 0 as an EntityIDDataSet.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking status-array query; finish with EndGetDocsInFolder1.
        /// </summary>
        public System.IAsyncResult BeginGetDocsInFolder1(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the status-array reply and unwraps the ID data set.
        /// </summary>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetDocsInFolder1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the status-array query without user state.
        /// </summary>
        public void GetDocsInFolder1Async(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses) {
            this.GetDocsInFolder1Async(accountID, folderID, showModifyOnly, Role, statuses, null);
        }
        
        /// <summary>
        /// Event-based status-array query with its own cached callback, raising
        /// GetDocsInFolder1Completed.
        /// </summary>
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
        
        /// <summary>
        /// Builds GetDocsInFolder1CompletedEventArgs and raises GetDocsInFolder1Completed, or does
        /// nothing without handlers.
        /// </summary>
        private void OnGetDocsInFolder1OperationCompleted(object arg) {
            if ((this.GetDocsInFolder1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsInFolder1Completed(this, new GetDocsInFolder1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Writes custom field values for a document addressed by docID alone, unlike
        /// SetTaskDetails1, which sends them together with task details; the updated document comes
        /// back as a DocDataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetCustomFieldValues(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            // Arguments follow the parameter order: account, document ID, custom field array.
            object[] results = this.Invoke("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields});
            // The updated document data is read from index 0.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking SetCustomFieldValues; finish with EndSetCustomFieldValues.
        /// </summary>
        public System.IAsyncResult BeginSetCustomFieldValues(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for the SetCustomFieldValues reply; remote errors surface here.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndSetCustomFieldValues(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the custom-field write without user state.
        /// </summary>
        public void SetCustomFieldValuesAsync(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            this.SetCustomFieldValuesAsync(accountID, docID, customFields, null);
        }
        
        /// <summary>
        /// Event-based custom-field write; like the other Async methods it caches its completion
        /// delegate on first use and passes userState through to the completion.
        /// </summary>
        public void SetCustomFieldValuesAsync(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields, object userState) {
            if ((this.SetCustomFieldValuesOperationCompleted == null)) {
                this.SetCustomFieldValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetCustomFieldValuesOperationCompleted);
            }
            this.InvokeAsync("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields}, this.SetCustomFieldValuesOperationCompleted, userState);
        }
    }
}
