namespace SelraNia.Client.Web {
    using System;
    using System.Xml.Serialization;
    using SelraNia.Client.Web;
    using System.ServiceModel;
    using SelraNia.Common.Types;
    using SelraNia.Common.ClientDataSets;
    using System.IO;
    using System.ComponentModel;
    
    
    /// <summary>
    /// Message Contract for Streaming functions
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TaskRejectStream", WrapperNamespace="http://selrania.com/services/", IsWrapped=true)]
    public partial class TaskRejectStream
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        public long AccoutID;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/SelraNia.Server.WebApp")]
        public StreamPart[] Parts;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RichComment;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selrania.com/services/", Order=0)]
        public System.IO.Stream Stream;
        
        public TaskRejectStream()
        {
        }
        
        public TaskRejectStream(long AccoutID, string Comment, StreamPart[] Parts, string RichComment, System.IO.Stream Stream)
        {
            this.AccoutID = AccoutID;
            this.Comment = Comment;
            this.Parts = Parts;
            this.RichComment = RichComment;
            this.Stream = Stream;
        }
    }
    
    /// <summary>
    /// ITaskService lets document participants perform actions on their tasks
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://selrania.com/services/", ConfigurationName="ITaskService")]
    public interface ITaskService
    {
        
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
    
    /// <summary>
    /// ITaskService lets document participants perform actions on their tasks
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface ITaskServiceChannel : ITaskService, System.ServiceModel.IClientChannel
    {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class TaskServiceClient : System.ServiceModel.ClientBase<ITaskService>, ITaskService
    {
        
        private static TaskServiceClient instance;
        
        public static TaskServiceClient Instance {
            [System.Diagnostics.DebuggerNonUserCode()]
            get {
                if ((instance == null) || (instance.State == CommunicationState.Faulted)) {
                    if ((instance != null)) { instance.Abort(); }
                    CreateInstance();
                }
                return instance;
            }
        }
        
        private static void CreateInstance()
        {
            string address = WcfProxyTools.CreateRemoteAddress("TaskService");
            BasicHttpBinding binding = WcfProxyTools.CreateHttpBinding(address);
            EndpointAddress endpoint = new EndpointAddress(address);
            instance = new TaskServiceClient(binding, endpoint);
            WcfProxyTools.SetWindowsCredentials(instance);
        }
        
        public TaskServiceClient()
        {
        }
        
        public TaskServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public TaskServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public TaskServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public TaskServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelraNia.Client.Web.DocResult SelraNia.Client.Web.ITaskService.Reject(SelraNia.Client.Web.TaskRejectStream request)
        {
            return base.Channel.Reject(request);
        }
        
        public SelraNia.Client.Web.DocWrapper Reject(long AccoutID, string Comment, SelraNia.Client.Web.StreamPart[] Parts, string RichComment, System.IO.Stream Stream)
        {
            SelraNia.Client.Web.TaskRejectStream inValue = new SelraNia.Client.Web.TaskRejectStream();
            inValue.AccoutID = AccoutID;
            inValue.Comment = Comment;
            inValue.Parts = Parts;
            inValue.RichComment = RichComment;
            inValue.Stream = Stream;
            SelraNia.Client.Web.DocResult retVal = ((SelraNia.Client.Web.ITaskService)(this)).Reject(inValue);
            return retVal.Wrapper;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelraNia.Client.Web.DocResult SelraNia.Client.Web.ITaskService.Complete(SelraNia.Client.Web.TaskCompleteStream request)
        {
            return base.Channel.Complete(request);
        }
        
        public SelraNia.Client.Web.DocWrapper Complete(long AccoutID, string Comment, System.DateTime DateComplete, bool MoveToRecycle, SelraNia.Client.Web.StreamPart[] Parts, string RichComment, System.IO.Stream Stream)
        {
            SelraNia.Client.Web.TaskCompleteStream inValue = new SelraNia.Client.Web.TaskCompleteStream();
            inValue.AccoutID = AccoutID;
            inValue.Comment = Comment;
            inValue.DateComplete = DateComplete;
            inValue.MoveToRecycle = MoveToRecycle;
            inValue.Parts = Parts;
            inValue.RichComment = RichComment;
            inValue.Stream = Stream;
            SelraNia.Client.Web.DocResult retVal = ((SelraNia.Client.Web.ITaskService)(this)).Complete(inValue);
            return retVal.Wrapper;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelraNia.Client.Web.DocResult SelraNia.Client.Web.ITaskService.Freeze(SelraNia.Client.Web.TaskCompleteStream request)
        {
            return base.Channel.Freeze(request);
        }
        
        public SelraNia.Client.Web.DocWrapper Freeze(long AccoutID, string Comment, System.DateTime DateComplete, bool MoveToRecycle, SelraNia.Client.Web.StreamPart[] Parts, string RichComment, System.IO.Stream Stream)
        {
            SelraNia.Client.Web.TaskCompleteStream inValue = new SelraNia.Client.Web.TaskCompleteStream();
            inValue.AccoutID = AccoutID;
            inValue.Comment = Comment;
            inValue.DateComplete = DateComplete;
            inValue.MoveToRecycle = MoveToRecycle;
            inValue.Parts = Parts;
            inValue.RichComment = RichComment;
            inValue.Stream = Stream;
            SelraNia.Client.Web.DocResult retVal = ((SelraNia.Client.Web.ITaskService)(this)).Freeze(inValue);
            return retVal.Wrapper;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelraNia.Client.Web.DocResult SelraNia.Client.Web.ITaskService.Cancel(SelraNia.Client.Web.TaskCompleteStream request)
        {
            return base.Channel.Cancel(request);
        }
        
        public SelraNia.Client.Web.DocWrapper Cancel(long AccoutID, string Comment, System.DateTime DateComplete, bool MoveToRecycle, SelraNia.Client.Web.StreamPart[] Parts, string RichComment, System.IO.Stream Stream)
        {
            SelraNia.Client.Web.TaskCompleteStream inValue = new SelraNia.Client.Web.TaskCompleteStream();
            inValue.AccoutID = AccoutID;
            inValue.Comment = Comment;
            inValue.DateComplete = DateComplete;
            inValue.MoveToRecycle = MoveToRecycle;
            inValue.Parts = Parts;
            inValue.RichComment = RichComment;
            inValue.Stream = Stream;
            SelraNia.Client.Web.DocResult retVal = ((SelraNia.Client.Web.ITaskService)(this)).Cancel(inValue);
            return retVal.Wrapper;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelraNia.Client.Web.DocResult SelraNia.Client.Web.ITaskService.Reopen(SelraNia.Client.Web.TaskReopenStream request)
        {
            return base.Channel.Reopen(request);
        }
        
        public SelraNia.Client.Web.DocWrapper Reopen(long AccoutID, string Comment, SelraNia.Client.Web.StreamPart[] Parts, long[] Recipients, string RichComment, System.IO.Stream Stream)
        {
            SelraNia.Client.Web.TaskReopenStream inValue = new SelraNia.Client.Web.TaskReopenStream();
            inValue.AccoutID = AccoutID;
            inValue.Comment = Comment;
            inValue.Parts = Parts;
            inValue.Recipients = Recipients;
            inValue.RichComment = RichComment;
            inValue.Stream = Stream;
            SelraNia.Client.Web.DocResult retVal = ((SelraNia.Client.Web.ITaskService)(this)).Reopen(inValue);
            return retVal.Wrapper;
        }
    }
}
