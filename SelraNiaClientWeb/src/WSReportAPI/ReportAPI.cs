#pragma warning disable 1591

namespace SelraNia.Client.Web.WSReportAPI {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.DataSets;
    using SelraNia.Common.ReportService;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ReportAPISoap", Namespace="http://selrania.com/webservices/")]
    public partial class ReportAPI : ABSoapHttpClientProtocol {
        
        /// <remarks/>
        public ReportAPI() {
            this.Url = "http://localhost/AB/ReportAPI.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/AddToFavorites", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddToFavorites(long accountID, long[] reportIDs) {
            this.Invoke("AddToFavorites", new object[] {
                        accountID,
                        reportIDs});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/RemoveFromFavorites", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveFromFavorites(long accountID, long[] reportIDs) {
            this.Invoke("RemoveFromFavorites", new object[] {
                        accountID,
                        reportIDs});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/DeleteReports", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteReports(long accountID, long[] reportIDs) {
            this.Invoke("DeleteReports", new object[] {
                        accountID,
                        reportIDs});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetAllAvailableReports", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CEntityList GetAllAvailableReports(long accountID) {
            object[] results = this.Invoke("GetAllAvailableReports", new object[] {
                        accountID});
            return ((CEntityList)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetReportsByIDs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ReportDataSet")]
        public ReportDataSet[] GetReportsByIDs(long accountID, long[] reportIDs) {
            object[] results = this.Invoke("GetReportsByIDs", new object[] {
                        accountID,
                        reportIDs});
            return ((ReportDataSet[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/UpdateReports", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ReportDataSet")]
        public ReportDataSet[] UpdateReports(long accountID, [System.Xml.Serialization.XmlArrayItemAttribute("ReportDataSet")] ReportDataSet[] reportDataSets) {
            object[] results = this.Invoke("UpdateReports", new object[] {
                        accountID,
                        reportDataSets});
            return ((ReportDataSet[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetReportData", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfReportCell")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1)]
        public ReportCell[][] GetReportData(long accountID, long reportID, long[] entityIDs, bool includeHeaderCells) {
            object[] results = this.Invoke("GetReportData", new object[] {
                        accountID,
                        reportID,
                        entityIDs,
                        includeHeaderCells});
            return ((ReportCell[][])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetExcelReport", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetExcelReport(long accountID, long reportID, long[] entityIDs, string oldFileBase64) {
            object[] results = this.Invoke("GetExcelReport", new object[] {
                        accountID,
                        reportID,
                        entityIDs,
                        oldFileBase64});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://selrania.com/webservices/GetEntityIDs", RequestNamespace="http://selrania.com/webservices/", ResponseNamespace="http://selrania.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EntityIDDataSet GetEntityIDs(long accountID, long reportID) {
            object[] results = this.Invoke("GetEntityIDs", new object[] {
                        accountID,
                        reportID});
            return ((EntityIDDataSet)(results[0]));
        }
    }
}

#pragma warning restore 1591
