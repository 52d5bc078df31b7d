/*
 * Wraps remote SOAP operations on documents, timestamps, reminders and process items so callers
 * can use them as ordinary methods on MeetingAPI. Each operation comes in up to three forms that
 * all send the same operation name string: a blocking call through Invoke, a Begin/End pair over
 * IAsyncResult, and an event-based Async call through InvokeAsync whose completion handler raises
 * a Completed event. Arguments are packed into an object array in declaration order, and the
 * single return value comes back as element 0 of the results array. Completion callbacks are
 * created on first use, stored in one field per operation and reused for every later call.
 */
namespace SelraNia.Client.Web.WSMeetingAPI {
    
    public partial class MeetingAPI : ABSoapHttpClientProtocol {
        /// <summary>
        /// Runs when an event-based UpdateTimestamps call finishes. InvokeAsync posts it through
        /// the SendOrPostCallback on the synchronization context that was current when the call
        /// started, so a handler started from a UI thread runs back on that thread.
        /// </summary>
        private void OnUpdateTimestampsOperationCompleted(object arg) {
            // With no subscriber the outcome is dropped, including any error in the args; nothing
            // is thrown here or anywhere else.
            if ((this.UpdateTimestampsCompleted != null)) {
                // The argument is the InvokeCompletedEventArgs built by the base class, carrying
                // the raw results array, any exception, the cancel flag and the caller's
                // userState.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is handed over unchanged, so the typed args see the same array whose
                // element 0 the blocking form would have returned.
                this.UpdateTimestampsCompleted(this, new UpdateTimestampsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The request element on the wire is UpdateTimestampsDetails and the result element
        /// UpdateTimestampsDetailsResult, while the MessageName UpdateTimestamps1 is the key Invoke
        /// uses to find this method's metadata. C# name, message name and element names all differ,
        /// so renaming any one of them changes either the lookup or the XML sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateTimestampsDetails", RequestElementName="UpdateTimestampsDetails", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="UpdateTimestampsDetailsResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("UpdateTimestampsDetailsResult")]
        [System.Web.Services.WebMethodAttribute(MessageName="UpdateTimestamps1")]
        public SelraNia.Common.DataSets.EntityNameDataSet UpdateTimestamps(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details) {
            // Passes the message name, not the C# method name. Arguments are matched to parameters
            // by position, so they must stay in the order accountID, entities, details. The call
            // blocks until the response arrives, and a SOAP fault surfaces as an exception from
            // this line.
            object[] results = this.Invoke("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details});
            // The wrapped response holds one result, so index 0 is the returned data set; a nil
            // result element gives null, and a result of another type throws InvalidCastException.
            return ((SelraNia.Common.DataSets.EntityNameDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the same UpdateTimestamps1 message without blocking. The callback is invoked when
        /// the request completes, and the returned IAsyncResult must be handed to
        /// EndUpdateTimestamps1 to obtain the data set or the error.
        /// </summary>
        public System.IAsyncResult BeginUpdateTimestamps1(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details}, callback, asyncState);
        }
        
        /// <summary>
        /// Only an IAsyncResult returned by BeginUpdateTimestamps1 on this instance belongs here.
        /// </summary>
        public SelraNia.Common.DataSets.EntityNameDataSet EndUpdateTimestamps1(System.IAsyncResult asyncResult) {
            // EndInvoke waits if the request is still running and rethrows any failure from it, so
            // errors from the Begin form appear at this point rather than in the callback.
            object[] results = this.EndInvoke(asyncResult);
            // Same cast as the blocking form: element 0 is the returned data set, null when the
            // server sent nil.
            return ((SelraNia.Common.DataSets.EntityNameDataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes null as userState, so a handler gets no marker to tell this call apart from other
        /// calls of the same operation.
        /// </summary>
        public void UpdateTimestamps1Async(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details) {
            this.UpdateTimestamps1Async(accountID, entities, details, null);
        }
        
        /// <summary>
        /// Event-based start: the data set arrives in the args of UpdateTimestamps1Completed, not
        /// as a return value, and the method returns as soon as the request is queued.
        /// </summary>
        public void UpdateTimestamps1Async(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details, object userState) {
            // The delegate is built once per instance and cached in the field, so every later call
            // reuses the same callback bound to this object.
            if ((this.UpdateTimestamps1OperationCompleted == null)) {
                this.UpdateTimestamps1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateTimestamps1OperationCompleted);
            }
            // userState travels unchanged into the completed event args, letting a handler match a
            // completion to the call that started it.
            this.InvokeAsync("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details}, this.UpdateTimestamps1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished UpdateTimestamps1 call to its event; exceptions and cancellation
        /// are reported through the args, never thrown.
        /// </summary>
        private void OnUpdateTimestamps1OperationCompleted(object arg) {
            if ((this.UpdateTimestamps1Completed != null)) {
                // Same unpacking as the other completion handlers: the results array, error,
                // cancel flag and userState come from the base class's args.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateTimestamps1Completed(this, new UpdateTimestamps1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Only namespaces are set, so element names fall back to defaults: the request element is
        /// DocIDsByReferences and the response element is the method name with the Response suffix.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DocIDsByReferences", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long[] DocIDsByReferences(string[] references) {
            // The references array is the single argument, serialized as one element of the
            // wrapped request.
            object[] results = this.Invoke("DocIDsByReferences", new object[] {
                        references});
            // Element 0 is the long array from the response; a nil result gives null rather than
            // an empty array.
            return ((long[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of DocIDsByReferences; pair it with EndDocIDsByReferences to collect
        /// the IDs or the error.
        /// </summary>
        public System.IAsyncResult BeginDocIDsByReferences(string[] references, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DocIDsByReferences", new object[] {
                        references}, callback, asyncState);
        }
        
        public long[] EndDocIDsByReferences(System.IAsyncResult asyncResult) {
            // Waits for completion if needed and rethrows a failed request before the IDs are
            // read.
            object[] results = this.EndInvoke(asyncResult);
            return ((long[])(results[0]));
        }
        
        /// <summary>
        /// Overload with a null userState; the completion still arrives through
        /// DocIDsByReferencesCompleted.
        /// </summary>
        public void DocIDsByReferencesAsync(string[] references) {
            this.DocIDsByReferencesAsync(references, null);
        }
        
        public void DocIDsByReferencesAsync(string[] references, object userState) {
            // Lazily creates and caches the completion delegate for this operation.
            if ((this.DocIDsByReferencesOperationCompleted == null)) {
                this.DocIDsByReferencesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDocIDsByReferencesOperationCompleted);
            }
            // The references array travels as the only argument, and userState is carried through
            // to the completed event.
            this.InvokeAsync("DocIDsByReferences", new object[] {
                        references}, this.DocIDsByReferencesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises DocIDsByReferencesCompleted with typed args around the raw results array; skipped
        /// entirely when no handler is attached.
        /// </summary>
        private void OnDocIDsByReferencesOperationCompleted(object arg) {
            if ((this.DocIDsByReferencesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DocIDsByReferencesCompleted(this, new DocIDsByReferencesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Default element names apply again, and the response element is read as an array of
        /// ProcessItem.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetProcessItems", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.Types.ProcessItem[] GetProcessItems(long accountID, long itemID, string source) {
            // Argument order accountID, itemID, source must match the parameter order, because
            // parameters are bound by position.
            object[] results = this.Invoke("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source});
            // Element 0 is the ProcessItem array; null when the server returns nil.
            return ((SelraNia.Common.Types.ProcessItem[])(results[0]));
        }
        
        /// <summary>
        /// Begin form of GetProcessItems; the matching EndGetProcessItems call is required to read
        /// the items or the error.
        /// </summary>
        public System.IAsyncResult BeginGetProcessItems(long accountID, long itemID, string source, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source}, callback, asyncState);
        }
        
        public SelraNia.Common.Types.ProcessItem[] EndGetProcessItems(System.IAsyncResult asyncResult) {
            // EndInvoke blocks until the request has finished and rethrows its failure, if any.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.Types.ProcessItem[])(results[0]));
        }
        
        /// <summary>
        /// Starts GetProcessItems with a null userState; results go to GetProcessItemsCompleted.
        /// </summary>
        public void GetProcessItemsAsync(long accountID, long itemID, string source) {
            this.GetProcessItemsAsync(accountID, itemID, source, null);
        }
        
        public void GetProcessItemsAsync(long accountID, long itemID, string source, object userState) {
            // The completion delegate is created only on first use and kept for later calls.
            if ((this.GetProcessItemsOperationCompleted == null)) {
                this.GetProcessItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetProcessItemsOperationCompleted);
            }
            // Queues the request and returns; the items are delivered later through the completed
            // event.
            this.InvokeAsync("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source}, this.GetProcessItemsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the finished GetProcessItems call on to its event; with no handler the items and
        /// any error are discarded.
        /// </summary>
        private void OnGetProcessItemsOperationCompleted(object arg) {
            if ((this.GetProcessItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetProcessItemsCompleted(this, new GetProcessItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// A void operation with no return element, yet Invoke still waits for the response and
        /// throws on a fault, so a normal return means the server answered without a fault.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocDeletedState", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetDocDeletedState(long accountID, long[] docIDs, bool delete) {
            // The results array from Invoke is ignored since the operation returns nothing.
            this.Invoke("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete});
        }
        
        /// <summary>
        /// Begin form of SetDocDeletedState; EndSetDocDeletedState must still be called to learn
        /// whether the request failed.
        /// </summary>
        public System.IAsyncResult BeginSetDocDeletedState(long accountID, long[] docIDs, bool delete, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete}, callback, asyncState);
        }
        
        /// <summary>
        /// Has no value to return: EndInvoke is called only to wait and to rethrow any failure.
        /// </summary>
        public void EndSetDocDeletedState(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Null userState overload; completion is signalled by SetDocDeletedStateCompleted.
        /// </summary>
        public void SetDocDeletedStateAsync(long accountID, long[] docIDs, bool delete) {
            this.SetDocDeletedStateAsync(accountID, docIDs, delete, null);
        }
        
        public void SetDocDeletedStateAsync(long accountID, long[] docIDs, bool delete, object userState) {
            // Creates the completion delegate once and reuses it for every later
            // SetDocDeletedState call.
            if ((this.SetDocDeletedStateOperationCompleted == null)) {
                this.SetDocDeletedStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocDeletedStateOperationCompleted);
            }
            // Same positional argument order as the blocking form: accountID, docIDs, delete.
            this.InvokeAsync("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete}, this.SetDocDeletedStateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the void SetDocDeletedState call.
        /// </summary>
        private void OnSetDocDeletedStateOperationCompleted(object arg) {
            if ((this.SetDocDeletedStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // With no result to expose, plain AsyncCompletedEventArgs are used: only Error,
                // Cancelled and UserState reach the handler, and the results array is dropped.
                this.SetDocDeletedStateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Another void operation: a normal return means the server replied without a fault, and
        /// nothing is read back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateReminders", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateReminders(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders) {
            // The reminder details array is the second positional argument after accountID.
            this.Invoke("UpdateReminders", new object[] {
                        accountID,
                        userReminders});
        }
        
        /// <summary>
        /// Begin form of UpdateReminders; EndUpdateReminders must be called to observe a failure.
        /// </summary>
        public System.IAsyncResult BeginUpdateReminders(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateReminders", new object[] {
                        accountID,
                        userReminders}, callback, asyncState);
        }
        
        public void EndUpdateReminders(System.IAsyncResult asyncResult) {
            // Waits for completion and rethrows a failure; there is no result to cast.
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateRemindersAsync(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders) {
            // Null userState overload of the event-based UpdateReminders call.
            this.UpdateRemindersAsync(accountID, userReminders, null);
        }
        
        public void UpdateRemindersAsync(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders, object userState) {
            // The completion delegate is created on first use and cached for later calls.
            if ((this.UpdateRemindersOperationCompleted == null)) {
                this.UpdateRemindersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRemindersOperationCompleted);
            }
            this.InvokeAsync("UpdateReminders", new object[] {
                        accountID,
                        userReminders}, this.UpdateRemindersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the void UpdateReminders call.
        /// </summary>
        private void OnUpdateRemindersOperationCompleted(object arg) {
            if ((this.UpdateRemindersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Like SetDocDeletedState, raises plain AsyncCompletedEventArgs with no result.
                this.UpdateRemindersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The return attribute names each array item CDocDataSet, so the response is read as a
        /// list of CDocDataSet elements; changing that name breaks reading the reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetClientDoc(long accountID, long docID) {
            // accountID and docID are sent in that order as the wrapped request's two elements.
            object[] results = this.Invoke("GetClientDoc", new object[] {
                        accountID,
                        docID});
            // Element 0 is the CDocDataSet array; a nil result gives null.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin form of GetClientDoc; finish with EndGetClientDoc.
        /// </summary>
        public System.IAsyncResult BeginGetClientDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClientDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetClientDoc(System.IAsyncResult asyncResult) {
            // Waits if needed and rethrows a failed request before the cast.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload; results arrive through GetClientDocsCompleted's sibling event
        /// GetClientDocCompleted.
        /// </summary>
        public void GetClientDocAsync(long accountID, long docID) {
            this.GetClientDocAsync(accountID, docID, null);
        }
        
        public void GetClientDocAsync(long accountID, long docID, object userState) {
            // Lazily creates and caches the completion delegate for GetClientDoc.
            if ((this.GetClientDocOperationCompleted == null)) {
                this.GetClientDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocOperationCompleted);
            }
            this.InvokeAsync("GetClientDoc", new object[] {
                        accountID,
                        docID}, this.GetClientDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished GetClientDoc call to its event with the raw results array.
        /// </summary>
        private void OnGetClientDocOperationCompleted(object arg) {
            if ((this.GetClientDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetClientDocCompleted(this, new GetClientDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Batch counterpart of GetClientDoc: same item naming for the returned array, but the
        /// request carries an array of IDs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetClientDocs(long accountID, long[] docIDs) {
            // The docIDs array is sent as one element after accountID.
            object[] results = this.Invoke("GetClientDocs", new object[] {
                        accountID,
                        docIDs});
            // Element 0 is the array of data sets for the requested IDs.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin form of GetClientDocs; EndGetClientDocs returns the data sets or rethrows the
        /// error.
        /// </summary>
        public System.IAsyncResult BeginGetClientDocs(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClientDocs", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <summary>
        /// Only an IAsyncResult from BeginGetClientDocs belongs here.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetClientDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void GetClientDocsAsync(long accountID, long[] docIDs) {
            this.GetClientDocsAsync(accountID, docIDs, null);
        }
        
        public void GetClientDocsAsync(long accountID, long[] docIDs, object userState) {
            // Completion delegate is built once and then reused.
            if ((this.GetClientDocsOperationCompleted == null)) {
                this.GetClientDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocsOperationCompleted);
            }
            this.InvokeAsync("GetClientDocs", new object[] {
                        accountID,
                        docIDs}, this.GetClientDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetClientDocsCompleted when a handler is attached; otherwise the result is
        /// discarded.
        /// </summary>
        private void OnGetClientDocsOperationCompleted(object arg) {
            if ((this.GetClientDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetClientDocsCompleted(this, new GetClientDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes both reference strings and document IDs in one request; how the two lists combine
        /// is decided by the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDocsEx", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs) {
            // Argument order accountID, references, docIDs must match the parameter order exactly.
            object[] results = this.Invoke("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs});
            // Element 0 is the combined array of data sets.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin form of GetClientDocsEx; finish with EndGetClientDocsEx.
        /// </summary>
        public System.IAsyncResult BeginGetClientDocsEx(long accountID, string[] references, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetClientDocsEx(System.IAsyncResult asyncResult) {
            // Waits for completion and rethrows any failure before casting.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void GetClientDocsExAsync(long accountID, string[] references, long[] docIDs) {
            this.GetClientDocsExAsync(accountID, references, docIDs, null);
        }
        
        public void GetClientDocsExAsync(long accountID, string[] references, long[] docIDs, object userState) {
            // Lazily creates and caches the completion delegate.
            if ((this.GetClientDocsExOperationCompleted == null)) {
                this.GetClientDocsExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocsExOperationCompleted);
            }
            this.InvokeAsync("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs}, this.GetClientDocsExOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished GetClientDocsEx call to its event.
        /// </summary>
        private void OnGetClientDocsExOperationCompleted(object arg) {
            if ((this.GetClientDocsExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetClientDocsExCompleted(this, new GetClientDocsExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends one data set but reads back an array of them, so callers must take the created
        /// document from the returned array rather than from ds.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] CreateDoc(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds) {
            // The data set object is serialized into the request; the returned array holds
            // separate deserialized instances.
            object[] results = this.Invoke("CreateDoc", new object[] {
                        accountID,
                        ds});
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin form of CreateDoc; EndCreateDoc returns the data sets or rethrows the error.
        /// </summary>
        public System.IAsyncResult BeginCreateDoc(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateDoc", new object[] {
                        accountID,
                        ds}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndCreateDoc(System.IAsyncResult asyncResult) {
            // Waits for completion and rethrows any failure before casting.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void CreateDocAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds) {
            this.CreateDocAsync(accountID, ds, null);
        }
        
        public void CreateDocAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, object userState) {
            // Builds the completion delegate once and reuses it.
            if ((this.CreateDocOperationCompleted == null)) {
                this.CreateDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateDocOperationCompleted);
            }
            this.InvokeAsync("CreateDoc", new object[] {
                        accountID,
                        ds}, this.CreateDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished CreateDoc call, results array intact, to CreateDocCompleted.
        /// </summary>
        private void OnCreateDocOperationCompleted(object arg) {
            if ((this.CreateDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateDocCompleted(this, new CreateDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The parameter attribute names request items CDocDataSet as well, so both directions use
        /// the same item element name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] UpdateDocs(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] cds) {
            // The whole cds array is sent in one request after accountID.
            object[] results = this.Invoke("UpdateDocs", new object[] {
                        accountID,
                        cds});
            // Element 0 is the array of data sets returned for the update.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin form of UpdateDocs; EndUpdateDocs must follow.
        /// </summary>
        public System.IAsyncResult BeginUpdateDocs(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] cds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateDocs", new object[] {
                        accountID,
                        cds}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndUpdateDocs(System.IAsyncResult asyncResult) {
            // Waits if needed and rethrows a failed request.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void UpdateDocsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] cds) {
            this.UpdateDocsAsync(accountID, cds, null);
        }
        
        public void UpdateDocsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] cds, object userState) {
            // Lazily creates and caches the completion delegate.
            if ((this.UpdateDocsOperationCompleted == null)) {
                this.UpdateDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateDocsOperationCompleted);
            }
            this.InvokeAsync("UpdateDocs", new object[] {
                        accountID,
                        cds}, this.UpdateDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises UpdateDocsCompleted with typed args when a handler is attached.
        /// </summary>
        private void OnUpdateDocsOperationCompleted(object arg) {
            if ((this.UpdateDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateDocsCompleted(this, new UpdateDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same array naming as UpdateDocs on both the docs parameter and the result.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] PublishDocs(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] docs) {
            // The docs array is sent whole after accountID.
            object[] results = this.Invoke("PublishDocs", new object[] {
                        accountID,
                        docs});
            // Element 0 is the array of data sets returned for the publish request.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin form of PublishDocs; finish with EndPublishDocs.
        /// </summary>
        public System.IAsyncResult BeginPublishDocs(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] docs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PublishDocs", new object[] {
                        accountID,
                        docs}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndPublishDocs(System.IAsyncResult asyncResult) {
            // Waits for completion and rethrows any failure before casting.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void PublishDocsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] docs) {
            this.PublishDocsAsync(accountID, docs, null);
        }
        
        public void PublishDocsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] docs, object userState) {
            // Completion delegate is created on first use and cached.
            if ((this.PublishDocsOperationCompleted == null)) {
                this.PublishDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishDocsOperationCompleted);
            }
            this.InvokeAsync("PublishDocs", new object[] {
                        accountID,
                        docs}, this.PublishDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished PublishDocs call to PublishDocsCompleted.
        /// </summary>
        private void OnPublishDocsOperationCompleted(object arg) {
            if ((this.PublishDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PublishDocsCompleted(this, new PublishDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Keyed by userID instead of accountID. In wrapped literal style parameter names become
        /// request element names, so exisitingItemsAndTimeStamps must keep exactly this spelling to
        /// match the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetNewestVersionsMTDs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.EntityIDDataSet GetNewestVersionsMTDs(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            // The caller's data set of known items is sent as the second argument after userID.
            object[] results = this.Invoke("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps});
            // Element 0 is an EntityIDDataSet, not documents; the Thick variant below returns full
            // data sets for the same input.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Begin form of GetNewestVersionsMTDs; finish with EndGetNewestVersionsMTDs.
        /// </summary>
        public System.IAsyncResult BeginGetNewestVersionsMTDs(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, callback, asyncState);
        }
        
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetNewestVersionsMTDs(System.IAsyncResult asyncResult) {
            // Waits for completion and rethrows any failure before casting.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        public void GetNewestVersionsMTDsAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            this.GetNewestVersionsMTDsAsync(userID, exisitingItemsAndTimeStamps, null);
        }
        
        public void GetNewestVersionsMTDsAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, object userState) {
            // Builds the completion delegate once and reuses it for later calls.
            if ((this.GetNewestVersionsMTDsOperationCompleted == null)) {
                this.GetNewestVersionsMTDsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewestVersionsMTDsOperationCompleted);
            }
            this.InvokeAsync("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, this.GetNewestVersionsMTDsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetNewestVersionsMTDsCompleted when a handler is attached.
        /// </summary>
        private void OnGetNewestVersionsMTDsOperationCompleted(object arg) {
            if ((this.GetNewestVersionsMTDsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNewestVersionsMTDsCompleted(this, new GetNewestVersionsMTDsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same input as GetNewestVersionsMTDs, but the reply is an array of CDocDataSet items
        /// rather than an EntityIDDataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetNewestVersionsMTDsThick", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetNewestVersionsMTDsThick(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            // Argument order userID, exisitingItemsAndTimeStamps matches the parameter order.
            object[] results = this.Invoke("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps});
            // Element 0 is the CDocDataSet array; null when the server sends nil.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin form of the Thick variant; finish with EndGetNewestVersionsMTDsThick.
        /// </summary>
        public System.IAsyncResult BeginGetNewestVersionsMTDsThick(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetNewestVersionsMTDsThick(System.IAsyncResult asyncResult) {
            // Waits for completion and rethrows any failure before casting.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void GetNewestVersionsMTDsThickAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            this.GetNewestVersionsMTDsThickAsync(userID, exisitingItemsAndTimeStamps, null);
        }
        
        public void GetNewestVersionsMTDsThickAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, object userState) {
            // Lazily creates and caches the completion delegate.
            if ((this.GetNewestVersionsMTDsThickOperationCompleted == null)) {
                this.GetNewestVersionsMTDsThickOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewestVersionsMTDsThickOperationCompleted);
            }
            this.InvokeAsync("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, this.GetNewestVersionsMTDsThickOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the finished Thick call to its event with the raw results array.
        /// </summary>
        private void OnGetNewestVersionsMTDsThickOperationCompleted(object arg) {
            if ((this.GetNewestVersionsMTDsThickCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNewestVersionsMTDsThickCompleted(this, new GetNewestVersionsMTDsThickCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Offered only in blocking form here, so there is no Begin/End or Async variant to call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocPreview", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocPreview(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo) {
            // Sends accountID, the data set and the culture string in that order.
            object[] results = this.Invoke("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo});
            // Element 0 is the preview string; a nil result gives null.
            return ((string)(results[0]));
        }
    }
}
