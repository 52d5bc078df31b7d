#pragma warning disable 1591

namespace SelraNia.Client.Web {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="IMeetingService")]
    public interface IMeetingService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/IMeetingService/Publish", ReplyAction="http://selrania.com/services/IMeetingService/PublishResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult Publish(MeetingPublishStream request);
    }
}

#pragma warning restore 1591
