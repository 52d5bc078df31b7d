#pragma warning disable 1591

namespace SelraNia.Client.Web.WSGeneralAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using SelraNia.Common.ServerAvailability;
    using SelraNia.Common.Types;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GeneralAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class GeneralAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        public GeneralAPI() {
            this.Url = "http://localhost/AB/GeneralAPI.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/Handshake", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServerResponse Handshake() {
            object[] results = this.Invoke("Handshake", new object[0]);
            return ((ServerResponse)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientSettings", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ClientSettingsDetails GetClientSettings(long accountID, string settingsHash) {
            object[] results = this.Invoke("GetClientSettings", new object[] {
                        accountID,
                        settingsHash});
            return ((ClientSettingsDetails)(results[0]));
        }
    }
}

#pragma warning restore 1591
