#pragma warning disable 1591

namespace SelraNia.Client.Web.WSPollingAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using SelraNia.Common.DataSets;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PollingAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class PollingAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        public PollingAPI() {
            this.Url = "http://localhost/AB/PollingAPI.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUpdates", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PollingDataSet GetUpdates(long accountID) {
            object[] results = this.Invoke("GetUpdates", new object[] {
                        accountID});
            return ((PollingDataSet)(results[0]));
        }
    }
}

#pragma warning restore 1591
