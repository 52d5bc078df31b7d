namespace SelraNia.Client.Web.WSMeetingAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class MeetingAPI : ABSoapHttpClientProtocol {
        
        public System.IAsyncResult BeginGetDocPreview(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo}, callback, asyncState);
        }
        
        public string EndGetDocPreview(System.IAsyncResult asyncResult) {
            return ((string)(this.EndInvoke(asyncResult)[0]));
        }
        
        public void GetDocPreviewAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo) {
            this.GetDocPreviewAsync(accountID, ds, cultureInfo, null);
        }
        
        public void GetDocPreviewAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet ds, string cultureInfo, object userState) {
            if ((this.GetDocPreviewOperationCompleted == null)) {
                this.GetDocPreviewOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocPreviewOperationCompleted);
            }
            this.InvokeAsync("GetDocPreview", new object[] {
                        accountID,
                        ds,
                        cultureInfo}, this.GetDocPreviewOperationCompleted, userState);
        }
        
        private void OnGetDocPreviewOperationCompleted(object arg) {
            if ((this.GetDocPreviewCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocPreviewCompleted(this, new GetDocPreviewCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/StartItem", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] StartItem(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds) {
            object[] results = this.Invoke("StartItem", new object[] {
                        accountID,
                        cds});
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginStartItem(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StartItem", new object[] {
                        accountID,
                        cds}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndStartItem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void StartItemAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds) {
            this.StartItemAsync(accountID, cds, null);
        }
        
        public void StartItemAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet cds, object userState) {
            if ((this.StartItemOperationCompleted == null)) {
                this.StartItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartItemOperationCompleted);
            }
            this.InvokeAsync("StartItem", new object[] {
                        accountID,
                        cds}, this.StartItemOperationCompleted, userState);
        }
        
        private void OnStartItemOperationCompleted(object arg) {
            if ((this.StartItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.StartItemCompleted(this, new StartItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetItemActivities", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.ClientDataSets.CDocDataSet GetItemActivities(long accountID, long docID) {
            object[] results = this.Invoke("GetItemActivities", new object[] {
                        accountID,
                        docID});
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetItemActivities(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetItemActivities", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet EndGetItemActivities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        public void GetItemActivitiesAsync(long accountID, long docID) {
            this.GetItemActivitiesAsync(accountID, docID, null);
        }
        
        public void GetItemActivitiesAsync(long accountID, long docID, object userState) {
            if ((this.GetItemActivitiesOperationCompleted == null)) {
                this.GetItemActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemActivitiesOperationCompleted);
            }
            this.InvokeAsync("GetItemActivities", new object[] {
                        accountID,
                        docID}, this.GetItemActivitiesOperationCompleted, userState);
        }
        
        private void OnGetItemActivitiesOperationCompleted(object arg) {
            if ((this.GetItemActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetItemActivitiesCompleted(this, new GetItemActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserActivities", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.ClientDataSets.CDocDataSet GetUserActivities(long accountID, long docID) {
            object[] results = this.Invoke("GetUserActivities", new object[] {
                        accountID,
                        docID});
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUserActivities(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserActivities", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet EndGetUserActivities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet)(results[0]));
        }
        
        public void GetUserActivitiesAsync(long accountID, long docID) {
            this.GetUserActivitiesAsync(accountID, docID, null);
        }
        
        public void GetUserActivitiesAsync(long accountID, long docID, object userState) {
            if ((this.GetUserActivitiesOperationCompleted == null)) {
                this.GetUserActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserActivitiesOperationCompleted);
            }
            this.InvokeAsync("GetUserActivities", new object[] {
                        accountID,
                        docID}, this.GetUserActivitiesOperationCompleted, userState);
        }
        
        private void OnGetUserActivitiesOperationCompleted(object arg) {
            if ((this.GetUserActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserActivitiesCompleted(this, new GetUserActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SendItemByEmail", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] SendItemByEmail(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] SelraNia.Common.ClientDataSets.CDocDataSet[] items, SelraNia.Common.Types.SendEmailOptions[] options) {
            object[] results = this.Invoke("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options});
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginSendItemByEmail(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] items, SelraNia.Common.Types.SendEmailOptions[] options, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndSendItemByEmail(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void SendItemByEmailAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] items, SelraNia.Common.Types.SendEmailOptions[] options) {
            this.SendItemByEmailAsync(accountID, items, options, null);
        }
        
        public void SendItemByEmailAsync(long accountID, SelraNia.Common.ClientDataSets.CDocDataSet[] items, SelraNia.Common.Types.SendEmailOptions[] options, object userState) {
            if ((this.SendItemByEmailOperationCompleted == null)) {
                this.SendItemByEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendItemByEmailOperationCompleted);
            }
            this.InvokeAsync("SendItemByEmail", new object[] {
                        accountID,
                        items,
                        options}, this.SendItemByEmailOperationCompleted, userState);
        }
        
        private void OnSendItemByEmailOperationCompleted(object arg) {
            if ((this.SendItemByEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendItemByEmailCompleted(this, new SendItemByEmailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateItemsFolder", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] UpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, SelraNia.Common.Types.UpdateFolderOptions options) {
            object[] results = this.Invoke("UpdateItemsFolder", new object[] {
                        accountID,
                        itemIDs,
                        fullPaths,
                        options});
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, SelraNia.Common.Types.UpdateFolderOptions options, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateItemsFolder", new object[] {
                        accountID,
                        itemIDs,
                        fullPaths,
                        options}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndUpdateItemsFolder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void UpdateItemsFolderAsync(long accountID, long[] itemIDs, string[] fullPaths, SelraNia.Common.Types.UpdateFolderOptions options) {
            this.UpdateItemsFolderAsync(accountID, itemIDs, fullPaths, options, null);
        }
        
        public void UpdateItemsFolderAsync(long accountID, long[] itemIDs, string[] fullPaths, SelraNia.Common.Types.UpdateFolderOptions options, object userState) {
            if ((this.UpdateItemsFolderOperationCompleted == null)) {
                this.UpdateItemsFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateItemsFolderOperationCompleted);
            }
            this.InvokeAsync("UpdateItemsFolder", new object[] {
                        accountID,
                        itemIDs,
                        fullPaths,
                        options}, this.UpdateItemsFolderOperationCompleted, userState);
        }
        
        private void OnUpdateItemsFolderOperationCompleted(object arg) {
            if ((this.UpdateItemsFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateItemsFolderCompleted(this, new UpdateItemsFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/MoveFolderItems", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] MoveFolderItems(long accountID, string sourcePath, string targetPath, SelraNia.Common.Types.UpdateFolderOptions options) {
            object[] results = this.Invoke("MoveFolderItems", new object[] {
                        accountID,
                        sourcePath,
                        targetPath,
                        options});
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public System.IAsyncResult BeginMoveFolderItems(long accountID, string sourcePath, string targetPath, SelraNia.Common.Types.UpdateFolderOptions options, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MoveFolderItems", new object[] {
                        accountID,
                        sourcePath,
                        targetPath,
                        options}, callback, asyncState);
        }
        
        public SelraNia.Common.ClientDataSets.CDocDataSet[] EndMoveFolderItems(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ClientDataSets.CDocDataSet[])(results[0]));
        }
        
        public void MoveFolderItemsAsync(long accountID, string sourcePath, string targetPath, SelraNia.Common.Types.UpdateFolderOptions options) {
            this.MoveFolderItemsAsync(accountID, sourcePath, targetPath, options, null);
        }
        
        public void MoveFolderItemsAsync(long accountID, string sourcePath, string targetPath, SelraNia.Common.Types.UpdateFolderOptions options, object userState) {
            if ((this.MoveFolderItemsOperationCompleted == null)) {
                this.MoveFolderItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMoveFolderItemsOperationCompleted);
            }
            this.InvokeAsync("MoveFolderItems", new object[] {
                        accountID,
                        sourcePath,
                        targetPath,
                        options}, this.MoveFolderItemsOperationCompleted, userState);
        }
        
        private void OnMoveFolderItemsOperationCompleted(object arg) {
            if ((this.MoveFolderItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MoveFolderItemsCompleted(this, new MoveFolderItemsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddDocActivity", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.ActivityDataSet AddDocActivity(long accountID, long entityID, SelraNia.Common.Types.ActivityTypeEnum activityType, string description, string richDescription, object[] parameters) {
            object[] results = this.Invoke("AddDocActivity", new object[] {
                        accountID,
                        entityID,
                        activityType,
                        description,
                        richDescription,
                        parameters});
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginAddDocActivity(long accountID, long entityID, SelraNia.Common.Types.ActivityTypeEnum activityType, string description, string richDescription, object[] parameters, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddDocActivity", new object[] {
                        accountID,
                        entityID,
                        activityType,
                        description,
                        richDescription,
                        parameters}, callback, asyncState);
        }
        
        public SelraNia.Common.DataSets.ActivityDataSet EndAddDocActivity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        public void AddDocActivityAsync(long accountID, long entityID, SelraNia.Common.Types.ActivityTypeEnum activityType, string description, string richDescription, object[] parameters) {
            this.AddDocActivityAsync(accountID, entityID, activityType, description, richDescription, parameters, null);
        }
        
        public void AddDocActivityAsync(long accountID, long entityID, SelraNia.Common.Types.ActivityTypeEnum activityType, string description, string richDescription, object[] parameters, object userState) {
            if ((this.AddDocActivityOperationCompleted == null)) {
                this.AddDocActivityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDocActivityOperationCompleted);
            }
            this.InvokeAsync("AddDocActivity", new object[] {
                        accountID,
                        entityID,
                        activityType,
                        description,
                        richDescription,
                        parameters}, this.AddDocActivityOperationCompleted, userState);
        }
        
        private void OnAddDocActivityOperationCompleted(object arg) {
            if ((this.AddDocActivityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddDocActivityCompleted(this, new AddDocActivityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetActivity", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.ActivityDataSet GetActivity(long accountID, long activityID) {
            object[] results = this.Invoke("GetActivity", new object[] {
                        accountID,
                        activityID});
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetActivity(long accountID, long activityID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetActivity", new object[] {
                        accountID,
                        activityID}, callback, asyncState);
        }
        
        public SelraNia.Common.DataSets.ActivityDataSet EndGetActivity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        public void GetActivityAsync(long accountID, long activityID) {
            this.GetActivityAsync(accountID, activityID, null);
        }
        
        public void GetActivityAsync(long accountID, long activityID, object userState) {
            if ((this.GetActivityOperationCompleted == null)) {
                this.GetActivityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActivityOperationCompleted);
            }
            this.InvokeAsync("GetActivity", new object[] {
                        accountID,
                        activityID}, this.GetActivityOperationCompleted, userState);
        }
        
        private void OnGetActivityOperationCompleted(object arg) {
            if ((this.GetActivityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetActivityCompleted(this, new GetActivityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDocActivities", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.ActivityDataSet GetDocActivities(long accountID, long docID) {
            object[] results = this.Invoke("GetDocActivities", new object[] {
                        accountID,
                        docID});
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetDocActivities(long accountID, long docID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDocActivities", new object[] {
                        accountID,
                        docID}, callback, asyncState);
        }
        
        public SelraNia.Common.DataSets.ActivityDataSet EndGetDocActivities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        public void GetDocActivitiesAsync(long accountID, long docID) {
            this.GetDocActivitiesAsync(accountID, docID, null);
        }
        
        public void GetDocActivitiesAsync(long accountID, long docID, object userState) {
            if ((this.GetDocActivitiesOperationCompleted == null)) {
                this.GetDocActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDocActivitiesOperationCompleted);
            }
            this.InvokeAsync("GetDocActivities", new object[] {
                        accountID,
                        docID}, this.GetDocActivitiesOperationCompleted, userState);
        }
        
        private void OnGetDocActivitiesOperationCompleted(object arg) {
            if ((this.GetDocActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDocActivitiesCompleted(this, new GetDocActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetActivities", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.ActivityDataSet GetActivities(long accountID, SelraNia.Common.DataSets.EntityIDDataSet idDS) {
            object[] results = this.Invoke("GetActivities", new object[] {
                        accountID,
                        idDS});
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetActivities(long accountID, SelraNia.Common.DataSets.EntityIDDataSet idDS, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetActivities", new object[] {
                        accountID,
                        idDS}, callback, asyncState);
        }
        
        public SelraNia.Common.DataSets.ActivityDataSet EndGetActivities(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        public void GetActivitiesAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet idDS) {
            this.GetActivitiesAsync(accountID, idDS, null);
        }
        
        public void GetActivitiesAsync(long accountID, SelraNia.Common.DataSets.EntityIDDataSet idDS, object userState) {
            if ((this.GetActivitiesOperationCompleted == null)) {
                this.GetActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActivitiesOperationCompleted);
            }
            this.InvokeAsync("GetActivities", new object[] {
                        accountID,
                        idDS}, this.GetActivitiesOperationCompleted, userState);
        }
        
        private void OnGetActivitiesOperationCompleted(object arg) {
            if ((this.GetActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetActivitiesCompleted(this, new GetActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/ActivityBatchUpdate", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.DataSets.ActivityDataSet ActivityBatchUpdate(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] SelraNia.Common.Types.ActivityBatchItem[] batch) {
            object[] results = this.Invoke("ActivityBatchUpdate", new object[] {
                        accountID,
                        batch});
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginActivityBatchUpdate(long accountID, SelraNia.Common.Types.ActivityBatchItem[] batch, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ActivityBatchUpdate", new object[] {
                        accountID,
                        batch}, callback, asyncState);
        }
        
        public SelraNia.Common.DataSets.ActivityDataSet EndActivityBatchUpdate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.DataSets.ActivityDataSet)(results[0]));
        }
        
        public void ActivityBatchUpdateAsync(long accountID, SelraNia.Common.Types.ActivityBatchItem[] batch) {
            this.ActivityBatchUpdateAsync(accountID, batch, null);
        }
        
        public void ActivityBatchUpdateAsync(long accountID, SelraNia.Common.Types.ActivityBatchItem[] batch, object userState) {
            if ((this.ActivityBatchUpdateOperationCompleted == null)) {
                this.ActivityBatchUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivityBatchUpdateOperationCompleted);
            }
            this.InvokeAsync("ActivityBatchUpdate", new object[] {
                        accountID,
                        batch}, this.ActivityBatchUpdateOperationCompleted, userState);
        }
        
        private void OnActivityBatchUpdateOperationCompleted(object arg) {
            if ((this.ActivityBatchUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivityBatchUpdateCompleted(this, new ActivityBatchUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/Handshake", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SelraNia.Common.ServerAvailability.ServerResponse Handshake() {
            object[] results = this.Invoke("Handshake", new object[0]);
            return ((SelraNia.Common.ServerAvailability.ServerResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginHandshake(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Handshake", new object[0], callback, asyncState);
        }
        
        public SelraNia.Common.ServerAvailability.ServerResponse EndHandshake(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SelraNia.Common.ServerAvailability.ServerResponse)(results[0]));
        }
        
        public void HandshakeAsync() {
            this.HandshakeAsync(null);
        }
        
        public void HandshakeAsync(object userState) {
            if ((this.HandshakeOperationCompleted == null)) {
                this.HandshakeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHandshakeOperationCompleted);
            }
            this.InvokeAsync("Handshake", new object[0], this.HandshakeOperationCompleted, userState);
        }
        
        private void OnHandshakeOperationCompleted(object arg) {
            if ((this.HandshakeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HandshakeCompleted(this, new HandshakeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethod("http://selrania.com/webservices/Authenticate", RequestNamespace = "http://selrania.com/webservices/", ResponseNamespace = "http://selrania.com/webservices/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Authenticate(string name, string password) {
            this.Invoke("Authenticate", new object[] {
                        name,
                        password});
        }
        
        public System.IAsyncResult BeginAuthenticate(string name, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Authenticate", new object[] {
                        name,
                        password}, callback, asyncState);
        }
        
        public void EndAuthenticate(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void AuthenticateAsync(string name, string password) {
            this.AuthenticateAsync(name, password, null);
        }
        
        public void AuthenticateAsync(string name, string password, object userState) {
            if ((this.AuthenticateOperationCompleted == null)) {
                this.AuthenticateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthenticateOperationCompleted);
            }
            this.InvokeAsync("Authenticate", new object[] {
                        name,
                        password}, this.AuthenticateOperationCompleted, userState);
        }
        
        private void OnAuthenticateOperationCompleted(object arg) {
            if ((this.AuthenticateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthenticateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public partial class DeleteMeetingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
            
            private object[] results;
        }
    }
}
