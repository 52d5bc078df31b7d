/*
 * Client-side SOAP proxy methods for a web service's document operations: fetching documents and
 * template lists, listing the documents in a folder, setting custom field values, linking a child
 * to a parent, attaching files, and moving documents into and out of the recycle bin. Most
 * operations come in four forms: a blocking call that passes its arguments to Invoke under the
 * operation's name and casts the first result; a Begin/End pair for IAsyncResult callers; an
 * event-based Async method; and a private handler that turns the finished call into a Completed
 * event. The event-based path keeps one SendOrPostCallback field per operation, created on first
 * use and reused afterwards. Operations that return nothing complete with plain
 * AsyncCompletedEventArgs, while the others pass Results on to a typed event-args class.
 */
namespace SelraNia.Client.Web.WSMeetingAPI {
    
    
    public partial class MeetingAPI : ABSoapHttpClientProtocol {

        /// <summary>
        /// Completion handler for the event-based PublishDocument1 call, handed to InvokeAsync as a
        /// SendOrPostCallback. It receives the finished call as a plain object and turns it into
        /// the PublishDocument1Completed event.
        /// </summary>
        private void OnPublishDocument1OperationCompleted(object arg) {
            // With no subscriber the event is null, and raising it would throw
            // NullReferenceException, so the completion is dropped instead.
            if ((this.PublishDocument1Completed != null)) {
                // The callback signature only carries object, so the argument is cast back to
                // InvokeCompletedEventArgs to reach Results, Error, Cancelled and UserState.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is passed through unopened; the typed event-args class decides how to
                // read the return value, and Error or Cancelled tells the subscriber whether
                // Results can be used.
                this.PublishDocument1Completed(this, new PublishDocument1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Blocking call that sends an account ID, an array of template infos and a level, and
        /// returns the template infos the service answers with. The attribute fixes the SOAP action
        /// and the request and response namespaces, and uses literal, wrapped encoding, so the
        /// arguments travel as child elements of one wrapper element named after the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SynchronizeTemplates", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.Meeting.DocumentTemplateInfo[] SynchronizeTemplates(long accountID, SelraNia.Common.Meeting.DocumentTemplateInfo[] infos, SelraNia.Common.Meeting.DocumentTemplateInfoLevel level) {
            // The argument array must keep the same order as the method's parameters, because the
            // values are matched to parameters by position when the request is built.
            object[] results = this.Invoke("SynchronizeTemplates", new object[] {
                        accountID,
                        infos,
                        level});
            // The single return value arrives as results[0]. A null there passes through the cast
            // and is returned as null, while a value of another type would throw
            // InvalidCastException.
            return ((SelraNia.Common.Meeting.DocumentTemplateInfo[])(results[0]));
        }
        
        /// <summary>
        /// Starts SynchronizeTemplates without blocking and returns the IAsyncResult the caller
        /// later passes to EndSynchronizeTemplates. The callback and asyncState are forwarded to
        /// BeginInvoke unchanged.
        /// </summary>
        public System.IAsyncResult BeginSynchronizeTemplates(long accountID, SelraNia.Common.Meeting.DocumentTemplateInfo[] infos, SelraNia.Common.Meeting.DocumentTemplateInfoLevel level, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SynchronizeTemplates", new object[] {
                        accountID,
                        infos,
                        level}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes a call begun by BeginSynchronizeTemplates. It must get the IAsyncResult that
        /// the Begin call returned, and it reads the template array from results[0] just as the
        /// blocking form does.
        /// </summary>
        public SelraNia.Common.Meeting.DocumentTemplateInfo[] EndSynchronizeTemplates(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.Meeting.DocumentTemplateInfo[])(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState. Completions started this way carry no
        /// state, so a handler can't tell two of them apart by UserState.
        /// </summary>
        public void SynchronizeTemplatesAsync(long accountID, SelraNia.Common.Meeting.DocumentTemplateInfo[] infos, SelraNia.Common.Meeting.DocumentTemplateInfoLevel level) {
            this.SynchronizeTemplatesAsync(accountID, infos, level, null);
        }
        
        /// <summary>
        /// Event-based form: it returns at once, and the outcome arrives later through the
        /// SynchronizeTemplatesCompleted event, raised by OnSynchronizeTemplatesOperationCompleted.
        /// </summary>
        public void SynchronizeTemplatesAsync(long accountID, SelraNia.Common.Meeting.DocumentTemplateInfo[] infos, SelraNia.Common.Meeting.DocumentTemplateInfoLevel level, object userState) {
            // The callback delegate is built on the first call only. A later call finds the field
            // non-null and reuses the same delegate instead of allocating a new one.
            if ((this.SynchronizeTemplatesOperationCompleted == null)) {
                this.SynchronizeTemplatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSynchronizeTemplatesOperationCompleted);
            }
            // userState travels with the call and comes back as UserState in the event args. For
            // example, two calls made with states "a" and "b" can be told apart when they
            // complete.
            this.InvokeAsync("SynchronizeTemplates", new object[] {
                        accountID,
                        infos,
                        level}, this.SynchronizeTemplatesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the finished SynchronizeTemplates call into the SynchronizeTemplatesCompleted
        /// event. It skips the work when no handler is attached.
        /// </summary>
        private void OnSynchronizeTemplatesOperationCompleted(object arg) {
            if ((this.SynchronizeTemplatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SynchronizeTemplatesCompleted(this, new SynchronizeTemplatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// Blocking call that sends an account ID and an EntityIDDataSet of IDs, and returns the
      /// matching documents as a DocDataSet.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet GetDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds) {
            // The whole dataset is sent as the second argument, so its contents are serialized
            // into the request body.
            object[] results = this.Invoke("GetDocs", new object[] {
                        accountID,
                        ds});
            // results[0] holds the DocDataSet from the response, cast to its declared type.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous start of GetDocs. The returned IAsyncResult is the token that EndGetDocs
        /// needs.
        /// </summary>
        public System.IAsyncResult BeginGetDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocs", new object[] {
                        accountID,
                        ds}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a BeginGetDocs call and returns the DocDataSet taken from the first result.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndGetDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Same as the three-argument overload with a null userState.
        /// </summary>
        public void GetDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds) {
            this.GetDocsAsync(accountID, ds, null);
        }
        
        /// <summary>
        /// Event-based GetDocs. The result is delivered through GetDocsCompleted instead of a
        /// return value.
        /// </summary>
        public void GetDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds, object userState) {
            // The delegate is built lazily, so the field stays null until the first GetDocsAsync
            // call.
            if ((this.GetDocsOperationCompleted == null)) {
                this.GetDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsOperationCompleted);
            }
            // The operation name here must match the one used by the blocking form, so that both
            // paths send the same SOAP message.
            this.InvokeAsync("GetDocs", new object[] {
                        accountID,
                        ds}, this.GetDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetDocsCompleted with the typed args built from the finished call, provided a
        /// handler is attached.
        /// </summary>
        private void OnGetDocsOperationCompleted(object arg) {
            if ((this.GetDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsCompleted(this, new GetDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// Blocking call for one document: it sends an account ID and a document ID and returns a
      /// DocDataSet, the same return type GetDocs uses for several IDs.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet GetDoc(long accountID, long docID) {
            // Both IDs are longs, sent in parameter order: account first, then document.
            object[] results = this.Invoke("GetDoc", new object[] {
                        accountID,
                        docID});
            // The response's single value comes back as results[0] and is returned as a
            // DocDataSet.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts GetDoc asynchronously; the callback and asyncState go to BeginInvoke unchanged.
        /// </summary>
        public System.IAsyncResult BeginGetDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a BeginGetDoc call and returns its DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndGetDoc(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the userState overload with null.
        /// </summary>
        public void GetDocAsync(long accountID, long docID) {
            this.GetDocAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Event-based GetDoc; the outcome arrives through GetDocCompleted.
        /// </summary>
        public void GetDocAsync(long accountID, long docID, object userState) {
            // Created once per proxy instance and then reused by every later GetDocAsync call.
            if ((this.GetDocOperationCompleted == null)) {
                this.GetDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocOperationCompleted);
            }
            // Posts the call together with the shared completion callback and the caller's
            // userState.
            this.InvokeAsync("GetDoc", new object[] {
                        accountID,
                        docID}, this.GetDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handler for the finished GetDoc call. The null check on GetDocCompleted keeps a call
        /// with no subscribers from throwing.
        /// </summary>
        private void OnGetDocOperationCompleted(object arg) {
            if ((this.GetDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocCompleted(this, new GetDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// First of two C# overloads named GetDocsInFolder, this one taking a single StatusEnum. Its
      /// wire identity is set by the attribute rather than the C# name: the SOAP action and the
      /// request element are GetDocsInFolder_SingleStatus, and the return element is
      /// GetDocsInFolder_SingleStatusResult. It returns an EntityIDDataSet of IDs, which can then
      /// be passed to GetDocs.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsInFolder_SingleStatus", RequestElementName="GetDocsInFolder_SingleStatus", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="GetDocsInFolder_SingleStatusResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDocsInFolder_SingleStatusResult")]
        public SelraNia.Common.DataSets.EntityIDDataSet GetDocsInFolder(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status) {
            // The name passed to Invoke is the C# method name GetDocsInFolder, which picks this
            // overload's attribute settings. The array-status overload uses GetDocsInFolder1 so
            // that the two don't clash.
            object[] results = this.Invoke("GetDocsInFolder", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        status});
            // The folder listing is returned as IDs in an EntityIDDataSet, not as full documents.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the single-status folder listing. It shares the GetDocsInFolder name with the
        /// blocking overload, so the same SOAP settings apply.
        /// </summary>
        public System.IAsyncResult BeginGetDocsInFolder(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocsInFolder", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        status}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a BeginGetDocsInFolder call and returns the EntityIDDataSet of IDs.
        /// </summary>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetDocsInFolder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Single-status event-based overload with a null userState.
        /// </summary>
        public void GetDocsInFolderAsync(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status) {
            this.GetDocsInFolderAsync(accountID, folderID, showModifyOnly, Role, status, null);
        }
        
        /// <summary>
        /// Event-based single-status listing. The array-status variant has its own method, field
        /// and event names ending in 1, so the two don't share a completion path.
        /// </summary>
        public void GetDocsInFolderAsync(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status, object userState) {
            // One callback field serves every single-status async call on this instance.
            if ((this.GetDocsInFolderOperationCompleted == null)) {
                this.GetDocsInFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsInFolderOperationCompleted);
            }
            // The five arguments go in the same order as in the blocking call: account, folder,
            // showModifyOnly, Role, status.
            this.InvokeAsync("GetDocsInFolder", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        status}, this.GetDocsInFolderOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetDocsInFolderCompleted for single-status calls only; array-status calls end in
        /// OnGetDocsInFolder1OperationCompleted.
        /// </summary>
        private void OnGetDocsInFolderOperationCompleted(object arg) {
            if ((this.GetDocsInFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsInFolderCompleted(this, new GetDocsInFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// Second GetDocsInFolder overload, taking an array of statuses. MessageName GetDocsInFolder1
      /// gives it a name distinct from the single-status overload, and the attribute maps it to the
      /// GetDocsInFolder_StatusArray action and elements. For example, passing two statuses sends
      /// both inside one request element rather than making two calls.
      /// </summary>
      [System.Web.Services.WebMethodAttribute(MessageName="GetDocsInFolder1")]
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsInFolder_StatusArray", RequestElementName="GetDocsInFolder_StatusArray", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="GetDocsInFolder_StatusArrayResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDocsInFolder_StatusArrayResult")]
        public SelraNia.Common.DataSets.EntityIDDataSet GetDocsInFolder(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses) {
            // The name GetDocsInFolder1 must match the MessageName above. Using GetDocsInFolder
            // here would pick up the single-status overload's settings instead.
            object[] results = this.Invoke("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses});
            // Returns the IDs found for any of the given statuses, as an EntityIDDataSet.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the status-array listing. It is named with a trailing 1 because a second
        /// BeginGetDocsInFolder with the same leading parameters would be confusing next to the
        /// single-status one.
        /// </summary>
        public System.IAsyncResult BeginGetDocsInFolder1(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a BeginGetDocsInFolder1 call; pass it only the IAsyncResult from that Begin method.
        /// </summary>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetDocsInFolder1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Status-array overload with a null userState.
        /// </summary>
        public void GetDocsInFolder1Async(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses) {
            this.GetDocsInFolder1Async(accountID, folderID, showModifyOnly, Role, statuses, null);
        }
        
        /// <summary>
        /// Event-based status-array listing; completion arrives on GetDocsInFolder1Completed.
        /// </summary>
        public void GetDocsInFolder1Async(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum[] statuses, object userState) {
            // Separate lazy callback field for the array variant, independent of
            // GetDocsInFolderOperationCompleted.
            if ((this.GetDocsInFolder1OperationCompleted == null)) {
                this.GetDocsInFolder1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsInFolder1OperationCompleted);
            }
            // The statuses array is passed as a single argument in the fifth position.
            this.InvokeAsync("GetDocsInFolder1", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        statuses}, this.GetDocsInFolder1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds GetDocsInFolder1CompletedEventArgs from the finished status-array call and raises
        /// the event, provided someone is listening.
        /// </summary>
        private void OnGetDocsInFolder1OperationCompleted(object arg) {
            if ((this.GetDocsInFolder1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsInFolder1Completed(this, new GetDocsInFolder1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Blocking call that sends an array of CustomFieldStruct values for one document and
        /// returns a DocDataSet from the response.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetCustomFieldValues", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet SetCustomFieldValues(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            // The customFields array is sent as one argument after the two IDs.
            object[] results = this.Invoke("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields});
            // The DocDataSet in results[0] is returned to the caller as is.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }

        /// <summary>
        /// Asynchronous start of SetCustomFieldValues with the same three arguments.
        /// </summary>
        public System.IAsyncResult BeginSetCustomFieldValues(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields}, callback, asyncState);
        }

        /// <summary>
        /// Completes BeginSetCustomFieldValues and casts the first result to DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndSetCustomFieldValues(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }

        /// <summary>
        /// Null-userState overload of the event-based call.
        /// </summary>
        public void SetCustomFieldValuesAsync(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields) {
            this.SetCustomFieldValuesAsync(accountID, docID, customFields, null);
        }

        /// <summary>
        /// Event-based SetCustomFieldValues; subscribers to SetCustomFieldValuesCompleted receive
        /// the DocDataSet through the event args.
        /// </summary>
        public void SetCustomFieldValuesAsync(long accountID, long docID, SelraNia.Common.Types.CustomFieldStruct[] customFields, object userState) {
            // Lazily built once and reused by later calls on this instance.
            if ((this.SetCustomFieldValuesOperationCompleted == null)) {
                this.SetCustomFieldValuesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetCustomFieldValuesOperationCompleted);
            }
            // Passes the arguments, the shared callback and userState to InvokeAsync, then returns
            // without waiting.
            this.InvokeAsync("SetCustomFieldValues", new object[] {
                        accountID,
                        docID,
                        customFields}, this.SetCustomFieldValuesOperationCompleted, userState);
        }

        /// <summary>
        /// Raises SetCustomFieldValuesCompleted with the call's results, error, cancellation flag
        /// and user state.
        /// </summary>
        private void OnSetCustomFieldValuesOperationCompleted(object arg) {
            if ((this.SetCustomFieldValuesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetCustomFieldValuesCompleted(this, new SetCustomFieldValuesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

      /// <summary>
      /// Blocking call that links childID to parentID within an account. copyFromParent is
      /// forwarded as a boolean; what it does is decided by the service. A DocDataSet comes back.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddToParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet AddToParent(long accountID, long parentID, long childID, bool copyFromParent) {
            // The order is account, parent, child, copyFromParent. Swapping parentID and childID
            // would still compile, since both are longs, but would send the IDs reversed.
            object[] results = this.Invoke("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent});
            // Returns the DocDataSet taken from results[0].
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Begin form of AddToParent; the parameter order matches the blocking call.
        /// </summary>
        public System.IAsyncResult BeginAddToParent(long accountID, long parentID, long childID, bool copyFromParent, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a BeginAddToParent call and returns its DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndAddToParent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// AddToParentAsync with a null userState.
        /// </summary>
        public void AddToParentAsync(long accountID, long parentID, long childID, bool copyFromParent) {
            this.AddToParentAsync(accountID, parentID, childID, copyFromParent, null);
        }
        
        /// <summary>
        /// Event-based AddToParent; completion comes through AddToParentCompleted.
        /// </summary>
        public void AddToParentAsync(long accountID, long parentID, long childID, bool copyFromParent, object userState) {
            // The shared callback field is filled on first use only.
            if ((this.AddToParentOperationCompleted == null)) {
                this.AddToParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddToParentOperationCompleted);
            }
            // The four arguments must stay in the same order as in the blocking and Begin forms.
            this.InvokeAsync("AddToParent", new object[] {
                        accountID,
                        parentID,
                        childID,
                        copyFromParent}, this.AddToParentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the finished AddToParent call into the AddToParentCompleted event when a handler
        /// is attached.
        /// </summary>
        private void OnAddToParentOperationCompleted(object arg) {
            if ((this.AddToParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddToParentCompleted(this, new AddToParentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// Blocking call that unlinks childID from parentID within an account and returns a
      /// DocDataSet.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RemoveFromParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet RemoveFromParent(long accountID, long parentID, long childID) {
            // Like AddToParent, the parent comes before the child; both are longs, so the compiler
            // won't catch a swap.
            object[] results = this.Invoke("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID});
            // The first result is cast to DocDataSet and returned.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts RemoveFromParent asynchronously and returns the token for EndRemoveFromParent.
        /// </summary>
        public System.IAsyncResult BeginRemoveFromParent(long accountID, long parentID, long childID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a BeginRemoveFromParent call and returns the DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndRemoveFromParent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Null-userState convenience overload.
        /// </summary>
        public void RemoveFromParentAsync(long accountID, long parentID, long childID) {
            this.RemoveFromParentAsync(accountID, parentID, childID, null);
        }
        
        /// <summary>
        /// Event-based RemoveFromParent; the result is delivered by RemoveFromParentCompleted.
        /// </summary>
        public void RemoveFromParentAsync(long accountID, long parentID, long childID, object userState) {
            // Lazy, one-time creation of the completion delegate.
            if ((this.RemoveFromParentOperationCompleted == null)) {
                this.RemoveFromParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveFromParentOperationCompleted);
            }
            // Sent with the shared callback and the caller's userState.
            this.InvokeAsync("RemoveFromParent", new object[] {
                        accountID,
                        parentID,
                        childID}, this.RemoveFromParentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RemoveFromParentCompleted with the typed args for the finished call.
        /// </summary>
        private void OnRemoveFromParentOperationCompleted(object arg) {
            if ((this.RemoveFromParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveFromParentCompleted(this, new RemoveFromParentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// Blocking call that moves childID from oldParentID to newParentID in one request, rather
      /// than a RemoveFromParent followed by an AddToParent. It returns a DocDataSet.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ChangeParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet ChangeParent(long accountID, long oldParentID, long newParentID, long childID) {
            // Three long IDs follow the account, in the order old parent, new parent, child. A
            // mix-up between them would not be caught at compile time.
            object[] results = this.Invoke("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID});
            // Returns the DocDataSet from results[0].
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Begin form of ChangeParent with the same argument order.
        /// </summary>
        public System.IAsyncResult BeginChangeParent(long accountID, long oldParentID, long newParentID, long childID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a BeginChangeParent call and returns its DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndChangeParent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// ChangeParentAsync with a null userState.
        /// </summary>
        public void ChangeParentAsync(long accountID, long oldParentID, long newParentID, long childID) {
            this.ChangeParentAsync(accountID, oldParentID, newParentID, childID, null);
        }
        
        /// <summary>
        /// Event-based ChangeParent; its completion goes to ChangeParentCompleted.
        /// </summary>
        public void ChangeParentAsync(long accountID, long oldParentID, long newParentID, long childID, object userState) {
            // Creates the delegate on the first call and reuses it after that.
            if ((this.ChangeParentOperationCompleted == null)) {
                this.ChangeParentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnChangeParentOperationCompleted);
            }
            // Posts the four IDs, the shared callback and userState.
            this.InvokeAsync("ChangeParent", new object[] {
                        accountID,
                        oldParentID,
                        newParentID,
                        childID}, this.ChangeParentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ChangeParentCompleted when at least one handler is attached.
        /// </summary>
        private void OnChangeParentOperationCompleted(object arg) {
            if ((this.ChangeParentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ChangeParentCompleted(this, new ChangeParentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// Blocking upload of an attachment to a document. The byte array is marked base64Binary, so
      /// it is sent as base64 text in the XML body. The operation returns nothing, so there is no
      /// result to cast.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddAttachment", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddAttachment(long accountId, long docId, string fileName, string comment, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, string displayText) {
            // The result array is not read, because the operation has no return value. A failed
            // call still surfaces from Invoke rather than through a return code.
            this.Invoke("AddAttachment", new object[] {
                        accountId,
                        docId,
                        fileName,
                        comment,
                        data,
                        displayText});
        }
        
        /// <summary>
        /// Begin form of AddAttachment. Here the data parameter has no XmlElement attribute of its
        /// own; the wire format comes from the operation's attributed blocking method.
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
        /// Waits for the upload begun by BeginAddAttachment to finish and returns nothing; any
        /// failure of the call surfaces here.
        /// </summary>
        public void EndAddAttachment(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Null-userState overload of the event-based upload.
        /// </summary>
        public void AddAttachmentAsync(long accountId, long docId, string fileName, string comment, byte[] data, string displayText) {
            this.AddAttachmentAsync(accountId, docId, fileName, comment, data, displayText, null);
        }
        
        /// <summary>
        /// Event-based upload; AddAttachmentCompleted reports when it is done.
        /// </summary>
        public void AddAttachmentAsync(long accountId, long docId, string fileName, string comment, byte[] data, string displayText, object userState) {
            // Lazily created completion delegate shared by all AddAttachmentAsync calls.
            if ((this.AddAttachmentOperationCompleted == null)) {
                this.AddAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddAttachmentOperationCompleted);
            }
            // Six arguments in the blocking form's order: account, document, file name, comment,
            // data, display text.
            this.InvokeAsync("AddAttachment", new object[] {
                        accountId,
                        docId,
                        fileName,
                        comment,
                        data,
                        displayText}, this.AddAttachmentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the upload. Because there is no return value, it uses
        /// AsyncCompletedEventArgs, which has no Results.
        /// </summary>
        private void OnAddAttachmentOperationCompleted(object arg) {
            if ((this.AddAttachmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // invokeArgs.Results is left out on purpose; only Error, Cancelled and UserState
                // matter for a void operation.
                this.AddAttachmentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// Blocking call that sends an array of document IDs to the recycle bin in one request and
      /// returns nothing. An empty array is sent as is; the service decides what that means.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/MoveToRecycle", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MoveToRecycle(long accountID, long[] docIDs) {
            // The whole docIDs array is one argument; for example, {10, 11, 12} moves three
            // documents in a single call.
            this.Invoke("MoveToRecycle", new object[] {
                        accountID,
                        docIDs});
        }
        
        /// <summary>
        /// Begin form of MoveToRecycle.
        /// </summary>
        public System.IAsyncResult BeginMoveToRecycle(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MoveToRecycle", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a BeginMoveToRecycle call; nothing is returned, so its purpose is to wait for
        /// completion and surface errors.
        /// </summary>
        public void EndMoveToRecycle(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// MoveToRecycleAsync with a null userState.
        /// </summary>
        public void MoveToRecycleAsync(long accountID, long[] docIDs) {
            this.MoveToRecycleAsync(accountID, docIDs, null);
        }
        
        /// <summary>
        /// Event-based MoveToRecycle; MoveToRecycleCompleted signals completion.
        /// </summary>
        public void MoveToRecycleAsync(long accountID, long[] docIDs, object userState) {
            // Filled once per instance and reused.
            if ((this.MoveToRecycleOperationCompleted == null)) {
                this.MoveToRecycleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMoveToRecycleOperationCompleted);
            }
            // Passes the account, the ID array, the shared callback and userState.
            this.InvokeAsync("MoveToRecycle", new object[] {
                        accountID,
                        docIDs}, this.MoveToRecycleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Void operation, so the event carries AsyncCompletedEventArgs without Results.
        /// </summary>
        private void OnMoveToRecycleOperationCompleted(object arg) {
            if ((this.MoveToRecycleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The subscriber should check Error and Cancelled, since these args carry no other
                // outcome.
                this.MoveToRecycleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// The reverse of MoveToRecycle: a blocking call that restores an array of document IDs from
      /// the recycle bin and returns nothing.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RestoreFromRecycle", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RestoreFromRecycle(long accountID, long[] docIDs) {
            // Sends the account and the ID array in one request.
            this.Invoke("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs});
        }
        
        /// <summary>
        /// Begin form of RestoreFromRecycle.
        /// </summary>
        public System.IAsyncResult BeginRestoreFromRecycle(long accountID, long[] docIDs, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for a BeginRestoreFromRecycle call to finish; there is no value to return.
        /// </summary>
        public void EndRestoreFromRecycle(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Null-userState convenience overload.
        /// </summary>
        public void RestoreFromRecycleAsync(long accountID, long[] docIDs) {
            this.RestoreFromRecycleAsync(accountID, docIDs, null);
        }
        
        /// <summary>
        /// Event-based restore; RestoreFromRecycleCompleted reports completion.
        /// </summary>
        public void RestoreFromRecycleAsync(long accountID, long[] docIDs, object userState) {
            // One-time lazy creation of the callback delegate.
            if ((this.RestoreFromRecycleOperationCompleted == null)) {
                this.RestoreFromRecycleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRestoreFromRecycleOperationCompleted);
            }
            // Posts the call with the shared callback and userState.
            this.InvokeAsync("RestoreFromRecycle", new object[] {
                        accountID,
                        docIDs}, this.RestoreFromRecycleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises RestoreFromRecycleCompleted with AsyncCompletedEventArgs, as befits a void
        /// operation.
        /// </summary>
        private void OnRestoreFromRecycleOperationCompleted(object arg) {
            if ((this.RestoreFromRecycleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RestoreFromRecycleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// Blocking call that returns the IDs of a document's sub-documents as an EntityIDDataSet;
      /// the full documents can then be fetched with GetDocs.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetSubDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.EntityIDDataSet GetSubDocs(long accountID, long docID) {
            // Account first, then the document whose sub-documents are listed.
            object[] results = this.Invoke("GetSubDocs", new object[] {
                        accountID,
                        docID});
            // Cast of the single result to EntityIDDataSet; a null result is returned as null.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Begin form of GetSubDocs.
        /// </summary>
        public System.IAsyncResult BeginGetSubDocs(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubDocs", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a BeginGetSubDocs call and returns the EntityIDDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetSubDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// GetSubDocsAsync with a null userState.
        /// </summary>
        public void GetSubDocsAsync(long accountID, long docID) {
            this.GetSubDocsAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Event-based GetSubDocs; the IDs arrive through GetSubDocsCompleted.
        /// </summary>
        public void GetSubDocsAsync(long accountID, long docID, object userState) {
            // Created on first use and reused by later calls.
            if ((this.GetSubDocsOperationCompleted == null)) {
                this.GetSubDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubDocsOperationCompleted);
            }
            // Posts the two IDs, the shared callback and userState.
            this.InvokeAsync("GetSubDocs", new object[] {
                        accountID,
                        docID}, this.GetSubDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetSubDocsCompleted with typed args when a handler is attached.
        /// </summary>
        private void OnGetSubDocsOperationCompleted(object arg) {
            if ((this.GetSubDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubDocsCompleted(this, new GetSubDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
      /// <summary>
      /// Blocking call that flags one document on the service and returns nothing.
      /// </summary>
      [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetDocDirty", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetDocDirty(long accountID, long docID) {
            // Only the account and document IDs are sent; there is no result to read.
            this.Invoke("SetDocDirty", new object[] {
                        accountID,
                        docID});
        }
        
        /// <summary>
        /// Begin form of SetDocDirty; the caller pairs it with EndSetDocDirty.
        /// </summary>
        public System.IAsyncResult BeginSetDocDirty(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDocDirty", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a BeginSetDocDirty call. Its value is in waiting for completion and surfacing a
        /// failure, since nothing is returned.
        /// </summary>
        public void EndSetDocDirty(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Event-based SetDocDirty with a null userState, forwarding to the overload that takes a
        /// userState.
        /// </summary>
        public void SetDocDirtyAsync(long accountID, long docID) {
            this.SetDocDirtyAsync(accountID, docID, null);
        }
    }
}
