#pragma warning disable 1591

namespace SelraNia.Client.Web.WSFieldAPI {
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
    [System.Web.Services.WebServiceBindingAttribute(Name="FieldAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class FieldAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        public FieldAPI() {
            this.Url = "http://localhost/AB/FieldAPI.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetFieldsByIDs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FieldDataSet GetFieldsByIDs(long accountID, long[] ids) {
            object[] results = this.Invoke("GetFieldsByIDs", new object[] {
                        accountID,
                        ids});
            return ((FieldDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetPublicFields", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityIDDataSet GetPublicFields(long accountID) {
            object[] results = this.Invoke("GetPublicFields", new object[] {
                        accountID});
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetFields", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FieldDataSet GetFields(long accountID, EntityIDDataSet idDS) {
            object[] results = this.Invoke("GetFields", new object[] {
                        accountID,
                        idDS});
            return ((FieldDataSet)(results[0]));
        }
    }
}

#pragma warning restore 1591
