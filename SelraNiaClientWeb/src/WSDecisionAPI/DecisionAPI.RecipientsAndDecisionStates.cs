/*
 * Exposes the decision web service's SOAP operations as client methods: adding and removing CC
 * recipients on a decision, deleting, freezing, unfreezing and reopening decisions, and fetching
 * documents by ID, by ID set or by folder. Operations come as a blocking call, a Begin/End pair
 * built on IAsyncResult, and an event-based ...Async pair. All of them pass the same operation
 * name and the same ordered argument array to the inherited invoke machinery. For the event-based
 * form, a per-operation SendOrPostCallback field is created on first use. It routes completion
 * through a private On...OperationCompleted handler, which raises the matching ...Completed event.
 * Overloaded C# names are told apart by WebMethod MessageName, and that name, not the wire element
 * name, is the string handed to Invoke.
 */
namespace SelraNia.Client.Web.WSDecisionAPI {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using SelraNia.Common.DataSets;
    using SelraNia.Common.ClientDataSets;
    public partial class DecisionAPI : ABSoapHttpClientProtocol {
        /// <summary>
        /// The SOAP action plus wrapped literal style means the request is one element named after
        /// the operation in the service namespace, holding accountID, decisionID and ccRecipients
        /// as children in that order. The response element is read back as a DocDataSet. The string
        /// passed to Invoke must equal this method's name, because the protocol finds the method's
        /// SOAP metadata by that name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddCCRecipients", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet AddCCRecipients(long accountID, long decisionID, long[] ccRecipients) {
            // The argument array must follow the method's parameter order, since the values are
            // serialized positionally against the parameter list. A SOAP fault from the server
            // surfaces here as an exception, not as a returned value.
            object[] results = this.Invoke("AddCCRecipients", new object[] {
                        accountID,
                        decisionID,
                        ccRecipients});
            // results[0] is the deserialized return value. There are no out or ref parameters, so
            // it is the only entry that matters.
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Sends the same request without blocking the caller. The callback fires when the call
        /// finishes, and asyncState travels on the returned IAsyncResult, which must later be
        /// passed to EndAddCCRecipients.
        /// </summary>
        public System.IAsyncResult BeginAddCCRecipients(long accountID, long decisionID, long[] ccRecipients, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddCCRecipients", new object[] {
                        accountID,
                        decisionID,
                        ccRecipients}, callback, asyncState);
        }
        
        /// <summary>
        /// Only accepts the IAsyncResult produced by BeginAddCCRecipients. Handing it one from a
        /// different Begin method would deserialize against the wrong operation.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndAddCCRecipients(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the pending call if it has not finished and rethrows any failure
            // from it, so errors from the Begin path appear here, not in Begin.
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState, so the completion event sees null in UserState.
        /// </summary>
        public void AddCCRecipientsAsync(long accountID, long decisionID, long[] ccRecipients) {
            this.AddCCRecipientsAsync(accountID, decisionID, ccRecipients, null);
        }
        
        /// <summary>
        /// userState is handed back unchanged in the completion event, letting a caller with
        /// several overlapping calls match each result to its request.
        /// </summary>
        public void AddCCRecipientsAsync(long accountID, long decisionID, long[] ccRecipients, object userState) {
            // The callback delegate is built once and kept in a field, so later async calls on
            // this instance reuse it instead of allocating a new delegate each time.
            if ((this.AddCCRecipientsOperationCompleted == null)) {
                this.AddCCRecipientsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddCCRecipientsOperationCompleted);
            }
            // InvokeAsync returns at once. The completion is posted through the stored callback
            // onto the synchronization context that was current when the call started, such as a
            // UI thread.
            this.InvokeAsync("AddCCRecipients", new object[] {
                        accountID,
                        decisionID,
                        ccRecipients}, this.AddCCRecipientsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs in that captured context once the request has finished, failed or been cancelled.
        /// </summary>
        private void OnAddCCRecipientsOperationCompleted(object arg) {
            // With no subscribers the outcome is dropped, including any error, so a failed
            // event-based call goes unnoticed unless the event is handled.
            if ((this.AddCCRecipientsCompleted != null)) {
                // The argument is the InvokeCompletedEventArgs that InvokeAsync hands to the
                // callback, which is why this cast holds.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are forwarded as received, so a handler
                // should look at Error and Cancelled before relying on the result.
                this.AddCCRecipientsCompleted(this, new AddCCRecipientsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same three arguments and returns the same data set type as AddCCRecipients.
        /// Only the operation name and SOAP action differ, so those strings are the sole thing
        /// keeping the two calls apart.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RemoveCCRecipients", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet RemoveCCRecipients(long accountID, long decisionID, long[] ccRecipients) {
            // The operation name must match this method's name for the protocol to find its SOAP
            // metadata.
            object[] results = this.Invoke("RemoveCCRecipients", new object[] {
                        accountID,
                        decisionID,
                        ccRecipients});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form. Pair it with EndRemoveCCRecipients using the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginRemoveCCRecipients(long accountID, long decisionID, long[] ccRecipients, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveCCRecipients", new object[] {
                        accountID,
                        decisionID,
                        ccRecipients}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows any failure from the call begun by BeginRemoveCCRecipients and otherwise
        /// returns its data set.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndRemoveCCRecipients(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload, so the completion event carries no caller token.
        /// </summary>
        public void RemoveCCRecipientsAsync(long accountID, long decisionID, long[] ccRecipients) {
            this.RemoveCCRecipientsAsync(accountID, decisionID, ccRecipients, null);
        }
        
        /// <summary>
        /// Shares the lazily created RemoveCCRecipientsOperationCompleted delegate with every later
        /// call on this instance.
        /// </summary>
        public void RemoveCCRecipientsAsync(long accountID, long decisionID, long[] ccRecipients, object userState) {
            if ((this.RemoveCCRecipientsOperationCompleted == null)) {
                this.RemoveCCRecipientsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveCCRecipientsOperationCompleted);
            }
            this.InvokeAsync("RemoveCCRecipients", new object[] {
                        accountID,
                        decisionID,
                        ccRecipients}, this.RemoveCCRecipientsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Drops the result silently when nobody has subscribed to RemoveCCRecipientsCompleted.
        /// </summary>
        private void OnRemoveCCRecipientsOperationCompleted(object arg) {
            if ((this.RemoveCCRecipientsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveCCRecipientsCompleted(this, new RemoveCCRecipientsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes an ID array plus an array of delete options. Because decisionDelete's items are
        /// marked IsNullable=false, null entries are not written as elements. For example, an array
        /// of three with one null goes out as two items, so the server may see fewer options than
        /// the array length.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DeleteDecision", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet DeleteDecision(long accountID, long[] decisionIDs, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.DecisionDelete[] decisionDelete) {
            // The three values are sent in parameter order, matching the child elements the
            // wrapped request carries.
            object[] results = this.Invoke("DeleteDecision", new object[] {
                        accountID,
                        decisionIDs,
                        decisionDelete});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of DeleteDecision. The returned IAsyncResult belongs to
        /// EndDeleteDecision.
        /// </summary>
        public System.IAsyncResult BeginDeleteDecision(long accountID, long[] decisionIDs, SelraNia.Common.Types.DecisionDelete[] decisionDelete, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteDecision", new object[] {
                        accountID,
                        decisionIDs,
                        decisionDelete}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows failures from the call begun by BeginDeleteDecision and otherwise casts its
        /// single result to a DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndDeleteDecision(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void DeleteDecisionAsync(long accountID, long[] decisionIDs, SelraNia.Common.Types.DecisionDelete[] decisionDelete) {
            this.DeleteDecisionAsync(accountID, decisionIDs, decisionDelete, null);
        }
        
        /// <summary>
        /// The DeleteDecisionOperationCompleted delegate is created only on the first event-based
        /// delete and reused afterwards.
        /// </summary>
        public void DeleteDecisionAsync(long accountID, long[] decisionIDs, SelraNia.Common.Types.DecisionDelete[] decisionDelete, object userState) {
            if ((this.DeleteDecisionOperationCompleted == null)) {
                this.DeleteDecisionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteDecisionOperationCompleted);
            }
            this.InvokeAsync("DeleteDecision", new object[] {
                        accountID,
                        decisionIDs,
                        decisionDelete}, this.DeleteDecisionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises DeleteDecisionCompleted only when there is a subscriber, passing the outcome
        /// through unchanged.
        /// </summary>
        private void OnDeleteDecisionOperationCompleted(object arg) {
            if ((this.DeleteDecisionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteDecisionCompleted(this, new DeleteDecisionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// On the wire this overload is the FreezeDecisions1 request and response, while its C#
        /// name and its Invoke name stay FreezeDecisions. The return attribute makes the reply be
        /// read from the FreezeDecisions1Result element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/FreezeDecisions1", RequestElementName="FreezeDecisions1", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="FreezeDecisions1Response", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("FreezeDecisions1Result")]
        public SelraNia.Common.DataSets.DocDataSet FreezeDecisions(long accountID, long[] decisionIDs, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.DecisionFreeze[] freezeParams) {
            // "FreezeDecisions" resolves to this overload because the other FreezeDecisions
            // overload is registered under MessageName FreezeDecisions1.
            object[] results = this.Invoke("FreezeDecisions", new object[] {
                        accountID,
                        decisionIDs,
                        freezeParams});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of the ID-based freeze. Its End partner is EndFreezeDecisions, not
        /// EndFreezeDecisions1.
        /// </summary>
        public System.IAsyncResult BeginFreezeDecisions(long accountID, long[] decisionIDs, SelraNia.Common.Types.DecisionFreeze[] freezeParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FreezeDecisions", new object[] {
                        accountID,
                        decisionIDs,
                        freezeParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns a single DocDataSet. The data-set-based overload's End method returns an array
        /// instead.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndFreezeDecisions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void FreezeDecisionsAsync(long accountID, long[] decisionIDs, SelraNia.Common.Types.DecisionFreeze[] freezeParams) {
            this.FreezeDecisionsAsync(accountID, decisionIDs, freezeParams, null);
        }
        
        /// <summary>
        /// Uses its own callback field, separate from the FreezeDecisions1 overload's, so the two
        /// freeze variants raise different completion events.
        /// </summary>
        public void FreezeDecisionsAsync(long accountID, long[] decisionIDs, SelraNia.Common.Types.DecisionFreeze[] freezeParams, object userState) {
            if ((this.FreezeDecisionsOperationCompleted == null)) {
                this.FreezeDecisionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFreezeDecisionsOperationCompleted);
            }
            this.InvokeAsync("FreezeDecisions", new object[] {
                        accountID,
                        decisionIDs,
                        freezeParams}, this.FreezeDecisionsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FreezeDecisionsCompleted, which fires for the ID-based overload only.
        /// </summary>
        private void OnFreezeDecisionsOperationCompleted(object arg) {
            if ((this.FreezeDecisionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FreezeDecisionsCompleted(this, new FreezeDecisionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same renaming pattern as the first FreezeDecisions: C# name UnfreezeDecisions, wire
        /// request UnfreezeDecisions1, response read from UnfreezeDecisions1Result. reopenParams
        /// items are IsNullable=false, so null entries are omitted from the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UnfreezeDecisions1", RequestElementName="UnfreezeDecisions1", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="UnfreezeDecisions1Response", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("UnfreezeDecisions1Result")]
        public SelraNia.Common.DataSets.DocDataSet UnfreezeDecisions(long accountID, long[] decisionIDs, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.DecisionReopen[] reopenParams) {
            // The name passed here must stay UnfreezeDecisions, since UnfreezeDecisions1 is the
            // lookup name of the data-set-based overload.
            object[] results = this.Invoke("UnfreezeDecisions", new object[] {
                        accountID,
                        decisionIDs,
                        reopenParams});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking ID-based unfreeze, ended by EndUnfreezeDecisions.
        /// </summary>
        public System.IAsyncResult BeginUnfreezeDecisions(long accountID, long[] decisionIDs, SelraNia.Common.Types.DecisionReopen[] reopenParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnfreezeDecisions", new object[] {
                        accountID,
                        decisionIDs,
                        reopenParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows any failure and otherwise returns the single DocDataSet from results[0].
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndUnfreezeDecisions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        public void UnfreezeDecisionsAsync(long accountID, long[] decisionIDs, SelraNia.Common.Types.DecisionReopen[] reopenParams) {
            this.UnfreezeDecisionsAsync(accountID, decisionIDs, reopenParams, null);
        }
        
        /// <summary>
        /// Lazily creates the UnfreezeDecisionsOperationCompleted delegate, then starts the call
        /// under the UnfreezeDecisions name.
        /// </summary>
        public void UnfreezeDecisionsAsync(long accountID, long[] decisionIDs, SelraNia.Common.Types.DecisionReopen[] reopenParams, object userState) {
            if ((this.UnfreezeDecisionsOperationCompleted == null)) {
                this.UnfreezeDecisionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnfreezeDecisionsOperationCompleted);
            }
            this.InvokeAsync("UnfreezeDecisions", new object[] {
                        accountID,
                        decisionIDs,
                        reopenParams}, this.UnfreezeDecisionsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises UnfreezeDecisionsCompleted only when someone is subscribed.
        /// </summary>
        private void OnUnfreezeDecisionsOperationCompleted(object arg) {
            if ((this.UnfreezeDecisionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UnfreezeDecisionsCompleted(this, new UnfreezeDecisionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Batch delete that takes client data sets instead of IDs and returns a CDocDataSet array.
        /// Each element of decisions and of the returned array is serialized as a CDocDataSet
        /// element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DeleteDecisions", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] DeleteDecisions(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.DecisionDelete[] deleteParams) {
            // The decisions array is sent as received. Its items go out as CDocDataSet elements in
            // array order, followed by deleteParams.
            object[] results = this.Invoke("DeleteDecisions", new object[] {
                        accountID,
                        decisions,
                        deleteParams});
            // The reply is deserialized straight into a CDocDataSet array, so the cast succeeds
            // only because the return attributes describe an array of that item type.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking batch delete, paired with EndDeleteDecisions.
        /// </summary>
        public System.IAsyncResult BeginDeleteDecisions(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionDelete[] deleteParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteDecisions", new object[] {
                        accountID,
                        decisions,
                        deleteParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the array produced by the call begun in BeginDeleteDecisions, or rethrows its
        /// failure.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndDeleteDecisions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void DeleteDecisionsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionDelete[] deleteParams) {
            this.DeleteDecisionsAsync(accountID, decisions, deleteParams, null);
        }
        
        /// <summary>
        /// Keeps its own callback field, distinct from the single DeleteDecision operation's.
        /// </summary>
        public void DeleteDecisionsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionDelete[] deleteParams, object userState) {
            if ((this.DeleteDecisionsOperationCompleted == null)) {
                this.DeleteDecisionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteDecisionsOperationCompleted);
            }
            this.InvokeAsync("DeleteDecisions", new object[] {
                        accountID,
                        decisions,
                        deleteParams}, this.DeleteDecisionsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises DeleteDecisionsCompleted with the outcome forwarded as received.
        /// </summary>
        private void OnDeleteDecisionsOperationCompleted(object arg) {
            if ((this.DeleteDecisionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteDecisionsCompleted(this, new DeleteDecisionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// MessageName gives this overload the lookup name FreezeDecisions1, and that is the string
        /// Invoke, BeginInvoke and InvokeAsync below pass. On the wire, though, it is the
        /// FreezeDecisions2 element. So client FreezeDecisions maps to wire FreezeDecisions1, and
        /// client FreezeDecisions1 maps to wire FreezeDecisions2. Changing one string without its
        /// partner makes Invoke pick up the other overload's metadata or find none.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="FreezeDecisions1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/FreezeDecisions2", RequestElementName="FreezeDecisions2", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="FreezeDecisions2Response", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        [return: System.Xml.Serialization.XmlArrayAttribute("FreezeDecisions2Result")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] FreezeDecisions(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.DecisionFreeze[] freezeParams) {
            // Must be "FreezeDecisions1", the MessageName above. Using the method name here would
            // resolve to the ID-based overload and serialize these arguments against its
            // parameters.
            object[] results = this.Invoke("FreezeDecisions1", new object[] {
                        accountID,
                        decisions,
                        freezeParams});
            // The reply comes from the FreezeDecisions2Result array, with items named CDocDataSet,
            // as the return attributes declare.
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// The Begin/End names carry the 1 suffix because FreezeDecisions is already taken by the
        /// ID-based overload's pair.
        /// </summary>
        public System.IAsyncResult BeginFreezeDecisions1(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionFreeze[] freezeParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FreezeDecisions1", new object[] {
                        accountID,
                        decisions,
                        freezeParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the CDocDataSet array from a call started by BeginFreezeDecisions1, or rethrows
        /// its failure.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndFreezeDecisions1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void FreezeDecisions1Async(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionFreeze[] freezeParams) {
            this.FreezeDecisions1Async(accountID, decisions, freezeParams, null);
        }
        
        /// <summary>
        /// Uses the FreezeDecisions1OperationCompleted field, so completion raises
        /// FreezeDecisions1Completed rather than FreezeDecisionsCompleted.
        /// </summary>
        public void FreezeDecisions1Async(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionFreeze[] freezeParams, object userState) {
            if ((this.FreezeDecisions1OperationCompleted == null)) {
                this.FreezeDecisions1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnFreezeDecisions1OperationCompleted);
            }
            this.InvokeAsync("FreezeDecisions1", new object[] {
                        accountID,
                        decisions,
                        freezeParams}, this.FreezeDecisions1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FreezeDecisions1Completed for the data-set-based freeze only when there is a
        /// subscriber.
        /// </summary>
        private void OnFreezeDecisions1OperationCompleted(object arg) {
            if ((this.FreezeDecisions1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FreezeDecisions1Completed(this, new FreezeDecisions1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same scheme as the data-set-based freeze: lookup name UnfreezeDecisions1, wire element
        /// UnfreezeDecisions2, result read from the UnfreezeDecisions2Result array of CDocDataSet
        /// items.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="UnfreezeDecisions1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UnfreezeDecisions2", RequestElementName="UnfreezeDecisions2", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="UnfreezeDecisions2Response", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        [return: System.Xml.Serialization.XmlArrayAttribute("UnfreezeDecisions2Result")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] UnfreezeDecisions(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.DecisionReopen[] reopenParams) {
            // Must match the MessageName UnfreezeDecisions1, not the C# method name, or the
            // ID-based overload's metadata would be used.
            object[] results = this.Invoke("UnfreezeDecisions1", new object[] {
                        accountID,
                        decisions,
                        reopenParams});
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking data-set-based unfreeze. Use the returned IAsyncResult with
        /// EndUnfreezeDecisions1.
        /// </summary>
        public System.IAsyncResult BeginUnfreezeDecisions1(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionReopen[] reopenParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnfreezeDecisions1", new object[] {
                        accountID,
                        decisions,
                        reopenParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows any failure, otherwise returns the CDocDataSet array.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndUnfreezeDecisions1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void UnfreezeDecisions1Async(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionReopen[] reopenParams) {
            this.UnfreezeDecisions1Async(accountID, decisions, reopenParams, null);
        }
        
        /// <summary>
        /// Creates UnfreezeDecisions1OperationCompleted on first use and starts the call under the
        /// UnfreezeDecisions1 lookup name.
        /// </summary>
        public void UnfreezeDecisions1Async(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionReopen[] reopenParams, object userState) {
            if ((this.UnfreezeDecisions1OperationCompleted == null)) {
                this.UnfreezeDecisions1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnfreezeDecisions1OperationCompleted);
            }
            this.InvokeAsync("UnfreezeDecisions1", new object[] {
                        accountID,
                        decisions,
                        reopenParams}, this.UnfreezeDecisions1OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises UnfreezeDecisions1Completed with the outcome unchanged.
        /// </summary>
        private void OnUnfreezeDecisions1OperationCompleted(object arg) {
            if ((this.UnfreezeDecisions1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UnfreezeDecisions1Completed(this, new UnfreezeDecisions1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same argument types as the data-set-based UnfreezeDecisions, a CDocDataSet
        /// array plus DecisionReopen options, but is a separate operation with its own action and
        /// element names. The two are not interchangeable when editing.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ReopenDecisions", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] ReopenDecisions(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.DecisionReopen[] reopenParams) {
            // Sent under ReopenDecisions, its own method name, since it has no MessageName of its
            // own.
            object[] results = this.Invoke("ReopenDecisions", new object[] {
                        accountID,
                        decisions,
                        reopenParams});
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking reopen, ended by EndReopenDecisions.
        /// </summary>
        public System.IAsyncResult BeginReopenDecisions(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionReopen[] reopenParams, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReopenDecisions", new object[] {
                        accountID,
                        decisions,
                        reopenParams}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the CDocDataSet array from results[0], or rethrows the call's failure.
        /// </summary>
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndReopenDecisions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ReopenDecisionsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionReopen[] reopenParams) {
            this.ReopenDecisionsAsync(accountID, decisions, reopenParams, null);
        }
        
        /// <summary>
        /// Lazily creates ReopenDecisionsOperationCompleted and reuses it for later reopen calls on
        /// this instance.
        /// </summary>
        public void ReopenDecisionsAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] decisions, SelraNia.Common.Types.DecisionReopen[] reopenParams, object userState) {
            if ((this.ReopenDecisionsOperationCompleted == null)) {
                this.ReopenDecisionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReopenDecisionsOperationCompleted);
            }
            this.InvokeAsync("ReopenDecisions", new object[] {
                        accountID,
                        decisions,
                        reopenParams}, this.ReopenDecisionsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ReopenDecisionsCompleted only when there is a subscriber.
        /// </summary>
        private void OnReopenDecisionsOperationCompleted(object arg) {
            if ((this.ReopenDecisionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReopenDecisionsCompleted(this, new ReopenDecisionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes an EntityIDDataSet, the same type GetDocsInFolder returns, so a folder listing's
        /// result can be handed straight to this call to load the documents it names.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet GetDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds) {
            // Only two values are sent: the account and the ID data set.
            object[] results = this.Invoke("GetDocs", new object[] {
                        accountID,
                        ds});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of GetDocs, paired with EndGetDocs.
        /// </summary>
        public System.IAsyncResult BeginGetDocs(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocs", new object[] {
                        accountID,
                        ds}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows failures from BeginGetDocs' call and otherwise returns the DocDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndGetDocs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        public void GetDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds) {
            this.GetDocsAsync(accountID, ds, null);
        }
        
        /// <summary>
        /// GetDocsOperationCompleted is created on the first event-based fetch and reused
        /// afterwards.
        /// </summary>
        public void GetDocsAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet ds, object userState) {
            if ((this.GetDocsOperationCompleted == null)) {
                this.GetDocsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocsOperationCompleted);
            }
            this.InvokeAsync("GetDocs", new object[] {
                        accountID,
                        ds}, this.GetDocsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetDocsCompleted with the outcome forwarded as received.
        /// </summary>
        private void OnGetDocsOperationCompleted(object arg) {
            if ((this.GetDocsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocsCompleted(this, new GetDocsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Single-document form that takes one docID instead of an EntityIDDataSet, and returns the
        /// same DocDataSet type as GetDocs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDoc", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.DocDataSet GetDoc(long accountID, long docID) {
            // Sends accountID then docID, matching the parameter order.
            object[] results = this.Invoke("GetDoc", new object[] {
                        accountID,
                        docID});
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking single fetch. Its End partner is EndGetDoc.
        /// </summary>
        public System.IAsyncResult BeginGetDoc(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDoc", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DocDataSet from the call begun by BeginGetDoc, or rethrows its failure.
        /// </summary>
        public SelraNia.Common.DataSets.DocDataSet EndGetDoc(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.DocDataSet)(results[0]));
        }
        
        public void GetDocAsync(long accountID, long docID) {
            this.GetDocAsync(accountID, docID, null);
        }
        
        /// <summary>
        /// Lazily creates GetDocOperationCompleted before starting the call.
        /// </summary>
        public void GetDocAsync(long accountID, long docID, object userState) {
            if ((this.GetDocOperationCompleted == null)) {
                this.GetDocOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocOperationCompleted);
            }
            this.InvokeAsync("GetDoc", new object[] {
                        accountID,
                        docID}, this.GetDocOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetDocCompleted only when someone is subscribed.
        /// </summary>
        private void OnGetDocOperationCompleted(object arg) {
            if ((this.GetDocCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocCompleted(this, new GetDocCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The C# name GetDocsInFolder maps to the wire operation GetDocsInFolder_SingleStatus, and
        /// the result is read from the GetDocsInFolder_SingleStatusResult element. Role and status
        /// are enums, which XmlSerializer writes as member names rather than numbers, and
        /// showModifyOnly goes out as an XML boolean.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocsInFolder_SingleStatus", RequestElementName="GetDocsInFolder_SingleStatus", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="GetDocsInFolder_SingleStatusResponse", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetDocsInFolder_SingleStatusResult")]
        public SelraNia.Common.DataSets.EntityIDDataSet GetDocsInFolder(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status) {
            // The five values must stay in parameter order: account, folder, the modify-only flag,
            // Role, then status.
            object[] results = this.Invoke("GetDocsInFolder", new object[] {
                        accountID,
                        folderID,
                        showModifyOnly,
                        Role,
                        status});
            // The reply is an EntityIDDataSet of IDs, not loaded documents. GetDocs is the call
            // that takes this type.
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking folder listing. The returned IAsyncResult goes to EndGetDocsInFolder.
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
        /// Rethrows any failure from the call and otherwise returns the EntityIDDataSet.
        /// </summary>
        public SelraNia.Common.DataSets.EntityIDDataSet EndGetDocsInFolder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.EntityIDDataSet)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the overload that takes a userState, passing null.
        /// </summary>
        public void GetDocsInFolderAsync(long accountID, long folderID, bool showModifyOnly, SelraNia.Common.Types.RoleFlags Role, SelraNia.Common.Types.StatusEnum status) {
            this.GetDocsInFolderAsync(accountID, folderID, showModifyOnly, Role, status, null);
        }
    }
}
