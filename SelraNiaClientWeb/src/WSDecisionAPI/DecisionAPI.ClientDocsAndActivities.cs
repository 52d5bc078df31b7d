/*
 * Exposes remote SOAP operations on client documents, reminders and activities as methods of the
 * DecisionAPI proxy. Each operation comes in three calling styles that share one operation name: a
 * blocking call, a Begin/End pair built on IAsyncResult, and an event-based Async call. The
 * event-based style caches a SendOrPostCallback that routes completion to a private handler, and
 * that handler raises the matching Completed event. Arguments are packed into an object array in
 * the remote method's parameter order. The result is read from element zero of the returned array
 * and cast to the declared type.
 */
namespace SelraNia.Client.Web.WSDecisionAPI {
    using System;
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    public partial class DecisionAPI : ABSoapHttpClientProtocol {
        
        /// <summary>
        /// Document/literal binding with wrapped parameters: the request body is one element named
        /// after the operation, and its children are named after the C# parameters. Renaming
        /// accountID or userReminders therefore changes the XML the service receives, even though
        /// callers would still compile.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateReminders", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateReminders(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders) {
            // The operation name string and the array order must match this method's signature,
            // because the inherited Invoke serializes the array positionally against the
            // attributed method. Nothing is read back because the operation has no result, and
            // SOAP faults reach the caller as exceptions from this call.
            this.Invoke("UpdateReminders", new object[] {
                        accountID,
                        userReminders});
        }
        
