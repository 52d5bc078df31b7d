#pragma warning disable 1591

namespace SelraNia.Client.Web {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ITaskService")]
    public interface ITaskService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/ITaskService/Reject", ReplyAction="http://selrania.com/services/ITaskService/RejectResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult Reject(TaskRejectStream request);

        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/ITaskService/Complete", ReplyAction="http://selrania.com/services/ITaskService/CompleteResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult Complete(TaskCompleteStream request);

        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/ITaskService/Freeze", ReplyAction="http://selrania.com/services/ITaskService/FreezeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult Freeze(TaskCompleteStream request);

        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/ITaskService/Cancel", ReplyAction="http://selrania.com/services/ITaskService/CancelResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult Cancel(TaskCompleteStream request);

        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/ITaskService/Reopen", ReplyAction="http://selrania.com/services/ITaskService/ReopenResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult Reopen(TaskReopenStream request);
    }
}

#pragma warning restore 1591
