/*
 * SOAP client calls for a document service: linking, unlinking and moving a child document between
 * parents, uploading attachments, moving documents to and from the recycle bin, listing
 * sub-documents, marking a document dirty, and reading or writing document and user properties by
 * section and key. Each operation repeats one pattern. The synchronous method packs its arguments,
 * in parameter order, into an object array, hands it with the operation name to the inherited
 * Invoke, and casts the first result. BeginX and EndX split that call across an IAsyncResult.
 * XAsync caches a SendOrPostCallback in a field and calls InvokeAsync, and the matching
 * OnX...OperationCompleted method unwraps the outcome and raises the XCompleted event.
 */
namespace SelraNia.Client.Web.WSTaskAPI {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using SelraNia.Common.DataSets;
    
    public partial class TaskAPI : ABSoapHttpClientProtocolProgressNotifier {

        /// <summary>
        /// Completion callback for the event-based SetCustomFieldValues call. It receives the
        /// completion as a plain object and raises SetCustomFieldValuesCompleted only when a
        /// handler is attached. With no subscriber the outcome, including any error it carries, is
        /// silently dropped.
        /// </summary>
        private void OnSetCustomFieldValuesOperationCompleted(object arg) {
            if ((this.SetCustomFieldValuesCompleted != null)) {
                // The cast assumes the argument is the InvokeCompletedEventArgs posted by
                // InvokeAsync; any other object would throw InvalidCastException here, inside the
                // completion path.
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The proxy itself is the sender. Results, error, cancellation flag and the
                // caller's user state are all forwarded into the operation-specific args type
                // unchanged.
                this.SetCustomFieldValuesCompleted(this, new SetCustomFieldValuesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// The attribute binds this method to its SOAP action using literal use and the wrapped
        /// parameter style. Under the wrapped style the parameter names of this synchronous method
        /// become the request element names, so renaming a parameter here changes the XML sent. The
        /// Begin and Async variants carry no attribute and reach this binding through the operation
        /// name string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddToParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocDataSet AddToParent(long accountID, long parentID, long childID, bool copyFromParent) {
            // Values are matched to the parameters of the method named "AddToParent" by position,
            // so the order must stay accountID, parentID, childID, copyFromParent. Swapping
            // parentID and childID still compiles, because both are long, but links the two
            // documents the other way round.
            object[] results = this.Invoke("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent});
            // results[0] holds the deserialized return value. A null element casts to null without
            // error; an element of another type throws InvalidCastException.
            return ((DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking the caller. The callback runs once the response
        /// arrives, and asyncState rides along on the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginAddToParent(long accountID, long parentID, long childID, bool copyFromParent, System.AsyncCallback callback, object asyncState) {
            // The operation name and array order must match the synchronous method exactly, since
            // that method's metadata drives serialization for this call too.
            return this.BeginInvoke("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent}, callback, asyncState);
        }
        
        /// <summary>
        /// Accepts only an IAsyncResult produced by BeginAddToParent on this proxy. It waits if the
        /// call has not finished yet, and any SOAP fault or transport failure surfaces here as an
        /// exception rather than in Begin.
        /// </summary>
        public DocDataSet EndAddToParent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that passes a null user state. The DocDataSet arrives later through
        /// AddToParentCompleted instead of as a return value.
        /// </summary>
        public void AddToParentAsync(long accountID, long parentID, long childID, bool copyFromParent) {
            this.AddToParentAsync(accountID, parentID, childID, copyFromParent, null);
        }
        
        public void AddToParentAsync(long accountID, long parentID, long childID, bool copyFromParent, object userState) {
            // The delegate is created on first use and cached in the field, so every later
            // AddToParentAsync call on this instance reuses the same callback.
            if ((this.AddToParentOperationCompleted == null)) {
                this.AddToParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddToParentOperationCompleted);
            }
            // userState is returned unchanged on the completed event args. A handler can use it to
            // match each result to the call that started it when several calls overlap.
            this.InvokeAsync("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent}, this.AddToParentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Routes the finished call to AddToParentCompleted. It hands the raw results array, along
        /// with the error, cancellation flag and user state, to AddToParentCompletedEventArgs, and
        /// does nothing if no handler is attached.
        /// </summary>
        private void OnAddToParentOperationCompleted(object arg) {
            if ((this.AddToParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddToParentCompleted(this, new AddToParentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Detaches childID from parentID within the account and returns the DocDataSet sent back
        /// by the service. It follows the same binding and positional rules as AddToParent, but
        /// takes three arguments and no copy flag.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RemoveFromParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocDataSet RemoveFromParent(long accountID, long parentID, long childID) {
            // Array order is accountID, parentID, childID; all three are long, so a swapped pair
            // would compile and target the wrong link.
            object[] results = this.Invoke("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID});
            return ((DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// The Begin/End pair for RemoveFromParent. EndRemoveFromParent must be called with this
        /// IAsyncResult to obtain the DocDataSet and to observe any failure.
        /// </summary>
        public System.IAsyncResult BeginRemoveFromParent(long accountID, long parentID, long childID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the matching BeginRemoveFromParent call has finished, then casts the first
        /// result exactly as the synchronous method does.
        /// </summary>
        public DocDataSet EndRemoveFromParent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes a null user state; the outcome is delivered only through
        /// RemoveFromParentCompleted.
        /// </summary>
        public void RemoveFromParentAsync(long accountID, long parentID, long childID) {
            this.RemoveFromParentAsync(accountID, parentID, childID, null);
        }
        
        public void RemoveFromParentAsync(long accountID, long parentID, long childID, object userState) {
            // Lazy one-time creation of the completion delegate, shared by all
            // RemoveFromParentAsync calls on this proxy instance.
            if ((this.RemoveFromParentOperationCompleted == null)) {
                this.RemoveFromParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveFromParentOperationCompleted);
            }
            // The argument array must mirror the synchronous signature, because InvokeAsync
            // serializes it against the method named "RemoveFromParent".
            this.InvokeAsync("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID}, this.RemoveFromParentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the outcome to RemoveFromParentCompleted when a handler exists. The results
        /// array goes into RemoveFromParentCompletedEventArgs unchanged.
        /// </summary>
        private void OnRemoveFromParentOperationCompleted(object arg) {
            if ((this.RemoveFromParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveFromParentCompleted(this, new RemoveFromParentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Moves childID from oldParentID to newParentID in one request and returns the resulting
        /// DocDataSet, so the caller does not need a separate RemoveFromParent and AddToParent
        /// pair.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ChangeParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocDataSet ChangeParent(long accountID, long oldParentID, long newParentID, long childID) {
            // Position is the only check on the parent ids. To move child 5 from parent 10 to
            // parent 20, the array must read accountID, 10, 20, 5; placing 20 before 10 compiles
            // and requests the reverse move.
            object[] results = this.Invoke("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID});
            return ((DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of ChangeParent, using the same four-id order. Complete it with
        /// EndChangeParent.
        /// </summary>
        public System.IAsyncResult BeginChangeParent(long accountID, long oldParentID, long newParentID, long childID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID}, callback, asyncState);
        }
        
        /// <summary>
        /// Casts the first result to DocDataSet. EndInvoke rethrows any failure of the call here.
        /// </summary>
        public DocDataSet EndChangeParent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Null user state overload; the result arrives on ChangeParentCompleted.
        /// </summary>
        public void ChangeParentAsync(long accountID, long oldParentID, long newParentID, long childID) {
            this.ChangeParentAsync(accountID, oldParentID, newParentID, childID, null);
        }
        
        public void ChangeParentAsync(long accountID, long oldParentID, long newParentID, long childID, object userState) {
            // The cached callback is created once per proxy and reused by every later
            // ChangeParentAsync call.
            if ((this.ChangeParentOperationCompleted == null)) {
                this.ChangeParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnChangeParentOperationCompleted);
            }
            // The same four values in the same order as the synchronous call, followed by the
            // cached callback and the caller's state.
            this.InvokeAsync("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID}, this.ChangeParentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ChangeParentCompleted with the results array wrapped in
        /// ChangeParentCompletedEventArgs. If no handler is attached, the completion is discarded.
        /// </summary>
        private void OnChangeParentOperationCompleted(object arg) {
            if ((this.ChangeParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ChangeParentCompleted(this, new ChangeParentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Uploads attachment bytes for docId. The data parameter is serialized as base64Binary, so
        /// every 3 bytes become 4 characters: a 3,000-byte file travels as 4,000 characters. The
        /// whole array is held in memory and sent in one message. Unlike the other operations, this
        /// group names its parameters accountId and docId, and those names are what appear in the
        /// request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddAttachment", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddAttachment(long accountId, long docId, string fileName, string comment, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, string displayText) {
            // The returned array is discarded because the operation declares no return value;
            // success is known only because no exception was thrown.
            this.Invoke("AddAttachment", new object[] {
                        accountId,
                        docId,
                        fileName,
                        comment,
                        data,
                        displayText});
        }
        
        /// <summary>
        /// Asynchronous upload using the same six-value order. The byte array is referenced by the
        /// pending call until it completes, so it should not be reused before then.
        /// </summary>
        public System.IAsyncResult BeginAddAttachment(long accountId, long docId, string fileName, string comment, byte[] data, string displayText, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddAttachment", new object[] {
                        accountId,
                        docId,
                        fileName,
                        comment,
                        data,
                        displayText}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns nothing but must still be called, because it is the only place where a failed
        /// Begin/End upload surfaces as an exception.
        /// </summary>
        public void EndAddAttachment(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Null user state overload. Completion is reported through AddAttachmentCompleted.
        /// </summary>
        public void AddAttachmentAsync(long accountId, long docId, string fileName, string comment, byte[] data, string displayText) {
            this.AddAttachmentAsync(accountId, docId, fileName, comment, data, displayText, null);
        }
        
        public void AddAttachmentAsync(long accountId, long docId, string fileName, string comment, byte[] data, string displayText, object userState) {
            // One-time creation of the cached completion delegate for attachment uploads.
            if ((this.AddAttachmentOperationCompleted == null)) {
                this.AddAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddAttachmentOperationCompleted);
            }
            // Positional order: accountId, docId, fileName, comment, data, displayText. Three of
            // these are strings, so swapping comment and displayText would compile without
            // complaint.
            this.InvokeAsync("AddAttachment", new object[] {
                        accountId,
                        docId,
                        fileName,
                        comment,
                        data,
                        displayText}, this.AddAttachmentOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no return value there are no results to wrap, so AddAttachmentCompleted receives
        /// plain AsyncCompletedEventArgs. Handlers should check Error and Cancelled to learn
        /// whether the upload succeeded.
        /// </summary>
        private void OnAddAttachmentOperationCompleted(object arg) {
            if ((this.AddAttachmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddAttachmentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Moves every id in docIDs to the recycle bin in a single request. The client sends the
        /// array as given, so an empty array still costs a round trip and duplicate ids are not
        /// removed here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/MoveToRecycle", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MoveToRecycle(long accountID, long[] docIDs) {
            // The whole long[] is sent as one argument in second position, after the account id.
            this.Invoke("MoveToRecycle", new object[] {
                        accountID,
                        docIDs});
        }
        
        /// <summary>
        /// Non-blocking batch recycle. Only EndMoveToRecycle reveals whether the call failed.
        /// </summary>
        public System.IAsyncResult BeginMoveToRecycle(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MoveToRecycle", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <summary>
        /// No result to cast. The call exists to wait for completion and to rethrow any error from
        /// the server or the transport.
        /// </summary>
        public void EndMoveToRecycle(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void MoveToRecycleAsync(long accountID, long[] docIDs) {
            // Null user state overload; watch MoveToRecycleCompleted for the outcome.
            this.MoveToRecycleAsync(accountID, docIDs, null);
        }
        
        public void MoveToRecycleAsync(long accountID, long[] docIDs, object userState) {
            // The callback is cached on first use, so repeated batch calls do not create new
            // delegates.
            if ((this.MoveToRecycleOperationCompleted == null)) {
                this.MoveToRecycleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMoveToRecycleOperationCompleted);
            }
            // The docIDs array is read when the request is serialized, so changing its contents
            // before the call completes may change what is sent.
            this.InvokeAsync("MoveToRecycle", new object[] {
                        accountID,
                        docIDs}, this.MoveToRecycleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Like the other void operations, this raises MoveToRecycleCompleted with
        /// AsyncCompletedEventArgs carrying only the error, cancellation flag and user state.
        /// </summary>
        private void OnMoveToRecycleOperationCompleted(object arg) {
            if ((this.MoveToRecycleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MoveToRecycleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// The inverse of MoveToRecycle, with the same batch shape. The client does not check that
        /// the ids were recycled first; it forwards the array to the server as given.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RestoreFromRecycle", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RestoreFromRecycle(long accountID, long[] docIDs) {
            // accountID first, then the id array, matching the parameter order bound by the
            // attribute.
            this.Invoke("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs});
        }
        
        /// <summary>
        /// Asynchronous batch restore. Pair it with EndRestoreFromRecycle to observe any error.
        /// </summary>
        public System.IAsyncResult BeginRestoreFromRecycle(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the restore to finish and rethrows any failure; there is no value to return.
        /// </summary>
        public void EndRestoreFromRecycle(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void RestoreFromRecycleAsync(long accountID, long[] docIDs) {
            // Null user state overload; the outcome is raised on RestoreFromRecycleCompleted.
            this.RestoreFromRecycleAsync(accountID, docIDs, null);
        }
        
        public void RestoreFromRecycleAsync(long accountID, long[] docIDs, object userState) {
            // Lazily creates and caches the completion delegate for restore calls.
            if ((this.RestoreFromRecycleOperationCompleted == null)) {
                this.RestoreFromRecycleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRestoreFromRecycleOperationCompleted);
            }
            // Sends the account and the id array with the cached callback; userState comes back on
            // the event args.
            this.InvokeAsync("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs}, this.RestoreFromRecycleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Restore completion carries no payload, so plain AsyncCompletedEventArgs is raised, and
        /// only when a handler is attached.
        /// </summary>
        private void OnRestoreFromRecycleOperationCompleted(object arg) {
            if ((this.RestoreFromRecycleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RestoreFromRecycleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Looks up the sub-documents of docID and returns them as an EntityIDDataSet instead of
        /// the DocDataSet returned by the tree-editing calls.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetSubDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityIDDataSet GetSubDocs(long accountID, long docID) {
            object[] results = this.Invoke("GetSubDocs", new object[] {
                        accountID,
                        docID});
            // The cast targets EntityIDDataSet; a response of another type throws
            // InvalidCastException here.
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking sub-document lookup, completed by EndGetSubDocs.
        /// </summary>
        public System.IAsyncResult BeginGetSubDocs(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubDocs", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Casts the first result to EntityIDDataSet, as the synchronous method does, after
        /// EndInvoke has rethrown any failure.
        /// </summary>
        public EntityIDDataSet EndGetSubDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Null user state overload; the data set arrives on GetSubDocsCompleted.
        /// </summary>
        public void GetSubDocsAsync(long accountID, long docID) {
            this.GetSubDocsAsync(accountID, docID, null);
        }
        
        public void GetSubDocsAsync(long accountID, long docID, object userState) {
            // One cached SendOrPostCallback per proxy instance serves every GetSubDocsAsync call.
            if ((this.GetSubDocsOperationCompleted == null)) {
                this.GetSubDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubDocsOperationCompleted);
            }
            this.InvokeAsync("GetSubDocs", new object[] {
                        accountID,
                        docID}, this.GetSubDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the results array in GetSubDocsCompletedEventArgs before raising
        /// GetSubDocsCompleted.
        /// </summary>
        private void OnGetSubDocsOperationCompleted(object arg) {
            if ((this.GetSubDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubDocsCompleted(this, new GetSubDocsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Marks docID dirty on the server. It sends no payload beyond the two ids and returns
        /// nothing, so a failure shows up only as an exception from Invoke or EndSetDocDirty, or as
        /// Error on the completed event.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocDirty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetDocDirty(long accountID, long docID) {
            // The results array is ignored because the operation declares no return value.
            this.Invoke("SetDocDirty", new object[] {
                        accountID,
                        docID});
        }
        
        /// <summary>
        /// Non-blocking form of SetDocDirty. The caller should still call EndSetDocDirty so that
        /// errors are not lost.
        /// </summary>
        public System.IAsyncResult BeginSetDocDirty(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDocDirty", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Exists only to wait for the call to finish and to rethrow any failure.
        /// </summary>
        public void EndSetDocDirty(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SetDocDirtyAsync(long accountID, long docID) {
            // Null user state overload; completion is reported through SetDocDirtyCompleted.
            this.SetDocDirtyAsync(accountID, docID, null);
        }
        
        public void SetDocDirtyAsync(long accountID, long docID, object userState) {
            // Cached once per proxy, like the other completion delegates.
            if ((this.SetDocDirtyOperationCompleted == null)) {
                this.SetDocDirtyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocDirtyOperationCompleted);
            }
            // accountID then docID, followed by the shared callback and the caller's state.
            this.InvokeAsync("SetDocDirty", new object[] {
                        accountID,
                        docID}, this.SetDocDirtyOperationCompleted, userState);
        }
        
        /// <summary>
        /// No result to wrap, so SetDocDirtyCompleted receives plain AsyncCompletedEventArgs.
        /// </summary>
        private void OnSetDocDirtyOperationCompleted(object arg) {
            if ((this.SetDocDirtyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDocDirtyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Writes one value addressed by section and key on docID and returns the updated
        /// DocDataSet. Each call is a separate round trip, so setting ten keys this way costs ten
        /// requests, whereas SetDocProperties takes all the properties as one string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocDataSet SetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Section, key and value are all strings, so they are told apart only by position;
            // passing the key before the section would compile and write to the wrong slot.
            object[] results = this.Invoke("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue});
            return ((DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking single-property write, with the same five-value order.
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
        /// Returns the DocDataSet produced by the write once the matching Begin call has completed.
        /// </summary>
        public DocDataSet EndSetDocProperty(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DocDataSet)(results[0]));
        }
        
        public void SetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Null user state overload; the DocDataSet arrives on SetDocPropertyCompleted.
            this.SetDocPropertyAsync(accountID, docID, propertiesSection, propertiesKey, propertiesValue, null);
        }
        
        public void SetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, object userState) {
            // Lazily creates the cached callback shared by all SetDocPropertyAsync calls on this
            // instance.
            if ((this.SetDocPropertyOperationCompleted == null)) {
                this.SetDocPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocPropertyOperationCompleted);
            }
            // The positional order must mirror the synchronous signature exactly: accountID,
            // docID, section, key, value.
            this.InvokeAsync("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, this.SetDocPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SetDocPropertyCompleted with the results wrapped in
        /// SetDocPropertyCompletedEventArgs, or drops the completion if no handler is attached.
        /// </summary>
        private void OnSetDocPropertyOperationCompleted(object arg) {
            if ((this.SetDocPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDocPropertyCompleted(this, new SetDocPropertyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// defaultValue is sent to the server along with the section and key. The client applies no
        /// fallback of its own, so whatever string comes back is returned as is, null included.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // Five values in order; the last three are strings and are distinguished only by
            // position.
            object[] results = this.Invoke("GetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue});
            // A string cast, so a null element yields null rather than an exception.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking single-property read. The value is obtained from EndGetDocProperty.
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
        /// Casts the first result to string after EndInvoke has rethrown any failure.
        /// </summary>
        public string EndGetDocProperty(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Null user state overload; the value is delivered on GetDocPropertyCompleted.
        /// </summary>
        public void GetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            this.GetDocPropertyAsync(accountID, docID, propertiesSection, propertiesKey, defaultValue, null);
        }
        
        public void GetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, object userState) {
            // One cached completion delegate serves every GetDocPropertyAsync call on this proxy.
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
        /// Wraps the results in GetDocPropertyCompletedEventArgs, from which handlers read the
        /// returned string.
        /// </summary>
        private void OnGetDocPropertyOperationCompleted(object arg) {
            if ((this.GetDocPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocPropertyCompleted(this, new GetDocPropertyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Returns all of docID's properties as a single string. The client does not parse or
        /// validate it; its format is whatever the service sends.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocProperties(long accountID, long docID) {
            object[] results = this.Invoke("GetDocProperties", new object[] {
                        accountID,
                        docID});
            // The cast to string only requires that the first result is a string or null.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking read of the full property string, completed by EndGetDocProperties.
        /// </summary>
        public System.IAsyncResult BeginGetDocProperties(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocProperties", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Same cast as the synchronous method, applied after the Begin call has finished.
        /// </summary>
        public string EndGetDocProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetDocPropertiesAsync(long accountID, long docID) {
            // Null user state overload; the string arrives on GetDocPropertiesCompleted.
            this.GetDocPropertiesAsync(accountID, docID, null);
        }
        
        public void GetDocPropertiesAsync(long accountID, long docID, object userState) {
            // Lazily creates the cached callback for GetDocPropertiesAsync.
            if ((this.GetDocPropertiesOperationCompleted == null)) {
                this.GetDocPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetDocProperties", new object[] {
                        accountID,
                        docID}, this.GetDocPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetDocPropertiesCompleted with the results array wrapped in
        /// GetDocPropertiesCompletedEventArgs.
        /// </summary>
        private void OnGetDocPropertiesOperationCompleted(object arg) {
            if ((this.GetDocPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocPropertiesCompleted(this, new GetDocPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Sends one properties string for docID in a single call, the counterpart of
        /// GetDocProperties, and returns the resulting DocDataSet. The client passes the string
        /// through without checking its format.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocDataSet SetDocProperties(long accountID, long docID, string properties) {
            // accountID, docID, then the properties string, in that order.
            object[] results = this.Invoke("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties});
            return ((DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of SetDocProperties, completed by EndSetDocProperties.
        /// </summary>
        public System.IAsyncResult BeginSetDocProperties(long accountID, long docID, string properties, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DocDataSet once the call has completed, rethrowing any failure first.
        /// </summary>
        public DocDataSet EndSetDocProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DocDataSet)(results[0]));
        }
        
        public void SetDocPropertiesAsync(long accountID, long docID, string properties) {
            // Null user state overload; the result is raised on SetDocPropertiesCompleted.
            this.SetDocPropertiesAsync(accountID, docID, properties, null);
        }
        
        public void SetDocPropertiesAsync(long accountID, long docID, string properties, object userState) {
            // One cached callback per proxy serves all SetDocPropertiesAsync calls.
            if ((this.SetDocPropertiesOperationCompleted == null)) {
                this.SetDocPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocPropertiesOperationCompleted);
            }
            this.InvokeAsync("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties}, this.SetDocPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the results in SetDocPropertiesCompletedEventArgs before raising
        /// SetDocPropertiesCompleted.
        /// </summary>
        private void OnSetDocPropertiesOperationCompleted(object arg) {
            if ((this.SetDocPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetDocPropertiesCompleted(this, new SetDocPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same shape and argument order as GetDocProperty under a different operation name. It
        /// still takes docID, so the lookup is keyed by account and document as well as by section
        /// and key, and defaultValue again goes to the server rather than being applied locally.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // Positional order must stay accountID, docID, section, key, defaultValue; the three
            // string values are distinguished only by position.
            object[] results = this.Invoke("GetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking user-property read; obtain the value from EndGetUserProperty.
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
        /// Casts the first result to string once the Begin call has finished.
        /// </summary>
        public string EndGetUserProperty(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // Null user state overload; the value arrives on GetUserPropertyCompleted.
            this.GetUserPropertyAsync(accountID, docID, propertiesSection, propertiesKey, defaultValue, null);
        }
        
        public void GetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, object userState) {
            // Lazily creates and caches the completion delegate for GetUserPropertyAsync.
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
        /// Wraps the results array in GetUserPropertyCompletedEventArgs and raises the event if a
        /// handler is attached.
        /// </summary>
        private void OnGetUserPropertyOperationCompleted(object arg) {
            if ((this.GetUserPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserPropertyCompleted(this, new GetUserPropertyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Returns the whole user-property string for the account and document. Like
        /// GetDocProperties, it is passed back unparsed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUserProperties(long accountID, long docID) {
            // Two ids in the order accountID, docID.
            object[] results = this.Invoke("GetUserProperties", new object[] {
                        accountID,
                        docID});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking read of the full user-property string.
        /// </summary>
        public System.IAsyncResult BeginGetUserProperties(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserProperties", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Casts the first result to string after EndInvoke has rethrown any error.
        /// </summary>
        public string EndGetUserProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetUserPropertiesAsync(long accountID, long docID) {
            // Null user state overload; the string is delivered on GetUserPropertiesCompleted.
            this.GetUserPropertiesAsync(accountID, docID, null);
        }
        
        public void GetUserPropertiesAsync(long accountID, long docID, object userState) {
            // One cached delegate per proxy serves all GetUserPropertiesAsync calls.
            if ((this.GetUserPropertiesOperationCompleted == null)) {
                this.GetUserPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetUserProperties", new object[] {
                        accountID,
                        docID}, this.GetUserPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetUserPropertiesCompleted with the results wrapped in
        /// GetUserPropertiesCompletedEventArgs.
        /// </summary>
        private void OnGetUserPropertiesOperationCompleted(object arg) {
            if ((this.GetUserPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserPropertiesCompleted(this, new GetUserPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
       
        /// <summary>
        /// Writes a whole user-property string for the account and document and returns the
        /// resulting DocDataSet, mirroring SetDocProperties under its own operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetUserProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocDataSet SetUserProperties(long accountID, long docID, string properties) {
            // The array order accountID, docID, properties must match this signature, because the
            // wrapped binding serializes by parameter position and name.
            object[] results = this.Invoke("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties});
            return ((DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking user-property write, completed by EndSetUserProperties.
        /// </summary>
        public System.IAsyncResult BeginSetUserProperties(long accountID, long docID, string properties, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DocDataSet from the finished call, rethrowing any failure first.
        /// </summary>
        public DocDataSet EndSetUserProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Null user state overload; the result is reported on SetUserPropertiesCompleted.
        /// </summary>
        public void SetUserPropertiesAsync(long accountID, long docID, string properties) {
            this.SetUserPropertiesAsync(accountID, docID, properties, null);
        }
        
        public void SetUserPropertiesAsync(long accountID, long docID, string properties, object userState) {
            // The completion delegate is created on the first asynchronous call and reused by
            // every later one on this proxy.
            if ((this.SetUserPropertiesOperationCompleted == null)) {
                this.SetUserPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserPropertiesOperationCompleted);
            }
            // Sends the three values with the cached callback; userState is handed back unchanged
            // to whichever handler receives the completion.
            this.InvokeAsync("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties}, this.SetUserPropertiesOperationCompleted, userState);
        }
    }
}