        /// <summary>
        /// Starts the same request without blocking. The callback fires when the response arrives,
        /// and asyncState travels back on the returned IAsyncResult. That result must be handed to
        /// EndUpdateReminders for the caller to see whether the call failed.
        /// </summary>
        public System.IAsyncResult BeginUpdateReminders(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateReminders", new object[] {
                        accountID,
                        userReminders}, callback, asyncState);
        }
        
        public void EndUpdateReminders(System.IAsyncResult asyncResult) {
            // The result array is discarded because the operation returns nothing. The call is
            // still required, since an error raised during the asynchronous request is rethrown
            // here rather than at BeginUpdateReminders.
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateRemindersAsync(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders) {
            // Passes a null user state. Callers that need to tell overlapping calls apart in
            // UpdateRemindersCompleted should use the overload that takes userState.
            this.UpdateRemindersAsync(accountID, userReminders, null);
        }
        
        public void UpdateRemindersAsync(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders, object userState) {
            // The delegate is created on first use and kept in the field, so every later call
            // reuses the same callback. Completion therefore always lands in
            // OnUpdateRemindersOperationCompleted.
            if ((this.UpdateRemindersOperationCompleted == null)) {
                this.UpdateRemindersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRemindersOperationCompleted);
            }
            // Queues the request. When it finishes, the cached callback receives the outcome
            // together with the userState passed here.
            this.InvokeAsync("UpdateReminders", new object[] {
                        accountID,
                        userReminders}, this.UpdateRemindersOperationCompleted, userState);
        }
        
        private void OnUpdateRemindersOperationCompleted(object arg) {
            // With no subscriber the outcome is dropped without notice, including any Error, so
            // failures of a fire-and-forget call go unseen.
            if ((this.UpdateRemindersCompleted != null)) {
                // The cast depends on InvokeAsync handing its completion callback an
                // InvokeCompletedEventArgs. Any other argument type would throw
                // InvalidCastException here.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A plain AsyncCompletedEventArgs is enough because there is no return value to
                // carry. Only the error, the cancellation flag and the user state are forwarded.
                this.UpdateRemindersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Although a single docID is requested, the response is declared as an array. The return
        /// attribute makes each array element travel as an element named CDocDataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetClientDoc(long accountID, long docID) {
            // accountID and docID are both long, so swapping their positions in this array would
            // still compile and run. The service would then receive each value under the other
            // parameter's name.
            object[] results = this.Invoke("GetClientDoc", new object[] {
                        accountID,
                        docID});
            // Element zero holds the operation's return value. A null in that slot passes through
            // the cast unchanged, so callers should not assume a non-null array.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Same request as GetClientDoc, but non-blocking. The IAsyncResult returned here is the
        /// only handle for collecting the result later through EndGetClientDoc.
        /// </summary>
        public System.IAsyncResult BeginGetClientDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClientDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetClientDoc(System.IAsyncResult asyncResult) {
            // EndInvoke blocks until the response is in if it has not yet arrived. It rethrows any
            // failure from the request.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void GetClientDocAsync(long accountID, long docID) {
            // Convenience overload with null user state. Completion still reaches
            // GetClientDocCompleted through the cached callback.
            this.GetClientDocAsync(accountID, docID, null);
        }
        
        public void GetClientDocAsync(long accountID, long docID, object userState) {
            // Lazily caches the completion delegate in the same way as the other Async methods.
            // The field therefore stays null until the first event-based GetClientDoc call.
            if ((this.GetClientDocOperationCompleted == null)) {
                this.GetClientDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocOperationCompleted);
            }
            this.InvokeAsync("GetClientDoc", new object[] {
                        accountID,
                        docID}, this.GetClientDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs through the cached callback after an event-based GetClientDoc finishes.
        /// </summary>
        private void OnGetClientDocOperationCompleted(object arg) {
            if ((this.GetClientDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Unlike the void operations, the raw Results array is forwarded along with the
                // error, cancellation flag and user state. This lets subscribers reach the
                // returned documents.
                this.GetClientDocCompleted(this, new GetClientDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Batch form of GetClientDoc. docIDs carries no XmlArrayItem attribute, so its items are
        /// serialized with the serializer's default element name for long values.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetClientDocs(long accountID, long[] docIDs) {
            // The whole docIDs array is sent as one parameter. A null or empty array is passed to
            // the service as is, with no check on this side.
            object[] results = this.Invoke("GetClientDocs", new object[] {
                        accountID,
                        docIDs});
            // As with the single-document call, element zero is cast directly to the document
            // array. A null there is passed through to the caller.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetClientDocs(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            // The docIDs array reference is captured in the argument array. Changing its contents
            // before the request is serialized could change what is sent.
            return this.BeginInvoke("GetClientDocs", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetClientDocs(System.IAsyncResult asyncResult) {
            // Rethrows any failure from BeginGetClientDocs, then returns the same element-zero
            // cast as the blocking call.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void GetClientDocsAsync(long accountID, long[] docIDs) {
            this.GetClientDocsAsync(accountID, docIDs, null);
        }
        
        public void GetClientDocsAsync(long accountID, long[] docIDs, object userState) {
            // The callback cache is separate for each operation. A GetClientDocs completion can
            // never be routed to another operation's event.
            if ((this.GetClientDocsOperationCompleted == null)) {
                this.GetClientDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocsOperationCompleted);
            }
            this.InvokeAsync("GetClientDocs", new object[] {
                        accountID,
                        docIDs}, this.GetClientDocsOperationCompleted, userState);
        }
        
        private void OnGetClientDocsOperationCompleted(object arg) {
            if ((this.GetClientDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw Results array to GetClientDocsCompletedEventArgs, together with
                // the error, cancellation and user-state values.
                this.GetClientDocsCompleted(this, new GetClientDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Extends GetClientDocs with a references array. references and docIDs are sent as two
        /// independent arrays, and nothing here checks their lengths or pairs their entries.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDocsEx", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs) {
            // The order is accountID, references, docIDs. The two arrays have different element
            // types, so a swap here would fail during serialization rather than send wrong data
            // silently.
            object[] results = this.Invoke("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs});
            // Returns element zero cast to the document array, the same as the other document
            // queries.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetClientDocsEx(long accountID, string[] references, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form sends the same three arguments in the same order as
            // GetClientDocsEx.
            return this.BeginInvoke("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetClientDocsEx(System.IAsyncResult asyncResult) {
            // Collects the response started by BeginGetClientDocsEx. Errors from the request are
            // rethrown here.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void GetClientDocsExAsync(long accountID, string[] references, long[] docIDs) {
            // Null user state. Subscribers to GetClientDocsExCompleted cannot tell overlapping
            // calls apart.
            this.GetClientDocsExAsync(accountID, references, docIDs, null);
        }
        
        public void GetClientDocsExAsync(long accountID, string[] references, long[] docIDs, object userState) {
            // Caches the completion delegate on first use so that it routes to
            // OnGetClientDocsExOperationCompleted.
            if ((this.GetClientDocsExOperationCompleted == null)) {
                this.GetClientDocsExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocsExOperationCompleted);
            }
            this.InvokeAsync("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs}, this.GetClientDocsExOperationCompleted, userState);
        }
        
        private void OnGetClientDocsExOperationCompleted(object arg) {
            if ((this.GetClientDocsExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw Results array and status values to
                // GetClientDocsExCompletedEventArgs, but only when a subscriber is attached.
                this.GetClientDocsExCompleted(this, new GetClientDocsExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes one CDocDataSet but returns an array of them. Callers should read the array rather
        /// than assume it mirrors the input.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] CreateDoc(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds) {
            // The whole dataset ds is serialized into the request. Its size directly drives the
            // size of the SOAP message.
            object[] results = this.Invoke("CreateDoc", new object[] {
                        accountID,
                        ds});
            // The returned array is cast from element zero. The input ds is not updated by this
            // method; only the return value carries the service's answer.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginCreateDoc(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, System.AsyncCallback callback, object asyncState) {
            // Non-blocking CreateDoc. ds is serialized when the request is actually sent, so it
            // should not be modified until the call completes.
            return this.BeginInvoke("CreateDoc", new object[] {
                        accountID,
                        ds}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndCreateDoc(System.IAsyncResult asyncResult) {
            // Rethrows any error from the asynchronous CreateDoc and returns the same array cast
            // as the blocking form.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void CreateDocAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds) {
            this.CreateDocAsync(accountID, ds, null);
        }
        
        public void CreateDocAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, object userState) {
            // Lazily creates and caches the delegate that routes completion to
            // OnCreateDocOperationCompleted.
            if ((this.CreateDocOperationCompleted == null)) {
                this.CreateDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateDocOperationCompleted);
            }
            this.InvokeAsync("CreateDoc", new object[] {
                        accountID,
                        ds}, this.CreateDocOperationCompleted, userState);
        }
        
        private void OnCreateDocOperationCompleted(object arg) {
            if ((this.CreateDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // CreateDocCompletedEventArgs receives the raw Results array, so subscribers see
                // the same value the blocking call would return.
                this.CreateDocCompleted(this, new CreateDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The XmlArrayItem attribute appears on both the cds parameter and the return value. Each
        /// document therefore travels as an element named CDocDataSet in both directions.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] UpdateDocs(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] cds) {
            // Sends the full cds array in a single request. An empty array produces a request with
            // no CDocDataSet children.
            object[] results = this.Invoke("UpdateDocs", new object[] {
                        accountID,
                        cds});
            // The documents returned by the service come back as a new array from element zero.
            // The input array is not refreshed in place.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateDocs(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] cds, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form does not repeat the parameter attribute; element naming comes
            // from the attributed UpdateDocs method that shares the operation name.
            return this.BeginInvoke("UpdateDocs", new object[] {
                        accountID,
                        cds}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndUpdateDocs(System.IAsyncResult asyncResult) {
            // Rethrows failures from BeginUpdateDocs and returns the service's document array.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void UpdateDocsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] cds) {
            this.UpdateDocsAsync(accountID, cds, null);
        }
        
        public void UpdateDocsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] cds, object userState) {
            // Creates the UpdateDocs completion delegate on first use and reuses it for every
            // later call.
            if ((this.UpdateDocsOperationCompleted == null)) {
                this.UpdateDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateDocsOperationCompleted);
            }
            this.InvokeAsync("UpdateDocs", new object[] {
                        accountID,
                        cds}, this.UpdateDocsOperationCompleted, userState);
        }
        
        private void OnUpdateDocsOperationCompleted(object arg) {
            if ((this.UpdateDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // UpdateDocsCompleted receives the raw Results together with the error and
                // cancellation status. Nothing is raised when no handler is attached.
                this.UpdateDocsCompleted(this, new UpdateDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape as UpdateDocs: an array of documents in, an array out, with CDocDataSet
        /// element naming on both sides.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] PublishDocs(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] docs) {
            // docs is sent as one wrapped parameter, in the second position after accountID.
            object[] results = this.Invoke("PublishDocs", new object[] {
                        accountID,
                        docs});
            // The service's reply is returned from element zero. A null reply reaches the caller
            // as null.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginPublishDocs(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] docs, System.AsyncCallback callback, object asyncState) {
            // Non-blocking PublishDocs. The IAsyncResult must later go to EndPublishDocs to
            // collect the reply.
            return this.BeginInvoke("PublishDocs", new object[] {
                        accountID,
                        docs}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndPublishDocs(System.IAsyncResult asyncResult) {
            // Rethrows any error from the asynchronous publish before casting the result.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void PublishDocsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] docs) {
            this.PublishDocsAsync(accountID, docs, null);
        }
        
        public void PublishDocsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] docs, object userState) {
            // Caches the completion delegate so that every event-based PublishDocs call completes
            // in OnPublishDocsOperationCompleted.
            if ((this.PublishDocsOperationCompleted == null)) {
                this.PublishDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishDocsOperationCompleted);
            }
            this.InvokeAsync("PublishDocs", new object[] {
                        accountID,
                        docs}, this.PublishDocsOperationCompleted, userState);
        }
        
        private void OnPublishDocsOperationCompleted(object arg) {
            if ((this.PublishDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw Results array and the status values to
                // PublishDocsCompletedEventArgs.
                this.PublishDocsCompleted(this, new PublishDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Keyed by userID rather than accountID, and takes and returns an EntityIDDataSet instead
        /// of documents. Under the wrapped style the parameter name exisitingItemsAndTimeStamps is
        /// the element name sent, so renaming it would change the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetNewestVersionsMTDs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.EntityIDDataSet GetNewestVersionsMTDs(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            // The dataset passed in is serialized as the second argument after userID.
            object[] results = this.Invoke("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps});
            // The reply is cast to EntityIDDataSet, not to the document array used by the Thick
            // variant.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetNewestVersionsMTDs(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form sending the same two arguments.
            return this.BeginInvoke("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, callback, asyncState);
        }
        
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetNewestVersionsMTDs(System.IAsyncResult asyncResult) {
            // Collects the EntityIDDataSet reply and rethrows any failure from the request.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        public void GetNewestVersionsMTDsAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            this.GetNewestVersionsMTDsAsync(userID, exisitingItemsAndTimeStamps, null);
        }
        
        public void GetNewestVersionsMTDsAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, object userState) {
            // Lazily caches the delegate that routes completion to
            // OnGetNewestVersionsMTDsOperationCompleted.
            if ((this.GetNewestVersionsMTDsOperationCompleted == null)) {
                this.GetNewestVersionsMTDsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewestVersionsMTDsOperationCompleted);
            }
            this.InvokeAsync("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, this.GetNewestVersionsMTDsOperationCompleted, userState);
        }
        
        private void OnGetNewestVersionsMTDsOperationCompleted(object arg) {
            if ((this.GetNewestVersionsMTDsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Hands the raw Results to GetNewestVersionsMTDsCompletedEventArgs when a
                // subscriber exists.
                this.GetNewestVersionsMTDsCompleted(this, new GetNewestVersionsMTDsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same inputs as GetNewestVersionsMTDs under a different operation name. This one returns
        /// a CDocDataSet array, with each element named CDocDataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetNewestVersionsMTDsThick", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetNewestVersionsMTDsThick(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            // The operation name here must stay GetNewestVersionsMTDsThick. Using the other name
            // would call the operation that returns an EntityIDDataSet, and the cast below would
            // then fail.
            object[] results = this.Invoke("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps});
            // Casts element zero to the document array expected from this operation.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetNewestVersionsMTDsThick(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, System.AsyncCallback callback, object asyncState) {
            // Non-blocking Thick call. Its result must be collected with
            // EndGetNewestVersionsMTDsThick, not with the non-Thick End method.
            return this.BeginInvoke("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetNewestVersionsMTDsThick(System.IAsyncResult asyncResult) {
            // Rethrows request failures before casting the reply to the document array.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void GetNewestVersionsMTDsThickAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            this.GetNewestVersionsMTDsThickAsync(userID, exisitingItemsAndTimeStamps, null);
        }
        
        public void GetNewestVersionsMTDsThickAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, object userState) {
            // This callback cache is separate from the non-Thick variant's, so the two kinds of
            // completion never cross.
            if ((this.GetNewestVersionsMTDsThickOperationCompleted == null)) {
                this.GetNewestVersionsMTDsThickOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewestVersionsMTDsThickOperationCompleted);
            }
            this.InvokeAsync("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, this.GetNewestVersionsMTDsThickOperationCompleted, userState);
        }
        
        private void OnGetNewestVersionsMTDsThickOperationCompleted(object arg) {
            if ((this.GetNewestVersionsMTDsThickCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw Results to GetNewestVersionsMTDsThickCompletedEventArgs along
                // with the status values.
                this.GetNewestVersionsMTDsThickCompleted(this, new GetNewestVersionsMTDsThickCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a plain string built by the service from one document. cultureInfo is sent as
        /// text and is neither parsed nor validated on this side.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocPreview", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocPreview(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo) {
            // The argument order is accountID, ds, cultureInfo. Moving cultureInfo ahead of ds
            // would fail at serialization because the types differ.
            object[] results = this.Invoke("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo});
            // The reply is cast to string. A null reply is returned as null.
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetDocPreview(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo, System.AsyncCallback callback, object asyncState) {
            // Non-blocking preview request with the same three arguments.
            return this.BeginInvoke("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo}, callback, asyncState);
        }
        
        public string EndGetDocPreview(System.IAsyncResult asyncResult) {
            // Rethrows failures, then returns the preview string from element zero.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetDocPreviewAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo) {
            this.GetDocPreviewAsync(accountID, ds, cultureInfo, null);
        }
        
        public void GetDocPreviewAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo, object userState) {
            // Caches the completion delegate for GetDocPreview on first use.
            if ((this.GetDocPreviewOperationCompleted == null)) {
                this.GetDocPreviewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPreviewOperationCompleted);
            }
            this.InvokeAsync("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo}, this.GetDocPreviewOperationCompleted, userState);
        }
        
        private void OnGetDocPreviewOperationCompleted(object arg) {
            if ((this.GetDocPreviewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // GetDocPreviewCompletedEventArgs receives the raw Results array so the preview
                // text can reach subscribers.
                this.GetDocPreviewCompleted(this, new GetDocPreviewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes one CDocDataSet and returns an array of them, as CreateDoc does, but under the
        /// StartItem operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/StartItem", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] StartItem(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds) {
            // cds is serialized whole into the request, after accountID.
            object[] results = this.Invoke("StartItem", new object[] {
                        accountID,
                        cds});
            // The reply array is returned from element zero, and cds itself is not updated.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginStartItem(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds, System.AsyncCallback callback, object asyncState) {
            // Non-blocking StartItem. cds should stay unchanged until the request has been sent.
            return this.BeginInvoke("StartItem", new object[] {
                        accountID,
                        cds}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndStartItem(System.IAsyncResult asyncResult) {
            // Rethrows errors from the asynchronous StartItem and returns the document array.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void StartItemAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds) {
            this.StartItemAsync(accountID, cds, null);
        }
        
        public void StartItemAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds, object userState) {
            // Lazily caches the StartItem completion delegate.
            if ((this.StartItemOperationCompleted == null)) {
                this.StartItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartItemOperationCompleted);
            }
            this.InvokeAsync("StartItem", new object[] {
                        accountID,
                        cds}, this.StartItemOperationCompleted, userState);
        }
        
        private void OnStartItemOperationCompleted(object arg) {
            if ((this.StartItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw Results and the status values to StartItemCompletedEventArgs.
                this.StartItemCompleted(this, new StartItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a single CDocDataSet rather than an array, so no XmlArrayItem attribute applies
        /// to the return value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetItemActivities", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.ClientDataSets.CDocDataSet GetItemActivities(long accountID, long docID) {
            // accountID then docID. Both are long, so the compiler cannot catch a swapped order.
            object[] results = this.Invoke("GetItemActivities", new object[] {
                        accountID,
                        docID});
            // Element zero is cast to one CDocDataSet. Casting it to an array, as the document
            // queries do, would throw.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetItemActivities(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of GetItemActivities with the same argument order.
            return this.BeginInvoke("GetItemActivities", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet EndGetItemActivities(System.IAsyncResult asyncResult) {
            // Returns the single dataset and rethrows any error from the request.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        public void GetItemActivitiesAsync(long accountID, long docID) {
            this.GetItemActivitiesAsync(accountID, docID, null);
        }
        
        public void GetItemActivitiesAsync(long accountID, long docID, object userState) {
            // Caches the delegate that routes completion to OnGetItemActivitiesOperationCompleted.
            if ((this.GetItemActivitiesOperationCompleted == null)) {
                this.GetItemActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemActivitiesOperationCompleted);
            }
            this.InvokeAsync("GetItemActivities", new object[] {
                        accountID,
                        docID}, this.GetItemActivitiesOperationCompleted, userState);
        }
        
        private void OnGetItemActivitiesOperationCompleted(object arg) {
            if ((this.GetItemActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw Results to GetItemActivitiesCompletedEventArgs.
                this.GetItemActivitiesCompleted(this, new GetItemActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same parameters and return type as GetItemActivities; only the operation name differs.
        /// Copying one to make the other requires changing the name in the attribute and in the
        /// Invoke, BeginInvoke and InvokeAsync calls.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserActivities", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.ClientDataSets.CDocDataSet GetUserActivities(long accountID, long docID) {
            // Sends accountID and docID under the GetUserActivities operation name.
            object[] results = this.Invoke("GetUserActivities", new object[] {
                        accountID,
                        docID});
            // Cast to a single CDocDataSet, matching the declared return type.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUserActivities(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form. Its result is collected through EndGetUserActivities.
            return this.BeginInvoke("GetUserActivities", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet EndGetUserActivities(System.IAsyncResult asyncResult) {
            // Rethrows failures and returns the single activities dataset.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        public void GetUserActivitiesAsync(long accountID, long docID) {
            this.GetUserActivitiesAsync(accountID, docID, null);
        }
        
        public void GetUserActivitiesAsync(long accountID, long docID, object userState) {
            // Lazily caches the GetUserActivities completion delegate.
            if ((this.GetUserActivitiesOperationCompleted == null)) {
                this.GetUserActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserActivitiesOperationCompleted);
            }
            this.InvokeAsync("GetUserActivities", new object[] {
                        accountID,
                        docID}, this.GetUserActivitiesOperationCompleted, userState);
        }
        
        private void OnGetUserActivitiesOperationCompleted(object arg) {
            if ((this.GetUserActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Hands the raw Results and the status values to
                // GetUserActivitiesCompletedEventArgs.
                this.GetUserActivitiesCompleted(this, new GetUserActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends documents and SendEmailOptions as two separate arrays, and nothing here checks
        /// their lengths or pairs their entries. The items and the return value use CDocDataSet
        /// element naming; the options items keep default names.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SendItemByEmail", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] SendItemByEmail(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] items, SelraNia.Common.Types.SendEmailOptions[] options) {
            // The order is accountID, items, options, matching the attributed parameters one for
            // one.
            object[] results = this.Invoke("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options});
            // Returns the document array from element zero, as the other document operations do.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of SendItemByEmail. It serializes the same three arguments and returns
        /// the IAsyncResult that tracks the request.
        /// </summary>
        public System.IAsyncResult BeginSendItemByEmail(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] items, SelraNia.Common.Types.SendEmailOptions[] options, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options}, callback, asyncState);
        }
    }
}
