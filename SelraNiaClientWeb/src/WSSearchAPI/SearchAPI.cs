#pragma warning disable 1591

namespace SelraNia.Client.Web.WSSearchAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.DataSets;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SearchAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class SearchAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        public SearchAPI() {
            this.Url = "http://localhost/AB/SearchAPI.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PerformSearch", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS) {
            object[] results = this.Invoke("PerformSearch", new object[] {
                        accountID,
                        searchCDS});
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PerformSearch1", RequestElementName="PerformSearch1", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="PerformSearch1Response", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("PerformSearch1Result")]
        [System.Web.Services.WebMethodAttribute(MessageName="PerformSearch1")]
        public EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS, out CDocDataSet docCDS) {
            object[] results = this.Invoke("PerformSearch1", new object[] {
                        accountID,
                        searchCDS});
            docCDS = ((CDocDataSet)(results[1]));
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PerformExistingSearch", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityIDDataSet PerformExistingSearch(long accountID, long searchID) {
            object[] results = this.Invoke("PerformExistingSearch", new object[] {
                        accountID,
                        searchID});
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PerformExistingSearch1", RequestElementName="PerformExistingSearch1", RequestNamespace="http://selrania.com/webservices/", ResponseElementName="PerformExistingSearch1Response", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("PerformExistingSearch1Result")]
        [System.Web.Services.WebMethodAttribute(MessageName="PerformExistingSearch1")]
        public EntityIDDataSet PerformExistingSearch(long accountID, long searchID, out CDocDataSet docCDS) {
            object[] results = this.Invoke("PerformExistingSearch1", new object[] {
                        accountID,
                        searchID});
            docCDS = ((CDocDataSet)(results[1]));
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PerformSearchThick", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CDocDataSet PerformSearchThick(long accountID, CSearchDataSet searchCDS) {
            object[] results = this.Invoke("PerformSearchThick", new object[] {
                        accountID,
                        searchCDS});
            return ((CDocDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PerformExistingSearchThick", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CDocDataSet PerformExistingSearchThick(long accountID, long searchID) {
            object[] results = this.Invoke("PerformExistingSearchThick", new object[] {
                        accountID,
                        searchID});
            return ((CDocDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PerformSearchHeavy", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] PerformSearchHeavy(long accountID, CSearchDataSet searchCDS) {
            object[] results = this.Invoke("PerformSearchHeavy", new object[] {
                        accountID,
                        searchCDS});
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PerformSearchHeavyFast", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityIDDataSet PerformSearchHeavyFast(long accountID, CSearchDataSet searchCDS, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] out CDocDataSet[] cDocDS) {
            object[] results = this.Invoke("PerformSearchHeavyFast", new object[] {
                        accountID,
                        searchCDS});
            cDocDS = ((CDocDataSet[])(results[1]));
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PerformExistingSearchHeavy", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] PerformExistingSearchHeavy(long accountID, long searchID) {
            object[] results = this.Invoke("PerformExistingSearchHeavy", new object[] {
                        accountID,
                        searchID});
            return ((CDocDataSet[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/PerformExistingSearchHeavyFast", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityIDDataSet PerformExistingSearchHeavyFast(long accountID, long searchID, [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")] out CDocDataSet[] cDocDS) {
            object[] results = this.Invoke("PerformExistingSearchHeavyFast", new object[] {
                        accountID,
                        searchID});
            cDocDS = ((CDocDataSet[])(results[1]));
            return ((EntityIDDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SearchResultsToArray", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet")]
        public CDocDataSet[] SearchResultsToArray(long accountID, long searchID, EntityIDDataSet results) {
            object[] results1 = this.Invoke("SearchResultsToArray", new object[] {
                        accountID,
                        searchID,
                        results});
            return ((CDocDataSet[])(results1[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AggregateSearchResults", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CDocDataSet AggregateSearchResults(long accountID, EntityIDDataSet results) {
            object[] results1 = this.Invoke("AggregateSearchResults", new object[] {
                        accountID,
                        results});
            return ((CDocDataSet)(results1[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/CreateSearch", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CSearchDataSet CreateSearch(long accountID, CSearchDataSet searchCDS, bool addToFavorites) {
            object[] results = this.Invoke("CreateSearch", new object[] {
                        accountID,
                        searchCDS,
                        addToFavorites});
            return ((CSearchDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateSearches", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CSearchDataSet")]
        public CSearchDataSet[] UpdateSearches(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("CSearchDataSet")] CSearchDataSet[] searchDataSets) {
            object[] results = this.Invoke("UpdateSearches", new object[] {
                        accountID,
                        searchDataSets});
            return ((CSearchDataSet[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetSearchRights", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CSearchDataSet SetSearchRights(long accountID, long searchID, long[] regularUsers, long[] adminUsers) {
            object[] results = this.Invoke("SetSearchRights", new object[] {
                        accountID,
                        searchID,
                        regularUsers,
                        adminUsers});
            return ((CSearchDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/SetUserDirectives", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CSearchDataSet SetUserDirectives(long accountID, long searchID, string userDirectives) {
            object[] results = this.Invoke("SetUserDirectives", new object[] {
                        accountID,
                        searchID,
                        userDirectives});
            return ((CSearchDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DeleteSearches", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteSearches(long accountID, long[] searchIDs) {
            this.Invoke("DeleteSearches", new object[] {
                        accountID,
                        searchIDs});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddToFavorites", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddToFavorites(long accountID, long[] searchIDs) {
            this.Invoke("AddToFavorites", new object[] {
                        accountID,
                        searchIDs});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RemoveFromFavorites", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveFromFavorites(long accountID, long[] searchIDs) {
            this.Invoke("RemoveFromFavorites", new object[] {
                        accountID,
                        searchIDs});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetAllAvailableSearches", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CEntityList GetAllAvailableSearches(long accountID) {
            object[] results = this.Invoke("GetAllAvailableSearches", new object[] {
                        accountID});
            return ((CEntityList)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetFavoriteSearches", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityNameDataSet GetFavoriteSearches(long accountID) {
            object[] results = this.Invoke("GetFavoriteSearches", new object[] {
                        accountID});
            return ((EntityNameDataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetSearchesByDataSet", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CSearchDataSet")]
        public CSearchDataSet[] GetSearchesByDataSet(long accountID, EntityIDDataSet ids) {
            object[] results = this.Invoke("GetSearchesByDataSet", new object[] {
                        accountID,
                        ids});
            return ((CSearchDataSet[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetSearchesByIDs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("CSearchDataSet")]
        public CSearchDataSet[] GetSearchesByIDs(long accountID, long[] searchIDs) {
            object[] results = this.Invoke("GetSearchesByIDs", new object[] {
                        accountID,
                        searchIDs});
            return ((CSearchDataSet[])(results[0]));
        }
    }
}

#pragma warning restore 1591
