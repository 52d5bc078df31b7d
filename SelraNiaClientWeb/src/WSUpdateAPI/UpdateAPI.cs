#pragma warning disable 1591

namespace SelraNia.Client.Web.WSUpdateAPI {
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
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class UpdateAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        public UpdateAPI() {
            this.Url = "http://localhost/AB/UpdateAPI.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUpdates", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdatesDataSet GetUpdates(int major, int minor, int build, int revision, bool includeCurrent) {
            object[] results = this.Invoke("GetUpdates", new object[] {
                        major,
                        minor,
                        build,
                        revision,
                        includeCurrent});
            return ((UpdatesDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetPending", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdatesDataSet GetPending(int major, int minor, int build, int revision, bool includeCurrent) {
            object[] results = this.Invoke("GetPending", new object[] {
                        major,
                        minor,
                        build,
                        revision,
                        includeCurrent});
            return ((UpdatesDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/LogUpdate", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogUpdate(string codeName, string machineName, System.DateTime date, bool success, string message) {
            this.Invoke("LogUpdate", new object[] {
                        codeName,
                        machineName,
                        date,
                        success,
                        message});
        }
    }
}

#pragma warning restore 1591
