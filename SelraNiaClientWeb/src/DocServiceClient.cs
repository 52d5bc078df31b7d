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
    /// A container for a stream Part
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/SelraNia.Server.WebApp")]
    public partial class StreamPart
    {
        
        private long lengthField;
        
        private long uidField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public long Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public long Uid
        {
            get
            {
                return this.uidField;
            }
            set
            {
                this.uidField = value;
            }
        }
    }
    
    /// <summary>
    /// A wrapper for streaming paramaters
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/SelraNia.Server.WebApp")]
    public partial class DocWrapper
    {
        
        private SelraNia.Common.ClientDataSets.CDocDataSet[] docsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CDocDataSet", Namespace="http://schemas.datacontract.org/2004/07/SelraNia.Common.ClientDataSets")]
        public SelraNia.Common.ClientDataSets.CDocDataSet[] Docs
        {
            get
            {
                return this.docsField;
            }
            set
            {
                this.docsField = value;
            }
        }
    }
    
    /// <summary>
    /// Message Contract for Streaming functions
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DocStream", WrapperNamespace="http://selrania.com/services/", IsWrapped=true)]
    public partial class DocStream
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        public long AccoutID;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/SelraNia.Server.WebApp")]
        public StreamPart[] Parts;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selrania.com/services/", Order=0)]
        public System.IO.Stream Stream;
        
        public DocStream()
        {
        }
        
        public DocStream(long AccoutID, StreamPart[] Parts, System.IO.Stream Stream)
        {
            this.AccoutID = AccoutID;
            this.Parts = Parts;
            this.Stream = Stream;
        }
    }
    
    /// <summary>
    /// Message Contract for Streaming functions
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DocResult", WrapperNamespace="http://selrania.com/services/", IsWrapped=true)]
    public partial class DocResult
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selrania.com/services/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public DocWrapper Wrapper;
        
        public DocResult()
        {
        }
        
        public DocResult(DocWrapper Wrapper)
        {
            this.Wrapper = Wrapper;
        }
    }
    
    /// <summary>
    /// Message Contract for Streaming functions
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DocEmailStream", WrapperNamespace="http://selrania.com/services/", IsWrapped=true)]
    public partial class DocEmailStream
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        public long AccoutID;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        public SelraNia.Common.Types.SendEmailOptions Options;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://selrania.com/services/")]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/SelraNia.Server.WebApp")]
        public StreamPart[] Parts;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://selrania.com/services/", Order=0)]
        public System.IO.Stream Stream;
        
        public DocEmailStream()
        {
        }
        
        public DocEmailStream(long AccoutID, SelraNia.Common.Types.SendEmailOptions Options, StreamPart[] Parts, System.IO.Stream Stream)
        {
            this.AccoutID = AccoutID;
            this.Options = Options;
            this.Parts = Parts;
            this.Stream = Stream;
        }
    }
    
    /// <summary>
    /// IDocService lets clients save documents
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://selrania.com/services/", ConfigurationName="IDocService")]
    public interface IDocService
    {
        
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
    
    /// <summary>
    /// IDocService lets clients save documents
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IDocServiceChannel : IDocService, System.ServiceModel.IClientChannel
    {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class DocServiceClient : System.ServiceModel.ClientBase<IDocService>, IDocService
    {
        
        private static DocServiceClient instance;
        
        public static DocServiceClient Instance {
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
            string address = WcfProxyTools.CreateRemoteAddress("DocService");
            BasicHttpBinding binding = WcfProxyTools.CreateHttpBinding(address);
            EndpointAddress endpoint = new EndpointAddress(address);
            instance = new DocServiceClient(binding, endpoint);
            WcfProxyTools.SetWindowsCredentials(instance);
        }
        
        public DocServiceClient()
        {
        }
        
        public DocServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public DocServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public DocServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public DocServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelraNia.Client.Web.DocResult SelraNia.Client.Web.IDocService.CreateDoc(SelraNia.Client.Web.DocStream request)
        {
            return base.Channel.CreateDoc(request);
        }
        
        public SelraNia.Client.Web.DocWrapper CreateDoc(long AccoutID, SelraNia.Client.Web.StreamPart[] Parts, System.IO.Stream Stream)
        {
            SelraNia.Client.Web.DocStream inValue = new SelraNia.Client.Web.DocStream();
            inValue.AccoutID = AccoutID;
            inValue.Parts = Parts;
            inValue.Stream = Stream;
            SelraNia.Client.Web.DocResult retVal = ((SelraNia.Client.Web.IDocService)(this)).CreateDoc(inValue);
            return retVal.Wrapper;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelraNia.Client.Web.DocResult SelraNia.Client.Web.IDocService.UpdateDoc(SelraNia.Client.Web.DocStream request)
        {
            return base.Channel.UpdateDoc(request);
        }
        
        public SelraNia.Client.Web.DocWrapper UpdateDoc(long AccoutID, SelraNia.Client.Web.StreamPart[] Parts, System.IO.Stream Stream)
        {
            SelraNia.Client.Web.DocStream inValue = new SelraNia.Client.Web.DocStream();
            inValue.AccoutID = AccoutID;
            inValue.Parts = Parts;
            inValue.Stream = Stream;
            SelraNia.Client.Web.DocResult retVal = ((SelraNia.Client.Web.IDocService)(this)).UpdateDoc(inValue);
            return retVal.Wrapper;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelraNia.Client.Web.DocResult SelraNia.Client.Web.IDocService.StartItem(SelraNia.Client.Web.DocStream request)
        {
            return base.Channel.StartItem(request);
        }
        
        public SelraNia.Client.Web.DocWrapper StartItem(long AccoutID, SelraNia.Client.Web.StreamPart[] Parts, System.IO.Stream Stream)
        {
            SelraNia.Client.Web.DocStream inValue = new SelraNia.Client.Web.DocStream();
            inValue.AccoutID = AccoutID;
            inValue.Parts = Parts;
            inValue.Stream = Stream;
            SelraNia.Client.Web.DocResult retVal = ((SelraNia.Client.Web.IDocService)(this)).StartItem(inValue);
            return retVal.Wrapper;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelraNia.Client.Web.DocResult SelraNia.Client.Web.IDocService.SendItemByEmail(SelraNia.Client.Web.DocEmailStream request)
        {
            return base.Channel.SendItemByEmail(request);
        }
        
        public SelraNia.Client.Web.DocWrapper SendItemByEmail(long AccoutID, SelraNia.Common.Types.SendEmailOptions Options, SelraNia.Client.Web.StreamPart[] Parts, System.IO.Stream Stream)
        {
            SelraNia.Client.Web.DocEmailStream inValue = new SelraNia.Client.Web.DocEmailStream();
            inValue.AccoutID = AccoutID;
            inValue.Options = Options;
            inValue.Parts = Parts;
            inValue.Stream = Stream;
            SelraNia.Client.Web.DocResult retVal = ((SelraNia.Client.Web.IDocService)(this)).SendItemByEmail(inValue);
            return retVal.Wrapper;
        }
    }
}
