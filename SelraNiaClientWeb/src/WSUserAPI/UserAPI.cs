#pragma warning disable 1591

namespace SelraNia.Client.Web.WSUserAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.DataSets;
    using SelraNia.Common.ServerAvailability;
    using SelraNia.Common.Types.UserResolver;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UserAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class UserAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        public UserAPI() {
            this.Url = "http://localhost/AB/UserAPI.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/Handshake", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServerResponse Handshake() {
            object[] results = this.Invoke("Handshake", new object[0]);
            return ((ServerResponse)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDefaultAccountSettings", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CSettingsDataSet GetDefaultAccountSettings() {
            object[] results = this.Invoke("GetDefaultAccountSettings", new object[0]);
            return ((CSettingsDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetAccountSettings", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CSettingsDataSet GetAccountSettings(long accountID) {
            object[] results = this.Invoke("GetAccountSettings", new object[] {
                        accountID});
            return ((CSettingsDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateSettings", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CSettingsDataSet UpdateSettings(long accountID, CSettingsDataSet settings) {
            object[] results = this.Invoke("UpdateSettings", new object[] {
                        accountID,
                        settings});
            return ((CSettingsDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDelegates", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityIDDataSet GetDelegates(long accountID, long principalID) {
            object[] results = this.Invoke("GetDelegates", new object[] {
                        accountID,
                        principalID});
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetDelegatedUsers", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityNameDataSet GetDelegatedUsers(long accountID, long principalID) {
            object[] results = this.Invoke("GetDelegatedUsers", new object[] {
                        accountID,
                        principalID});
            return ((EntityNameDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetResolverUsers", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserInfo[] GetResolverUsers(long userID, int start, int end, ref int totalUsers) {
            object[] results = this.Invoke("GetResolverUsers", new object[] {
                        userID,
                        start,
                        end,
                        totalUsers});
            totalUsers = ((int)(results[1]));
            return ((UserInfo[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UsersByEmails", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PrincipalDataSet UsersByEmails(long accountID, string[] emails) {
            object[] results = this.Invoke("UsersByEmails", new object[] {
                        accountID,
                        emails});
            return ((PrincipalDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateGroupWithMembers", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CreateGroupWithMembers(long accountID, string groupName, string groupMail, string[] membersMails) {
            object[] results = this.Invoke("CreateGroupWithMembers", new object[] {
                        accountID,
                        groupName,
                        groupMail,
                        membersMails});
            return ((bool)(results[0]));
        }
    }
}

#pragma warning restore 1591
