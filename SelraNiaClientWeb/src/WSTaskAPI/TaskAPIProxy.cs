/*
 * Client-side SOAP proxy calls that send document, folder, activity and e-mail requests for an
 * account or user to a remote web service, then cast the replies back to typed data sets or a
 * string. Each of the thirteen operations comes in four forms that share one wire call: a blocking
 * method over Invoke, a Begin/End pair over BeginInvoke and EndInvoke, and an Async overload pair
 * over InvokeAsync that reports through a Completed event. The Async form creates one
 * SendOrPostCallback per operation on first use and keeps it in a field, and a private handler
 * turns the raw InvokeCompletedEventArgs into that operation's own event args. Every form passes
 * the operation name as a string equal to the name of the attributed blocking method. Each object
 * array lists the arguments in that method's parameter order.
 */
namespace SelraNia.Client.Web.WSTaskAPI {
    #pragma warning disable 1591

    public partial class TaskAPI : ABSoapHttpClientProtocolProgressNotifier {
        
        /// <summary>
        /// The attribute fixes the SOAP action and namespaces and picks document/literal wrapped
        /// style, so each parameter travels as a child element named after it inside one wrapper
        /// element; the return attribute names every element of the reply array CDocDataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientDocsEx", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs) {
            // Invoke finds this method by the name string, serializes the array against its
            // parameters, sends the request and blocks for the reply; a SOAP fault or transport
            // failure is thrown here instead of being returned. The order accountID, references,
            // docIDs must match the signature.
            object[] results = this.Invoke("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs});
            // Invoke's result array holds the return value at index 0, followed by any out or ref
            // values; this operation has none, so only index 0 is read, and a null element casts
            // to a null array without throwing.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking and returns the IAsyncResult that must later go
        /// to EndGetClientDocsEx; callback, if given, runs when the call completes, and asyncState
        /// comes back through the result's AsyncState.
        /// </summary>
        public System.IAsyncResult BeginGetClientDocsEx(long accountID, string[] references, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs}, callback, asyncState);
        }
        
        /// <summary>
        /// EndInvoke blocks until the call started by BeginGetClientDocsEx is done and throws any
        /// fault it met there; index 0 is then unpacked just as in the blocking form.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetClientDocsEx(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState, so the completion event's UserState will be null for calls made
        /// through this overload.
        /// </summary>
        public void GetClientDocsExAsync(long accountID, string[] references, long[] docIDs) {
            this.GetClientDocsExAsync(accountID, references, docIDs, null);
        }
        
