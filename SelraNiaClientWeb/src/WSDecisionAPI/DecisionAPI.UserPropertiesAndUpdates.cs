 using System;
 using System.ComponentModel;
 using System.Web.Services;
 using System.Web.Services.Protocols;
 using System.Xml.Serialization;
 
 #pragma warning disable 1591

namespace SelraNia.Client.Web.WSDecisionAPI {
    using System.Xml.Serialization;
    
    
    public partial class DecisionAPI : ABSoapHttpClientProtocol {
        
        /// <summary>
        /// Completion handler for SetDocProperties. The base class calls it through the
        /// SendOrPostCallback stored for that operation, and arg is the InvokeCompletedEventArgs it
        /// built for the finished call.
        /// </summary>
        private void OnSetDocPropertiesOperationCompleted(object arg) {
            // With no subscriber, the whole outcome is dropped here, including any Error. An async
            // SetDocProperties call made without a SetDocPropertiesCompleted handler therefore
            // fails silently.
            if ((this.SetDocPropertiesCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Copies the raw Results, Error, Cancelled flag and UserState into the typed args,
                // so the subscriber can read a typed result. The sender passed to the event is
                // this proxy instance.
                this.SetDocPropertiesCompleted(this, new SetDocPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // The operation name must match a method that carries the SoapDocumentMethod
            // attribute, because Invoke looks up the message definition by that name. The array
            // must list the arguments in the declared parameter order, since each position is
            // serialized as the wrapped child element of the same index. Swapping
            // propertiesSection and propertiesKey here would send each value under the other's
            // element.
            object[] results = this.Invoke("GetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue});
            // Element 0 of the results array is the operation's return value. A missing value
            // casts to null. defaultValue is only forwarded to the server and is never applied on
            // this side, so any fallback to it happens remotely.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, System.AsyncCallback callback, object asyncState) {
            // Starts the same GetUserProperty exchange without blocking. callback runs when the
            // reply arrives, and asyncState comes back on the returned IAsyncResult. That
            // IAsyncResult is the token EndGetUserProperty needs.
            return this.BeginInvoke("GetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetUserProperty(System.IAsyncResult asyncResult) {
            // EndInvoke waits if the reply has not yet arrived. A failure in the exchange surfaces
            // here, when End is called, not when Begin is called.
            object[] results = this.EndInvoke(asyncResult);
            // Applies the same index-0 string cast as the blocking GetUserProperty, so both styles
            // return identical values for the same reply.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // Passes a null userState, so the completion args carry no token. When several
            // GetUserProperty calls overlap, use the other overload with a distinct userState to
            // tell their completions apart.
            this.GetUserPropertyAsync(accountID, docID, propertiesSection, propertiesKey, defaultValue, null);
        }
        
        /// <remarks/>
        public void GetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, object userState) {
            // The callback delegate is created on the first async call and reused afterwards, so
            // later calls do not allocate a new one. It always targets
            // OnGetUserPropertyOperationCompleted.
            if ((this.GetUserPropertyOperationCompleted == null)) {
                this.GetUserPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserPropertyOperationCompleted);
            }
            // Returns at once. The result is delivered only through the GetUserPropertyCompleted
            // event, and userState is carried through to that event's args unchanged.
            this.InvokeAsync("GetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, this.GetUserPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles the completion of GetUserPropertyAsync. It runs only when the base class invokes
        /// the cached callback.
        /// </summary>
        private void OnGetUserPropertyOperationCompleted(object arg) {
            // Skipped when nothing is subscribed, in which case the returned string and any error
            // are discarded.
            if ((this.GetUserPropertyCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Wraps the raw completion data in GetUserPropertyCompletedEventArgs so the
                // subscriber can read the result with its type.
                this.GetUserPropertyCompleted(this, new GetUserPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUserProperties(long accountID, long docID) {
            // Sends only the account and document identifiers, in that order. The reply is the
            // whole property set as one string, and this method passes it through without parsing.
            object[] results = this.Invoke("GetUserProperties", new object[] {
                        accountID,
                        docID});
            // Casts element 0 to string. A reply with no value yields null rather than an empty
            // string.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUserProperties(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of GetUserProperties. The returned IAsyncResult must be passed to
            // EndGetUserProperties to get the string.
            return this.BeginInvoke("GetUserProperties", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetUserProperties(System.IAsyncResult asyncResult) {
            // Blocks until the reply arrives if it is still pending, and raises any failure of the
            // call at this point.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserPropertiesAsync(long accountID, long docID) {
            // Forwards with a null userState, so overlapping calls cannot be told apart in
            // GetUserPropertiesCompleted.
            this.GetUserPropertiesAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetUserPropertiesAsync(long accountID, long docID, object userState) {
            // Lazily binds the shared completion delegate for this operation, once per proxy
            // instance.
            if ((this.GetUserPropertiesOperationCompleted == null)) {
                this.GetUserPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserPropertiesOperationCompleted);
            }
            // Queues the request and returns. The string arrives later through
            // OnGetUserPropertiesOperationCompleted.
            this.InvokeAsync("GetUserProperties", new object[] {
                        accountID,
                        docID}, this.GetUserPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the base class's completion data for GetUserPropertiesAsync into the public event.
        /// </summary>
        private void OnGetUserPropertiesOperationCompleted(object arg) {
            // Without a subscriber the result is silently discarded, including a failed call's
            // Error.
            if ((this.GetUserPropertiesCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The typed args expose the result string, along with the same Error, Cancelled
                // and UserState the base class reported.
                this.GetUserPropertiesCompleted(this, new GetUserPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetUserProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetUserProperties(long accountID, long docID, string properties) {
            // Sends the properties string as the third wrapped element, after the account and
            // document ids. No local validation is done, so a null or empty string reaches the
            // server unchanged.
            object[] results = this.Invoke("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties});
            // The reply is deserialized as a DocDataSet, and element 0 is cast to that type. The
            // server returns a data set here instead of an acknowledgement, so callers can refresh
            // their document data from it.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetUserProperties(long accountID, long docID, string properties, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of SetUserProperties. The DocDataSet is obtained by passing the
            // returned IAsyncResult to EndSetUserProperties.
            return this.BeginInvoke("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetUserProperties(System.IAsyncResult asyncResult) {
            // Completes the pending SetUserProperties call. If the update failed, the exception is
            // raised here.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetUserPropertiesAsync(long accountID, long docID, string properties) {
            // Convenience overload with a null userState for callers that have only one update in
            // flight.
            this.SetUserPropertiesAsync(accountID, docID, properties, null);
        }
        
        /// <remarks/>
        public void SetUserPropertiesAsync(long accountID, long docID, string properties, object userState) {
            // Creates the completion delegate on first use. Every later SetUserPropertiesAsync
            // call reuses the stored instance.
            if ((this.SetUserPropertiesOperationCompleted == null)) {
                this.SetUserPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserPropertiesOperationCompleted);
            }
            // Argument order matches the blocking method: account id, document id, then
            // properties.
            this.InvokeAsync("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties}, this.SetUserPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for SetUserPropertiesAsync. It runs when the base class calls back
        /// through the cached delegate.
        /// </summary>
        private void OnSetUserPropertiesOperationCompleted(object arg) {
            // When no handler is attached, the returned DocDataSet and any error are dropped.
            if ((this.SetUserPropertiesCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Wraps the raw results in SetUserPropertiesCompletedEventArgs so the handler
                // receives the DocDataSet with its type.
                this.SetUserPropertiesCompleted(this, new SetUserPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetUserProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Sends five wrapped elements in parameter order: account id, document id, section,
            // key, then value. Because they are positional, a reordered array silently writes the
            // value under another key.
            object[] results = this.Invoke("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue});
            // Like SetUserProperties, the single-key update answers with the resulting DocDataSet
            // taken from element 0.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, System.AsyncCallback callback, object asyncState) {
            // Begin form of SetUserProperty. It takes the same five arguments in the same order as
            // the blocking call.
            return this.BeginInvoke("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetUserProperty(System.IAsyncResult asyncResult) {
            // Retrieves the DocDataSet, waiting if needed, and surfaces any failure of the update.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Uses a null userState, so completions of concurrent single-key updates are
            // indistinguishable.
            this.SetUserPropertyAsync(accountID, docID, propertiesSection, propertiesKey, propertiesValue, null);
        }
        
        /// <remarks/>
        public void SetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, object userState) {
            // The delegate is stored on first use so repeated single-key updates share one
            // callback.
            if ((this.SetUserPropertyOperationCompleted == null)) {
                this.SetUserPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserPropertyOperationCompleted);
            }
            // Starts the update and returns immediately. The outcome arrives through
            // SetUserPropertyCompleted.
            this.InvokeAsync("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, this.SetUserPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the finished SetUserPropertyAsync call from the base class.
        /// </summary>
        private void OnSetUserPropertyOperationCompleted(object arg) {
            // Nothing is raised, and the outcome is lost, when no SetUserPropertyCompleted handler
            // exists.
            if ((this.SetUserPropertyCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Builds SetUserPropertyCompletedEventArgs from the raw results so the handler can
                // read the returned DocDataSet.
                this.SetUserPropertyCompleted(this, new SetUserPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet PublishDoc(long accountID, long docID) {
            // Sends only the account and document ids. The published state comes back as a
            // DocDataSet, so no further fetch is needed after the call.
            object[] results = this.Invoke("PublishDoc", new object[] {
                        accountID,
                        docID});
            // Takes the DocDataSet from element 0. A reply with no data set yields null rather
            // than an exception.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking PublishDoc. Call EndPublishDoc with the returned IAsyncResult to obtain
            // the data set.
            return this.BeginInvoke("PublishDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndPublishDoc(System.IAsyncResult asyncResult) {
            // Waits for and returns the publish result. A failed publish throws here.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void PublishDocAsync(long accountID, long docID) {
            // Null userState variant for a single outstanding publish.
            this.PublishDocAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void PublishDocAsync(long accountID, long docID, object userState) {
            // Creates the publish completion delegate once, then reuses it on later calls.
            if ((this.PublishDocOperationCompleted == null)) {
                this.PublishDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishDocOperationCompleted);
            }
            // Queues the publish request. The result is delivered through PublishDocCompleted.
            this.InvokeAsync("PublishDoc", new object[] {
                        accountID,
                        docID}, this.PublishDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the base class's completion data for PublishDocAsync into the PublishDocCompleted
        /// event.
        /// </summary>
        private void OnPublishDocOperationCompleted(object arg) {
            // No subscriber means the publish result, or its error, is not reported anywhere.
            if ((this.PublishDocCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Creates PublishDocCompletedEventArgs so the handler can read the returned data
                // set with its type.
                this.PublishDocCompleted(this, new PublishDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetAttachmentData", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetAttachmentData(long accountID, long attachID) {
            // The second argument is an attachment id, not a document id. The base64Binary return
            // attribute tells the serializer to decode the reply's base64 text into raw bytes, so
            // the whole attachment is held in memory as one array.
            object[] results = this.Invoke("GetAttachmentData", new object[] {
                        accountID,
                        attachID});
            // Element 0 is already a byte array after decoding. A reply without content casts to
            // null rather than to an empty array.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAttachmentData(long accountID, long attachID, System.AsyncCallback callback, object asyncState) {
            // Begin form of the attachment download. The IAsyncResult it returns must go to
            // EndGetAttachmentData.
            return this.BeginInvoke("GetAttachmentData", new object[] {
                        accountID,
                        attachID}, callback, asyncState);
        }
        
        /// <remarks/>
        public byte[] EndGetAttachmentData(System.IAsyncResult asyncResult) {
            // Waits for the attachment bytes, if needed, and raises any transfer failure at this
            // point.
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAttachmentDataAsync(long accountID, long attachID) {
            // Null userState overload. Use the other overload when several downloads run at once
            // and their results must be matched.
            this.GetAttachmentDataAsync(accountID, attachID, null);
        }
        
        /// <remarks/>
        public void GetAttachmentDataAsync(long accountID, long attachID, object userState) {
            // Binds the shared completion delegate for attachment downloads on the first async
            // request.
            if ((this.GetAttachmentDataOperationCompleted == null)) {
                this.GetAttachmentDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttachmentDataOperationCompleted);
            }
            // Starts the download. The bytes arrive later through GetAttachmentDataCompleted.
            this.InvokeAsync("GetAttachmentData", new object[] {
                        accountID,
                        attachID}, this.GetAttachmentDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetAttachmentDataAsync.
        /// </summary>
        private void OnGetAttachmentDataOperationCompleted(object arg) {
            // If nobody subscribes, the downloaded bytes are discarded.
            if ((this.GetAttachmentDataCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The typed args give the handler direct access to the byte array.
                this.GetAttachmentDataCompleted(this, new GetAttachmentDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetIsUserAdmin", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetIsUserAdmin(long accountID, long docID) {
            // Asks the server whether the user is an administrator for this account and document
            // pair. The answer comes back as a boolean.
            object[] results = this.Invoke("GetIsUserAdmin", new object[] {
                        accountID,
                        docID});
            // The cast unboxes element 0 to bool. If that element were null, the unboxing would
            // throw NullReferenceException instead of returning false.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetIsUserAdmin(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking admin check. Pass the returned IAsyncResult to EndGetIsUserAdmin to get
            // the flag.
            return this.BeginInvoke("GetIsUserAdmin", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndGetIsUserAdmin(System.IAsyncResult asyncResult) {
            // Waits for the flag. A failure of the call throws here.
            object[] results = this.EndInvoke(asyncResult);
            // Same unboxing as the blocking form, so a null element fails in the same way.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetIsUserAdminAsync(long accountID, long docID) {
            // Null userState forwarding overload.
            this.GetIsUserAdminAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetIsUserAdminAsync(long accountID, long docID, object userState) {
            // The completion delegate for admin checks is created once and then kept.
            if ((this.GetIsUserAdminOperationCompleted == null)) {
                this.GetIsUserAdminOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIsUserAdminOperationCompleted);
            }
            // The boolean arrives through GetIsUserAdminCompleted, not through this method's
            // return value.
            this.InvokeAsync("GetIsUserAdmin", new object[] {
                        accountID,
                        docID}, this.GetIsUserAdminOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetIsUserAdminCompleted from the base class's raw completion data.
        /// </summary>
        private void OnGetIsUserAdminOperationCompleted(object arg) {
            // Skipped when no handler is attached, so an unobserved check is discarded.
            if ((this.GetIsUserAdminCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Wraps the raw results in GetIsUserAdminCompletedEventArgs so the handler can
                // read the flag.
                this.GetIsUserAdminCompleted(this, new GetIsUserAdminCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetAccountDirtyState", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] SetAccountDirtyState(long accountID, long[] docIDs, bool dirty) {
            // Sends one account id, an array of document ids, and a single flag that is applied to
            // all of them. The XmlArrayItem return attribute means each entry of the reply array
            // is read from an element named CDocDataSet.
            object[] results = this.Invoke("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty});
            // The reply is a client-side CDocDataSet array, not the server-side DocDataSet used by
            // the property calls.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetAccountDirtyState(long accountID, long[] docIDs, bool dirty, System.AsyncCallback callback, object asyncState) {
            // Begin form of SetAccountDirtyState. The arguments keep the same order as the
            // blocking call.
            return this.BeginInvoke("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndSetAccountDirtyState(System.IAsyncResult asyncResult) {
            // Returns the CDocDataSet array once the call completes, and raises any failure here.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void SetAccountDirtyStateAsync(long accountID, long[] docIDs, bool dirty) {
            // Null userState overload for a single outstanding batch.
            this.SetAccountDirtyStateAsync(accountID, docIDs, dirty, null);
        }
        
        /// <remarks/>
        public void SetAccountDirtyStateAsync(long accountID, long[] docIDs, bool dirty, object userState) {
            // Lazily creates the completion delegate for dirty-state batches.
            if ((this.SetAccountDirtyStateOperationCompleted == null)) {
                this.SetAccountDirtyStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAccountDirtyStateOperationCompleted);
            }
            // Starts the batch update. The array is delivered through
            // SetAccountDirtyStateCompleted.
            this.InvokeAsync("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty}, this.SetAccountDirtyStateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for SetAccountDirtyStateAsync.
        /// </summary>
        private void OnSetAccountDirtyStateOperationCompleted(object arg) {
            // With no subscriber, the returned array and any error are lost.
            if ((this.SetAccountDirtyStateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The typed args expose the CDocDataSet array to the handler.
                this.SetAccountDirtyStateCompleted(this, new SetAccountDirtyStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUpdatedDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetUpdatedDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            // Sends an EntityIDDataSet describing the entities to check and gets back CDocDataSet
            // entries. As with SetAccountDirtyState, each reply item is read from an element named
            // CDocDataSet.
            object[] results = this.Invoke("GetUpdatedDocs", new object[] {
                        accountID,
                        entities});
            // Casts element 0 to the CDocDataSet array. A reply with no items may give null or an
            // empty array, depending on the serialized reply.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUpdatedDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of GetUpdatedDocs. Finish it with EndGetUpdatedDocs.
            return this.BeginInvoke("GetUpdatedDocs", new object[] {
                        accountID,
                        entities}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetUpdatedDocs(System.IAsyncResult asyncResult) {
            // Waits for the array of updated documents and raises any failure.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void GetUpdatedDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            // Forwards with a null userState.
            this.GetUpdatedDocsAsync(accountID, entities, null);
        }
        
        /// <remarks/>
        public void GetUpdatedDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, object userState) {
            // Binds the shared delegate once for update polling.
            if ((this.GetUpdatedDocsOperationCompleted == null)) {
                this.GetUpdatedDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdatedDocsOperationCompleted);
            }
            // Queues the update query and returns without waiting for the reply.
            this.InvokeAsync("GetUpdatedDocs", new object[] {
                        accountID,
                        entities}, this.GetUpdatedDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetUpdatedDocsCompleted when the query ends.
        /// </summary>
        private void OnGetUpdatedDocsOperationCompleted(object arg) {
            // Unsubscribed completions are dropped without notice.
            if ((this.GetUpdatedDocsCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Builds GetUpdatedDocsCompletedEventArgs so the handler can read the CDocDataSet
                // array with its type.
                this.GetUpdatedDocsCompleted(this, new GetUpdatedDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateTimestamps", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.EntityIDDataSet UpdateTimestamps(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            // Sends an EntityIDDataSet and receives one of the same type back. The caller should
            // use the returned set rather than assume the argument was changed in place.
            object[] results = this.Invoke("UpdateTimestamps", new object[] {
                        accountID,
                        entities});
            // Element 0 is cast to EntityIDDataSet. A reply with no data set yields null.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateTimestamps(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, System.AsyncCallback callback, object asyncState) {
            // Begin form of the two-argument UpdateTimestamps. It shares its message definition
            // with the blocking overload.
            return this.BeginInvoke("UpdateTimestamps", new object[] {
                        accountID,
                        entities}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.EntityIDDataSet EndUpdateTimestamps(System.IAsyncResult asyncResult) {
            // Returns the EntityIDDataSet from the pending call and raises any failure.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateTimestampsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            // Null userState overload.
            this.UpdateTimestampsAsync(accountID, entities, null);
        }
        
        /// <remarks/>
        public void UpdateTimestampsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, object userState) {
            // The delegate is created once. It is kept separate from
            // UpdateTimestamps1OperationCompleted, so the two overloads raise different events.
            if ((this.UpdateTimestampsOperationCompleted == null)) {
                this.UpdateTimestampsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateTimestampsOperationCompleted);
            }
            // Queues the two-argument request under the UpdateTimestamps message name.
            this.InvokeAsync("UpdateTimestamps", new object[] {
                        accountID,
                        entities}, this.UpdateTimestampsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the two-argument async form.
        /// </summary>
        private void OnUpdateTimestampsOperationCompleted(object arg) {
            // Nothing is raised when UpdateTimestampsCompleted has no handlers.
            if ((this.UpdateTimestampsCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Wraps the raw completion data in the typed args for the EntityIDDataSet result.
                this.UpdateTimestampsCompleted(this, new UpdateTimestampsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.WebMethodAttribute(MessageName="UpdateTimestamps1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateTimestampsDetails", RequestElementName="UpdateTimestampsDetails", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="UpdateTimestampsDetailsResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("UpdateTimestampsDetailsResult")]
        public SelraNia.Common.DataSets.EntityNameDataSet UpdateTimestamps(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details) {
            // The C# method shares its name with the two-argument overload, so Invoke must be
            // given the MessageName "UpdateTimestamps1" to pick this method's definition. On the
            // wire, that definition uses the UpdateTimestampsDetails request element, action and
            // response element. Passing "UpdateTimestamps" would select the other message, which
            // has a different argument list.
            object[] results = this.Invoke("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details});
            // The reply's result element is UpdateTimestampsDetailsResult, per the return
            // attribute, and element 0 holds it as an EntityNameDataSet.
            return ((SelraNia.Common.DataSets.EntityNameDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateTimestamps1(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details, System.AsyncCallback callback, object asyncState) {
            // The Begin form also uses the UpdateTimestamps1 message name, so it sends the details
            // variant with its three arguments.
            return this.BeginInvoke("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.EntityNameDataSet EndUpdateTimestamps1(System.IAsyncResult asyncResult) {
            // Returns the EntityNameDataSet from the details call and raises any failure.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityNameDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateTimestamps1Async(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details) {
            // Null userState forwarding overload for the details variant.
            this.UpdateTimestamps1Async(accountID, entities, details, null);
        }
        
        /// <remarks/>
        public void UpdateTimestamps1Async(long accountID, SelraNia.Common.DataSets.EntityNameDataSet entities, bool details, object userState) {
            // A separate delegate, so details completions raise UpdateTimestamps1Completed and not
            // UpdateTimestampsCompleted.
            if ((this.UpdateTimestamps1OperationCompleted == null)) {
                this.UpdateTimestamps1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateTimestamps1OperationCompleted);
            }
            // Starts the details request. Like the blocking call, it is keyed by the
            // UpdateTimestamps1 message name.
            this.InvokeAsync("UpdateTimestamps1", new object[] {
                        accountID,
                        entities,
                        details}, this.UpdateTimestamps1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the details variant of the async timestamp update.
        /// </summary>
        private void OnUpdateTimestamps1OperationCompleted(object arg) {
            // Without a subscriber the EntityNameDataSet result is discarded.
            if ((this.UpdateTimestamps1Completed != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Wraps the raw completion data so the handler receives the EntityNameDataSet with
                // its type.
                this.UpdateTimestamps1Completed(this, new UpdateTimestamps1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DocIDsByReferences", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long[] DocIDsByReferences(string[] references) {
            // This is the only request in this set without an account id. The whole string array
            // is sent as the single wrapped argument.
            object[] results = this.Invoke("DocIDsByReferences", new object[] {
                        references});
            // Casts element 0 to a long array of document ids. Nothing here checks that its length
            // matches references.
            return ((long[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDocIDsByReferences(string[] references, System.AsyncCallback callback, object asyncState) {
            // Non-blocking reference lookup. Finish it with EndDocIDsByReferences.
            return this.BeginInvoke("DocIDsByReferences", new object[] {
                        references}, callback, asyncState);
        }
        
        /// <remarks/>
        public long[] EndDocIDsByReferences(System.IAsyncResult asyncResult) {
            // Waits for the id array and raises any failure of the lookup.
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
            // The completion delegate for lookups is created on first use.
            if ((this.DocIDsByReferencesOperationCompleted == null)) {
                this.DocIDsByReferencesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDocIDsByReferencesOperationCompleted);
            }
            // Queues the lookup. The ids arrive through DocIDsByReferencesCompleted.
            this.InvokeAsync("DocIDsByReferences", new object[] {
                        references}, this.DocIDsByReferencesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises DocIDsByReferencesCompleted from the base class's raw completion data.
        /// </summary>
        private void OnDocIDsByReferencesOperationCompleted(object arg) {
            // An unobserved lookup result is dropped.
            if ((this.DocIDsByReferencesCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // The typed args expose the long array of ids to the handler.
                this.DocIDsByReferencesCompleted(this, new DocIDsByReferencesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetProcessItems", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.Types.ProcessItem[] GetProcessItems(long accountID, long itemID, string source) {
            // Sends an account id, an item id and a source string. The itemID name differs from
            // the docID used by the other calls, and no mapping between the two is done on this
            // side.
            object[] results = this.Invoke("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source});
            // Casts element 0 to a ProcessItem array.
            return ((SelraNia.Common.Types.ProcessItem[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetProcessItems(long accountID, long itemID, string source, System.AsyncCallback callback, object asyncState) {
            // Begin form of GetProcessItems. The IAsyncResult it returns must go to
            // EndGetProcessItems.
            return this.BeginInvoke("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.Types.ProcessItem[] EndGetProcessItems(System.IAsyncResult asyncResult) {
            // Waits for the ProcessItem array and raises any failure.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.Types.ProcessItem[])(results[0]));
        }
        
        /// <remarks/>
        public void GetProcessItemsAsync(long accountID, long itemID, string source) {
            // Null userState overload.
            this.GetProcessItemsAsync(accountID, itemID, source, null);
        }
        
        /// <remarks/>
        public void GetProcessItemsAsync(long accountID, long itemID, string source, object userState) {
            // Lazily creates the delegate for process-item queries.
            if ((this.GetProcessItemsOperationCompleted == null)) {
                this.GetProcessItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetProcessItemsOperationCompleted);
            }
            // Starts the query. Results come back through GetProcessItemsCompleted.
            this.InvokeAsync("GetProcessItems", new object[] {
                        accountID,
                        itemID,
                        source}, this.GetProcessItemsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetProcessItemsAsync.
        /// </summary>
        private void OnGetProcessItemsOperationCompleted(object arg) {
            // Skipped when no handler is attached.
            if ((this.GetProcessItemsCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Builds GetProcessItemsCompletedEventArgs so the handler can read the ProcessItem
                // array with its type.
                this.GetProcessItemsCompleted(this, new GetProcessItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocDeletedState", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetDocDeletedState(long accountID, long[] docIDs, bool delete) {
            // The operation returns nothing, so the array Invoke returns is ignored. A failed call
            // still throws, so callers learn of failure only through an exception. The single
            // delete flag applies to every id in docIDs.
            this.Invoke("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetDocDeletedState(long accountID, long[] docIDs, bool delete, System.AsyncCallback callback, object asyncState) {
            // Begin form of the delete-state update. The arguments keep the same order as the
            // blocking call.
            return this.BeginInvoke("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetDocDeletedState(System.IAsyncResult asyncResult) {
            // Must still be called, even with no result, so the call completes and any failure is
            // raised here.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetDocDeletedStateAsync(long accountID, long[] docIDs, bool delete) {
            // Null userState overload.
            this.SetDocDeletedStateAsync(accountID, docIDs, delete, null);
        }
        
        /// <remarks/>
        public void SetDocDeletedStateAsync(long accountID, long[] docIDs, bool delete, object userState) {
            // The delegate is created once and reused for later delete-state calls.
            if ((this.SetDocDeletedStateOperationCompleted == null)) {
                this.SetDocDeletedStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocDeletedStateOperationCompleted);
            }
            // Queues the update. Completion is reported only through SetDocDeletedStateCompleted.
            this.InvokeAsync("SetDocDeletedState", new object[] {
                        accountID,
                        docIDs,
                        delete}, this.SetDocDeletedStateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the result-less SetDocDeletedStateAsync call.
        /// </summary>
        private void OnSetDocDeletedStateOperationCompleted(object arg) {
            // With no subscriber, even a failed deletion goes unreported.
            if ((this.SetDocDeletedStateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Uses the plain AsyncCompletedEventArgs because there is no result to expose.
                // Results is therefore not passed, only Error, Cancelled and UserState.
                this.SetDocDeletedStateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

#pragma warning restore 1591
