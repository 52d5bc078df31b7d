#pragma warning disable 1591

namespace SelraNia.Client.Web.WSLookupValueAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using SelraNia.Common.DataSets;
    using SelraNia.Common.Types;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LookupValueAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class LookupValueAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        public LookupValueAPI() {
            this.Url = "http://localhost/AB/LookupValueAPI.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetLookupValuesByParent", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LookupValueDataSet GetLookupValuesByParent(long accountID, long fieldID, long parentLookupID) {
            object[] results = this.Invoke("GetLookupValuesByParent", new object[] {
                        accountID,
                        fieldID,
                        parentLookupID});
            return ((LookupValueDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetLookupValuesByString", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LookupValueDataSet GetLookupValuesByString(long accountID, long fieldID, long parentLookupID, string like, LookupValueSearchEnum searchType) {
            object[] results = this.Invoke("GetLookupValuesByString", new object[] {
                        accountID,
                        fieldID,
                        parentLookupID,
                        like,
                        searchType});
            return ((LookupValueDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CountLookupValues", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CountLookupValues(long accountID, long fieldID, long parentLookupID) {
            object[] results = this.Invoke("CountLookupValues", new object[] {
                        accountID,
                        fieldID,
                        parentLookupID});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddLookupValue", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LookupValueDataSet AddLookupValue(long accountID, long fieldID, long parentLookupID, string lookupValue) {
            object[] results = this.Invoke("AddLookupValue", new object[] {
                        accountID,
                        fieldID,
                        parentLookupID,
                        lookupValue});
            return ((LookupValueDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddLookupValueMulti", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LookupValueDataSet AddLookupValueMulti(long accountID, long fieldID, long parentLookupID, string[] lookupValues) {
            object[] results = this.Invoke("AddLookupValueMulti", new object[] {
                        accountID,
                        fieldID,
                        parentLookupID,
                        lookupValues});
            return ((LookupValueDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetEnabledState", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LookupValueDataSet SetEnabledState(long accountID, long lookupID, bool on) {
            object[] results = this.Invoke("SetEnabledState", new object[] {
                        accountID,
                        lookupID,
                        on});
            return ((LookupValueDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetEnabledStateMulti", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LookupValueDataSet SetEnabledStateMulti(long accountID, long[] lookupIDs, bool on) {
            object[] results = this.Invoke("SetEnabledStateMulti", new object[] {
                        accountID,
                        lookupIDs,
                        on});
            return ((LookupValueDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetLookupValue", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LookupValueDataSet GetLookupValue(long accountID, long lookupID) {
            object[] results = this.Invoke("GetLookupValue", new object[] {
                        accountID,
                        lookupID});
            return ((LookupValueDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetLookupValuesByIDs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LookupValueDataSet GetLookupValuesByIDs(long accountID, long[] lookupIDs) {
            object[] results = this.Invoke("GetLookupValuesByIDs", new object[] {
                        accountID,
                        lookupIDs});
            return ((LookupValueDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetLookupValues", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LookupValueDataSet GetLookupValues(long accountID, EntityIDDataSet idDS) {
            object[] results = this.Invoke("GetLookupValues", new object[] {
                        accountID,
                        idDS});
            return ((LookupValueDataSet)(results[0]));
        }
    }
}

#pragma warning restore 1591
