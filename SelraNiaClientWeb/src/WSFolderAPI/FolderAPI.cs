#pragma warning disable 1591

namespace SelraNia.Client.Web.WSFolderAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Collections.Generic;
    using SelraNia.Common.DataSets;
    using SelraNia.Common.Entities;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FolderAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class FolderAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        public FolderAPI() {
            this.Url = "http://localhost/AB/FolderAPI.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetSubFolders", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FolderDataSet GetSubFolders(long accountID, long folderID) {
            object[] results = this.Invoke("GetSubFolders", new object[] {
                        accountID,
                        folderID});
            return ((FolderDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetFolders", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FolderDataSet GetFolders(long accountID, EntityIDDataSet idDS) {
            object[] results = this.Invoke("GetFolders", new object[] {
                        accountID,
                        idDS});
            return ((FolderDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetUserFolders", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public List<FolderItem> GetUserFolders(long userID, bool filterEmpty) {
            object[] results = this.Invoke("GetUserFolders", new object[] {
                        userID,
                        filterEmpty});
            return ((List<FolderItem>)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateFolder", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long CreateFolder(long folderID, long userID, long parentFolderID, string folderName) {
            object[] results = this.Invoke("CreateFolder", new object[] {
                        folderID,
                        userID,
                        parentFolderID,
                        folderName});
            return ((long)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DeleteFolder", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFolder(long userID, long folderID) {
            object[] results = this.Invoke("DeleteFolder", new object[] {
                        userID,
                        folderID});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/MoveToFolder", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool MoveToFolder(long userID, List<long> docIDs, long folderID, long oldFolderID) {
            object[] results = this.Invoke("MoveToFolder", new object[] {
                        userID,
                        docIDs,
                        folderID,
                        oldFolderID});
            return ((bool)(results[0]));
        }
    }
}

#pragma warning restore 1591
