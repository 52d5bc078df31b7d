/*
 * Client-side calls to a SOAP web service that sets document properties, publishes documents,
 * reads attachments and admin status, marks documents dirty or deleted, syncs timestamps and
 * updates, looks up IDs, fetches process items, updates reminders and returns client document
 * sets. Each remote operation appears in four forms built on one pattern. A blocking method passes
 * its arguments in order to Invoke and casts the first returned object. A Begin/End pair supports
 * the IAsyncResult model. An event-based Async method sends its completion through a private
 * On...OperationCompleted handler, which raises a typed Completed event.
 */
namespace SelraNia.Client.Web.WSTaskAPI {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    public partial class TaskAPI : ABSoapHttpClientProtocolProgressNotifier {

        /// <summary>
        /// Completion handler for the SetUserProperties operation. InvokeAsync passes the
        /// completion as a single untyped object, so it is cast back to InvokeCompletedEventArgs
        /// before the typed event args are built.
        /// </summary>
        private void OnSetUserPropertiesOperationCompleted(object arg) {
            // The null check skips all work when nobody has subscribed; without it, invoking the
            // empty event delegate would throw a NullReferenceException.
            if ((this.SetUserPropertiesCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are all forwarded. A handler can then
                // tell which call finished from UserState, and should check Error and Cancelled
                // before reading any result.
                this.SetUserPropertiesCompleted(this, new SetUserPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Document/literal wrapped binding: the request body is a single element named after the
        /// operation, holding each parameter as a child element in the declared namespace. The
        /// first string is sent as the SOAPAction value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetUserProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Invoke blocks until the response arrives and serializes the array by position
            // against this method's parameters, so the order here must match the signature.
            // Example: SetUserProperty(5, 42, "View", "Zoom", "150") sends {5L, 42L, "View",
            // "Zoom", "150"}.
            object[] results = this.Invoke("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue});
            // The service's return value is the first element of the results array. Casting a null
            // element gives null, and any other type throws InvalidCastException.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking. The callback runs once the response is ready,
        /// and asyncState travels on the returned IAsyncResult for the caller's own bookkeeping.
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
        /// Must be given the IAsyncResult that BeginSetUserProperty returned. EndInvoke waits if
        /// the call is still running, and a failed call raises its exception here rather than at
        /// Begin.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndSetUserProperty(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState, so completions of overlapping calls made through this overload
        /// cannot be told apart by UserState.
        /// </summary>
        public void SetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            this.SetUserPropertyAsync(accountID, docID, propertiesSection, propertiesKey, propertiesValue, null);
        }
        
        public void SetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, object userState) {
            // The SendOrPostCallback is created on first use and cached in the field, so later
            // calls reuse one delegate instead of allocating a new one each time.
            if ((this.SetUserPropertyOperationCompleted == null)) {
                this.SetUserPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserPropertyOperationCompleted);
            }
            // InvokeAsync returns at once. When the call ends, it calls the cached callback with
            // an InvokeCompletedEventArgs that carries userState back.
            this.InvokeAsync("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, this.SetUserPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the generic completion into SetUserPropertyCompleted. The typed args wrap the
        /// same Results array, so the DocDataSet sits at index 0, as it does in the blocking form.
        /// </summary>
        private void OnSetUserPropertyOperationCompleted(object arg) {
            if ((this.SetUserPropertyCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The event is raised with this proxy as sender, so one handler can serve several
                // proxy instances.
                this.SetUserPropertyCompleted(this, new SetUserPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The SOAPAction and element names come from this attribute, not from the C# method name.
        /// Renaming the method keeps the wire format, and editing the attribute changes it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet PublishDoc(long accountID, long docID) {
            // Only two values are sent, account first and document second. Swapping them would
            // still compile, because both are long, but would send the wrong IDs.
            object[] results = this.Invoke("PublishDoc", new object[] {
                        accountID,
                        docID});
            // The response is cast to DocDataSet, as SetUserProperty does, so both calls hand back
            // the same kind of document data set.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Same two arguments in the same order as the blocking form. The returned IAsyncResult
        /// must be kept for EndPublishDoc.
        /// </summary>
        public System.IAsyncResult BeginPublishDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PublishDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Calling End with an IAsyncResult from a different Begin method would hand EndInvoke the
        /// wrong call.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndPublishDoc(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Delegates to the userState overload with null.
        /// </summary>
        public void PublishDocAsync(long accountID, long docID) {
            this.PublishDocAsync(accountID, docID, null);
        }
        
        public void PublishDocAsync(long accountID, long docID, object userState) {
            // Lazy creation of the completion delegate, as in the other Async methods. The field
            // is per operation, so each operation has its own cached callback.
            if ((this.PublishDocOperationCompleted == null)) {
                this.PublishDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishDocOperationCompleted);
            }
            // The cached callback is handed over with userState, so OnPublishDocOperationCompleted
            // runs when this request finishes.
            this.InvokeAsync("PublishDoc", new object[] {
                        accountID,
                        docID}, this.PublishDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PublishDocCompleted only if it has subscribers. Otherwise the returned data set
        /// is discarded unread.
        /// </summary>
        private void OnPublishDocOperationCompleted(object arg) {
            if ((this.PublishDocCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.PublishDocCompleted(this, new PublishDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Besides the SOAP binding, the return value is marked base64Binary, so the byte array
        /// travels as base64 text inside the XML response and is decoded back to raw bytes by the
        /// serializer.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetAttachmentData", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetAttachmentData(long accountID, long attachID) {
            // The second argument is an attachment ID, not a document ID. It is still paired with
            // the account ID in that order.
            object[] results = this.Invoke("GetAttachmentData", new object[] {
                        accountID,
                        attachID});
            // A cast to byte[]. An empty attachment gives an empty array, and an absent result
            // gives null; callers should handle both.
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of the attachment download. Large payloads are still read in full
        /// before the callback fires.
        /// </summary>
        public System.IAsyncResult BeginGetAttachmentData(long accountID, long attachID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAttachmentData", new object[] {
                        accountID,
                        attachID}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the decoded bytes, or throws the call's failure.
        /// </summary>
        public byte[] EndGetAttachmentData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void GetAttachmentDataAsync(long accountID, long attachID) {
            this.GetAttachmentDataAsync(accountID, attachID, null);
        }
        
        /// <summary>
        /// Same lazy-callback pattern; GetAttachmentDataOperationCompleted is only set on the first
        /// asynchronous download.
        /// </summary>
        public void GetAttachmentDataAsync(long accountID, long attachID, object userState) {
            if ((this.GetAttachmentDataOperationCompleted == null)) {
                this.GetAttachmentDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttachmentDataOperationCompleted);
            }
            this.InvokeAsync("GetAttachmentData", new object[] {
                        accountID,
                        attachID}, this.GetAttachmentDataOperationCompleted, userState);
        }
        
        private void OnGetAttachmentDataOperationCompleted(object arg) {
            if ((this.GetAttachmentDataCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The typed args carry the byte array inside Results, just as the blocking form
                // reads results[0].
                this.GetAttachmentDataCompleted(this, new GetAttachmentDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Asks the service whether the account has admin rights. A document ID is part of the
        /// request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetIsUserAdmin", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetIsUserAdmin(long accountID, long docID) {
            // Both IDs are boxed as long values into the argument array.
            object[] results = this.Invoke("GetIsUserAdmin", new object[] {
                        accountID,
                        docID});
            // Unboxing to bool: a null first element throws NullReferenceException, and a boxed
            // value of another type throws InvalidCastException. A reference cast would give null
            // instead.
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginGetIsUserAdmin(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetIsUserAdmin", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Same unboxing rule as the blocking form, applied after EndInvoke has surfaced any call
        /// failure.
        /// </summary>
        public bool EndGetIsUserAdmin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void GetIsUserAdminAsync(long accountID, long docID) {
            this.GetIsUserAdminAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Event-based admin check. userState lets one handler match the answer to the document it
        /// asked about.
        /// </summary>
        public void GetIsUserAdminAsync(long accountID, long docID, object userState) {
            if ((this.GetIsUserAdminOperationCompleted == null)) {
                this.GetIsUserAdminOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIsUserAdminOperationCompleted);
            }
            this.InvokeAsync("GetIsUserAdmin", new object[] {
                        accountID,
                        docID}, this.GetIsUserAdminOperationCompleted, userState);
        }
        
        private void OnGetIsUserAdminOperationCompleted(object arg) {
            if ((this.GetIsUserAdminCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The handler receives the bool wrapped in GetIsUserAdminCompletedEventArgs and
                // should check Error before reading it, since a failed call has no valid result.
                this.GetIsUserAdminCompleted(this, new GetIsUserAdminCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The return value also carries an array item rule: each element of the returned array is
        /// serialized as an element named CDocDataSet inside the wrapping result element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetAccountDirtyState", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] SetAccountDirtyState(long accountID, long[] docIDs, bool dirty) {
            // The whole docIDs array is one argument, serialized as a nested list, and dirty
            // applies to every ID in it. Example: (7, {1, 2, 3}, true) sends three values: 7L, the
            // three-ID array, and true.
            object[] results = this.Invoke("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty});
            // Cast to an array of client data sets. Its length and order relative to docIDs are
            // decided by the service.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// The asynchronous start takes the same three values in the same order as the blocking
        /// call.
        /// </summary>
        public System.IAsyncResult BeginSetAccountDirtyState(long accountID, long[] docIDs, bool dirty, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the same array type as the blocking call, after EndInvoke completes the request.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndSetAccountDirtyState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void SetAccountDirtyStateAsync(long accountID, long[] docIDs, bool dirty) {
            this.SetAccountDirtyStateAsync(accountID, docIDs, dirty, null);
        }
        
        /// <summary>
        /// Lazy-callback pattern keyed on SetAccountDirtyStateOperationCompleted.
        /// </summary>
        public void SetAccountDirtyStateAsync(long accountID, long[] docIDs, bool dirty, object userState) {
            if ((this.SetAccountDirtyStateOperationCompleted == null)) {
                this.SetAccountDirtyStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAccountDirtyStateOperationCompleted);
            }
            this.InvokeAsync("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty}, this.SetAccountDirtyStateOperationCompleted, userState);
        }
        
        private void OnSetAccountDirtyStateOperationCompleted(object arg) {
            if ((this.SetAccountDirtyStateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Results carry the CDocDataSet array, and Error and Cancelled report a failed or
                // cancelled call.
                this.SetAccountDirtyStateCompleted(this, new SetAccountDirtyStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes an entity ID data set and returns client document sets, with each array item named
        /// CDocDataSet on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUpdatedDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetUpdatedDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            // The EntityIDDataSet is serialized as one parameter beside the account ID, not
            // flattened into separate values.
            object[] results = this.Invoke("GetUpdatedDocs", new object[] {
                        accountID,
                        entities});
            // A cast to the client data set array. A null element yields null, not an empty array.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetUpdatedDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUpdatedDocs", new object[] {
                        accountID,
                        entities}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the asynchronous update query and returns the array or throws the call's error.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetUpdatedDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void GetUpdatedDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            this.GetUpdatedDocsAsync(accountID, entities, null);
        }
        
        /// <summary>
        /// Same event-based pattern. The entities object is placed in the argument array as given,
        /// so it should not be changed until the call completes.
        /// </summary>
        public void GetUpdatedDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, object userState) {
            if ((this.GetUpdatedDocsOperationCompleted == null)) {
                this.GetUpdatedDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdatedDocsOperationCompleted);
            }
            this.InvokeAsync("GetUpdatedDocs", new object[] {
                        accountID,
                        entities}, this.GetUpdatedDocsOperationCompleted, userState);
        }
        
        private void OnGetUpdatedDocsOperationCompleted(object arg) {
            if ((this.GetUpdatedDocsCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The handler gets GetUpdatedDocsCompletedEventArgs built from the generic
                // completion.
                this.GetUpdatedDocsCompleted(this, new GetUpdatedDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The first of two UpdateTimestamps overloads; it works on EntityIDDataSet and keeps the
        /// plain operation name on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateTimestamps", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.EntityIDDataSet UpdateTimestamps(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            // The name "UpdateTimestamps" selects this overload's SOAP description; the other
            // overload is reached only through "UpdateTimestamps1".
            object[] results = this.Invoke("UpdateTimestamps", new object[] {
                        accountID,
                        entities});
            // Returns an EntityIDDataSet, the same type that was sent, as produced by the service.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateTimestamps(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateTimestamps", new object[] {
                        accountID,
                        entities}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginUpdateTimestamps only; the details overload has its own Begin/End pair
        /// with a 1 suffix.
        /// </summary>
        public SelraNia.Common.DataSets.EntityIDDataSet EndUpdateTimestamps(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        public void UpdateTimestampsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            this.UpdateTimestampsAsync(accountID, entities, null);
        }
        
        /// <summary>
        /// Caches its callback in UpdateTimestampsOperationCompleted, separate from the field the
        /// details overload uses.
        /// </summary>
        public void UpdateTimestampsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, object userState) {
            if ((this.UpdateTimestampsOperationCompleted == null)) {
                this.UpdateTimestampsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateTimestampsOperationCompleted);
            }
            this.InvokeAsync("UpdateTimestamps", new object[] {
                        accountID,
                        entities}, this.UpdateTimestampsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises UpdateTimestampsCompleted. Completions of the details overload go to a different
        /// event.
        /// </summary>
        private void OnUpdateTimestampsOperationCompleted(object arg) {
            if ((this.UpdateTimestampsCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.UpdateTimestampsCompleted(this, new UpdateTimestampsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// C# allows the overload, but SOAP message names must be unique, so MessageName
        /// "UpdateTimestamps1" identifies it to the proxy. On the wire, the request element is
        /// UpdateTimestampsDetails, the response element is UpdateTimestampsDetailsResponse, and
        /// the result element is UpdateTimestampsDetailsResult.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="UpdateTimestamps1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateTimestampsDetails", RequestElementName="UpdateTimestampsDetails", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="UpdateTimestampsDetailsResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("UpdateTimestampsDetailsResult")]
        public SelraNia.Common.DataSets.EntityNameDataSet UpdateTimestamps(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details) {
            // The string must be the MessageName "UpdateTimestamps1", not the C# name. Passing
            // "UpdateTimestamps" would select the other overload's description. The three values
            // follow the signature: account, entity name data set, details flag.
            object[] results = this.Invoke("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details});
            // Cast to EntityNameDataSet, matching this overload's input type rather than the
            // ID-based one.
            return ((SelraNia.Common.DataSets.EntityNameDataSet)(results[0]));
        }
        
        /// <summary>
        /// Begin/End and Async names carry the 1 suffix because they cannot be told apart from the
        /// first overload's names by operation name alone.
        /// </summary>
        public System.IAsyncResult BeginUpdateTimestamps1(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the name-based data set from the details call.
        /// </summary>
        public SelraNia.Common.DataSets.EntityNameDataSet EndUpdateTimestamps1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityNameDataSet)(results[0]));
        }
        
        public void UpdateTimestamps1Async(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details) {
            this.UpdateTimestamps1Async(accountID, entities, details, null);
        }
        
        /// <summary>
        /// Caches a separate completion delegate so that details completions never reach the plain
        /// overload's handler.
        /// </summary>
        public void UpdateTimestamps1Async(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details, object userState) {
            if ((this.UpdateTimestamps1OperationCompleted == null)) {
                this.UpdateTimestamps1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateTimestamps1OperationCompleted);
            }
            this.InvokeAsync("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details}, this.UpdateTimestamps1OperationCompleted, userState);
        }
        
        private void OnUpdateTimestamps1OperationCompleted(object arg) {
            if ((this.UpdateTimestamps1Completed != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // UpdateTimestamps1Completed receives the EntityNameDataSet in its typed args.
                this.UpdateTimestamps1Completed(this, new UpdateTimestamps1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The only operation here without an account ID; it maps reference strings to document
        /// IDs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DocIDsByReferences", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long[] DocIDsByReferences(string[] references) {
            // The string array is wrapped in a new one-element object array. Passed bare, array
            // covariance would turn it into the argument list itself. Example: {"A", "B"} would
            // then arrive as two separate arguments instead of one array.
            object[] results = this.Invoke("DocIDsByReferences", new object[] {
                        references});
            // Cast to long[]. How its entries relate to the references is set by the service.
            return ((long[])(results[0]));
        }
        
        /// <summary>
        /// Same wrapping rule as the blocking form: the references array is a single element of the
        /// argument array.
        /// </summary>
        public System.IAsyncResult BeginDocIDsByReferences(string[] references, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DocIDsByReferences", new object[] {
                        references}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the looked-up IDs or throws the call's failure.
        /// </summary>
        public long[] EndDocIDsByReferences(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((long[])(results[0]));
        }
        
        public void DocIDsByReferencesAsync(string[] references) {
            this.DocIDsByReferencesAsync(references, null);
        }
        
        /// <summary>
        /// Lazy callback for the lookup, with the references array wrapped the same way before
        /// InvokeAsync.
        /// </summary>
        public void DocIDsByReferencesAsync(string[] references, object userState) {
            if ((this.DocIDsByReferencesOperationCompleted == null)) {
                this.DocIDsByReferencesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDocIDsByReferencesOperationCompleted);
            }
            this.InvokeAsync("DocIDsByReferences", new object[] {
                        references}, this.DocIDsByReferencesOperationCompleted, userState);
        }
        
        private void OnDocIDsByReferencesOperationCompleted(object arg) {
            if ((this.DocIDsByReferencesCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Forwards the ID array through DocIDsByReferencesCompletedEventArgs.
                this.DocIDsByReferencesCompleted(this, new DocIDsByReferencesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches process items for an account and item, with a source string as a third
        /// parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetProcessItems", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.Types.ProcessItem[] GetProcessItems(long accountID, long itemID, string source) {
            // Argument order must stay account, item, source, matching the signature used for
            // serialization.
            object[] results = this.Invoke("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source});
            // Cast to an array of ProcessItem objects, deserialized from the response's XML.
            return ((SelraNia.Common.Types.ProcessItem[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetProcessItems(long accountID, long itemID, string source, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source}, callback, asyncState);
        }
        
        /// <summary>
        /// Asynchronous counterpart of the same cast.
        /// </summary>
        public SelraNia.Common.Types.ProcessItem[] EndGetProcessItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.Types.ProcessItem[])(results[0]));
        }
        
        public void GetProcessItemsAsync(long accountID, long itemID, string source) {
            this.GetProcessItemsAsync(accountID, itemID, source, null);
        }
        
        /// <summary>
        /// Caches GetProcessItemsOperationCompleted on first use, then starts the call.
        /// </summary>
        public void GetProcessItemsAsync(long accountID, long itemID, string source, object userState) {
            if ((this.GetProcessItemsOperationCompleted == null)) {
                this.GetProcessItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetProcessItemsOperationCompleted);
            }
            this.InvokeAsync("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source}, this.GetProcessItemsOperationCompleted, userState);
        }
        
        private void OnGetProcessItemsOperationCompleted(object arg) {
            if ((this.GetProcessItemsCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Results are wrapped in GetProcessItemsCompletedEventArgs for the handler.
                this.GetProcessItemsCompleted(this, new GetProcessItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// A one-way state change with no return value: one flag is applied to a list of document
        /// IDs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocDeletedState", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetDocDeletedState(long accountID, long[] docIDs, bool delete) {
            // Invoke's result array is ignored because the operation returns nothing. The call
            // still blocks, and a failed call still throws.
            this.Invoke("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete});
        }
        
        /// <summary>
        /// Begin form of the void call; EndSetDocDeletedState must still be called to complete it
        /// and observe errors.
        /// </summary>
        public System.IAsyncResult BeginSetDocDeletedState(long accountID, long[] docIDs, bool delete, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete}, callback, asyncState);
        }
        
        /// <summary>
        /// EndInvoke is called only to finish the call and raise any failure; there is no value to
        /// return.
        /// </summary>
        public void EndSetDocDeletedState(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SetDocDeletedStateAsync(long accountID, long[] docIDs, bool delete) {
            this.SetDocDeletedStateAsync(accountID, docIDs, delete, null);
        }
        
        /// <summary>
        /// Same lazy-callback pattern for the void operation.
        /// </summary>
        public void SetDocDeletedStateAsync(long accountID, long[] docIDs, bool delete, object userState) {
            if ((this.SetDocDeletedStateOperationCompleted == null)) {
                this.SetDocDeletedStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocDeletedStateOperationCompleted);
            }
            this.InvokeAsync("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete}, this.SetDocDeletedStateOperationCompleted, userState);
        }
        
        private void OnSetDocDeletedStateOperationCompleted(object arg) {
            if ((this.SetDocDeletedStateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Void operations raise plain AsyncCompletedEventArgs without Results, so handlers
                // can only check Error, Cancelled and UserState.
                this.SetDocDeletedStateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a batch of reminder details for an account, with no return value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateReminders", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateReminders(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders) {
            // The reminder array is one argument beside the account ID, and the returned results
            // are discarded.
            this.Invoke("UpdateReminders", new object[] {
                        accountID,
                        userReminders});
        }
        
        public System.IAsyncResult BeginUpdateReminders(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateReminders", new object[] {
                        accountID,
                        userReminders}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the asynchronous reminder update and raises any failure.
        /// </summary>
        public void EndUpdateReminders(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UpdateRemindersAsync(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders) {
            this.UpdateRemindersAsync(accountID, userReminders, null);
        }
        
        /// <summary>
        /// Event-based reminder update. Completion is reported without a result object.
        /// </summary>
        public void UpdateRemindersAsync(long accountID, SelraNia.Common.Types.UserReminderDetails[] userReminders, object userState) {
            if ((this.UpdateRemindersOperationCompleted == null)) {
                this.UpdateRemindersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateRemindersOperationCompleted);
            }
            this.InvokeAsync("UpdateReminders", new object[] {
                        accountID,
                        userReminders}, this.UpdateRemindersOperationCompleted, userState);
        }
        
        private void OnUpdateRemindersOperationCompleted(object arg) {
            if ((this.UpdateRemindersCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // As with SetDocDeletedState, only the error, cancel flag and userState reach the
                // handler.
                this.UpdateRemindersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Requests one document but returns an array of client data sets, each item element named
        /// CDocDataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetClientDoc(long accountID, long docID) {
            // A single docID is sent, unlike GetClientDocs, which takes an array of IDs.
            object[] results = this.Invoke("GetClientDoc", new object[] {
                        accountID,
                        docID});
            // An array is returned even for one ID, so callers index into it rather than receiving
            // a single data set.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetClientDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClientDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the same array type after EndInvoke.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetClientDoc(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void GetClientDocAsync(long accountID, long docID) {
            this.GetClientDocAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Lazy callback for the single-document fetch, kept apart from the multi-document field.
        /// </summary>
        public void GetClientDocAsync(long accountID, long docID, object userState) {
            if ((this.GetClientDocOperationCompleted == null)) {
                this.GetClientDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocOperationCompleted);
            }
            this.InvokeAsync("GetClientDoc", new object[] {
                        accountID,
                        docID}, this.GetClientDocOperationCompleted, userState);
        }
        
        private void OnGetClientDocOperationCompleted(object arg) {
            if ((this.GetClientDocCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // GetClientDocCompleted receives the array in its typed args.
                this.GetClientDocCompleted(this, new GetClientDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Multi-document form of GetClientDoc, using the same CDocDataSet item naming on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetClientDocs(long accountID, long[] docIDs) {
            // The ID array is sent as one parameter after the account ID.
            object[] results = this.Invoke("GetClientDocs", new object[] {
                        accountID,
                        docIDs});
            // Cast to the client data set array built from the response.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetClientDocs(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClientDocs", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the batch fetch and returns the array or throws.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetClientDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void GetClientDocsAsync(long accountID, long[] docIDs) {
            this.GetClientDocsAsync(accountID, docIDs, null);
        }
        
        /// <summary>
        /// Same lazy-callback pattern. One userState per call lets overlapping batch fetches be
        /// told apart in the handler.
        /// </summary>
        public void GetClientDocsAsync(long accountID, long[] docIDs, object userState) {
            if ((this.GetClientDocsOperationCompleted == null)) {
                this.GetClientDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocsOperationCompleted);
            }
            this.InvokeAsync("GetClientDocs", new object[] {
                        accountID,
                        docIDs}, this.GetClientDocsOperationCompleted, userState);
        }
        
        private void OnGetClientDocsOperationCompleted(object arg) {
            if ((this.GetClientDocsCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Raises GetClientDocsCompleted with the typed args, completing the event-based
                // path for the batch fetch.
                this.GetClientDocsCompleted(this, new GetClientDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
