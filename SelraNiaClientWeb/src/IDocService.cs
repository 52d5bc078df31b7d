#pragma warning disable 1591

namespace SelraNia.Client.Web {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="IDocService")]
    public interface IDocService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/IDocService/CreateDoc", ReplyAction="http://selrania.com/services/IDocService/CreateDocResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult CreateDoc(DocStream request);

        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/IDocService/UpdateDoc", ReplyAction="http://selrania.com/services/IDocService/UpdateDocResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult UpdateDoc(DocStream request);

        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/IDocService/StartItem", ReplyAction="http://selrania.com/services/IDocService/StartItemResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult StartItem(DocStream request);

        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/IDocService/SendItemByEmail", ReplyAction="http://selrania.com/services/IDocService/SendItemByEmailResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult SendItemByEmail(DocEmailStream request);
    }
}

#pragma warning restore 1591
