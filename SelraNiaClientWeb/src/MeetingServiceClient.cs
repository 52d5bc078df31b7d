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
    [System.ServiceModel.MessageContractAttribute(WrapperName="MeetingPublishStream", WrapperNamespace="http://selrania.com/services/", IsWrapped=true)]
    public partial class MeetingPublishStream
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        public long AccoutID;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] CurrentItemsOnDocument;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        public SelraNia.Common.Types.DocSendActionEnum DocSendAction;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        public SelraNia.Common.Types.DocSubTypeEnum DocSubType;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Link;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/SelraNia.Server.WebApp")]
        public StreamPart[] Parts;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selrania.com/services/", Order=0)]
        public System.IO.Stream Stream;
        
        public MeetingPublishStream()
        {
        }
        
        public MeetingPublishStream(long AccoutID, string[] CurrentItemsOnDocument, SelraNia.Common.Types.DocSendActionEnum DocSendAction, SelraNia.Common.Types.DocSubTypeEnum DocSubType, string Link, StreamPart[] Parts, System.IO.Stream Stream)
        {
            this.AccoutID = AccoutID;
            this.CurrentItemsOnDocument = CurrentItemsOnDocument;
            this.DocSendAction = DocSendAction;
            this.DocSubType = DocSubType;
            this.Link = Link;
            this.Parts = Parts;
            this.Stream = Stream;
        }
    }
    
    /// <summary>
    /// IMeetingService lets clients publish meeting documents
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://selrania.com/services/", ConfigurationName="IMeetingService")]
    public interface IMeetingService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://selrania.com/services/IMeetingService/Publish", ReplyAction="http://selrania.com/services/IMeetingService/PublishResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DocResult Publish(MeetingPublishStream request);
    }
    
    /// <summary>
    /// IMeetingService lets clients publish meeting documents
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IMeetingServiceChannel : IMeetingService, System.ServiceModel.IClientChannel
    {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class MeetingServiceClient : System.ServiceModel.ClientBase<IMeetingService>, IMeetingService
    {
        
        private static MeetingServiceClient instance;
        
        public static MeetingServiceClient Instance {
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
            string address = WcfProxyTools.CreateRemoteAddress("MeetingService");
            BasicHttpBinding binding = WcfProxyTools.CreateHttpBinding(address);
            EndpointAddress endpoint = new EndpointAddress(address);
            instance = new MeetingServiceClient(binding, endpoint);
            WcfProxyTools.SetWindowsCredentials(instance);
        }
        
        public MeetingServiceClient()
        {
        }
        
        public MeetingServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public MeetingServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public MeetingServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public MeetingServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelraNia.Client.Web.DocResult SelraNia.Client.Web.IMeetingService.Publish(SelraNia.Client.Web.MeetingPublishStream request)
        {
            return base.Channel.Publish(request);
        }
        
        public SelraNia.Client.Web.DocWrapper Publish(long AccoutID, string[] CurrentItemsOnDocument, SelraNia.Common.Types.DocSendActionEnum DocSendAction, SelraNia.Common.Types.DocSubTypeEnum DocSubType, string Link, SelraNia.Client.Web.StreamPart[] Parts, System.IO.Stream Stream)
        {
            SelraNia.Client.Web.MeetingPublishStream inValue = new SelraNia.Client.Web.MeetingPublishStream();
            inValue.AccoutID = AccoutID;
            inValue.CurrentItemsOnDocument = CurrentItemsOnDocument;
            inValue.DocSendAction = DocSendAction;
            inValue.DocSubType = DocSubType;
            inValue.Link = Link;
            inValue.Parts = Parts;
            inValue.Stream = Stream;
            SelraNia.Client.Web.DocResult retVal = ((SelraNia.Client.Web.IMeetingService)(this)).Publish(inValue);
            return retVal.Wrapper;
        }
    }
}
