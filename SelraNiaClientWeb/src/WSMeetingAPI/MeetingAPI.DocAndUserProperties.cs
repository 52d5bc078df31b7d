/*
 * Client-side proxy methods that send document-property, user-property, publish, attachment,
 * admin-check, dirty-state and timestamp requests to a SOAP web service and return the typed
 * reply. Each operation comes in up to four shapes, and all of them reach the base protocol class
 * by operation name. The blocking method uses Invoke, the Begin/End pair uses BeginInvoke and
 * EndInvoke, and the event-based Async overloads use InvokeAsync. The event path keeps
 * per-operation state on the instance: a SendOrPostCallback field created on first use and reused,
 * plus a Completed event raised by the private handler when the call finishes. On the blocking and
 * End paths the reply is the first element of the results array, cast to the declared return type.
 */
namespace SelraNia.Client.Web.WSMeetingAPI {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public partial class MeetingAPI : ABSoapHttpClientProtocol {

        /// <remarks/>
        public void SetDocDirtyAsync(long accountID, long docID, object userState) {
            // The completion delegate is built on the first asynchronous SetDocDirty call and kept
            // in a field, so later calls reuse that instance instead of allocating a new one each
            // time.
            if ((this.SetDocDirtyOperationCompleted == null)) {
                this.SetDocDirtyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocDirtyOperationCompleted);
            }
            // Starts the request without blocking. The userState object travels with the call
            // unchanged and comes back in the completion arguments, so a caller with several
            // requests in flight can tell them apart.
            this.InvokeAsync("SetDocDirty", new object[] {
                        accountID,
                        docID}, this.SetDocDirtyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the asynchronous SetDocDirty call finishes. Because of the SendOrPostCallback
        /// signature, it receives its completion arguments as a plain object.
        /// </summary>
        private void OnSetDocDirtyOperationCompleted(object arg) {
            // With no subscriber attached, the outcome of the call is discarded here, including
            // any error it carried.
            if ((this.SetDocDirtyCompleted != null)) {
                // The callback argument is expected to be an InvokeCompletedEventArgs; an object
                // of any other type would make this cast throw InvalidCastException.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only the error, the cancellation flag and the user state are forwarded, in a
                // plain AsyncCompletedEventArgs. SetDocDirty subscribers therefore get no return
                // value, unlike the other operations here, whose handlers pass the results array
                // on.
                this.SetDocDirtyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Blocks until the reply arrives. The five values are packed in the same order as this
            // method's parameters, because the request body is built positionally under the
            // wrapped literal style named in the attribute above.
            object[] results = this.Invoke("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue});
            // The first reply element is cast to DocDataSet. A null element comes back as null,
            // while an element of another type throws InvalidCastException.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, System.AsyncCallback callback, object asyncState) {
            // Starts the same SetDocProperty request without blocking and returns an IAsyncResult
            // for EndSetDocProperty. The callback and asyncState are handed straight to
            // BeginInvoke.
            return this.BeginInvoke("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetDocProperty(System.IAsyncResult asyncResult) {
            // EndInvoke finishes the call begun by BeginSetDocProperty, so the asyncResult passed
            // in has to be the one that Begin method returned.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Convenience overload that supplies a null userState, so the completion event carries
            // no caller state.
            this.SetDocPropertyAsync(accountID, docID, propertiesSection, propertiesKey, propertiesValue, null);
        }
        
        /// <remarks/>
        public void SetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, object userState) {
            // The completion delegate is created lazily on the first call and stored for reuse by
            // every later SetDocProperty request on this instance.
            if ((this.SetDocPropertyOperationCompleted == null)) {
                this.SetDocPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocPropertyOperationCompleted);
            }
            // The operation name string has to stay identical to the attributed SetDocProperty
            // method's name, because the Begin and Async shapes refer to the operation only by
            // that string.
            this.InvokeAsync("SetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, this.SetDocPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SetDocPropertyCompleted once the asynchronous call ends. With no subscriber, the
        /// result and any error are dropped.
        /// </summary>
        private void OnSetDocPropertyOperationCompleted(object arg) {
            if ((this.SetDocPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The whole results array is passed into SetDocPropertyCompletedEventArgs,
                // together with the error, the cancellation flag and the user state.
                this.SetDocPropertyCompleted(this, new SetDocPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // The defaultValue travels to the service along with the section and key. This method
            // adds no fallback of its own and returns whatever string the service sends.
            object[] results = this.Invoke("GetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue});
            // A null reply element yields null rather than an exception, because casting null to
            // string always succeeds.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of GetDocProperty. The same five values go to BeginInvoke in the
            // same order as in the blocking call.
            return this.BeginInvoke("GetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetDocProperty(System.IAsyncResult asyncResult) {
            // Collects the reply for the IAsyncResult returned by BeginGetDocProperty and casts
            // its first element to string.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // Forwards to the full overload with a null userState.
            this.GetDocPropertyAsync(accountID, docID, propertiesSection, propertiesKey, defaultValue, null);
        }
        
        /// <remarks/>
        public void GetDocPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, object userState) {
            // Creates the GetDocProperty completion delegate only if none exists yet, so repeated
            // calls share one delegate instance.
            if ((this.GetDocPropertyOperationCompleted == null)) {
                this.GetDocPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPropertyOperationCompleted);
            }
            // Starts the request. OnGetDocPropertyOperationCompleted runs when it finishes and
            // carries userState back to the subscriber.
            this.InvokeAsync("GetDocProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, this.GetDocPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetDocProperty. It does nothing unless GetDocPropertyCompleted
        /// has a subscriber.
        /// </summary>
        private void OnGetDocPropertyOperationCompleted(object arg) {
            if ((this.GetDocPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The results array, which holds the returned string as its first element, is
                // wrapped in GetDocPropertyCompletedEventArgs for the subscriber.
                this.GetDocPropertyCompleted(this, new GetDocPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocProperties(long accountID, long docID) {
            // Only the account and document IDs are sent. The reply is a single string, so
            // whatever structure the properties have lives in that text, and this code does not
            // parse it.
            object[] results = this.Invoke("GetDocProperties", new object[] {
                        accountID,
                        docID});
            // The first reply element is returned as a string; null passes through unchanged.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocProperties(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetDocProperties call; the IAsyncResult it returns is what
            // EndGetDocProperties expects.
            return this.BeginInvoke("GetDocProperties", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetDocProperties(System.IAsyncResult asyncResult) {
            // Waits for the call started by BeginGetDocProperties and returns its string result.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetDocPropertiesAsync(long accountID, long docID) {
            // Shorthand that calls the full overload with no user state.
            this.GetDocPropertiesAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetDocPropertiesAsync(long accountID, long docID, object userState) {
            // The GetDocProperties completion delegate is built once and then reused.
            if ((this.GetDocPropertiesOperationCompleted == null)) {
                this.GetDocPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPropertiesOperationCompleted);
            }
            // Queues the two-ID request; completion is routed to
            // OnGetDocPropertiesOperationCompleted.
            this.InvokeAsync("GetDocProperties", new object[] {
                        accountID,
                        docID}, this.GetDocPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the raw completion object into a GetDocPropertiesCompleted event. If nobody has
        /// subscribed, the reply is discarded.
        /// </summary>
        private void OnGetDocPropertiesOperationCompleted(object arg) {
            if ((this.GetDocPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the results array, error, cancellation flag and user state into the typed
                // event arguments.
                this.GetDocPropertiesCompleted(this, new GetDocPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetDocProperties(long accountID, long docID, string properties) {
            // Sends the properties string whole, with no section or key split. The reply is a
            // DocDataSet, as with SetDocProperty.
            object[] results = this.Invoke("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties});
            // Casts the first reply element to DocDataSet; a null element passes through as null.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetDocProperties(long accountID, long docID, string properties, System.AsyncCallback callback, object asyncState) {
            // Non-blocking SetDocProperties. The argument order account, document, properties must
            // match the blocking method's parameter list.
            return this.BeginInvoke("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetDocProperties(System.IAsyncResult asyncResult) {
            // Completes the call begun by BeginSetDocProperties and returns the DocDataSet it
            // produced.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetDocPropertiesAsync(long accountID, long docID, string properties) {
            // Same as the full overload with userState set to null.
            this.SetDocPropertiesAsync(accountID, docID, properties, null);
        }
        
        /// <remarks/>
        public void SetDocPropertiesAsync(long accountID, long docID, string properties, object userState) {
            // Lazily creates the SetDocProperties completion delegate on the first asynchronous
            // call.
            if ((this.SetDocPropertiesOperationCompleted == null)) {
                this.SetDocPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetDocPropertiesOperationCompleted);
            }
            // Starts the request; the stored delegate is handed to InvokeAsync as the completion
            // callback.
            this.InvokeAsync("SetDocProperties", new object[] {
                        accountID,
                        docID,
                        properties}, this.SetDocPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for SetDocProperties; when SetDocPropertiesCompleted has no
        /// subscriber, the outcome is ignored.
        /// </summary>
        private void OnSetDocPropertiesOperationCompleted(object arg) {
            if ((this.SetDocPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the results array together with the error, the cancellation flag and
                // the user state.
                this.SetDocPropertiesCompleted(this, new SetDocPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // Same five-value shape as GetDocProperty, but for the GetUserProperty operation. The
            // document ID is still sent with the account ID, and defaultValue goes to the service
            // rather than being applied here.
            object[] results = this.Invoke("GetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue});
            // A null reply element is returned as null.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetUserProperty; pair it with EndGetUserProperty using the IAsyncResult
            // returned here.
            return this.BeginInvoke("GetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetUserProperty(System.IAsyncResult asyncResult) {
            // EndInvoke returns the reply array for the matching Begin call; its first element is
            // the property string.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue) {
            // Calls the full overload with a null userState.
            this.GetUserPropertyAsync(accountID, docID, propertiesSection, propertiesKey, defaultValue, null);
        }
        
        /// <remarks/>
        public void GetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string defaultValue, object userState) {
            // The GetUserProperty completion delegate is allocated once and kept in its field.
            if ((this.GetUserPropertyOperationCompleted == null)) {
                this.GetUserPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserPropertyOperationCompleted);
            }
            // Starts the request; OnGetUserPropertyOperationCompleted receives the outcome.
            this.InvokeAsync("GetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        defaultValue}, this.GetUserPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetUserPropertyCompleted when the call ends, but only if a handler is attached.
        /// </summary>
        private void OnGetUserPropertyOperationCompleted(object arg) {
            if ((this.GetUserPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed event arguments receive the whole results array plus the error, the
                // cancellation flag and the user state.
                this.GetUserPropertyCompleted(this, new GetUserPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUserProperties(long accountID, long docID) {
            // Fetches all user properties for the account and document pair as one string, sending
            // only the two IDs.
            object[] results = this.Invoke("GetUserProperties", new object[] {
                        accountID,
                        docID});
            // The first reply element is returned as a string, with null passed through.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUserProperties(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Starts GetUserProperties without blocking; callback and asyncState go unchanged to
            // BeginInvoke.
            return this.BeginInvoke("GetUserProperties", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetUserProperties(System.IAsyncResult asyncResult) {
            // Finishes the call started by BeginGetUserProperties and returns its string.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserPropertiesAsync(long accountID, long docID) {
            // Forwards with no user state.
            this.GetUserPropertiesAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetUserPropertiesAsync(long accountID, long docID, object userState) {
            // Creates the GetUserProperties completion delegate on first use only.
            if ((this.GetUserPropertiesOperationCompleted == null)) {
                this.GetUserPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserPropertiesOperationCompleted);
            }
            // Queues the request with the stored completion delegate and the caller's userState.
            this.InvokeAsync("GetUserProperties", new object[] {
                        accountID,
                        docID}, this.GetUserPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetUserProperties; without a subscriber, nothing is reported.
        /// </summary>
        private void OnGetUserPropertiesOperationCompleted(object arg) {
            if ((this.GetUserPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Packs the results array, error, cancellation flag and user state into
                // GetUserPropertiesCompletedEventArgs.
                this.GetUserPropertiesCompleted(this, new GetUserPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetUserProperties", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetUserProperties(long accountID, long docID, string properties) {
            // Sends the whole properties string for the user, without section or key, and returns
            // the DocDataSet the service replies with.
            object[] results = this.Invoke("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties});
            // A null reply element is returned as a null DocDataSet.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetUserProperties(long accountID, long docID, string properties, System.AsyncCallback callback, object asyncState) {
            // Non-blocking SetUserProperties, taking the same three values in the same order as
            // the blocking method.
            return this.BeginInvoke("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetUserProperties(System.IAsyncResult asyncResult) {
            // Completes the matching BeginSetUserProperties call and returns its DocDataSet.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetUserPropertiesAsync(long accountID, long docID, string properties) {
            // Shorthand for the full overload with userState set to null.
            this.SetUserPropertiesAsync(accountID, docID, properties, null);
        }
        
        /// <remarks/>
        public void SetUserPropertiesAsync(long accountID, long docID, string properties, object userState) {
            // The SetUserProperties completion delegate is built once and reused by later calls.
            if ((this.SetUserPropertiesOperationCompleted == null)) {
                this.SetUserPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserPropertiesOperationCompleted);
            }
            // Starts the request; OnSetUserPropertiesOperationCompleted handles completion.
            this.InvokeAsync("SetUserProperties", new object[] {
                        accountID,
                        docID,
                        properties}, this.SetUserPropertiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SetUserPropertiesCompleted only when a subscriber exists; otherwise the outcome
        /// is dropped.
        /// </summary>
        private void OnSetUserPropertiesOperationCompleted(object arg) {
            if ((this.SetUserPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The results array goes into the typed event arguments along with the error, the
                // cancellation flag and the user state.
                this.SetUserPropertiesCompleted(this, new SetUserPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetUserProperty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Writes a single user property addressed by section and key. Unlike the Get variants,
            // it returns a DocDataSet rather than a string.
            object[] results = this.Invoke("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue});
            // Casts the first reply element to DocDataSet; null passes through.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetUserProperty(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, System.AsyncCallback callback, object asyncState) {
            // Non-blocking SetUserProperty; the five values keep the blocking method's order.
            return this.BeginInvoke("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndSetUserProperty(System.IAsyncResult asyncResult) {
            // Collects the reply for the IAsyncResult returned by BeginSetUserProperty.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void SetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue) {
            // Calls the full overload with a null userState.
            this.SetUserPropertyAsync(accountID, docID, propertiesSection, propertiesKey, propertiesValue, null);
        }
        
        /// <remarks/>
        public void SetUserPropertyAsync(long accountID, long docID, string propertiesSection, string propertiesKey, string propertiesValue, object userState) {
            // The SetUserProperty completion delegate is created on the first asynchronous call
            // and stored.
            if ((this.SetUserPropertyOperationCompleted == null)) {
                this.SetUserPropertyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetUserPropertyOperationCompleted);
            }
            // Starts the request, passing the stored delegate so completion reaches
            // OnSetUserPropertyOperationCompleted.
            this.InvokeAsync("SetUserProperty", new object[] {
                        accountID,
                        docID,
                        propertiesSection,
                        propertiesKey,
                        propertiesValue}, this.SetUserPropertyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for SetUserProperty; it returns without effect when no handler is
        /// attached.
        /// </summary>
        private void OnSetUserPropertyOperationCompleted(object arg) {
            if ((this.SetUserPropertyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The results array and status values are handed to
                // SetUserPropertyCompletedEventArgs.
                this.SetUserPropertyCompleted(this, new SetUserPropertyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet PublishDoc(long accountID, long docID) {
            // Sends only the account and document IDs for PublishDoc and returns the DocDataSet
            // from the reply.
            object[] results = this.Invoke("PublishDoc", new object[] {
                        accountID,
                        docID});
            // A null first element yields a null DocDataSet; an element of another type throws
            // InvalidCastException.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking PublishDoc; the IAsyncResult it returns must be passed to
            // EndPublishDoc.
            return this.BeginInvoke("PublishDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.DocDataSet EndPublishDoc(System.IAsyncResult asyncResult) {
            // Completes the publish call begun by BeginPublishDoc.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void PublishDocAsync(long accountID, long docID) {
            // Forwards with no caller state.
            this.PublishDocAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void PublishDocAsync(long accountID, long docID, object userState) {
            // Lazily creates the PublishDoc completion delegate.
            if ((this.PublishDocOperationCompleted == null)) {
                this.PublishDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishDocOperationCompleted);
            }
            // Queues the request; OnPublishDocOperationCompleted receives its outcome.
            this.InvokeAsync("PublishDoc", new object[] {
                        accountID,
                        docID}, this.PublishDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises PublishDocCompleted if subscribed; otherwise the reply and any error are ignored.
        /// </summary>
        private void OnPublishDocOperationCompleted(object arg) {
            if ((this.PublishDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the results array with the error, the cancellation flag and the user state
                // for subscribers.
                this.PublishDocCompleted(this, new PublishDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetAttachmentData", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetAttachmentData(long accountID, long attachID) {
            // Sends an attachment ID rather than a document ID. The return attribute marks the
            // reply element as base64Binary, so the bytes travel as base64 text and reach this
            // method already decoded.
            object[] results = this.Invoke("GetAttachmentData", new object[] {
                        accountID,
                        attachID});
            // A null reply element gives a null array rather than an empty one.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAttachmentData(long accountID, long attachID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetAttachmentData, taking the account and attachment IDs in the same
            // order as the blocking call.
            return this.BeginInvoke("GetAttachmentData", new object[] {
                        accountID,
                        attachID}, callback, asyncState);
        }
        
        /// <remarks/>
        public byte[] EndGetAttachmentData(System.IAsyncResult asyncResult) {
            // Returns the decoded byte array for the matching BeginGetAttachmentData call.
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAttachmentDataAsync(long accountID, long attachID) {
            // Calls the full overload with userState set to null.
            this.GetAttachmentDataAsync(accountID, attachID, null);
        }
        
        /// <remarks/>
        public void GetAttachmentDataAsync(long accountID, long attachID, object userState) {
            // The GetAttachmentData completion delegate is built once per instance.
            if ((this.GetAttachmentDataOperationCompleted == null)) {
                this.GetAttachmentDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttachmentDataOperationCompleted);
            }
            // Starts the download; completion is posted to OnGetAttachmentDataOperationCompleted.
            this.InvokeAsync("GetAttachmentData", new object[] {
                        accountID,
                        attachID}, this.GetAttachmentDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetAttachmentData; without a subscriber, the downloaded bytes are
        /// discarded.
        /// </summary>
        private void OnGetAttachmentDataOperationCompleted(object arg) {
            if ((this.GetAttachmentDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The results array holding the byte array is passed into
                // GetAttachmentDataCompletedEventArgs.
                this.GetAttachmentDataCompleted(this, new GetAttachmentDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetIsUserAdmin", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetIsUserAdmin(long accountID, long docID) {
            // Asks the service whether the user is an admin for this account and document pair,
            // sending only the two IDs.
            object[] results = this.Invoke("GetIsUserAdmin", new object[] {
                        accountID,
                        docID});
            // Unboxing to bool throws NullReferenceException if the element is null, unlike the
            // reference-type casts used by the other operations here.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetIsUserAdmin(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetIsUserAdmin; end it with EndGetIsUserAdmin.
            return this.BeginInvoke("GetIsUserAdmin", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndGetIsUserAdmin(System.IAsyncResult asyncResult) {
            // Retrieves the reply array for the matching Begin call.
            object[] results = this.EndInvoke(asyncResult);
            // The same unboxing applies: a null element throws instead of returning false.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetIsUserAdminAsync(long accountID, long docID) {
            // Forwards with a null userState.
            this.GetIsUserAdminAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetIsUserAdminAsync(long accountID, long docID, object userState) {
            // Creates the GetIsUserAdmin completion delegate on first use.
            if ((this.GetIsUserAdminOperationCompleted == null)) {
                this.GetIsUserAdminOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIsUserAdminOperationCompleted);
            }
            // Queues the two-ID request with the stored completion delegate.
            this.InvokeAsync("GetIsUserAdmin", new object[] {
                        accountID,
                        docID}, this.GetIsUserAdminOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetIsUserAdminCompleted only when a handler is attached.
        /// </summary>
        private void OnGetIsUserAdminOperationCompleted(object arg) {
            if ((this.GetIsUserAdminCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the results array and status values to GetIsUserAdminCompletedEventArgs.
                this.GetIsUserAdminCompleted(this, new GetIsUserAdminCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetAccountDirtyState", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] SetAccountDirtyState(long accountID, long[] docIDs, bool dirty) {
            // Sends an array of document IDs with a single dirty flag, so one request sets the
            // same state on every listed document. The XmlArrayItem attribute names each element
            // of the reply array CDocDataSet.
            object[] results = this.Invoke("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty});
            // The first reply element is cast to a CDocDataSet array; null passes through.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetAccountDirtyState(long accountID, long[] docIDs, bool dirty, System.AsyncCallback callback, object asyncState) {
            // Non-blocking SetAccountDirtyState with the same three values in the same order.
            return this.BeginInvoke("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndSetAccountDirtyState(System.IAsyncResult asyncResult) {
            // Completes the matching Begin call and returns the CDocDataSet array.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void SetAccountDirtyStateAsync(long accountID, long[] docIDs, bool dirty) {
            // Calls the full overload with no user state.
            this.SetAccountDirtyStateAsync(accountID, docIDs, dirty, null);
        }
        
        /// <remarks/>
        public void SetAccountDirtyStateAsync(long accountID, long[] docIDs, bool dirty, object userState) {
            // The SetAccountDirtyState completion delegate is created once and reused.
            if ((this.SetAccountDirtyStateOperationCompleted == null)) {
                this.SetAccountDirtyStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAccountDirtyStateOperationCompleted);
            }
            // Starts the request; OnSetAccountDirtyStateOperationCompleted handles its completion.
            this.InvokeAsync("SetAccountDirtyState", new object[] {
                        accountID,
                        docIDs,
                        dirty}, this.SetAccountDirtyStateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for SetAccountDirtyState; without a subscriber, the outcome is
        /// dropped.
        /// </summary>
        private void OnSetAccountDirtyStateOperationCompleted(object arg) {
            if ((this.SetAccountDirtyStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the results array, error, cancellation flag and user state in the typed
                // event arguments.
                this.SetAccountDirtyStateCompleted(this, new SetAccountDirtyStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUpdatedDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetUpdatedDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            // Sends an EntityIDDataSet as the request parameter alongside the account ID and
            // receives an array of CDocDataSet.
            object[] results = this.Invoke("GetUpdatedDocs", new object[] {
                        accountID,
                        entities});
            // Casts the first reply element to a CDocDataSet array; null passes through.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUpdatedDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetUpdatedDocs; pair it with EndGetUpdatedDocs.
            return this.BeginInvoke("GetUpdatedDocs", new object[] {
                        accountID,
                        entities}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetUpdatedDocs(System.IAsyncResult asyncResult) {
            // Returns the CDocDataSet array for the matching Begin call.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void GetUpdatedDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            // Forwards with userState set to null.
            this.GetUpdatedDocsAsync(accountID, entities, null);
        }
        
        /// <remarks/>
        public void GetUpdatedDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, object userState) {
            // Creates the GetUpdatedDocs completion delegate only on the first asynchronous call.
            if ((this.GetUpdatedDocsOperationCompleted == null)) {
                this.GetUpdatedDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdatedDocsOperationCompleted);
            }
            // Queues the request with the stored delegate as its completion callback.
            this.InvokeAsync("GetUpdatedDocs", new object[] {
                        accountID,
                        entities}, this.GetUpdatedDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetUpdatedDocsCompleted only when a subscriber is attached.
        /// </summary>
        private void OnGetUpdatedDocsOperationCompleted(object arg) {
            if ((this.GetUpdatedDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The results array and status values go into GetUpdatedDocsCompletedEventArgs.
                this.GetUpdatedDocsCompleted(this, new GetUpdatedDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateTimestamps", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.EntityIDDataSet UpdateTimestamps(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            // Sends an EntityIDDataSet and receives an EntityIDDataSet back, so the request and
            // the reply share one data-set type.
            object[] results = this.Invoke("UpdateTimestamps", new object[] {
                        accountID,
                        entities});
            // Casts the first reply element to EntityIDDataSet; null passes through.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateTimestamps(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, System.AsyncCallback callback, object asyncState) {
            // Non-blocking UpdateTimestamps, taking the account ID and entity data set in the
            // blocking method's order.
            return this.BeginInvoke("UpdateTimestamps", new object[] {
                        accountID,
                        entities}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.EntityIDDataSet EndUpdateTimestamps(System.IAsyncResult asyncResult) {
            // Completes the call begun by BeginUpdateTimestamps.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the EntityIDDataSet from the reply.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateTimestampsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities) {
            // Calls the full overload with a null userState.
            this.UpdateTimestampsAsync(accountID, entities, null);
        }
        
        /// <remarks/>
        public void UpdateTimestampsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet entities, object userState) {
            // The UpdateTimestamps completion delegate is built once and stored for later calls.
            if ((this.UpdateTimestampsOperationCompleted == null)) {
                this.UpdateTimestampsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateTimestampsOperationCompleted);
            }
            // Starts the request, passing the stored delegate so the
            // OnUpdateTimestampsOperationCompleted method it wraps runs when the call finishes.
            this.InvokeAsync("UpdateTimestamps", new object[] {
                        accountID,
                        entities}, this.UpdateTimestampsOperationCompleted, userState);
        }
    }
}
