/*
 * Client-side SOAP proxy calls for publishing documents, fetching newer versions, previews,
 * starting items, activities, email sending, folder moves, key-field lookups, influencing values
 * and calendar references. Each call funnels into the inherited Invoke family, passing an
 * operation name string and an object array of arguments. Blocking methods call Invoke and cast
 * element 0 of the returned array. Begin/End pairs wrap BeginInvoke and EndInvoke for the
 * IAsyncResult pattern, and the XxxAsync overloads start an event-based call through InvokeAsync.
 * For the event style, each operation lazily creates one cached SendOrPostCallback that routes
 * completion to a private OnXxxOperationCompleted method, which repackages
 * InvokeCompletedEventArgs into a typed args object and raises the public XxxCompleted event. The
 * name string must match a proxy method carrying a SoapDocumentMethodAttribute, because that
 * attribute supplies the SOAP action, namespaces and wrapped literal layout.
 */
namespace SelraNia.Client.Web.WSDocAPI {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    public partial class DocAPI : ABSoapHttpClientProtocolProgressNotifier {
        
        /// <remarks/>
        public void UpdateDocsSchedulingAsync(long accountID, SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[] data, object userState) {
            // The completion delegate is built on the first call only and cached in the field, so
            // later calls of this operation reuse the same instance instead of allocating a new
            // one each time.
            if ((this.UpdateDocsSchedulingOperationCompleted == null)) {
                // Binds the cached callback to the private handler below, which InvokeAsync posts
                // back to the synchronization context current when the call was started, such as a
                // UI thread.
                this.UpdateDocsSchedulingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateDocsSchedulingOperationCompleted);
            }
            // Arguments go into the array in the server operation's parameter order, accountID
            // then data. userState comes back untouched as UserState in the completed event, so
            // callers can match a completion to the call that started it.
            this.InvokeAsync("UpdateDocsScheduling", new object[] {
                        accountID,
                        data}, this.UpdateDocsSchedulingOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once per finished UpdateDocsScheduling request, whether it succeeded, faulted or
        /// was cancelled. arg is the InvokeCompletedEventArgs that the base class built for that
        /// call.
        /// </summary>
        private void OnUpdateDocsSchedulingOperationCompleted(object arg) {
            // With no subscriber attached, the outcome is dropped here, including any Error,
            // without being raised or thrown to anyone.
            if ((this.UpdateDocsSchedulingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies Results, Error, Cancelled and UserState into a typed args object and
                // raises the event with this proxy as sender, so a handler sees a failure through
                // the Error property rather than as a thrown exception.
                this.UpdateDocsSchedulingCompleted(this, new UpdateDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PublishDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] PublishDocs(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] docs) {
            // Blocks the calling thread until the response arrives. A SOAP fault or transport
            // failure surfaces as an exception from Invoke, not as a return value, so callers must
            // catch to learn that publishing failed.
            object[] results = this.Invoke("PublishDocs", new object[] {
                        accountID,
                        docs});
            // results holds the deserialized outputs, with the return value at index 0 because the
            // operation has no out parameters. If the response carries no value, the cast yields
            // null rather than an empty array.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishDocs(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] docs, System.AsyncCallback callback, object asyncState) {
            // Starts the same PublishDocs request without blocking and returns at once. The
            // returned IAsyncResult must later be passed to EndPublishDocs to collect the result
            // or the exception, and callback is not marshalled back to a UI thread.
            return this.BeginInvoke("PublishDocs", new object[] {
                        accountID,
                        docs}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndPublishDocs(System.IAsyncResult asyncResult) {
            // Waits for the request begun by BeginPublishDocs and rethrows any fault it produced.
            // The IAsyncResult should come from BeginPublishDocs, so that element 0 holds the
            // CDocDataSet array this cast expects.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void PublishDocsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] docs) {
            // Convenience overload that passes null as userState, so UserState in
            // PublishDocsCompleted is null and calls started this way cannot be told apart by
            // their state.
            this.PublishDocsAsync(accountID, docs, null);
        }
        
        /// <remarks/>
        public void PublishDocsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] docs, object userState) {
            // Same lazy creation as for the other operations. The check keeps one callback per
            // operation, so the handler that raises PublishDocsCompleted is bound at most once per
            // proxy instance.
            if ((this.PublishDocsOperationCompleted == null)) {
                this.PublishDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishDocsOperationCompleted);
            }
            // The string selects the metadata of PublishDocs above: its wrapped, literal binding
            // puts accountID and docs as child elements of one request wrapper, and each docs
            // entry is serialized as an element named CDocDataSet.
            this.InvokeAsync("PublishDocs", new object[] {
                        accountID,
                        docs}, this.PublishDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the outcome of an event-based PublishDocs call after it completes on the
        /// captured context.
        /// </summary>
        private void OnPublishDocsOperationCompleted(object arg) {
            // Skipping the raise when nobody listens means a failed publish started through
            // PublishDocsAsync goes unnoticed unless a handler is attached before the call
            // finishes.
            if ((this.PublishDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw results in PublishDocsCompletedEventArgs so subscribers read a
                // typed result, together with Error, Cancelled and the caller's userState.
                this.PublishDocsCompleted(this, new PublishDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetNewestVersionsMTDs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.EntityIDDataSet GetNewestVersionsMTDs(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            // Sends userID and the exisitingItemsAndTimeStamps dataset as one wrapped request and
            // blocks for the reply. The dataset is serialized as it stands when Invoke runs, so
            // later edits to it on the client do not travel.
            object[] results = this.Invoke("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps});
            // Element 0 is a dataset built from the response, a separate object from the one
            // passed in. The caller's exisitingItemsAndTimeStamps is not updated in place.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetNewestVersionsMTDs(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start of GetNewestVersionsMTDs. asyncState is returned on the
            // IAsyncResult for the caller's own use and is not sent to the server.
            return this.BeginInvoke("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetNewestVersionsMTDs(System.IAsyncResult asyncResult) {
            // Pairs with BeginGetNewestVersionsMTDs and blocks if the call has not finished yet.
            // Exceptions from the request are raised here, not at Begin time.
            object[] results = this.EndInvoke(asyncResult);
            // Casts to EntityIDDataSet, the return type shared with the blocking
            // GetNewestVersionsMTDs, so both styles yield the same shape of result.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetNewestVersionsMTDsAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            // Delegates with a null userState, leaving the completed event's UserState empty for
            // calls made through this overload.
            this.GetNewestVersionsMTDsAsync(userID, exisitingItemsAndTimeStamps, null);
        }
        
        /// <remarks/>
        public void GetNewestVersionsMTDsAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, object userState) {
            // Lazily creates the completion callback for this operation, kept separate from the
            // callback of the Thick variant below so that each raises its own event.
            if ((this.GetNewestVersionsMTDsOperationCompleted == null)) {
                this.GetNewestVersionsMTDsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewestVersionsMTDsOperationCompleted);
            }
            // Argument order is userID then exisitingItemsAndTimeStamps, mirroring the signature
            // of GetNewestVersionsMTDs; the object array carries no names, so order alone decides
            // which element each value fills.
            this.InvokeAsync("GetNewestVersionsMTDs", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, this.GetNewestVersionsMTDsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based GetNewestVersionsMTDs call; arg is always the
        /// InvokeCompletedEventArgs produced by InvokeAsync.
        /// </summary>
        private void OnGetNewestVersionsMTDsOperationCompleted(object arg) {
            if ((this.GetNewestVersionsMTDsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetNewestVersionsMTDsCompleted with typed args; a subscriber should check
                // Error and Cancelled before using the result.
                this.GetNewestVersionsMTDsCompleted(this, new GetNewestVersionsMTDsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetNewestVersionsMTDsThick", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] GetNewestVersionsMTDsThick(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            // Takes the same two arguments as GetNewestVersionsMTDs but names the
            // GetNewestVersionsMTDsThick operation, whose metadata expects a response array of
            // CDocDataSet items rather than an EntityIDDataSet.
            object[] results = this.Invoke("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps});
            // The return attribute names each response item CDocDataSet, and the serializer uses
            // that name to rebuild the array that is cast here.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetNewestVersionsMTDsThick(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of the Thick variant. Its IAsyncResult must be ended with
            // EndGetNewestVersionsMTDsThick, not with the plain EndGetNewestVersionsMTDs, because
            // the result types differ.
            return this.BeginInvoke("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndGetNewestVersionsMTDsThick(System.IAsyncResult asyncResult) {
            // Blocks until the Thick request completes and rethrows a fault or transport error as
            // an exception.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void GetNewestVersionsMTDsThickAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps) {
            // Null userState overload for the Thick variant; UserState in its completed event is
            // then null.
            this.GetNewestVersionsMTDsThickAsync(userID, exisitingItemsAndTimeStamps, null);
        }
        
        /// <remarks/>
        public void GetNewestVersionsMTDsThickAsync(long userID, SelraNia.Common.DataSets.EntityIDDataSet exisitingItemsAndTimeStamps, object userState) {
            // The Thick variant keeps its own cached callback, so its completions reach
            // OnGetNewestVersionsMTDsThickOperationCompleted and never the handler of the plain
            // variant.
            if ((this.GetNewestVersionsMTDsThickOperationCompleted == null)) {
                this.GetNewestVersionsMTDsThickOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewestVersionsMTDsThickOperationCompleted);
            }
            // Packs userID and exisitingItemsAndTimeStamps in the same order as the blocking
            // GetNewestVersionsMTDsThick call.
            this.InvokeAsync("GetNewestVersionsMTDsThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps}, this.GetNewestVersionsMTDsThickOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles completion of an event-based GetNewestVersionsMTDsThick call.
        /// </summary>
        private void OnGetNewestVersionsMTDsThickOperationCompleted(object arg) {
            if ((this.GetNewestVersionsMTDsThickCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetNewestVersionsMTDsThickCompleted with typed args carrying the
                // CDocDataSet array result or the error.
                this.GetNewestVersionsMTDsThickCompleted(this, new GetNewestVersionsMTDsThickCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocPreview", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDocPreview(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo) {
            // Three arguments in signature order: GetDocPreview(9, ds, "en-US") builds the array
            // {9L, ds, "en-US"}, so the service receives accountID 9, the dataset and the culture
            // text. The culture string is passed through unparsed.
            object[] results = this.Invoke("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo});
            // The preview comes back as a single string at index 0; a response with no value gives
            // null after the cast.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocPreview(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetDocPreview start with the same three-argument packing as the
            // blocking call.
            return this.BeginInvoke("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetDocPreview(System.IAsyncResult asyncResult) {
            // Collects the preview string of a call begun by BeginGetDocPreview, blocking if it is
            // still running and rethrowing its failure.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetDocPreviewAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo) {
            // Forwards with a null userState, so the completed event cannot tell concurrent
            // preview calls apart by state.
            this.GetDocPreviewAsync(accountID, ds, cultureInfo, null);
        }
        
        /// <remarks/>
        public void GetDocPreviewAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo, object userState) {
            // Creates the preview completion callback on first use only.
            if ((this.GetDocPreviewOperationCompleted == null)) {
                this.GetDocPreviewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPreviewOperationCompleted);
            }
            // ds is serialized at the moment InvokeAsync runs, so changes made to it while the
            // request is in flight do not affect what the server received.
            this.InvokeAsync("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo}, this.GetDocPreviewOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles completion of an event-based GetDocPreview call on the captured context.
        /// </summary>
        private void OnGetDocPreviewOperationCompleted(object arg) {
            if ((this.GetDocPreviewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetDocPreviewCompleted with the preview string result wrapped in typed
                // args.
                this.GetDocPreviewCompleted(this, new GetDocPreviewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/StartItem", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] StartItem(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds) {
            // Sends one dataset and receives an array: a single cds goes out, and the server's
            // reply may hold several CDocDataSet items, each unwrapped from an element of that
            // name.
            object[] results = this.Invoke("StartItem", new object[] {
                        accountID,
                        cds});
            // Element 0 is cast to the CDocDataSet array, which the caller receives as new objects
            // separate from cds.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginStartItem(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds, System.AsyncCallback callback, object asyncState) {
            // Asynchronous StartItem start; pair it with EndStartItem using the returned
            // IAsyncResult.
            return this.BeginInvoke("StartItem", new object[] {
                        accountID,
                        cds}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndStartItem(System.IAsyncResult asyncResult) {
            // Waits for StartItem to finish and rethrows any error the request raised.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void StartItemAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds) {
            // Null userState overload of StartItemAsync.
            this.StartItemAsync(accountID, cds, null);
        }
        
        /// <remarks/>
        public void StartItemAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds, object userState) {
            // Creates the StartItem completion callback on first use and keeps it for later calls.
            if ((this.StartItemOperationCompleted == null)) {
                this.StartItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartItemOperationCompleted);
            }
            // Packs accountID and cds in signature order for the StartItem operation.
            this.InvokeAsync("StartItem", new object[] {
                        accountID,
                        cds}, this.StartItemOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based StartItem call.
        /// </summary>
        private void OnStartItemOperationCompleted(object arg) {
            if ((this.StartItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises StartItemCompleted with the array result, Error, Cancelled and the
                // caller's userState.
                this.StartItemCompleted(this, new StartItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetItemActivities", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.ClientDataSets.CDocDataSet GetItemActivities(long accountID, long docID) {
            // GetItemActivities and GetUserActivities have identical signatures and result types,
            // so only this name string decides which server operation runs; a copied string here
            // would silently call the other one.
            object[] results = this.Invoke("GetItemActivities", new object[] {
                        accountID,
                        docID});
            // Returns one CDocDataSet, not an array, unlike StartItem and PublishDocs.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetItemActivities(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetItemActivities start; the two long arguments go in the order
            // accountID, docID.
            return this.BeginInvoke("GetItemActivities", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet EndGetItemActivities(System.IAsyncResult asyncResult) {
            // Ends a GetItemActivities call and blocks until its dataset is available.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetItemActivitiesAsync(long accountID, long docID) {
            // Null userState overload of GetItemActivitiesAsync.
            this.GetItemActivitiesAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetItemActivitiesAsync(long accountID, long docID, object userState) {
            // Creates the GetItemActivities completion callback on first use.
            if ((this.GetItemActivitiesOperationCompleted == null)) {
                this.GetItemActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemActivitiesOperationCompleted);
            }
            // Because accountID and docID are both long, swapping them compiles without complaint
            // and sends each value in the other's element.
            this.InvokeAsync("GetItemActivities", new object[] {
                        accountID,
                        docID}, this.GetItemActivitiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based GetItemActivities call.
        /// </summary>
        private void OnGetItemActivitiesOperationCompleted(object arg) {
            if ((this.GetItemActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetItemActivitiesCompleted with the single dataset result in typed args.
                this.GetItemActivitiesCompleted(this, new GetItemActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserActivities", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.ClientDataSets.CDocDataSet GetUserActivities(long accountID, long docID) {
            // Same accountID and docID packing as GetItemActivities, but addressed to the
            // GetUserActivities operation through this name.
            object[] results = this.Invoke("GetUserActivities", new object[] {
                        accountID,
                        docID});
            // The single CDocDataSet at index 0 is the whole result; there are no out parameters.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUserActivities(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetUserActivities start, ended with EndGetUserActivities.
            return this.BeginInvoke("GetUserActivities", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet EndGetUserActivities(System.IAsyncResult asyncResult) {
            // Blocks until GetUserActivities completes and rethrows its error.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserActivitiesAsync(long accountID, long docID) {
            // Null userState overload of GetUserActivitiesAsync.
            this.GetUserActivitiesAsync(accountID, docID, null);
        }
        
        /// <remarks/>
        public void GetUserActivitiesAsync(long accountID, long docID, object userState) {
            // Creates the GetUserActivities completion callback on first use, separate from the
            // item-activities callback.
            if ((this.GetUserActivitiesOperationCompleted == null)) {
                this.GetUserActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserActivitiesOperationCompleted);
            }
            // Packs accountID then docID, matching the blocking GetUserActivities call.
            this.InvokeAsync("GetUserActivities", new object[] {
                        accountID,
                        docID}, this.GetUserActivitiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based GetUserActivities call.
        /// </summary>
        private void OnGetUserActivitiesOperationCompleted(object arg) {
            if ((this.GetUserActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetUserActivitiesCompleted with the typed result.
                this.GetUserActivitiesCompleted(this, new GetUserActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SendItemByEmail", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] SendItemByEmail(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] items, SelraNia.Common.Types.SendEmailOptions[] options) {
            // items carries the CDocDataSet item-name attribute, but options has none, so its
            // entries take the serializer's default element naming for SendEmailOptions. The proxy
            // does not check that the two arrays have matching lengths.
            object[] results = this.Invoke("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options});
            // The reply is an array of CDocDataSet items cast from element 0, returned as new
            // objects rather than as updates to items.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSendItemByEmail(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] items, SelraNia.Common.Types.SendEmailOptions[] options, System.AsyncCallback callback, object asyncState) {
            // Non-blocking SendItemByEmail start with accountID, items and options in that order.
            return this.BeginInvoke("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndSendItemByEmail(System.IAsyncResult asyncResult) {
            // Ends a SendItemByEmail call; a server fault during sending is rethrown here.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void SendItemByEmailAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] items, SelraNia.Common.Types.SendEmailOptions[] options) {
            // Null userState overload of SendItemByEmailAsync.
            this.SendItemByEmailAsync(accountID, items, options, null);
        }
        
        /// <remarks/>
        public void SendItemByEmailAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] items, SelraNia.Common.Types.SendEmailOptions[] options, object userState) {
            // Creates the SendItemByEmail completion callback on first use.
            if ((this.SendItemByEmailOperationCompleted == null)) {
                this.SendItemByEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendItemByEmailOperationCompleted);
            }
            // Same three-argument packing as the blocking SendItemByEmail call; the arrays are
            // serialized as they stand when this line runs.
            this.InvokeAsync("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options}, this.SendItemByEmailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based SendItemByEmail call.
        /// </summary>
        private void OnSendItemByEmailOperationCompleted(object arg) {
            if ((this.SendItemByEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises SendItemByEmailCompleted with the returned dataset array or the error.
                this.SendItemByEmailCompleted(this, new SendItemByEmailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateItemsFolder", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] UpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, SelraNia.Common.Types.UpdateFolderOptions options) {
            // itemIDs and fullPaths are sent as two independent arrays, and nothing here relates
            // their lengths or entries. The options object goes as a fourth element after them.
            object[] results = this.Invoke("UpdateItemsFolder", new object[] {
                        accountID,
                        itemIDs,
                        fullPaths,
                        options});
            // Element 0 is the CDocDataSet array returned by the folder update.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, SelraNia.Common.Types.UpdateFolderOptions options, System.AsyncCallback callback, object asyncState) {
            // Non-blocking UpdateItemsFolder start with the same four-argument order.
            return this.BeginInvoke("UpdateItemsFolder", new object[] {
                        accountID,
                        itemIDs,
                        fullPaths,
                        options}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndUpdateItemsFolder(System.IAsyncResult asyncResult) {
            // Blocks until UpdateItemsFolder finishes and rethrows its failure.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void UpdateItemsFolderAsync(long accountID, long[] itemIDs, string[] fullPaths, SelraNia.Common.Types.UpdateFolderOptions options) {
            // Null userState overload of UpdateItemsFolderAsync.
            this.UpdateItemsFolderAsync(accountID, itemIDs, fullPaths, options, null);
        }
        
        /// <remarks/>
        public void UpdateItemsFolderAsync(long accountID, long[] itemIDs, string[] fullPaths, SelraNia.Common.Types.UpdateFolderOptions options, object userState) {
            // Creates the UpdateItemsFolder completion callback on first use.
            if ((this.UpdateItemsFolderOperationCompleted == null)) {
                this.UpdateItemsFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateItemsFolderOperationCompleted);
            }
            // Packs accountID, itemIDs, fullPaths and options in signature order for the
            // UpdateItemsFolder operation.
            this.InvokeAsync("UpdateItemsFolder", new object[] {
                        accountID,
                        itemIDs,
                        fullPaths,
                        options}, this.UpdateItemsFolderOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based UpdateItemsFolder call.
        /// </summary>
        private void OnUpdateItemsFolderOperationCompleted(object arg) {
            if ((this.UpdateItemsFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises UpdateItemsFolderCompleted with the typed array result.
                this.UpdateItemsFolderCompleted(this, new UpdateItemsFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/MoveFolderItems", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] MoveFolderItems(long accountID, string sourcePath, string targetPath, SelraNia.Common.Types.UpdateFolderOptions options) {
            // sourcePath and targetPath are both strings, so reversing them compiles and sends the
            // move in the opposite direction; their order in this array is the only thing that
            // tells them apart.
            object[] results = this.Invoke("MoveFolderItems", new object[] {
                        accountID,
                        sourcePath,
                        targetPath,
                        options});
            // Returns the CDocDataSet array the server sends back for the move, cast from element
            // 0.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginMoveFolderItems(long accountID, string sourcePath, string targetPath, SelraNia.Common.Types.UpdateFolderOptions options, System.AsyncCallback callback, object asyncState) {
            // Non-blocking MoveFolderItems start; keep the sourcePath-before-targetPath order used
            // by the blocking call.
            return this.BeginInvoke("MoveFolderItems", new object[] {
                        accountID,
                        sourcePath,
                        targetPath,
                        options}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndMoveFolderItems(System.IAsyncResult asyncResult) {
            // Ends a MoveFolderItems call, blocking until it is done.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        public void MoveFolderItemsAsync(long accountID, string sourcePath, string targetPath, SelraNia.Common.Types.UpdateFolderOptions options) {
            // Null userState overload of MoveFolderItemsAsync.
            this.MoveFolderItemsAsync(accountID, sourcePath, targetPath, options, null);
        }
        
        /// <remarks/>
        public void MoveFolderItemsAsync(long accountID, string sourcePath, string targetPath, SelraNia.Common.Types.UpdateFolderOptions options, object userState) {
            // Creates the MoveFolderItems completion callback on first use.
            if ((this.MoveFolderItemsOperationCompleted == null)) {
                this.MoveFolderItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMoveFolderItemsOperationCompleted);
            }
            // Same four-argument order as the blocking MoveFolderItems call.
            this.InvokeAsync("MoveFolderItems", new object[] {
                        accountID,
                        sourcePath,
                        targetPath,
                        options}, this.MoveFolderItemsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based MoveFolderItems call.
        /// </summary>
        private void OnMoveFolderItemsOperationCompleted(object arg) {
            if ((this.MoveFolderItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises MoveFolderItemsCompleted with the typed result.
                this.MoveFolderItemsCompleted(this, new MoveFolderItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsByKeyField", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.Entities.Objects.LimitedDoc[] GetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays) {
            // Six arguments packed by position. GetDocsByKeyField(7, 12, 3, 40, "A-1", 30) becomes
            // {7L, 12L, 3L, 40L, "A-1", 30L}, filling accountID, docID, typeID, fieldID, value and
            // lastXDays in turn. The four adjacent longs mean a reorder still compiles.
            object[] results = this.Invoke("GetDocsByKeyField", new object[] {
                        accountID,
                        docID,
                        typeID,
                        fieldID,
                        value,
                        lastXDays});
            // Element 0 is cast to a LimitedDoc array rather than CDocDataSet, so this call
            // returns a different result type from the document calls above.
            return ((SelraNia.Common.Entities.Objects.LimitedDoc[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetDocsByKeyField start with the same six-position packing.
            return this.BeginInvoke("GetDocsByKeyField", new object[] {
                        accountID,
                        docID,
                        typeID,
                        fieldID,
                        value,
                        lastXDays}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.Entities.Objects.LimitedDoc[] EndGetDocsByKeyField(System.IAsyncResult asyncResult) {
            // Blocks until GetDocsByKeyField completes and returns its LimitedDoc array.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.Entities.Objects.LimitedDoc[])(results[0]));
        }
        
        /// <remarks/>
        public void GetDocsByKeyFieldAsync(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays) {
            // Null userState overload of GetDocsByKeyFieldAsync.
            this.GetDocsByKeyFieldAsync(accountID, docID, typeID, fieldID, value, lastXDays, null);
        }
        
        /// <remarks/>
        public void GetDocsByKeyFieldAsync(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays, object userState) {
            // Creates the GetDocsByKeyField completion callback on first use.
            if ((this.GetDocsByKeyFieldOperationCompleted == null)) {
                this.GetDocsByKeyFieldOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsByKeyFieldOperationCompleted);
            }
            // Mirrors the blocking call's argument order exactly; all six values are boxed into
            // the object array before sending.
            this.InvokeAsync("GetDocsByKeyField", new object[] {
                        accountID,
                        docID,
                        typeID,
                        fieldID,
                        value,
                        lastXDays}, this.GetDocsByKeyFieldOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based GetDocsByKeyField call.
        /// </summary>
        private void OnGetDocsByKeyFieldOperationCompleted(object arg) {
            if ((this.GetDocsByKeyFieldCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetDocsByKeyFieldCompleted with the LimitedDoc array result.
                this.GetDocsByKeyFieldCompleted(this, new GetDocsByKeyFieldCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetInfluencingValues", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.Excel.InfluencingField GetInfluencingValues(long accountID, SelraNia.Common.Excel.InfluencingField values) {
            // Sends an InfluencingField and receives one back. The reply is deserialized into a
            // new object, so server-side changes reach the caller only through the return value,
            // never through the passed values instance.
            object[] results = this.Invoke("GetInfluencingValues", new object[] {
                        accountID,
                        values});
            // Casts element 0 to InfluencingField, the same type that was sent.
            return ((SelraNia.Common.Excel.InfluencingField)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetInfluencingValues(long accountID, SelraNia.Common.Excel.InfluencingField values, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetInfluencingValues start.
            return this.BeginInvoke("GetInfluencingValues", new object[] {
                        accountID,
                        values}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.Excel.InfluencingField EndGetInfluencingValues(System.IAsyncResult asyncResult) {
            // Ends a GetInfluencingValues call and rethrows any error.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.Excel.InfluencingField)(results[0]));
        }
        
        /// <remarks/>
        public void GetInfluencingValuesAsync(long accountID, SelraNia.Common.Excel.InfluencingField values) {
            // Null userState overload of GetInfluencingValuesAsync.
            this.GetInfluencingValuesAsync(accountID, values, null);
        }
        
        /// <remarks/>
        public void GetInfluencingValuesAsync(long accountID, SelraNia.Common.Excel.InfluencingField values, object userState) {
            // Creates the GetInfluencingValues completion callback on first use.
            if ((this.GetInfluencingValuesOperationCompleted == null)) {
                this.GetInfluencingValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInfluencingValuesOperationCompleted);
            }
            // Packs accountID and values in signature order.
            this.InvokeAsync("GetInfluencingValues", new object[] {
                        accountID,
                        values}, this.GetInfluencingValuesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based GetInfluencingValues call.
        /// </summary>
        private void OnGetInfluencingValuesOperationCompleted(object arg) {
            if ((this.GetInfluencingValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetInfluencingValuesCompleted with the returned InfluencingField.
                this.GetInfluencingValuesCompleted(this, new GetInfluencingValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsByCalendarReference", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[] GetDocsByCalendarReference(long accountID, string calendarReference) {
            // Looks up by a calendarReference string and returns CalendarReferenceItem entries,
            // the same item type that UpdateDocsSchedulingAsync sends, so results can be sent back
            // through that call.
            object[] results = this.Invoke("GetDocsByCalendarReference", new object[] {
                        accountID,
                        calendarReference});
            // Element 0 is cast to a CalendarReferenceItem array.
            return ((SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocsByCalendarReference(long accountID, string calendarReference, System.AsyncCallback callback, object asyncState) {
            // Non-blocking GetDocsByCalendarReference start.
            return this.BeginInvoke("GetDocsByCalendarReference", new object[] {
                        accountID,
                        calendarReference}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[] EndGetDocsByCalendarReference(System.IAsyncResult asyncResult) {
            // Blocks until GetDocsByCalendarReference completes and returns its array.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[])(results[0]));
        }
        
        /// <remarks/>
        public void GetDocsByCalendarReferenceAsync(long accountID, string calendarReference) {
            // Null userState overload of GetDocsByCalendarReferenceAsync.
            this.GetDocsByCalendarReferenceAsync(accountID, calendarReference, null);
        }
        
        /// <remarks/>
        public void GetDocsByCalendarReferenceAsync(long accountID, string calendarReference, object userState) {
            // Creates the GetDocsByCalendarReference completion callback on first use.
            if ((this.GetDocsByCalendarReferenceOperationCompleted == null)) {
                this.GetDocsByCalendarReferenceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsByCalendarReferenceOperationCompleted);
            }
            // Packs accountID then calendarReference.
            this.InvokeAsync("GetDocsByCalendarReference", new object[] {
                        accountID,
                        calendarReference}, this.GetDocsByCalendarReferenceOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based GetDocsByCalendarReference call.
        /// </summary>
        private void OnGetDocsByCalendarReferenceOperationCompleted(object arg) {
            if ((this.GetDocsByCalendarReferenceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetDocsByCalendarReferenceCompleted with the typed array result.
                this.GetDocsByCalendarReferenceCompleted(this, new GetDocsByCalendarReferenceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsCalendarReferenceByUserID", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[] GetDocsCalendarReferenceByUserID(long accountID) {
            // The only argument is accountID, so the array has a single element; the operation is
            // chosen purely by this name string.
            object[] results = this.Invoke("GetDocsCalendarReferenceByUserID", new object[] {
                        accountID});
            // Returns CalendarReferenceItem entries, the same type as GetDocsByCalendarReference,
            // cast from element 0.
            return ((SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDocsCalendarReferenceByUserID(long accountID, System.AsyncCallback callback, object asyncState) {
            // Non-blocking start with the one-element argument array.
            return this.BeginInvoke("GetDocsCalendarReferenceByUserID", new object[] {
                        accountID}, callback, asyncState);
        }
        
        /// <remarks/>
        public SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[] EndGetDocsCalendarReferenceByUserID(System.IAsyncResult asyncResult) {
            // Blocks until GetDocsCalendarReferenceByUserID completes and rethrows its error.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.Entities.Objects.Appointment.CalendarReferenceItem[])(results[0]));
        }
        
        /// <remarks/>
        public void GetDocsCalendarReferenceByUserIDAsync(long accountID) {
            // Null userState overload of GetDocsCalendarReferenceByUserIDAsync.
            this.GetDocsCalendarReferenceByUserIDAsync(accountID, null);
        }
        
        /// <remarks/>
        public void GetDocsCalendarReferenceByUserIDAsync(long accountID, object userState) {
            // Creates this operation's completion callback on first use.
            if ((this.GetDocsCalendarReferenceByUserIDOperationCompleted == null)) {
                this.GetDocsCalendarReferenceByUserIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsCalendarReferenceByUserIDOperationCompleted);
            }
            // Single-argument packing matching the blocking call.
            this.InvokeAsync("GetDocsCalendarReferenceByUserID", new object[] {
                        accountID}, this.GetDocsCalendarReferenceByUserIDOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based GetDocsCalendarReferenceByUserID call.
        /// </summary>
        private void OnGetDocsCalendarReferenceByUserIDOperationCompleted(object arg) {
            if ((this.GetDocsCalendarReferenceByUserIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetDocsCalendarReferenceByUserIDCompleted with the typed result.
                this.GetDocsCalendarReferenceByUserIDCompleted(this, new GetDocsCalendarReferenceByUserIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddDocActivity", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.ActivityDataSet AddDocActivity(long accountID, long entityID, SelraNia.Common.Types.ActivityTypeEnum activityType, string description, string richDescription, object[] parameters) {
            // activityType is an enum, which the XML serializer writes by member name. Each entry
            // of the object array parameters is written with its runtime type, so it must be a
            // type the serializer can handle as an untyped value, or the call fails before
            // sending.
            object[] results = this.Invoke("AddDocActivity", new object[] {
                        accountID,
                        entityID,
                        activityType,
                        description,
                        richDescription,
                        parameters});
            // Element 0 is the ActivityDataSet built from the server's reply.
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        /// <summary>
        /// IAsyncResult counterpart of AddDocActivity; the same six arguments are sent, and the
        /// result is collected with EndAddDocActivity.
        /// </summary>
        public System.IAsyncResult BeginAddDocActivity(long accountID, long entityID, SelraNia.Common.Types.ActivityTypeEnum activityType, string description, string richDescription, object[] parameters, System.AsyncCallback callback, object asyncState) {
            // Uses the AddDocActivity name, so the request takes its shape from the attribute on
            // the blocking AddDocActivity method.
            return this.BeginInvoke("AddDocActivity", new object[] {
                        accountID,
                        entityID,
                        activityType,
                        description,
                        richDescription,
                        parameters}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes a call started by BeginAddDocActivity, blocking until done and rethrowing any
        /// failure.
        /// </summary>
        public SelraNia.Common.DataSets.ActivityDataSet EndAddDocActivity(System.IAsyncResult asyncResult) {
            // Waits for the response and takes the outputs of the call identified by asyncResult.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        /// <summary>
        /// Event-based AddDocActivity with no caller state; UserState in AddDocActivityCompleted is
        /// then null.
        /// </summary>
        public void AddDocActivityAsync(long accountID, long entityID, SelraNia.Common.Types.ActivityTypeEnum activityType, string description, string richDescription, object[] parameters) {
            // Forwards all six arguments unchanged, adding null as userState.
            this.AddDocActivityAsync(accountID, entityID, activityType, description, richDescription, parameters, null);
        }
        
        /// <summary>
        /// Event-based AddDocActivity that returns immediately; the result arrives through
        /// AddDocActivityCompleted carrying userState.
        /// </summary>
        public void AddDocActivityAsync(long accountID, long entityID, SelraNia.Common.Types.ActivityTypeEnum activityType, string description, string richDescription, object[] parameters, object userState) {
            // Creates the AddDocActivity completion callback on first use and reuses it
            // afterwards.
            if ((this.AddDocActivityOperationCompleted == null)) {
                this.AddDocActivityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDocActivityOperationCompleted);
            }
            // Six arguments in signature order; parameters is serialized as it stands when this
            // line runs.
            this.InvokeAsync("AddDocActivity", new object[] {
                        accountID,
                        entityID,
                        activityType,
                        description,
                        richDescription,
                        parameters}, this.AddDocActivityOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-based AddDocActivity call.
        /// </summary>
        private void OnAddDocActivityOperationCompleted(object arg) {
            // With no subscriber, the ActivityDataSet result or the error of this call is
            // discarded.
            if ((this.AddDocActivityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises AddDocActivityCompleted with the typed ActivityDataSet result, Error,
                // Cancelled and the caller's userState.
                this.AddDocActivityCompleted(this, new AddDocActivityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
