/*
 * Client-side SOAP proxy methods for a document service, one group per remote operation. Each
 * blocking, Begin or Async method packs its arguments into an object array in declared order and
 * passes it, with the operation's message name, to the base class's Invoke, BeginInvoke or
 * InvokeAsync. The blocking and End methods take the single return value from results[0] and cast
 * it to the declared type, so parameter order, names and types must match the wrapped literal
 * messages the service expects. Most Async methods lazily create one SendOrPostCallback per
 * operation and keep it in a field shared by all calls on the instance. That callback unpacks the
 * InvokeCompletedEventArgs and raises the operation's public Completed event with a typed
 * event-args object. The operations mark documents dirty or deleted, query updates and timestamps,
 * map references to IDs, read process items, push reminders, and fetch, create and update client
 * documents.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Xml;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities.Objects.Appointment;
using SelraNia.Common.Types;

namespace SelraNia.Client.Web.WSDocAPI
{
    /// <remarks/>
    public partial class DocAPI : ABSoapHttpClientProtocolProgressNotifier
    {
        /// <summary>
        /// Completion callback for the GetIsUserAdmin async call. InvokeAsync posts it back through
        /// the synchronization context that was current when that call started, so handlers of
        /// GetIsUserAdminCompleted run there, for example on a UI thread.
        /// </summary>
        private void OnGetIsUserAdminOperationCompleted(object arg) {
            // With no subscriber, the outcome is dropped, including any error. Without this check,
            // raising a null event would throw NullReferenceException on the posting thread.
            if ((this.GetIsUserAdminCompleted != null)) {
                // InvokeAsync hands its completion data over as a plain object. The cast recovers
                // Results, Error, Cancelled and UserState so they can be copied into the typed
                // args.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error and Cancelled are forwarded unchanged, so a failed or cancelled call still
                // raises the event. Handlers must check them before reading the result carried in
                // Results.
                this.GetIsUserAdminCompleted(this, new GetIsUserAdminCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetAccountDirtyState", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] SetAccountDirtyState(long accountID, long[] docIDs, bool dirty) {
            // Invoke blocks until the response arrives and throws on a SOAP fault or transport
            // failure. The array must list accountID, docIDs and dirty in the same order as this
            // method's parameters, because they are serialized by position into the wrapped
            // SetAccountDirtyState request element.
            object[] results = this.Invoke("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty});
            // results[0] is the deserialized return element, read as CDocDataSet items because of
            // the XmlArrayItem attribute above. A missing or nil result passes through the cast as
            // null, so callers should not assume an array comes back.
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetAccountDirtyState(long accountID, long[] docIDs, bool dirty, System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking. The IAsyncResult returned here is the only
            // handle for collecting the answer, and it must be passed to EndSetAccountDirtyState.
            // This path never raises SetAccountDirtyStateCompleted.
            return this.BeginInvoke("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty}, callback, asyncState);
        }
        
        /// <remarks/>
        public CDocDataSet[] EndSetAccountDirtyState(System.IAsyncResult asyncResult) {
            // EndInvoke waits if the call is still running. It rethrows any fault from the call
            // here, so errors from the Begin path surface at this line rather than inside the
            // callback.
            object[] results = this.EndInvoke(asyncResult);
            // The cast is the same as in the blocking form, so both paths yield identical results
            // for the same response.
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void SetAccountDirtyStateAsync(long accountID, long[] docIDs, bool dirty) {
            // Passes a null userState. Completion args then carry nothing that tells one pending
            // SetAccountDirtyState call from another.
            this.SetAccountDirtyStateAsync(accountID, docIDs, dirty, null);
        }
        
        /// <remarks/>
        public void SetAccountDirtyStateAsync(long accountID, long[] docIDs, bool dirty, object userState) {
            // The completion delegate is created on first use and cached. Every later
            // SetAccountDirtyStateAsync call on this instance reuses the same delegate instead of
            // allocating a new one.
            if ((this.SetAccountDirtyStateOperationCompleted == null)) {
                this.SetAccountDirtyStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAccountDirtyStateOperationCompleted);
            }
            // InvokeAsync returns at once. When the call ends, the cached delegate is posted back
            // through the synchronization context current at this point, and userState is returned
            // untouched in the completion args.
            this.InvokeAsync("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty}, this.SetAccountDirtyStateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the untyped completion data into SetAccountDirtyStateCompletedEventArgs. It
        /// raises the event only when someone has subscribed.
        /// </summary>
        private void OnSetAccountDirtyStateOperationCompleted(object arg) {
            if ((this.SetAccountDirtyStateCompleted != null)) {
                // The cast depends on this method being reached only as the InvokeAsync completion
                // delegate, which supplies InvokeCompletedEventArgs.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The whole Results array is handed to the typed args, which expose the returned
                // CDocDataSet array. Error, Cancelled and UserState go through unchanged.
                this.SetAccountDirtyStateCompleted(this, new SetAccountDirtyStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUpdatedDocs", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] GetUpdatedDocs(long accountID, EntityIDDataSet entities) {
            // Sends the account ID plus one EntityIDDataSet, serialized as a single dataset
            // argument rather than as an array of IDs. The return comes back as CDocDataSet array
            // items.
            object[] results = this.Invoke("GetUpdatedDocs", new object[] {
                        accountID,
                        entities});
            // As with the other CDocDataSet array returns, an absent result arrives here as null
            // rather than as an empty array.
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUpdatedDocs(long accountID, EntityIDDataSet entities, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form of GetUpdatedDocs. Pair it with EndGetUpdatedDocs, passing the
            // IAsyncResult returned here.
            return this.BeginInvoke("GetUpdatedDocs", new object[] {
                        accountID,
                        entities}, callback, asyncState);
        }
        
        /// <remarks/>
        public CDocDataSet[] EndGetUpdatedDocs(System.IAsyncResult asyncResult) {
            // Completes the call started by BeginGetUpdatedDocs and rethrows any fault that
            // occurred during it.
            object[] results = this.EndInvoke(asyncResult);
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void GetUpdatedDocsAsync(long accountID, EntityIDDataSet entities) {
            // Forwards to the userState overload with null.
            this.GetUpdatedDocsAsync(accountID, entities, null);
        }
        
        /// <remarks/>
        public void GetUpdatedDocsAsync(long accountID, EntityIDDataSet entities, object userState) {
            // Builds the GetUpdatedDocs completion delegate once per instance and stores it in the
            // shared field.
            if ((this.GetUpdatedDocsOperationCompleted == null)) {
                this.GetUpdatedDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdatedDocsOperationCompleted);
            }
            // The operation name string must match the SOAP method name exactly, or InvokeAsync
            // cannot locate the method's serialization metadata.
            this.InvokeAsync("GetUpdatedDocs", new object[] {
                        accountID,
                        entities}, this.GetUpdatedDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetUpdatedDocsCompleted on the captured synchronization context, but only if a
        /// handler is attached.
        /// </summary>
        private void OnGetUpdatedDocsOperationCompleted(object arg) {
            if ((this.GetUpdatedDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw Results array and completion status into the typed
                // GetUpdatedDocs event args.
                this.GetUpdatedDocsCompleted(this, new GetUpdatedDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateTimestamps", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityIDDataSet UpdateTimestamps(long accountID, EntityIDDataSet entities) {
            // Unlike most operations here, the return is a single EntityIDDataSet, not an array.
            // That is why no XmlArrayItem attribute appears on this method.
            object[] results = this.Invoke("UpdateTimestamps", new object[] {
                        accountID,
                        entities});
            // A null cast result is possible if the response carries no dataset, so callers should
            // check before use.
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateTimestamps(long accountID, EntityIDDataSet entities, System.AsyncCallback callback, object asyncState) {
            // The non-blocking counterpart of UpdateTimestamps(long, EntityIDDataSet). Finish it
            // with EndUpdateTimestamps.
            return this.BeginInvoke("UpdateTimestamps", new object[] {
                        accountID,
                        entities}, callback, asyncState);
        }
        
        /// <remarks/>
        public EntityIDDataSet EndUpdateTimestamps(System.IAsyncResult asyncResult) {
            // Blocks until the matching Begin call ends and rethrows its error, if any.
            object[] results = this.EndInvoke(asyncResult);
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateTimestampsAsync(long accountID, EntityIDDataSet entities) {
            // Forwards with a null userState.
            this.UpdateTimestampsAsync(accountID, entities, null);
        }
        
        /// <remarks/>
        public void UpdateTimestampsAsync(long accountID, EntityIDDataSet entities, object userState) {
            // Creates the cached completion delegate on first use, so later calls do not allocate
            // a new one.
            if ((this.UpdateTimestampsOperationCompleted == null)) {
                this.UpdateTimestampsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateTimestampsOperationCompleted);
            }
            // Uses the message name "UpdateTimestamps", which selects this two-parameter overload
            // and not the three-parameter details overload.
            this.InvokeAsync("UpdateTimestamps", new object[] {
                        accountID,
                        entities}, this.UpdateTimestampsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers the UpdateTimestamps outcome to subscribers. When there are none, the result
        /// and any error are discarded.
        /// </summary>
        private void OnUpdateTimestampsOperationCompleted(object arg) {
            if ((this.UpdateTimestampsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are copied as-is into the typed
                // UpdateTimestamps args.
                this.UpdateTimestampsCompleted(this, new UpdateTimestampsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.WebMethodAttribute(MessageName = "UpdateTimestamps1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateTimestampsDetails", RequestElementName = "UpdateTimestampsDetails", RequestNamespace = "http://selrania.com/webservices/", ResponseElementName = "UpdateTimestampsDetailsResponse", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("UpdateTimestampsDetailsResult")]
        public EntityNameDataSet UpdateTimestamps(long accountID, EntityNameDataSet entities, bool details) {
            // Both C# overloads are named UpdateTimestamps, so the WebMethod MessageName
            // "UpdateTimestamps1" gives this one a distinct key, and that key is the string passed
            // to Invoke. On the wire, the request element is UpdateTimestampsDetails and the
            // return is read from UpdateTimestampsDetailsResult. Renaming any of these strings
            // alone breaks the match between the proxy and the service.
            object[] results = this.Invoke("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details});
            // Returns an EntityNameDataSet. This overload exchanges named entities and takes the
            // extra details flag.
            return ((EntityNameDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateTimestamps1(long accountID, EntityNameDataSet entities, bool details, System.AsyncCallback callback, object asyncState) {
            // The Begin, End and Async members for this overload carry the suffix 1 because they
            // cannot be told apart from the other overload's members by name alone.
            return this.BeginInvoke("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details}, callback, asyncState);
        }
        
        /// <remarks/>
        public EntityNameDataSet EndUpdateTimestamps1(System.IAsyncResult asyncResult) {
            // Completes a BeginUpdateTimestamps1 call and rethrows any failure from it.
            object[] results = this.EndInvoke(asyncResult);
            return ((EntityNameDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateTimestamps1Async(long accountID, EntityNameDataSet entities, bool details) {
            // Forwards with a null userState.
            this.UpdateTimestamps1Async(accountID, entities, details, null);
        }
        
        /// <remarks/>
        public void UpdateTimestamps1Async(long accountID, EntityNameDataSet entities, bool details, object userState) {
            // The details overload has its own cached completion delegate and its own Completed
            // event, separate from the two-parameter UpdateTimestamps ones.
            if ((this.UpdateTimestamps1OperationCompleted == null)) {
                this.UpdateTimestamps1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateTimestamps1OperationCompleted);
            }
            // Must use "UpdateTimestamps1", the message name, rather than the C# method name, or
            // the wrong overload's metadata would be used.
            this.InvokeAsync("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details}, this.UpdateTimestamps1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises UpdateTimestamps1Completed, not UpdateTimestampsCompleted, so subscribers to one
        /// overload never see results from the other.
        /// </summary>
        private void OnUpdateTimestamps1OperationCompleted(object arg) {
            if ((this.UpdateTimestamps1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the completion data in the typed args for the details overload.
                this.UpdateTimestamps1Completed(this, new UpdateTimestamps1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DocIDsByReferences", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long[] DocIDsByReferences(string[] references) {
            // The only operation here without an account ID. The references array is its sole
            // argument, sent as the single element of the parameter array.
            object[] results = this.Invoke("DocIDsByReferences", new object[] {
                        references});
            // Returns an array of document IDs. This code does not guarantee that it lines up
            // index by index with the references that were sent.
            return ((long[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDocIDsByReferences(string[] references, System.AsyncCallback callback, object asyncState) {
            // Even with a single argument, it is wrapped in an object array because BeginInvoke
            // takes parameters positionally.
            return this.BeginInvoke("DocIDsByReferences", new object[] {
                        references}, callback, asyncState);
        }
        
        /// <remarks/>
        public long[] EndDocIDsByReferences(System.IAsyncResult asyncResult) {
            // Waits for a pending DocIDsByReferences call to finish and rethrows its fault, if
            // any.
            object[] results = this.EndInvoke(asyncResult);
            return ((long[])(results[0]));
        }
        
        /// <remarks/>
        public void DocIDsByReferencesAsync(string[] references) {
            // Forwards with a null userState.
            this.DocIDsByReferencesAsync(references, null);
        }
        
        /// <remarks/>
        public void DocIDsByReferencesAsync(string[] references, object userState) {
            // Lazily creates the DocIDsByReferences completion delegate and caches it for reuse.
            if ((this.DocIDsByReferencesOperationCompleted == null)) {
                this.DocIDsByReferencesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDocIDsByReferencesOperationCompleted);
            }
            // Starts the lookup without blocking. The result arrives through
            // DocIDsByReferencesCompleted.
            this.InvokeAsync("DocIDsByReferences", new object[] {
                        references}, this.DocIDsByReferencesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Invoked through the synchronization context captured when the Async call began. It
        /// raises the event only when there are handlers.
        /// </summary>
        private void OnDocIDsByReferencesOperationCompleted(object arg) {
            if ((this.DocIDsByReferencesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards completion data into the typed args that expose the long array.
                this.DocIDsByReferencesCompleted(this, new DocIDsByReferencesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetProcessItems", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessItem[] GetProcessItems(long accountID, long itemID, string source) {
            // Sends accountID, itemID and source, in that order, as the children of the wrapped
            // GetProcessItems request.
            object[] results = this.Invoke("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source});
            // Returns ProcessItem objects as an array. This method has no XmlArrayItem attribute,
            // so default XML serialization names the array elements.
            return ((ProcessItem[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetProcessItems(long accountID, long itemID, string source, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form of GetProcessItems. Finish it with EndGetProcessItems.
            return this.BeginInvoke("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProcessItem[] EndGetProcessItems(System.IAsyncResult asyncResult) {
            // Rethrows any fault from the call started by BeginGetProcessItems.
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessItem[])(results[0]));
        }
        
        /// <remarks/>
        public void GetProcessItemsAsync(long accountID, long itemID, string source) {
            // Forwards with a null userState.
            this.GetProcessItemsAsync(accountID, itemID, source, null);
        }
        
        /// <remarks/>
        public void GetProcessItemsAsync(long accountID, long itemID, string source, object userState) {
            // Creates the cached GetProcessItems completion delegate once per instance.
            if ((this.GetProcessItemsOperationCompleted == null)) {
                this.GetProcessItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetProcessItemsOperationCompleted);
            }
            // The event-based form of GetProcessItems. It returns immediately and reports back
            // through GetProcessItemsCompleted.
            this.InvokeAsync("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source}, this.GetProcessItemsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Unpacks the completion data and raises GetProcessItemsCompleted when subscribed.
        /// </summary>
        private void OnGetProcessItemsOperationCompleted(object arg) {
            if ((this.GetProcessItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies Results and the completion status into the typed GetProcessItems args.
                this.GetProcessItemsCompleted(this, new GetProcessItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocDeletedState", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetDocDeletedState(long accountID, long[] docIDs, bool delete) {
            // No value is returned, so the Invoke result is discarded. The call still blocks until
            // the server replies, and faults still surface as exceptions.
            this.Invoke("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetDocDeletedState(long accountID, long[] docIDs, bool delete, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form. EndSetDocDeletedState still has to be called to learn whether
            // the call failed.
            return this.BeginInvoke("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetDocDeletedState(System.IAsyncResult asyncResult) {
            // EndInvoke is called only to complete the operation and rethrow errors. Its result
            // array is ignored.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetDocDeletedStateAsync(long accountID, long[] docIDs, bool delete) {
            // Forwards with a null userState.
            this.SetDocDeletedStateAsync(accountID, docIDs, delete, null);
        }
        
        /// <remarks/>
        public void SetDocDeletedStateAsync(long accountID, long[] docIDs, bool delete, object userState) {
            // Caches the SetDocDeletedState completion delegate on first use.
            if ((this.SetDocDeletedStateOperationCompleted == null)) {
                this.SetDocDeletedStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocDeletedStateOperationCompleted);
            }
            // The delete flag is sent exactly as given. Whether false reverses a deletion depends
            // on the service, not on this proxy.
            this.InvokeAsync("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete}, this.SetDocDeletedStateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SetDocDeletedStateCompleted through the captured context, only when someone has
        /// subscribed.
        /// </summary>
        private void OnSetDocDeletedStateOperationCompleted(object arg) {
            if ((this.SetDocDeletedStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // With no return value, the plain AsyncCompletedEventArgs is used and Results is
                // not passed on. Handlers can learn only success, error or cancellation.
                this.SetDocDeletedStateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateReminders", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateReminders(long accountID, UserReminderDetails[] userReminders) {
            // A void operation: sends the account ID and an array of UserReminderDetails, and
            // waits for the reply without reading any result.
            this.Invoke("UpdateReminders", new object[] {
                        accountID,
                        userReminders});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateReminders(long accountID, UserReminderDetails[] userReminders, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form of UpdateReminders. Pair it with EndUpdateReminders.
            return this.BeginInvoke("UpdateReminders", new object[] {
                        accountID,
                        userReminders}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateReminders(System.IAsyncResult asyncResult) {
            // Called to finish the operation and rethrow any fault. There is no return value to
            // read.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UpdateRemindersAsync(long accountID, UserReminderDetails[] userReminders) {
            // Forwards with a null userState.
            this.UpdateRemindersAsync(accountID, userReminders, null);
        }
        
        /// <remarks/>
        public void UpdateRemindersAsync(long accountID, UserReminderDetails[] userReminders, object userState) {
            // Lazily creates the UpdateReminders completion delegate and caches it.
            if ((this.UpdateRemindersOperationCompleted == null)) {
                this.UpdateRemindersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRemindersOperationCompleted);
            }
            // Starts the reminder update without blocking. Completion is reported through
            // UpdateRemindersCompleted.
            this.InvokeAsync("UpdateReminders", new object[] {
                        accountID,
                        userReminders}, this.UpdateRemindersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises UpdateRemindersCompleted when handlers exist, and discards the outcome otherwise.
        /// </summary>
        private void OnUpdateRemindersOperationCompleted(object arg) {
            if ((this.UpdateRemindersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Uses the base AsyncCompletedEventArgs because the operation returns nothing, so
                // only Error, Cancelled and UserState reach handlers.
                this.UpdateRemindersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDoc", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] GetClientDoc(long accountID, long docID) {
            // Asks for one docID but returns a CDocDataSet array, so callers should handle zero or
            // several entries rather than index 0 blindly.
            object[] results = this.Invoke("GetClientDoc", new object[] {
                        accountID,
                        docID});
            // Each item is deserialized from a CDocDataSet element as declared by the XmlArrayItem
            // attribute. A null array is possible.
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetClientDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form of GetClientDoc. Finish it with EndGetClientDoc.
            return this.BeginInvoke("GetClientDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public CDocDataSet[] EndGetClientDoc(System.IAsyncResult asyncResult) {
            // Rethrows any failure from the matching BeginGetClientDoc call.
            object[] results = this.EndInvoke(asyncResult);
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void GetClientDocAsync(long accountID, long docID) {
            // Forwards with a null userState.
            this.GetClientDocAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetClientDocAsync(long accountID, long docID, object userState) {
            // Creates the GetClientDoc completion delegate once and keeps it in its field.
            if ((this.GetClientDocOperationCompleted == null)) {
                this.GetClientDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocOperationCompleted);
            }
            // Starts the fetch without blocking. The typed result arrives through
            // GetClientDocCompleted.
            this.InvokeAsync("GetClientDoc", new object[] {
                        accountID,
                        docID}, this.GetClientDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Delivers the GetClientDoc outcome on the captured context, only if someone has
        /// subscribed.
        /// </summary>
        private void OnGetClientDocOperationCompleted(object arg) {
            if ((this.GetClientDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies the completion data into the typed GetClientDoc args.
                this.GetClientDocCompleted(this, new GetClientDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDocs", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] GetClientDocs(long accountID, long[] docIDs) {
            // Sends the account ID and an array of document IDs in one request and returns the
            // datasets the service supplies.
            object[] results = this.Invoke("GetClientDocs", new object[] {
                        accountID,
                        docIDs});
            // This proxy applies no filtering or ordering, so entries come back as the service
            // serialized them.
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetClientDocs(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form of GetClientDocs. Pair it with EndGetClientDocs.
            return this.BeginInvoke("GetClientDocs", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <remarks/>
        public CDocDataSet[] EndGetClientDocs(System.IAsyncResult asyncResult) {
            // Completes the batch fetch and rethrows any fault raised during it.
            object[] results = this.EndInvoke(asyncResult);
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void GetClientDocsAsync(long accountID, long[] docIDs) {
            // Forwards with a null userState.
            this.GetClientDocsAsync(accountID, docIDs, null);
        }
        
        /// <remarks/>
        public void GetClientDocsAsync(long accountID, long[] docIDs, object userState) {
            // Lazily builds and caches the GetClientDocs completion delegate.
            if ((this.GetClientDocsOperationCompleted == null)) {
                this.GetClientDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocsOperationCompleted);
            }
            // Starts the batch fetch without blocking. Results are reported through
            // GetClientDocsCompleted.
            this.InvokeAsync("GetClientDocs", new object[] {
                        accountID,
                        docIDs}, this.GetClientDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetClientDocsCompleted when handlers exist.
        /// </summary>
        private void OnGetClientDocsOperationCompleted(object arg) {
            if ((this.GetClientDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes Results and the completion status into the typed GetClientDocs args.
                this.GetClientDocsCompleted(this, new GetClientDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDocsEx", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs) {
            // Sends both a references array and a docIDs array, in that order. This proxy does not
            // merge or deduplicate them, and how the service combines them is decided server-side.
            object[] results = this.Invoke("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs});
            // Returns the combined result as CDocDataSet array items, or null if none were
            // serialized.
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetClientDocsEx(long accountID, string[] references, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form of GetClientDocsEx. The argument order must match the
            // synchronous call.
            return this.BeginInvoke("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs}, callback, asyncState);
        }
        
        /// <remarks/>
        public CDocDataSet[] EndGetClientDocsEx(System.IAsyncResult asyncResult) {
            // Rethrows any fault from the BeginGetClientDocsEx call.
            object[] results = this.EndInvoke(asyncResult);
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void GetClientDocsExAsync(long accountID, string[] references, long[] docIDs) {
            // Forwards with a null userState.
            this.GetClientDocsExAsync(accountID, references, docIDs, null);
        }
        
        /// <remarks/>
        public void GetClientDocsExAsync(long accountID, string[] references, long[] docIDs, object userState) {
            // Caches the GetClientDocsEx completion delegate on first use.
            if ((this.GetClientDocsExOperationCompleted == null)) {
                this.GetClientDocsExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocsExOperationCompleted);
            }
            // Starts GetClientDocsEx without blocking. It completes through
            // GetClientDocsExCompleted.
            this.InvokeAsync("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs}, this.GetClientDocsExOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetClientDocsExCompleted on the captured context, only when someone has
        /// subscribed.
        /// </summary>
        private void OnGetClientDocsExOperationCompleted(object arg) {
            if ((this.GetClientDocsExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the completion data in the typed GetClientDocsEx args.
                this.GetClientDocsExCompleted(this, new GetClientDocsExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateDoc", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] CreateDoc(long accountID, CDocDataSet ds) {
            // Sends a single CDocDataSet but receives an array back, so the created document may
            // arrive alongside other datasets.
            object[] results = this.Invoke("CreateDoc", new object[] {
                        accountID,
                        ds});
            // Callers should locate the created document in the returned array rather than reuse
            // the dataset they sent.
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateDoc(long accountID, CDocDataSet ds, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form of CreateDoc. Finish it with EndCreateDoc.
            return this.BeginInvoke("CreateDoc", new object[] {
                        accountID,
                        ds}, callback, asyncState);
        }
        
        /// <remarks/>
        public CDocDataSet[] EndCreateDoc(System.IAsyncResult asyncResult) {
            // Completes CreateDoc and rethrows any error, such as a rejected document.
            object[] results = this.EndInvoke(asyncResult);
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void CreateDocAsync(long accountID, CDocDataSet ds) {
            // Forwards with a null userState.
            this.CreateDocAsync(accountID, ds, null);
        }
        
        /// <remarks/>
        public void CreateDocAsync(long accountID, CDocDataSet ds, object userState) {
            // Lazily creates the CreateDoc completion delegate and caches it.
            if ((this.CreateDocOperationCompleted == null)) {
                this.CreateDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateDocOperationCompleted);
            }
            // Starts the create without blocking. The returned datasets arrive through
            // CreateDocCompleted.
            this.InvokeAsync("CreateDoc", new object[] {
                        accountID,
                        ds}, this.CreateDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises CreateDocCompleted when handlers exist, and drops the result otherwise.
        /// </summary>
        private void OnCreateDocOperationCompleted(object arg) {
            if ((this.CreateDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies the completion data into the typed CreateDoc args.
                this.CreateDocCompleted(this, new CreateDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateDocs", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] UpdateDocs(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] CDocDataSet[] cds) {
            // The XmlArrayItem attribute on the cds parameter makes each outgoing array element a
            // CDocDataSet element, mirroring the return attribute. Changing either side alone
            // changes the wire format.
            object[] results = this.Invoke("UpdateDocs", new object[] {
                        accountID,
                        cds});
            // Returns the datasets sent back by the service after the update, possibly null.
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateDocs(long accountID, CDocDataSet[] cds, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form of UpdateDocs. The serialization attribute from the
            // synchronous method governs how cds is written here too.
            return this.BeginInvoke("UpdateDocs", new object[] {
                        accountID,
                        cds}, callback, asyncState);
        }
        
        /// <remarks/>
        public CDocDataSet[] EndUpdateDocs(System.IAsyncResult asyncResult) {
            // Completes UpdateDocs and rethrows any fault.
            object[] results = this.EndInvoke(asyncResult);
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void UpdateDocsAsync(long accountID, CDocDataSet[] cds) {
            // Forwards with a null userState.
            this.UpdateDocsAsync(accountID, cds, null);
        }
        
        /// <remarks/>
        public void UpdateDocsAsync(long accountID, CDocDataSet[] cds, object userState) {
            // Creates the cached UpdateDocs completion delegate once per instance.
            if ((this.UpdateDocsOperationCompleted == null)) {
                this.UpdateDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateDocsOperationCompleted);
            }
            // Starts the batch update without blocking. It completes through UpdateDocsCompleted.
            this.InvokeAsync("UpdateDocs", new object[] {
                        accountID,
                        cds}, this.UpdateDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises UpdateDocsCompleted on the captured context when subscribed.
        /// </summary>
        private void OnUpdateDocsOperationCompleted(object arg) {
            if ((this.UpdateDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the completion data in the typed UpdateDocs args.
                this.UpdateDocsCompleted(this, new UpdateDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateDocsScheduling", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] UpdateDocsScheduling(long accountID, CalendarReferenceItem[] data) {
            // Sends CalendarReferenceItem entries, from the appointment entity namespace, and
            // returns the affected documents as CDocDataSet items.
            object[] results = this.Invoke("UpdateDocsScheduling", new object[] {
                        accountID,
                        data});
            // Null is possible here, as with the other array returns.
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateDocsScheduling(long accountID, CalendarReferenceItem[] data, System.AsyncCallback callback, object asyncState) {
            // The non-blocking form of UpdateDocsScheduling. Pair it with EndUpdateDocsScheduling.
            return this.BeginInvoke("UpdateDocsScheduling", new object[] {
                        accountID,
                        data}, callback, asyncState);
        }
        
        /// <remarks/>
        public CDocDataSet[] EndUpdateDocsScheduling(System.IAsyncResult asyncResult) {
            // Completes the scheduling update and rethrows any fault from it.
            object[] results = this.EndInvoke(asyncResult);
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void UpdateDocsSchedulingAsync(long accountID, CalendarReferenceItem[] data) {
            // Forwards to the overload that takes a userState, passing null, so completion args
            // carry no caller state.
            this.UpdateDocsSchedulingAsync(accountID, data, null);
        }
    }
}
