#pragma warning disable 1591

namespace SelraNia.Client.Web.WSTemplateAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.DataSets;
    using SelraNia.Common.Types;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TemplateAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class TemplateAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        public TemplateAPI() {
            this.Url = "http://localhost/AB/TemplateAPI.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddToFavorites", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddToFavorites(long userID, long templateID) {
            this.Invoke("AddToFavorites", new object[] {
                        userID,
                        templateID});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RemoveFromFavorites", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveFromFavorites(long userID, long templateID) {
            this.Invoke("RemoveFromFavorites", new object[] {
                        userID,
                        templateID});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateTemplateAndFields", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CTemplateDataset")]
        public CTemplateDataset[] CreateTemplateAndFields(long userID, CTemplateDataset dsTemplate) {
            object[] results = this.Invoke("CreateTemplateAndFields", new object[] {
                        userID,
                        dsTemplate});
            return ((CTemplateDataset[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateTemplatesAndFields", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CTemplateDataset")]
        public CTemplateDataset[] UpdateTemplatesAndFields(long userID, [System.Xml.Serialization.XmlArrayItemAttribute("CTemplateDataset")] CTemplateDataset[] dsTemplates) {
            object[] results = this.Invoke("UpdateTemplatesAndFields", new object[] {
                        userID,
                        dsTemplates});
            return ((CTemplateDataset[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/EnableTemplates", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void EnableTemplates(long accountID, long[] templateIDs, bool enable) {
            this.Invoke("EnableTemplates", new object[] {
                        accountID,
                        templateIDs,
                        enable});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetAllAvailableTemplates", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CEntityList GetAllAvailableTemplates(long accountID, TemplateAccessRightsEnum[] accessRights, TemplateState templateState) {
            object[] results = this.Invoke("GetAllAvailableTemplates", new object[] {
                        accountID,
                        accessRights,
                        templateState});
            return ((CEntityList)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetNewestVersionsTemplates", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityIDDataSet GetNewestVersionsTemplates(long userID, EntityIDDataSet exisitingItemsAndTimeStamps) {
            object[] results = this.Invoke("GetNewestVersionsTemplates", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps});
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetNewestVersionsTemplatesThick", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CTemplateDataset")]
        public CTemplateDataset[] GetNewestVersionsTemplatesThick(long userID, EntityIDDataSet exisitingItemsAndTimeStamps) {
            object[] results = this.Invoke("GetNewestVersionsTemplatesThick", new object[] {
                        userID,
                        exisitingItemsAndTimeStamps});
            return ((CTemplateDataset[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientTemplates", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CTemplateDataset")]
        public CTemplateDataset[] GetClientTemplates(long accountID, long[] templateIDs) {
            object[] results = this.Invoke("GetClientTemplates", new object[] {
                        accountID,
                        templateIDs});
            return ((CTemplateDataset[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetClientTemplate", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CTemplateDataset")]
        public CTemplateDataset[] GetClientTemplate(long accountID, long templateID) {
            object[] results = this.Invoke("GetClientTemplate", new object[] {
                        accountID,
                        templateID});
            return ((CTemplateDataset[])(results[0]));
        }
    }
}

#pragma warning restore 1591
