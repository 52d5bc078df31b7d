/*
 * Gives client code typed calls to remote SOAP operations that read and change documents, their
 * parent links, custom fields, attachments, recycle state and key/value properties. Each operation
 * comes in up to four forms, and all of them go through the base protocol class. The blocking form
 * uses Invoke, the Begin/End pair uses BeginInvoke and EndInvoke, and the event form uses
 * InvokeAsync, whose completion reaches a private On...Completed handler that raises a public
 * event. Arguments travel as a positional object array, so its order must match the declared
 * parameters. Completion delegates are kept in per-instance fields and built the first time they
 * are needed.
 */
namespace SelraNia.Client.Web.WSDecisionAPI {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using SelraNia.Common.DataSets;
    using SelraNia.Common.Types;
    
    
    public partial class DecisionAPI : ABSoapHttpClientProtocol {
        
        /// <summary>
        /// Event form of the single-status folder query. It sends one StatusEnum under the
        /// "GetDocsInFolder" operation name, while the array overloads further down go out as
        /// "GetDocsInFolder1", so the parameter type a caller picks decides which remote operation
        /// runs. The method returns at once, and the outcome arrives only through
        /// GetDocsInFolderCompleted.
        /// </summary>
        public void GetDocsInFolderAsync(long accountID, long folderID, bool showModifyOnly, RoleFlags Role, StatusEnum status, object userState) {
            // The completion delegate is built once and cached in a field, so later async calls on
            // this instance reuse the same callback instead of allocating a new one each time.
            if ((this.GetDocsInFolderOperationCompleted == null)) {
                // InvokeAsync runs this callback through the synchronization context captured when
                // the call started, so with a UI context the handler runs on the UI thread rather
                // than on a network thread.
                this.GetDocsInFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsInFolderOperationCompleted);
            }
            // The userState token travels with the operation and comes back in the event args, so
            // a caller running several overlapping queries can tell the completions apart. It is
            // also the key that HttpWebClientProtocol.CancelAsync takes to cancel one of them.
            this.InvokeAsync("GetDocsInFolder", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        status}, this.GetDocsInFolderOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the InvokeCompletedEventArgs that the base class built when the call ended and
        /// turns it into the typed args for this operation.
        /// </summary>
        private void OnGetDocsInFolderOperationCompleted(object arg) {
            // With no subscriber the result is dropped silently, and so is any error or
            // cancellation. A caller of the Async form that needs to see failures must attach a
            // handler before starting the call.
            if ((this.GetDocsInFolderCompleted != null)) {
                // The parameter is typed object only because SendOrPostCallback requires it;
                // InvokeAsync hands its InvokeCompletedEventArgs to this callback, which is why
                // the cast is expected to hold.
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed on unchanged. The raw Results
                // array goes over whole, and the typed args class picks the return value out of
                // it.
                this.GetDocsInFolderCompleted(this, new GetDocsInFolderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsInFolder_StatusArray", RequestElementName="GetDocsInFolder_StatusArray", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="GetDocsInFolder_StatusArrayResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDocsInFolder_StatusArrayResult")]
        [WebMethod(MessageName="GetDocsInFolder1")]
        public SelraNia.Common.DataSets.EntityIDDataSet GetDocsInFolder(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses) {
            // Blocking call that sends the request and waits for the reply. Invoke is given the
            // MessageName "GetDocsInFolder1" rather than the C# method name, which keeps this
            // overload apart from the single-status GetDocsInFolder. On the wire the request
            // element is GetDocsInFolder_StatusArray, as set in the attribute above.
            object[] results = this.Invoke("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses});
            // Invoke returns the deserialized response parts in order, with the return value
            // first. This operation has no out parameters, so index 0 is the only entry. A null
            // result passes through the cast as null instead of throwing.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocsInFolder1(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses, System.AsyncCallback callback, object asyncState) {
            // Starts the same array-status query without blocking. The returned IAsyncResult must
            // later go to EndGetDocsInFolder1, and the callback is called directly when the call
            // finishes, with no marshalling to a UI context as in the Async form.
            return this.BeginInvoke("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetDocsInFolder1(System.IAsyncResult asyncResult) {
            // EndInvoke blocks if the reply has not arrived yet and rethrows any SOAP fault or
            // transport error. Errors from the Begin form therefore surface here, not inside the
            // callback.
            object[] results = this.EndInvoke(asyncResult);
            // Same positional unpacking as the blocking form: the typed data set sits at index 0.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetDocsInFolder1Async(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses) {
            // Convenience overload that passes a null user state, so overlapping calls made
            // through it cannot be told apart in the completion event.
            this.GetDocsInFolder1Async(accountID, folderID, showModifyOnly, Role, statuses, null);
        }
        
        /// <remarks/>
        public void GetDocsInFolder1Async(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses, object userState) {
            // Keeps its own cached delegate, separate from the single-status overload's, because
            // each completion handler raises a different event with a different args type.
            if ((this.GetDocsInFolder1OperationCompleted == null)) {
                this.GetDocsInFolder1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsInFolder1OperationCompleted);
            }
            // The status array is written as a sequence of enum elements inside the wrapped
            // request. The five arguments stay in declared order because the base class pairs them
            // with parameters by position.
            this.InvokeAsync("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses}, this.GetDocsInFolder1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Mirrors the single-status handler but raises GetDocsInFolder1Completed, so subscribers
        /// must listen on the event that matches the overload they called.
        /// </summary>
        private void OnGetDocsInFolder1OperationCompleted(object arg) {
            if ((this.GetDocsInFolder1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsInFolder1Completed(this, new GetDocsInFolder1CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetCustomFieldValues", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetCustomFieldValues(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            // Blocking call with three positional arguments: account, document and the custom
            // field array. The serializer writes the array as repeated elements inside the request
            // element named after the operation.
            object[] results = this.Invoke("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields});
            // The serializer builds the result from the declared return type, so the value here is
            // a DocDataSet or null, and the cast only narrows the object array entry.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetCustomFieldValues(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start. The same three arguments must appear in the same order as in the
            // blocking form, or the server receives them under the wrong element names.
            return this.BeginInvoke("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetCustomFieldValues(System.IAsyncResult asyncResult) {
            // Must receive the IAsyncResult from BeginSetCustomFieldValues. A fault raised by the
            // server during the call is thrown from here.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetCustomFieldValuesAsync(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            // Passes a null user state through to the full overload below, so the completion event
            // reports UserState as null.
            this.SetCustomFieldValuesAsync(accountID, docID, customFields, null);
        }
        
        /// <remarks/>
        public void SetCustomFieldValuesAsync(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields, object userState) {
            // Lazy creation means the delegate field stays null until the first event-form call of
            // this operation on this instance.
            if ((this.SetCustomFieldValuesOperationCompleted == null)) {
                this.SetCustomFieldValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetCustomFieldValuesOperationCompleted);
            }
            // The operation name string must match the one used in the blocking form, because the
            // base class looks up the SOAP attributes of the method by that name.
            this.InvokeAsync("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields}, this.SetCustomFieldValuesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the base completion args into SetCustomFieldValuesCompletedEventArgs. It raises
        /// nothing when no handler is attached to SetCustomFieldValuesCompleted.
        /// </summary>
        private void OnSetCustomFieldValuesOperationCompleted(object arg) {
            if ((this.SetCustomFieldValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetCustomFieldValuesCompleted(this, new SetCustomFieldValuesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddToParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet AddToParent(long accountID, long parentID, long childID, bool copyFromParent) {
            // The account, parent and child are all long, so swapping parentID and childID in the
            // array or at a call site compiles cleanly and sends the wrong link. For example,
            // AddToParent(1, 10, 5, false) sends parentID 10 and childID 5, and the flag goes out
            // last as a boolean element.
            object[] results = this.Invoke("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent});
            // The returned DocDataSet comes straight from the reply at index 0.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddToParent(long accountID, long parentID, long childID, bool copyFromParent, System.AsyncCallback callback, object asyncState) {
            // Takes the same four values in the same order, followed by the callback and the state
            // object that the IAsyncResult will carry.
            return this.BeginInvoke("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndAddToParent(System.IAsyncResult asyncResult) {
            // Completes the call started by BeginAddToParent and rethrows its failure if there was
            // one.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void AddToParentAsync(long accountID, long parentID, long childID, bool copyFromParent) {
            // Defaults the user state to null and forwards to the overload that does the work.
            this.AddToParentAsync(accountID, parentID, childID, copyFromParent, null);
        }
        
        /// <remarks/>
        public void AddToParentAsync(long accountID, long parentID, long childID, bool copyFromParent, object userState) {
            if ((this.AddToParentOperationCompleted == null)) {
                this.AddToParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddToParentOperationCompleted);
            }
            // Shares the cached AddToParentOperationCompleted delegate across calls; only
            // userState distinguishes one pending call from another.
            this.InvokeAsync("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent}, this.AddToParentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises AddToParentCompleted with typed args carrying the reply; nothing happens if no
        /// handler is attached.
        /// </summary>
        private void OnAddToParentOperationCompleted(object arg) {
            if ((this.AddToParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddToParentCompleted(this, new AddToParentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RemoveFromParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet RemoveFromParent(long accountID, long parentID, long childID) {
            // Three long arguments in account, parent, child order. As with AddToParent, a swapped
            // parent and child would not be caught by the compiler.
            object[] results = this.Invoke("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRemoveFromParent(long accountID, long parentID, long childID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of the same operation. Pair it with EndRemoveFromParent.
            return this.BeginInvoke("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndRemoveFromParent(System.IAsyncResult asyncResult) {
            // The DocDataSet from the reply is taken from index 0 after EndInvoke finishes.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void RemoveFromParentAsync(long accountID, long parentID, long childID) {
            // Forwards with a null user state.
            this.RemoveFromParentAsync(accountID, parentID, childID, null);
        }
        
        /// <remarks/>
        public void RemoveFromParentAsync(long accountID, long parentID, long childID, object userState) {
            if ((this.RemoveFromParentOperationCompleted == null)) {
                this.RemoveFromParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveFromParentOperationCompleted);
            }
            // Starts the call and returns at once. Completion reaches
            // OnRemoveFromParentOperationCompleted through the cached delegate.
            this.InvokeAsync("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID}, this.RemoveFromParentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Translates the base args into RemoveFromParentCompletedEventArgs for subscribers.
        /// </summary>
        private void OnRemoveFromParentOperationCompleted(object arg) {
            if ((this.RemoveFromParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveFromParentCompleted(this, new RemoveFromParentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ChangeParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet ChangeParent(long accountID, long oldParentID, long newParentID, long childID) {
            // Four long arguments whose meaning depends only on position. ChangeParent(1, 10, 20,
            // 5) sends accountID 1, oldParentID 10, newParentID 20 and childID 5. Exchanging
            // oldParentID and newParentID anywhere in this chain would reverse the move without
            // any compile error.
            object[] results = this.Invoke("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID});
            // Index 0 holds the deserialized DocDataSet from the reply.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginChangeParent(long accountID, long oldParentID, long newParentID, long childID, System.AsyncCallback callback, object asyncState) {
            // Same positional order as the blocking form, plus callback and state.
            return this.BeginInvoke("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndChangeParent(System.IAsyncResult asyncResult) {
            // Blocks until the reply is in and rethrows any fault from the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void ChangeParentAsync(long accountID, long oldParentID, long newParentID, long childID) {
            // Null user state; forwards to the full overload.
            this.ChangeParentAsync(accountID, oldParentID, newParentID, childID, null);
        }
        
        /// <remarks/>
        public void ChangeParentAsync(long accountID, long oldParentID, long newParentID, long childID, object userState) {
            if ((this.ChangeParentOperationCompleted == null)) {
                this.ChangeParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnChangeParentOperationCompleted);
            }
            // The delegate field checked above is shared by every ChangeParentAsync call on this
            // instance.
            this.InvokeAsync("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID}, this.ChangeParentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ChangeParentCompleted only when a handler exists.
        /// </summary>
        private void OnChangeParentOperationCompleted(object arg) {
            if ((this.ChangeParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ChangeParentCompleted(this, new ChangeParentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddAttachment", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddAttachment(long accountId, long docId, string fileName, string comment, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, string displayText) {
            // The reply carries no return value, so the Invoke result is discarded and only an
            // exception signals failure. The byte array is sent as base64 text, which grows it by
            // a third: 3 bytes become 4 characters, so a 3 MB file adds about 4 MB to the request
            // body, all sent in one message.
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
            // The byte array is passed by reference into the argument array, so changing it before
            // the call finishes may change what is sent.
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
            // There is no result to unpack; calling this still matters because it waits for the
            // call to finish and rethrows any fault from it.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void AddAttachmentAsync(long accountId, long docId, string fileName, string comment, byte[] data, string displayText) {
            // Forwards with a null user state.
            this.AddAttachmentAsync(accountId, docId, fileName, comment, data, displayText, null);
        }
        
        /// <remarks/>
        public void AddAttachmentAsync(long accountId, long docId, string fileName, string comment, byte[] data, string displayText, object userState) {
            if ((this.AddAttachmentOperationCompleted == null)) {
                this.AddAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddAttachmentOperationCompleted);
            }
            // The six arguments must keep the declared order: account, document, file name,
            // comment, data and display text. The four strings and the data lie next to each
            // other, so a reordered string would go out under the wrong element.
            this.InvokeAsync("AddAttachment", new object[] {
                        accountId,
                        docId,
                        fileName,
                        comment,
                        data,
                        displayText}, this.AddAttachmentOperationCompleted, userState);
        }
        
        /// <summary>
        /// This operation returns nothing, so the handler builds plain AsyncCompletedEventArgs with
        /// only error, cancellation and user state, and no Results are read.
        /// </summary>
        private void OnAddAttachmentOperationCompleted(object arg) {
            if ((this.AddAttachmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddAttachmentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/MoveToRecycle", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MoveToRecycle(long accountID, long[] docIDs) {
            // Sends the whole ID array in one request, so many documents take a single round trip.
            // An empty array still makes a call; failure shows only as an exception, since there
            // is no return value.
            this.Invoke("MoveToRecycle", new object[] {
                        accountID,
                        docIDs});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginMoveToRecycle(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of the same batch request.
            return this.BeginInvoke("MoveToRecycle", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndMoveToRecycle(System.IAsyncResult asyncResult) {
            // Waits for the batch call to finish and rethrows its fault, if any.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void MoveToRecycleAsync(long accountID, long[] docIDs) {
            // Forwards with a null user state.
            this.MoveToRecycleAsync(accountID, docIDs, null);
        }
        
        /// <remarks/>
        public void MoveToRecycleAsync(long accountID, long[] docIDs, object userState) {
            if ((this.MoveToRecycleOperationCompleted == null)) {
                this.MoveToRecycleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMoveToRecycleOperationCompleted);
            }
            // Starts the batch call and returns at once; the outcome arrives through
            // MoveToRecycleCompleted.
            this.InvokeAsync("MoveToRecycle", new object[] {
                        accountID,
                        docIDs}, this.MoveToRecycleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Uses the result-free AsyncCompletedEventArgs because the operation returns void.
        /// </summary>
        private void OnMoveToRecycleOperationCompleted(object arg) {
            if ((this.MoveToRecycleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MoveToRecycleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RestoreFromRecycle", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RestoreFromRecycle(long accountID, long[] docIDs) {
            // Takes the same account-and-ID-array shape as MoveToRecycle, so the two can be
            // swapped at a call site with no compile error. Callers must pick the operation by
            // name.
            this.Invoke("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRestoreFromRecycle(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndRestoreFromRecycle(System.IAsyncResult asyncResult) {
            // Completes the restore call and rethrows any error.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void RestoreFromRecycleAsync(long accountID, long[] docIDs) {
            this.RestoreFromRecycleAsync(accountID, docIDs, null);
        }
        
        /// <remarks/>
        public void RestoreFromRecycleAsync(long accountID, long[] docIDs, object userState) {
            if ((this.RestoreFromRecycleOperationCompleted == null)) {
                this.RestoreFromRecycleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRestoreFromRecycleOperationCompleted);
            }
            // Starts the restore and returns at once; the cached delegate routes completion to
            // OnRestoreFromRecycleOperationCompleted.
            this.InvokeAsync("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs}, this.RestoreFromRecycleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RestoreFromRecycleCompleted with no result payload, and only when a handler
        /// exists.
        /// </summary>
        private void OnRestoreFromRecycleOperationCompleted(object arg) {
            if ((this.RestoreFromRecycleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RestoreFromRecycleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetSubDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.EntityIDDataSet GetSubDocs(long accountID, long docID) {
            // Returns an EntityIDDataSet, the same result type as the folder queries, for the
            // single document given by docID.
            object[] results = this.Invoke("GetSubDocs", new object[] {
                        accountID,
                        docID});
            // The reply's data set is at index 0; a null result passes through as null.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetSubDocs(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubDocs", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetSubDocs(System.IAsyncResult asyncResult) {
            // Finishes the Begin call and unpacks the data set from index 0.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetSubDocsAsync(long accountID, long docID) {
            // Forwards with a null user state.
            this.GetSubDocsAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetSubDocsAsync(long accountID, long docID, object userState) {
            if ((this.GetSubDocsOperationCompleted == null)) {
                this.GetSubDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubDocsOperationCompleted);
            }
            // Starts the query without blocking; the outcome arrives through GetSubDocsCompleted.
            this.InvokeAsync("GetSubDocs", new object[] {
                        accountID,
                        docID}, this.GetSubDocsOperationCompleted, userState);
        }
        
        private void OnGetSubDocsOperationCompleted(object arg) {
            if ((this.GetSubDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the results into GetSubDocsCompletedEventArgs, leaving the typed args to
                // expose the data set.
                this.GetSubDocsCompleted(this, new GetSubDocsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocDirty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetDocDirty(long accountID, long docID) {
            // No return value is read, so the caller learns nothing back except through an
            // exception. The request carries only the account and document IDs.
            this.Invoke("SetDocDirty", new object[] {
                        accountID,
                        docID});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetDocDirty(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDocDirty", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetDocDirty(System.IAsyncResult asyncResult) {
            // Waits for the call to finish and rethrows any fault; there is nothing to return.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetDocDirtyAsync(long accountID, long docID) {
            this.SetDocDirtyAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void SetDocDirtyAsync(long accountID, long docID, object userState) {
            if ((this.SetDocDirtyOperationCompleted == null)) {
                this.SetDocDirtyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocDirtyOperationCompleted);
            }
            // Starts the call and returns at once.
            this.InvokeAsync("SetDocDirty", new object[] {
                        accountID,
                        docID}, this.SetDocDirtyOperationCompleted, userState);
        }
        
        private void OnSetDocDirtyOperationCompleted(object arg) {
            if ((this.SetDocDirtyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Reports completion with plain AsyncCompletedEventArgs because the operation
                // returns void.
                this.SetDocDirtyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // The section, key and value are all strings and are matched to request elements by
            // position only. Passing them in the wrong order compiles and sends, for example, the
            // value in the key element. The reply is a DocDataSet taken from index 0.
            object[] results = this.Invoke("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue});
            // The DocDataSet comes from the first response part.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, System.AsyncCallback callback, object asyncState) {
            // Same five arguments in the same order, followed by callback and state.
            return this.BeginInvoke("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetDocProperty(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Forwards with a null user state.
            this.SetDocPropertyAsync(accountID, docID, propertiesSection, propertiesKey, propertiesValue, null);
        }
        
        /// <remarks/>
        public void SetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, object userState) {
            if ((this.SetDocPropertyOperationCompleted == null)) {
                this.SetDocPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocPropertyOperationCompleted);
            }
            // Uses the SetDocPropertyOperationCompleted delegate cached above.
            this.InvokeAsync("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, this.SetDocPropertyOperationCompleted, userState);
        }
        
        private void OnSetDocPropertyOperationCompleted(object arg) {
            if ((this.SetDocPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises SetDocPropertyCompleted with typed args carrying the returned DocDataSet.
                this.SetDocPropertyCompleted(this, new SetDocPropertyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // The defaultValue argument is sent to the server as the fifth request element, after
            // the section and key. Nothing on the client side replaces a missing value, so any
            // fallback depends on what the server returns.
            object[] results = this.Invoke("GetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue});
            // The string result comes from index 0 of the response parts. A null reply stays null
            // through the cast, so callers must handle null as well as the value they passed.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start with the same five positional arguments.
            return this.BeginInvoke("GetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetDocProperty(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Unpacks the string result at index 0 after EndInvoke completes.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            this.GetDocPropertyAsync(accountID, docID, propertiesSection, propertiesKey, defaultValue, null);
        }
        
        /// <remarks/>
        public void GetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, object userState) {
            if ((this.GetDocPropertyOperationCompleted == null)) {
                this.GetDocPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPropertyOperationCompleted);
            }
            // Starts the lookup and returns at once; the value arrives through
            // GetDocPropertyCompleted.
            this.InvokeAsync("GetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, this.GetDocPropertyOperationCompleted, userState);
        }
        
        private void OnGetDocPropertyOperationCompleted(object arg) {
            if ((this.GetDocPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the results into GetDocPropertyCompletedEventArgs for subscribers.
                this.GetDocPropertyCompleted(this, new GetDocPropertyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocProperties(long accountID, long docID) {
            // Returns every property of the document as one string instead of one value per call.
            // The client does not parse it and passes it through unchanged.
            object[] results = this.Invoke("GetDocProperties", new object[] {
                        accountID,
                        docID});
            // The single string result is taken from index 0.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocProperties(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocProperties", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetDocProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Finishes the Begin call and returns the string at index 0.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetDocPropertiesAsync(long accountID, long docID) {
            this.GetDocPropertiesAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetDocPropertiesAsync(long accountID, long docID, object userState) {
            if ((this.GetDocPropertiesOperationCompleted == null)) {
                this.GetDocPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPropertiesOperationCompleted);
            }
            // Starts the call and returns at once; the string arrives through
            // GetDocPropertiesCompleted.
            this.InvokeAsync("GetDocProperties", new object[] {
                        accountID,
                        docID}, this.GetDocPropertiesOperationCompleted, userState);
        }
        
        private void OnGetDocPropertiesOperationCompleted(object arg) {
            if ((this.GetDocPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs e = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocPropertiesCompleted(this, new GetDocPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetDocProperties(long accountID, long docID, string properties) {
            // Sends all properties as one string argument and receives a DocDataSet back. The
            // string goes to the server exactly as given, with no client-side check.
            object[] results = this.Invoke("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties});
            // The DocDataSet is the first response part.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetDocProperties(long accountID, long docID, string properties, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start carrying the same three arguments.
            return this.BeginInvoke("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetDocProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Index 0 holds the DocDataSet once EndInvoke has finished.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetDocPropertiesAsync(long accountID, long docID, string properties) {
            // Forwards with a null user state to the overload below.
            this.SetDocPropertiesAsync(accountID, docID, properties, null);
        }
        
        /// <remarks/>
        public void SetDocPropertiesAsync(long accountID, long docID, string properties, object userState) {
            // The delegate is created on the first event-form call and reused afterwards by every
            // SetDocPropertiesAsync call on this instance.
            if ((this.SetDocPropertiesOperationCompleted == null)) {
                this.SetDocPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocPropertiesOperationCompleted);
            }
            // Returns at once after queuing the call. The cached delegate is what InvokeAsync
            // calls back through once the reply or an error arrives.
            this.InvokeAsync("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties}, this.SetDocPropertiesOperationCompleted, userState);
        }
    }
}
