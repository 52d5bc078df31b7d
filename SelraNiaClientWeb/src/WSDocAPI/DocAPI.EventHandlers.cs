namespace SelraNia.Client.Web.WSDocAPI {
    
    public partial class DocAPI : ABSoapHttpClientProtocolProgressNotifier {
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void GetIsUserAdminCompletedEventHandler(object sender, GetIsUserAdminCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void GetItemActivitiesCompletedEventHandler(object sender, GetItemActivitiesCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void GetNewestVersionsMTDsCompletedEventHandler(object sender, GetNewestVersionsMTDsCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void GetNewestVersionsMTDsThickCompletedEventHandler(object sender, GetNewestVersionsMTDsThickCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void GetProcessItemsCompletedEventHandler(object sender, GetProcessItemsCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void GetSubDocsCompletedEventHandler(object sender, GetSubDocsCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void GetUpdatedDocsCompletedEventHandler(object sender, GetUpdatedDocsCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void GetUserActivitiesCompletedEventHandler(object sender, GetUserActivitiesCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void GetUserPropertiesCompletedEventHandler(object sender, GetUserPropertiesCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void GetUserPropertyCompletedEventHandler(object sender, GetUserPropertyCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void HandshakeCompletedEventHandler(object sender, HandshakeCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void MoveFolderItemsCompletedEventHandler(object sender, MoveFolderItemsCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void MoveToRecycleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void PublishDocCompletedEventHandler(object sender, PublishDocCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void PublishDocsCompletedEventHandler(object sender, PublishDocsCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void RemoveFromParentCompletedEventHandler(object sender, RemoveFromParentCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void RestoreFromRecycleCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void SendItemByEmailCompletedEventHandler(object sender, SendItemByEmailCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void SetAccountDirtyStateCompletedEventHandler(object sender, SetAccountDirtyStateCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void SetCustomFieldValuesCompletedEventHandler(object sender, SetCustomFieldValuesCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void SetDocDeletedStateCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void SetDocDirtyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void SetDocPropertiesCompletedEventHandler(object sender, SetDocPropertiesCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void SetDocPropertyCompletedEventHandler(object sender, SetDocPropertyCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void SetUserPropertiesCompletedEventHandler(object sender, SetUserPropertiesCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void SetUserPropertyCompletedEventHandler(object sender, SetUserPropertyCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void StartItemCompletedEventHandler(object sender, StartItemCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void UpdateDocsCompletedEventHandler(object sender, UpdateDocsCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void UpdateDocsSchedulingCompletedEventHandler(object sender, UpdateDocsCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void UpdateItemsFolderCompletedEventHandler(object sender, UpdateItemsFolderCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void UpdateRemindersCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void UpdateTimestamps1CompletedEventHandler(object sender, UpdateTimestamps1CompletedEventArgs e);
        
        /// <remarks/>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        public delegate void UpdateTimestampsCompletedEventHandler(object sender, UpdateTimestampsCompletedEventArgs e);
    }
}

#pragma warning restore 1591
