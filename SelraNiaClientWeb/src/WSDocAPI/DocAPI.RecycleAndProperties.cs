#pragma warning disable 1591

namespace SelraNia.Client.Web.WSDocAPI {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using SelraNia.Common.DataSets;
    using SelraNia.Client.Web;
    
    public partial class DocAPI : ABSoapHttpClientProtocolProgressNotifier {
        
        /// <summary>
        /// Event-based form of the attachment upload. It sends six values in this exact order, with
        /// the raw bytes in data serialized into the request message. The outcome is reported only
        /// through AddAttachmentCompleted, and that event carries error, cancellation and userState
        /// but no return value.
        /// </summary>
        public void AddAttachmentAsync(long accountId, long docId, string fileName, string comment, byte[] data, string displayText, object userState) {
            // The callback delegate is created on first use and cached in this field, so later
            // calls on the same proxy instance reuse it instead of allocating a new one each time.
            if ((this.AddAttachmentOperationCompleted == null)) {
                this.AddAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddAttachmentOperationCompleted);
            }
            // InvokeAsync returns at once. When the request finishes, it calls the cached callback
            // with an InvokeCompletedEventArgs, posted through the synchronization context
            // captured at this call, so a handler started from a UI thread runs back on that
            // thread.
            this.InvokeAsync("AddAttachment", new object[] {
                        accountId,
                        docId,
                        fileName,
                        comment,
                        data,
                        displayText}, this.AddAttachmentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once for each finished AddAttachment request. If no handler is attached to
        /// AddAttachmentCompleted, the outcome, including any error, is dropped without notice.
        /// </summary>
        private void OnAddAttachmentOperationCompleted(object arg) {
            if ((this.AddAttachmentCompleted != null)) {
                // The cast holds because InvokeAsync always hands its completion callback an
                // InvokeCompletedEventArgs.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A failed request does not throw here; the exception travels in Error, so
                // handlers must check Error and Cancelled before treating the upload as done.
                this.AddAttachmentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The SOAP action and the request and response namespaces must match the service contract
        /// exactly. Literal use with Wrapped style serializes the arguments as child elements
        /// inside one wrapper element named after the operation. The Begin, End and Async forms
        /// below carry no attribute and reach this metadata through the operation name string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/MoveToRecycle", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MoveToRecycle(long accountID, long[] docIDs) {
            // Invoke looks up the method's SOAP metadata by this name, so the string must stay
            // equal to the attributed method's name, and the arguments are matched by position, so
            // the array order must follow the parameter list. All IDs in docIDs go out in a single
            // request, and nothing is returned.
            this.Invoke("MoveToRecycle", new object[] {
                        accountID,
                        docIDs});
        }
        
        /// <summary>
        /// Starts the same request without blocking and returns the IAsyncResult that
        /// EndMoveToRecycle needs. The callback runs when the request completes and, unlike the
        /// Async form, is not marshaled to the caller's synchronization context.
        /// </summary>
        public System.IAsyncResult BeginMoveToRecycle(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MoveToRecycle", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginMoveToRecycle. It waits for the request if it is
        /// still running and is the point where a failure of the call surfaces as an exception.
        /// </summary>
        public void EndMoveToRecycle(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so the completion handler cannot tell
        /// this call apart from others by state.
        /// </summary>
        public void MoveToRecycleAsync(long accountID, long[] docIDs) {
            this.MoveToRecycleAsync(accountID, docIDs, null);
        }
        
        /// <summary>
        /// The userState given here comes back unchanged in the Completed event args, which lets
        /// one handler match results to calls when several recycle requests are in flight.
        /// </summary>
        public void MoveToRecycleAsync(long accountID, long[] docIDs, object userState) {
            // The callback delegate is built on first use and then reused for every later
            // MoveToRecycleAsync call on this instance.
            if ((this.MoveToRecycleOperationCompleted == null)) {
                this.MoveToRecycleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMoveToRecycleOperationCompleted);
            }
            // Same name and argument order as the blocking form, because the underlying metadata
            // lookup is shared.
            this.InvokeAsync("MoveToRecycle", new object[] {
                        accountID,
                        docIDs}, this.MoveToRecycleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raised for each finished MoveToRecycleAsync call. If no handler is attached, the result
        /// and any error are discarded.
        /// </summary>
        private void OnMoveToRecycleOperationCompleted(object arg) {
            if ((this.MoveToRecycleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Void operation: handlers get only Error, Cancelled and UserState, so success
                // means Error is null and Cancelled is false.
                this.MoveToRecycleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Counterpart to MoveToRecycle with the same parameter shape: an account plus a batch of
        /// document IDs, all sent in one request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RestoreFromRecycle", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RestoreFromRecycle(long accountID, long[] docIDs) {
            // The name string must match this attributed method, and accountID must come before
            // docIDs in the array.
            this.Invoke("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs});
        }
        
        /// <summary>
        /// Non-blocking start of the restore. It must be paired with EndRestoreFromRecycle, passing
        /// the IAsyncResult returned here.
        /// </summary>
        public System.IAsyncResult BeginRestoreFromRecycle(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the restore request finishes, and throws if the call failed. There is no
        /// result to return.
        /// </summary>
        public void EndRestoreFromRecycle(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void RestoreFromRecycleAsync(long accountID, long[] docIDs) {
            this.RestoreFromRecycleAsync(accountID, docIDs, null);
        }
        
        /// <summary>
        /// Lazily caches the completion callback, then queues the request. The userState is echoed
        /// back in the RestoreFromRecycleCompleted event.
        /// </summary>
        public void RestoreFromRecycleAsync(long accountID, long[] docIDs, object userState) {
            if ((this.RestoreFromRecycleOperationCompleted == null)) {
                this.RestoreFromRecycleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRestoreFromRecycleOperationCompleted);
            }
            this.InvokeAsync("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs}, this.RestoreFromRecycleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the raw completion into RestoreFromRecycleCompleted. Nothing happens if no handler
        /// is attached.
        /// </summary>
        private void OnRestoreFromRecycleOperationCompleted(object arg) {
            if ((this.RestoreFromRecycleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RestoreFromRecycleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        #pragma warning restore 1591

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetSubDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.EntityIDDataSet GetSubDocs(long accountID, long docID) {
            // Blocks until the reply arrives. The results array holds the deserialized return
            // value as its first element.
            object[] results = this.Invoke("GetSubDocs", new object[] {
                        accountID,
                        docID});
            // A null reply passes through as a null dataset; a value of any other type would throw
            // InvalidCastException at this cast.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        #pragma warning disable 1591

        /// <summary>
        /// Starts GetSubDocs without blocking. The dataset is only available by passing the
        /// returned IAsyncResult to EndGetSubDocs.
        /// </summary>
        public System.IAsyncResult BeginGetSubDocs(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubDocs", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for completion, rethrows a failure as an exception, and then unpacks the first
        /// result element exactly as the blocking form does.
        /// </summary>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetSubDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetSubDocsAsync(long accountID, long docID) {
            this.GetSubDocsAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// The completion callback field is filled once and reused. Completion is delivered through
        /// GetSubDocsCompleted on the captured synchronization context.
        /// </summary>
        public void GetSubDocsAsync(long accountID, long docID, object userState) {
            if ((this.GetSubDocsOperationCompleted == null)) {
                this.GetSubDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubDocsOperationCompleted);
            }
            this.InvokeAsync("GetSubDocs", new object[] {
                        accountID,
                        docID}, this.GetSubDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Unlike the void operations, this handler forwards invokeArgs.Results, so the event args
        /// receive the raw results array that holds the returned dataset.
        /// </summary>
        private void OnGetSubDocsOperationCompleted(object arg) {
            if ((this.GetSubDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubDocsCompleted(this, new GetSubDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Void operation taking one document ID. The server's response carries no value back to
        /// the client.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocDirty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetDocDirty(long accountID, long docID) {
            // Blocks until the server acknowledges. A failure surfaces as an exception from
            // Invoke.
            this.Invoke("SetDocDirty", new object[] {
                        accountID,
                        docID});
        }
        
        /// <summary>
        /// Starts SetDocDirty without blocking. Pair it with EndSetDocDirty.
        /// </summary>
        public System.IAsyncResult BeginSetDocDirty(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDocDirty", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the request and throws if it failed. There is nothing to return.
        /// </summary>
        public void EndSetDocDirty(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void SetDocDirtyAsync(long accountID, long docID) {
            this.SetDocDirtyAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Caches the completion callback on first use and queues the request, with the userState
        /// echoed back in SetDocDirtyCompleted.
        /// </summary>
        public void SetDocDirtyAsync(long accountID, long docID, object userState) {
            if ((this.SetDocDirtyOperationCompleted == null)) {
                this.SetDocDirtyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocDirtyOperationCompleted);
            }
            this.InvokeAsync("SetDocDirty", new object[] {
                        accountID,
                        docID}, this.SetDocDirtyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the completion into SetDocDirtyCompleted with plain AsyncCompletedEventArgs,
        /// since the operation returns nothing.
        /// </summary>
        private void OnSetDocDirtyOperationCompleted(object arg) {
            if ((this.SetDocDirtyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDocDirtyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


        /// <summary>
        /// Writes one property addressed by a section and a key. The server replies with a
        /// DocDataSet, which the client receives as the return value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // The three strings are sent positionally as section, key, value, so swapping their
            // order in this array would write the wrong property without any error.
            object[] results = this.Invoke("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue});
            // Null passes through unchanged. A non-DocDataSet value would throw
            // InvalidCastException.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start with the same five arguments in the same order, followed by the
        /// callback and state that BeginInvoke expects.
        /// </summary>
        public System.IAsyncResult BeginSetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the reply, throws if the call failed, and then casts the first result element
        /// to DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndSetDocProperty(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void SetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            this.SetDocPropertyAsync(accountID, docID, propertiesSection, propertiesKey, propertiesValue, null);
        }
        
        /// <summary>
        /// The completion callback field is created once per instance, and the request is then
        /// queued with the five arguments in order.
        /// </summary>
        public void SetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, object userState) {
            if ((this.SetDocPropertyOperationCompleted == null)) {
                this.SetDocPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocPropertyOperationCompleted);
            }
            this.InvokeAsync("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, this.SetDocPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the raw results array so SetDocPropertyCompleted can carry the returned
        /// DocDataSet. Without a handler, the result is lost.
        /// </summary>
        private void OnSetDocPropertyOperationCompleted(object arg) {
            if ((this.SetDocPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDocPropertyCompleted(this, new SetDocPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        

        /// <summary>
        /// Reads one property by section and key. defaultValue is sent to the server with the
        /// lookup, and the client applies no fallback of its own, so the result is whatever string
        /// the server returns.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // The array order, section, key, default, must match the parameter order because
            // values are matched by position.
            object[] results = this.Invoke("GetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue});
            // A null reply becomes a null string here. No default is substituted on the client
            // side.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts GetDocProperty without blocking. The string is obtained only through
        /// EndGetDocProperty.
        /// </summary>
        public System.IAsyncResult BeginGetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits, rethrows any failure, and casts the first result element to string.
        /// </summary>
        public string EndGetDocProperty(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            this.GetDocPropertyAsync(accountID, docID, propertiesSection, propertiesKey, defaultValue, null);
        }
        
        /// <summary>
        /// Caches the completion callback and queues the lookup, with the userState returned in
        /// GetDocPropertyCompleted.
        /// </summary>
        public void GetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, object userState) {
            if ((this.GetDocPropertyOperationCompleted == null)) {
                this.GetDocPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPropertyOperationCompleted);
            }
            this.InvokeAsync("GetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, this.GetDocPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the results array on so the event args hold the returned string.
        /// </summary>
        private void OnGetDocPropertyOperationCompleted(object arg) {
            if ((this.GetDocPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocPropertyCompleted(this, new GetDocPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        

        /// <summary>
        /// Fetches a document's properties as a single string, the same shape that SetDocProperties
        /// accepts.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocProperties(long accountID, long docID) {
            // Two positional arguments, account then document.
            object[] results = this.Invoke("GetDocProperties", new object[] {
                        accountID,
                        docID});
            // Returns the server's string as is. Any parsing of it is left to the caller.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start. Pair it with EndGetDocProperties.
        /// </summary>
        public System.IAsyncResult BeginGetDocProperties(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocProperties", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the reply, throws if the call failed, and casts the first result element to
        /// string.
        /// </summary>
        public string EndGetDocProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetDocPropertiesAsync(long accountID, long docID) {
            this.GetDocPropertiesAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Lazily caches the callback and queues the request. The result arrives through
        /// GetDocPropertiesCompleted.
        /// </summary>
        public void GetDocPropertiesAsync(long accountID, long docID, object userState) {
            if ((this.GetDocPropertiesOperationCompleted == null)) {
                this.GetDocPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetDocProperties", new object[] {
                        accountID,
                        docID}, this.GetDocPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the results array so the handler can read the properties string. Nothing
        /// happens if no handler is attached.
        /// </summary>
        private void OnGetDocPropertiesOperationCompleted(object arg) {
            if ((this.GetDocPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocPropertiesCompleted(this, new GetDocPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


        /// <summary>
        /// Sends a document's properties as one string, the counterpart of GetDocProperties, and
        /// returns the DocDataSet the server replies with.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetDocProperties(long accountID, long docID, string properties) {
            // properties travels as a single string element after the two IDs.
            object[] results = this.Invoke("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties});
            // Casts the reply to DocDataSet; null passes through unchanged.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of SetDocProperties. Pair it with EndSetDocProperties.
        /// </summary>
        public System.IAsyncResult BeginSetDocProperties(long accountID, long docID, string properties, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits, rethrows failures, and unpacks the DocDataSet from the first result element.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndSetDocProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void SetDocPropertiesAsync(long accountID, long docID, string properties) {
            this.SetDocPropertiesAsync(accountID, docID, properties, null);
        }
        
        /// <summary>
        /// Caches the completion callback and queues the request, with the userState echoed back in
        /// SetDocPropertiesCompleted.
        /// </summary>
        public void SetDocPropertiesAsync(long accountID, long docID, string properties, object userState) {
            if ((this.SetDocPropertiesOperationCompleted == null)) {
                this.SetDocPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocPropertiesOperationCompleted);
            }
            this.InvokeAsync("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties}, this.SetDocPropertiesOperationCompleted, userState);
        }

        /// <summary>
        /// Forwards the results array so SetDocPropertiesCompleted can carry the returned
        /// DocDataSet.
        /// </summary>
        private void OnSetDocPropertiesOperationCompleted(object arg) {
            if ((this.SetDocPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDocPropertiesCompleted(this, new SetDocPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        

        /// <summary>
        /// Same parameter shape as GetDocProperty but a different operation name. It also takes a
        /// docID, and defaultValue is again passed to the server rather than applied locally.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // Arguments go positionally as account, document, section, key, default.
            object[] results = this.Invoke("GetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue});
            // The server's string is returned unchanged, including null.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start. Pair it with EndGetUserProperty.
        /// </summary>
        public System.IAsyncResult BeginGetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the reply, throws on failure, and casts the first result element to string.
        /// </summary>
        public string EndGetUserProperty(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            this.GetUserPropertyAsync(accountID, docID, propertiesSection, propertiesKey, defaultValue, null);
        }
        
        /// <summary>
        /// Caches the callback on first use and queues the lookup for GetUserPropertyCompleted.
        /// </summary>
        public void GetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, object userState) {
            if ((this.GetUserPropertyOperationCompleted == null)) {
                this.GetUserPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserPropertyOperationCompleted);
            }
            this.InvokeAsync("GetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, this.GetUserPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the results array so the event carries the returned string.
        /// </summary>
        private void OnGetUserPropertyOperationCompleted(object arg) {
            if ((this.GetUserPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserPropertyCompleted(this, new GetUserPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        

        /// <summary>
        /// Fetches user properties for the given account and document as a single string, mirroring
        /// GetDocProperties.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUserProperties(long accountID, long docID) {
            // Two positional arguments, account then document.
            object[] results = this.Invoke("GetUserProperties", new object[] {
                        accountID,
                        docID});
            // Returns the server's string with no parsing.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start. Pair it with EndGetUserProperties.
        /// </summary>
        public System.IAsyncResult BeginGetUserProperties(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserProperties", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits, rethrows any failure, and casts the first result element to string.
        /// </summary>
        public string EndGetUserProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetUserPropertiesAsync(long accountID, long docID) {
            this.GetUserPropertiesAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Lazily caches the callback and queues the request for GetUserPropertiesCompleted.
        /// </summary>
        public void GetUserPropertiesAsync(long accountID, long docID, object userState) {
            if ((this.GetUserPropertiesOperationCompleted == null)) {
                this.GetUserPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetUserProperties", new object[] {
                        accountID,
                        docID}, this.GetUserPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the results array so the handler can read the properties string.
        /// </summary>
        private void OnGetUserPropertiesOperationCompleted(object arg) {
            if ((this.GetUserPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserPropertiesCompleted(this, new GetUserPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        

        /// <summary>
        /// Writes user properties as one string and returns the server's DocDataSet reply, paired
        /// with GetUserProperties.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetUserProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetUserProperties(long accountID, long docID, string properties) {
            // properties follows the two IDs as a single string element.
            object[] results = this.Invoke("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties});
            // Null passes through. Any other type would throw InvalidCastException.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start. Pair it with EndSetUserProperties.
        /// </summary>
        public System.IAsyncResult BeginSetUserProperties(long accountID, long docID, string properties, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for completion, throws if the call failed, and unpacks the DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndSetUserProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void SetUserPropertiesAsync(long accountID, long docID, string properties) {
            this.SetUserPropertiesAsync(accountID, docID, properties, null);
        }
        
        /// <summary>
        /// Caches the completion callback and queues the request, with the userState echoed back in
        /// SetUserPropertiesCompleted.
        /// </summary>
        public void SetUserPropertiesAsync(long accountID, long docID, string properties, object userState) {
            if ((this.SetUserPropertiesOperationCompleted == null)) {
                this.SetUserPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserPropertiesOperationCompleted);
            }
            this.InvokeAsync("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties}, this.SetUserPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the results array so the returned DocDataSet reaches
        /// SetUserPropertiesCompleted.
        /// </summary>
        private void OnSetUserPropertiesOperationCompleted(object arg) {
            if ((this.SetUserPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUserPropertiesCompleted(this, new SetUserPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        

        /// <summary>
        /// Writes one user property addressed by section and key, mirroring SetDocProperty but
        /// under a separate operation name. It returns a DocDataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetUserProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Positional order is account, document, section, key, value. Swapping the strings
            // would silently write to a different key.
            object[] results = this.Invoke("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue});
            // Casts the reply to DocDataSet; null passes through unchanged.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start. Pair it with EndSetUserProperty.
        /// </summary>
        public System.IAsyncResult BeginSetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits, rethrows any failure, and casts the first result element to DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndSetUserProperty(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void SetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            this.SetUserPropertyAsync(accountID, docID, propertiesSection, propertiesKey, propertiesValue, null);
        }
        
        /// <summary>
        /// Caches the callback once per instance and queues the request for
        /// SetUserPropertyCompleted.
        /// </summary>
        public void SetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, object userState) {
            if ((this.SetUserPropertyOperationCompleted == null)) {
                this.SetUserPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserPropertyOperationCompleted);
            }
            this.InvokeAsync("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, this.SetUserPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the results array so the handler receives the returned DocDataSet.
        /// </summary>
        private void OnSetUserPropertyOperationCompleted(object arg) {
            if ((this.SetUserPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetUserPropertyCompleted(this, new SetUserPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        

        /// <summary>
        /// Publishes one document and returns the DocDataSet the server sends back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet PublishDoc(long accountID, long docID) {
            // Two positional arguments, account then document.
            object[] results = this.Invoke("PublishDoc", new object[] {
                        accountID,
                        docID});
            // Null passes through unchanged. A mismatched type throws InvalidCastException.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start. Pair it with EndPublishDoc.
        /// </summary>
        public System.IAsyncResult BeginPublishDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PublishDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the publish to finish, throws on failure, and unpacks the DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndPublishDoc(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void PublishDocAsync(long accountID, long docID) {
            this.PublishDocAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Caches the completion callback and queues the request, with the userState echoed back in
        /// PublishDocCompleted.
        /// </summary>
        public void PublishDocAsync(long accountID, long docID, object userState) {
            if ((this.PublishDocOperationCompleted == null)) {
                this.PublishDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishDocOperationCompleted);
            }
            this.InvokeAsync("PublishDoc", new object[] {
                        accountID,
                        docID}, this.PublishDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the results array so PublishDocCompleted carries the returned DocDataSet.
        /// </summary>
        private void OnPublishDocOperationCompleted(object arg) {
            if ((this.PublishDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PublishDocCompleted(this, new PublishDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        

        /// <summary>
        /// Downloads an attachment's content. The return attribute on the next line declares
        /// base64Binary, so the bytes travel as base64 text in the XML and are decoded back into a
        /// byte array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetAttachmentData", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetAttachmentData(long accountID, long attachID) {
            // The second argument is an attachment ID, not a document ID, so passing a docID here
            // would address a different entity.
            object[] results = this.Invoke("GetAttachmentData", new object[] {
                        accountID,
                        attachID});
            // The whole attachment is held in memory as one array. A null reply becomes a null
            // array.
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of the download. Pair it with EndGetAttachmentData.
        /// </summary>
        public System.IAsyncResult BeginGetAttachmentData(long accountID, long attachID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAttachmentData", new object[] {
                        accountID,
                        attachID}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the full payload, rethrows any failure, and casts the first result element to
        /// a byte array.
        /// </summary>
        public byte[] EndGetAttachmentData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetAttachmentDataAsync(long accountID, long attachID) {
            this.GetAttachmentDataAsync(accountID, attachID, null);
        }
        
        /// <summary>
        /// Caches the callback and queues the download for GetAttachmentDataCompleted.
        /// </summary>
        public void GetAttachmentDataAsync(long accountID, long attachID, object userState) {
            if ((this.GetAttachmentDataOperationCompleted == null)) {
                this.GetAttachmentDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttachmentDataOperationCompleted);
            }
            this.InvokeAsync("GetAttachmentData", new object[] {
                        accountID,
                        attachID}, this.GetAttachmentDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the results array so the handler receives the downloaded bytes.
        /// </summary>
        private void OnGetAttachmentDataOperationCompleted(object arg) {
            if ((this.GetAttachmentDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAttachmentDataCompleted(this, new GetAttachmentDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        

        /// <summary>
        /// Asks the server whether the caller has admin rights for the given account and document,
        /// and returns the answer as a bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetIsUserAdmin", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetIsUserAdmin(long accountID, long docID) {
            // Two positional arguments, account then document.
            object[] results = this.Invoke("GetIsUserAdmin", new object[] {
                        accountID,
                        docID});
            // Unboxing to bool throws NullReferenceException if the first result element is null,
            // and InvalidCastException if it holds any other type.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start. Pair it with EndGetIsUserAdmin.
        /// </summary>
        public System.IAsyncResult BeginGetIsUserAdmin(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetIsUserAdmin", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the reply, throws on failure, and unboxes the first result element under the
        /// same null and type rules as the blocking form.
        /// </summary>
        public bool EndGetIsUserAdmin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetIsUserAdminAsync(long accountID, long docID) {
            this.GetIsUserAdminAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Creates the completion callback once from OnGetIsUserAdminOperationCompleted, caches it,
        /// and then queues the request with the userState echoed back at completion.
        /// </summary>
        public void GetIsUserAdminAsync(long accountID, long docID, object userState) {
            if ((this.GetIsUserAdminOperationCompleted == null)) {
                this.GetIsUserAdminOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIsUserAdminOperationCompleted);
            }
            this.InvokeAsync("GetIsUserAdmin", new object[] {
                        accountID,
                        docID}, this.GetIsUserAdminOperationCompleted, userState);
        }
    }

	#pragma warning restore 1591
}