        /// <summary>
        /// userState is carried through unchanged to the completion event, which lets a handler
        /// match a reply to the call that made it when several calls are pending.
        /// </summary>
        public void GetClientDocsExAsync(long accountID, string[] references, long[] docIDs, object userState) {
            // The delegate is built only on the first call and cached in the field; every later
            // call reuses it rather than allocating a new one.
            if ((this.GetClientDocsExOperationCompleted == null)) {
                this.GetClientDocsExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientDocsExOperationCompleted);
            }
            // InvokeAsync returns at once; when the reply arrives, the cached callback is posted
            // to the synchronization context that was current at this call, so a UI caller gets
            // the event on its own thread.
            this.InvokeAsync("GetClientDocsEx", new object[] {
                        accountID,
                        references,
                        docIDs}, this.GetClientDocsExOperationCompleted, userState);
        }
        
        /// <summary>
        /// Callback target for InvokeAsync; it receives an InvokeCompletedEventArgs as a plain
        /// object and raises GetClientDocsExCompleted with a typed copy.
        /// </summary>
        private void OnGetClientDocsExOperationCompleted(object arg) {
            // With no subscriber the reply, including any error, is dropped and nothing else
            // observes it.
            if ((this.GetClientDocsExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState pass through unchanged, so a failed call
                // still raises the event with Error set instead of throwing on this thread.
                this.GetClientDocsExCompleted(this, new GetClientDocsExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a single data set but declares an array reply, so only the return value carries
        /// the XmlArrayItem attribute naming each reply element CDocDataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] CreateDoc(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet ds) {
            // accountID must stay first and ds second, matching the declared parameters the
            // serializer reads in order.
            object[] results = this.Invoke("CreateDoc", new object[] {
                        accountID,
                        ds});
            // The reply is cast to an array even though one data set went out; ds is only
            // serialized, so whatever the service sends back reaches the caller through this
            // array, not through ds.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin half of the pattern; every call should be paired with EndCreateDoc on the returned
        /// IAsyncResult, which is also where a fault from this request is thrown.
        /// </summary>
        public System.IAsyncResult BeginCreateDoc(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet ds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateDoc", new object[] {
                        accountID,
                        ds}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks index 0 of the finished asynchronous call the same way as CreateDoc.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] EndCreateDoc(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Shortcut that leaves userState null, so the CreateDocCompleted handler sees a null
        /// UserState for these calls.
        /// </summary>
        public void CreateDocAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet ds) {
            this.CreateDocAsync(accountID, ds, null);
        }
        
        /// <summary>
        /// Pass a distinct userState when several CreateDoc calls may be pending, so each
        /// completion can be told apart.
        /// </summary>
        public void CreateDocAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet ds, object userState) {
            // The handler is bound once per proxy instance; the null check only takes effect on
            // the first call.
            if ((this.CreateDocOperationCompleted == null)) {
                this.CreateDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateDocOperationCompleted);
            }
            // The cached delegate and userState go along with the request; the event fires later
            // on the context captured here.
            this.InvokeAsync("CreateDoc", new object[] {
                        accountID,
                        ds}, this.CreateDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// The cast on arg holds because InvokeAsync hands its callback an
        /// InvokeCompletedEventArgs.
        /// </summary>
        private void OnCreateDocOperationCompleted(object arg) {
            if ((this.CreateDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed CreateDocCompletedEventArgs receives the raw results array plus the
                // error, cancel flag and user state as they came in.
                this.CreateDocCompleted(this, new CreateDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Both the cds parameter and the return value carry XmlArrayItem attributes, so every
        /// array element on the way out and back is a CDocDataSet element inside the wrapper;
        /// changing either name changes the XML exchanged with the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] UpdateDocs(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] global::SelraNia.Common.ClientDataSets.CDocDataSet[] cds) {
            // One request carries the whole cds array, so from this client's side the batch either
            // returns a result or throws a single fault.
            object[] results = this.Invoke("UpdateDocs", new object[] {
                        accountID,
                        cds});
            // The reply array is returned as-is; nothing here pairs its elements with those of cds
            // by index or count.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of UpdateDocs; the matching EndUpdateDocs call must receive this
        /// IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginUpdateDocs(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet[] cds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateDocs", new object[] {
                        accountID,
                        cds}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for completion if needed, rethrows any fault, and casts index 0 to the data set
        /// array.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] EndUpdateDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Delegates with a null userState.
        /// </summary>
        public void UpdateDocsAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet[] cds) {
            this.UpdateDocsAsync(accountID, cds, null);
        }
        
        public void UpdateDocsAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet[] cds, object userState) {
            // First call binds OnUpdateDocsOperationCompleted and caches it; later calls skip this
            // step.
            if ((this.UpdateDocsOperationCompleted == null)) {
                this.UpdateDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateDocsOperationCompleted);
            }
            // The request is queued with the cached callback; control returns to the caller before
            // the service replies.
            this.InvokeAsync("UpdateDocs", new object[] {
                        accountID,
                        cds}, this.UpdateDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises UpdateDocsCompleted only when a handler is attached; otherwise the outcome of the
        /// asynchronous call is discarded.
        /// </summary>
        private void OnUpdateDocsOperationCompleted(object arg) {
            if ((this.UpdateDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // All four completion values are copied into UpdateDocsCompletedEventArgs
                // unchanged.
                this.UpdateDocsCompleted(this, new UpdateDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same wire shape as UpdateDocs: the docs array and the reply array both use CDocDataSet
        /// item elements, but they go to their own SOAP action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] PublishDocs(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] global::SelraNia.Common.ClientDataSets.CDocDataSet[] docs) {
            // accountID first, then docs; the whole array travels in one request.
            object[] results = this.Invoke("PublishDocs", new object[] {
                        accountID,
                        docs});
            // Index 0 holds the reply array; a fault would already have been thrown by Invoke
            // before this line runs.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin half for PublishDocs; callback and asyncState are handed straight to BeginInvoke.
        /// </summary>
        public System.IAsyncResult BeginPublishDocs(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet[] docs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PublishDocs", new object[] {
                        accountID,
                        docs}, callback, asyncState);
        }
        
        /// <summary>
        /// EndInvoke throws here if the asynchronous request failed, so callers should wrap this
        /// call rather than the Begin call alone.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] EndPublishDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void PublishDocsAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet[] docs) {
            this.PublishDocsAsync(accountID, docs, null);
        }
        
        public void PublishDocsAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet[] docs, object userState) {
            // Lazily creates the SendOrPostCallback for this operation and keeps it for reuse.
            if ((this.PublishDocsOperationCompleted == null)) {
                this.PublishDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishDocsOperationCompleted);
            }
            // Fires the request asynchronously; PublishDocsCompleted reports the outcome later.
            this.InvokeAsync("PublishDocs", new object[] {
                        accountID,
                        docs}, this.PublishDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Without a subscriber to PublishDocsCompleted, the reply and any error go unseen.
        /// </summary>
        private void OnPublishDocsOperationCompleted(object arg) {
            if ((this.PublishDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw completion values in PublishDocsCompletedEventArgs without
                // changing them.
                this.PublishDocsCompleted(this, new PublishDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// No XmlArrayItem attribute is needed here because both the argument and the reply are
        /// single EntityIDDataSet objects, not arrays; the first argument is a userID rather than
        /// an accountID.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetNewestVersionsMTDs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public global::SelraNia.Common.DataSets.EntityIDDataSet GetNewestVersionsMTDs(long userID, global::SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            // The parameter name exisitingItemsAndTimeStamps is also the XML element name in the
            // wrapped request, so renaming it changes the message the service receives.
            object[] results = this.Invoke("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps});
            // Casts to a single EntityIDDataSet; a null reply element yields null.
            return ((global::SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start; the IAsyncResult must be passed to EndGetNewestVersionsMTDs.
        /// </summary>
        public System.IAsyncResult BeginGetNewestVersionsMTDs(long userID, global::SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and casts index 0 to EntityIDDataSet, throwing any fault raised
        /// during the request.
        /// </summary>
        public global::SelraNia.Common.DataSets.EntityIDDataSet EndGetNewestVersionsMTDs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetNewestVersionsMTDsAsync(long userID, global::SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            this.GetNewestVersionsMTDsAsync(userID, exisitingItemsAndTimeStamps, null);
        }
        
        public void GetNewestVersionsMTDsAsync(long userID, global::SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, object userState) {
            // The completion delegate is created once and then reused for every later call on this
            // proxy.
            if ((this.GetNewestVersionsMTDsOperationCompleted == null)) {
                this.GetNewestVersionsMTDsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewestVersionsMTDsOperationCompleted);
            }
            // Sends userID and the data set asynchronously with the cached callback.
            this.InvokeAsync("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, this.GetNewestVersionsMTDsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetNewestVersionsMTDsCompleted only when someone is listening.
        /// </summary>
        private void OnGetNewestVersionsMTDsOperationCompleted(object arg) {
            if ((this.GetNewestVersionsMTDsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The completion values are forwarded into the typed args exactly as received.
                this.GetNewestVersionsMTDsCompleted(this, new GetNewestVersionsMTDsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same arguments as GetNewestVersionsMTDs but declares a CDocDataSet array
        /// reply, so on the wire the two differ in their SOAP action and in what comes back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetNewestVersionsMTDsThick", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] GetNewestVersionsMTDsThick(long userID, global::SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            // Argument order userID, exisitingItemsAndTimeStamps must match the signature above.
            object[] results = this.Invoke("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps});
            // The reply is cast to a CDocDataSet array, not to EntityIDDataSet as in the other
            // variant; mixing up the two variants' End methods would fail at this cast.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin half; the matching End method is EndGetNewestVersionsMTDsThick.
        /// </summary>
        public System.IAsyncResult BeginGetNewestVersionsMTDsThick(long userID, global::SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, callback, asyncState);
        }
        
        /// <summary>
        /// Casts index 0 to the data set array once the asynchronous call has finished.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetNewestVersionsMTDsThick(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void GetNewestVersionsMTDsThickAsync(long userID, global::SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            this.GetNewestVersionsMTDsThickAsync(userID, exisitingItemsAndTimeStamps, null);
        }
        
        public void GetNewestVersionsMTDsThickAsync(long userID, global::SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, object userState) {
            // Binds OnGetNewestVersionsMTDsThickOperationCompleted on first use only.
            if ((this.GetNewestVersionsMTDsThickOperationCompleted == null)) {
                this.GetNewestVersionsMTDsThickOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewestVersionsMTDsThickOperationCompleted);
            }
            // Queues the request; the Thick completion event reports back later on the captured
            // context.
            this.InvokeAsync("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, this.GetNewestVersionsMTDsThickOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the completion only when GetNewestVersionsMTDsThickCompleted has a handler.
        /// </summary>
        private void OnGetNewestVersionsMTDsThickOperationCompleted(object arg) {
            if ((this.GetNewestVersionsMTDsThickCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState pass into the typed args unchanged.
                this.GetNewestVersionsMTDsThickCompleted(this, new GetNewestVersionsMTDsThickCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply is a plain string rather than a data set, so no array attribute is needed;
        /// cultureInfo goes over the wire as a string, not as a CultureInfo object.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocPreview", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocPreview(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo) {
            // Three arguments in the order accountID, ds, cultureInfo; a null cultureInfo is
            // serialized as is, with no default applied here.
            object[] results = this.Invoke("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo});
            // Index 0 cast to string; a null reply element becomes null.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Begin half for GetDocPreview, taking the same three arguments before callback and
        /// asyncState.
        /// </summary>
        public System.IAsyncResult BeginGetDocPreview(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call and returns the string at index 0, throwing any fault the request met.
        /// </summary>
        public string EndGetDocPreview(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void GetDocPreviewAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo) {
            this.GetDocPreviewAsync(accountID, ds, cultureInfo, null);
        }
        
        public void GetDocPreviewAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo, object userState) {
            // The callback is created once and stored for later GetDocPreview calls.
            if ((this.GetDocPreviewOperationCompleted == null)) {
                this.GetDocPreviewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPreviewOperationCompleted);
            }
            // Sends the three arguments asynchronously with the cached callback and caller's
            // userState.
            this.InvokeAsync("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo}, this.GetDocPreviewOperationCompleted, userState);
        }

        /// <summary>
        /// Raises GetDocPreviewCompleted when subscribed; the string result stays inside the raw
        /// Results array handed on.
        /// </summary>
        private void OnGetDocPreviewOperationCompleted(object arg) {
            if ((this.GetDocPreviewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Completion values go to GetDocPreviewCompletedEventArgs unchanged.
                this.GetDocPreviewCompleted(this, new GetDocPreviewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Like CreateDoc, one data set goes out and an array of CDocDataSet elements is declared
        /// for the reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/StartItem", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] StartItem(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet cds) {
            // Order accountID, cds must match the parameter list.
            object[] results = this.Invoke("StartItem", new object[] {
                        accountID,
                        cds});
            // Returns index 0 as an array; cds itself is not updated from the reply.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin half; pair with EndStartItem.
        /// </summary>
        public System.IAsyncResult BeginStartItem(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet cds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StartItem", new object[] {
                        accountID,
                        cds}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the finished call's reply array, throwing any fault from the request.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] EndStartItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void StartItemAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet cds) {
            this.StartItemAsync(accountID, cds, null);
        }
        
        public void StartItemAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet cds, object userState) {
            // Caches the StartItem completion delegate on first use.
            if ((this.StartItemOperationCompleted == null)) {
                this.StartItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartItemOperationCompleted);
            }
            // Queues StartItem; StartItemCompleted reports the outcome.
            this.InvokeAsync("StartItem", new object[] {
                        accountID,
                        cds}, this.StartItemOperationCompleted, userState);
        }

        /// <summary>
        /// Only raises StartItemCompleted when it has a handler.
        /// </summary>
        private void OnStartItemOperationCompleted(object arg) {
            if ((this.StartItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds StartItemCompletedEventArgs from the four raw completion values.
                this.StartItemCompleted(this, new StartItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Both arguments are plain longs and the reply is a single CDocDataSet, so no array
        /// attributes appear.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetItemActivities", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet GetItemActivities(long accountID, long docID) {
            // Sends accountID and docID in that order.
            object[] results = this.Invoke("GetItemActivities", new object[] {
                        accountID,
                        docID});
            // Index 0 cast to a single CDocDataSet; null stays null.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Begin half; pair with EndGetItemActivities.
        /// </summary>
        public System.IAsyncResult BeginGetItemActivities(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetItemActivities", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and casts the single data set, throwing any fault from the request.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet EndGetItemActivities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void GetItemActivitiesAsync(long accountID, long docID) {
            this.GetItemActivitiesAsync(accountID, docID, null);
        }
        
        public void GetItemActivitiesAsync(long accountID, long docID, object userState) {
            // Binds the completion handler once and keeps it in the field.
            if ((this.GetItemActivitiesOperationCompleted == null)) {
                this.GetItemActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemActivitiesOperationCompleted);
            }
            // Queues the request with the cached callback.
            this.InvokeAsync("GetItemActivities", new object[] {
                        accountID,
                        docID}, this.GetItemActivitiesOperationCompleted, userState);
        }

        /// <summary>
        /// Drops the result when GetItemActivitiesCompleted has no subscriber.
        /// </summary>
        private void OnGetItemActivitiesOperationCompleted(object arg) {
            if ((this.GetItemActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw completion values into the typed args.
                this.GetItemActivitiesCompleted(this, new GetItemActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Same argument and reply shape as GetItemActivities, including the docID argument, but a
        /// separate SOAP action, so it is a different request on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserActivities", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet GetUserActivities(long accountID, long docID) {
            // accountID then docID, matching the signature.
            object[] results = this.Invoke("GetUserActivities", new object[] {
                        accountID,
                        docID});
            // Single CDocDataSet cast from index 0.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Begin half; pair with EndGetUserActivities, not EndGetItemActivities, even though the
        /// types match.
        /// </summary>
        public System.IAsyncResult BeginGetUserActivities(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserActivities", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the single data set when the asynchronous call is done.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet EndGetUserActivities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void GetUserActivitiesAsync(long accountID, long docID) {
            this.GetUserActivitiesAsync(accountID, docID, null);
        }
        
        public void GetUserActivitiesAsync(long accountID, long docID, object userState) {
            // First call creates and caches the completion delegate.
            if ((this.GetUserActivitiesOperationCompleted == null)) {
                this.GetUserActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserActivitiesOperationCompleted);
            }
            // Sends the request asynchronously; GetUserActivitiesCompleted fires later.
            this.InvokeAsync("GetUserActivities", new object[] {
                        accountID,
                        docID}, this.GetUserActivitiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the event only when a handler is attached.
        /// </summary>
        private void OnGetUserActivitiesOperationCompleted(object arg) {
            if ((this.GetUserActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The four completion values pass into the typed args unchanged.
                this.GetUserActivitiesCompleted(this, new GetUserActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// items carries an XmlArrayItem attribute but options does not, so each SendEmailOptions
        /// element uses the serializer's default item name for its type.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SendItemByEmail", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] SendItemByEmail(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] global::SelraNia.Common.ClientDataSets.CDocDataSet[] items, global::SelraNia.Common.Types.SendEmailOptions[] options) {
            // Three arguments: accountID, the items array and the options array; this proxy does
            // not check that the two arrays line up.
            object[] results = this.Invoke("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options});
            // Index 0 is returned as a data set array; a fault in sending is thrown by Invoke
            // before this line.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin half; the IAsyncResult must reach EndSendItemByEmail.
        /// </summary>
        public System.IAsyncResult BeginSendItemByEmail(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet[] items, global::SelraNia.Common.Types.SendEmailOptions[] options, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call and casts the reply array.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] EndSendItemByEmail(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void SendItemByEmailAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet[] items, global::SelraNia.Common.Types.SendEmailOptions[] options) {
            this.SendItemByEmailAsync(accountID, items, options, null);
        }
        
        public void SendItemByEmailAsync(long accountID, global::SelraNia.Common.ClientDataSets.CDocDataSet[] items, global::SelraNia.Common.Types.SendEmailOptions[] options, object userState) {
            // The completion delegate is made once per proxy and reused.
            if ((this.SendItemByEmailOperationCompleted == null)) {
                this.SendItemByEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendItemByEmailOperationCompleted);
            }
            // Queues the request with both arrays and the cached callback.
            this.InvokeAsync("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options}, this.SendItemByEmailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises SendItemByEmailCompleted only when subscribed.
        /// </summary>
        private void OnSendItemByEmailOperationCompleted(object arg) {
            if ((this.SendItemByEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Completion values pass through unchanged into the typed args.
                this.SendItemByEmailCompleted(this, new SendItemByEmailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// itemIDs and fullPaths are sent as two separate arrays; nothing in this proxy checks
        /// their lengths or ties their elements together, so any pairing is up to the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateItemsFolder", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] UpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, global::SelraNia.Common.Types.UpdateFolderOptions options) {
            // Four arguments in signature order: accountID, itemIDs, fullPaths, options.
            object[] results = this.Invoke("UpdateItemsFolder", new object[] {
                        accountID,
                        itemIDs,
                        fullPaths,
                        options});
            // Index 0 cast to the data set array that the service returns.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin half taking all four arguments before callback and asyncState.
        /// </summary>
        public System.IAsyncResult BeginUpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, global::SelraNia.Common.Types.UpdateFolderOptions options, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateItemsFolder", new object[] {
                        accountID,
                        itemIDs,
                        fullPaths,
                        options}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call and casts the reply array, throwing any fault from the request.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] EndUpdateItemsFolder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void UpdateItemsFolderAsync(long accountID, long[] itemIDs, string[] fullPaths, global::SelraNia.Common.Types.UpdateFolderOptions options) {
            this.UpdateItemsFolderAsync(accountID, itemIDs, fullPaths, options, null);
        }
        
        public void UpdateItemsFolderAsync(long accountID, long[] itemIDs, string[] fullPaths, global::SelraNia.Common.Types.UpdateFolderOptions options, object userState) {
            // Caches the completion delegate on the first asynchronous call.
            if ((this.UpdateItemsFolderOperationCompleted == null)) {
                this.UpdateItemsFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateItemsFolderOperationCompleted);
            }
            // Queues the four arguments with the cached callback and userState.
            this.InvokeAsync("UpdateItemsFolder", new object[] {
                        accountID,
                        itemIDs,
                        fullPaths,
                        options}, this.UpdateItemsFolderOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises UpdateItemsFolderCompleted only when a handler is attached.
        /// </summary>
        private void OnUpdateItemsFolderOperationCompleted(object arg) {
            if ((this.UpdateItemsFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw completion values without changing them.
                this.UpdateItemsFolderCompleted(this, new UpdateItemsFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Addresses items by source and target path strings instead of IDs, and shares the
        /// UpdateFolderOptions type with UpdateItemsFolder.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/MoveFolderItems", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] MoveFolderItems(long accountID, string sourcePath, string targetPath, global::SelraNia.Common.Types.UpdateFolderOptions options) {
            // Order accountID, sourcePath, targetPath, options must match the signature; swapping
            // the two strings would not be caught here since both are strings.
            object[] results = this.Invoke("MoveFolderItems", new object[] {
                        accountID,
                        sourcePath,
                        targetPath,
                        options});
            // Returns index 0 as the data set array.
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Begin half; pair with EndMoveFolderItems.
        /// </summary>
        public System.IAsyncResult BeginMoveFolderItems(long accountID, string sourcePath, string targetPath, global::SelraNia.Common.Types.UpdateFolderOptions options, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MoveFolderItems", new object[] {
                        accountID,
                        sourcePath,
                        targetPath,
                        options}, callback, asyncState);
        }
        
        /// <summary>
        /// Unpacks the reply array once the asynchronous move has finished.
        /// </summary>
        public global::SelraNia.Common.ClientDataSets.CDocDataSet[] EndMoveFolderItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((global::SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void MoveFolderItemsAsync(long accountID, string sourcePath, string targetPath, global::SelraNia.Common.Types.UpdateFolderOptions options) {
            this.MoveFolderItemsAsync(accountID, sourcePath, targetPath, options, null);
        }
        
        public void MoveFolderItemsAsync(long accountID, string sourcePath, string targetPath, global::SelraNia.Common.Types.UpdateFolderOptions options, object userState) {
            // Creates the completion delegate on first use and keeps it.
            if ((this.MoveFolderItemsOperationCompleted == null)) {
                this.MoveFolderItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMoveFolderItemsOperationCompleted);
            }
            // Queues the move request with the cached callback.
            this.InvokeAsync("MoveFolderItems", new object[] {
                        accountID,
                        sourcePath,
                        targetPath,
                        options}, this.MoveFolderItemsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises MoveFolderItemsCompleted only when subscribed; otherwise the outcome is dropped.
        /// </summary>
        private void OnMoveFolderItemsOperationCompleted(object arg) {
            if ((this.MoveFolderItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes Results, Error, Cancelled and UserState into the typed args unchanged.
                this.MoveFolderItemsCompleted(this, new MoveFolderItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }

    #pragma warning restore 1591
}
