using System.Diagnostics;
using System.Xml.Serialization;
using System.ServiceModel;
using System.IO;

namespace SelraNia.Client.Web
{

    [MessageContract(WrapperName="TaskCompleteStream", WrapperNamespace="http://selrania.com/services/", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class TaskCompleteStream
    {

       [MessageHeader(Namespace="http://selrania.com/services/")]
       public long AccoutID;

       [MessageHeader(Namespace="http://selrania.com/services/")]
       [XmlElement(IsNullable=true)]
       public string Comment;

       [MessageHeader(Namespace="http://selrania.com/services/")]
       public System.DateTime DateComplete;

       [MessageHeader(Namespace="http://selrania.com/services/")]
       public bool MoveToRecycle;

       [MessageHeader(Namespace="http://selrania.com/services/")]
       [XmlArray(IsNullable=true)]
       [XmlArrayItem(Namespace="http://schemas.datacontract.org/2004/07/SelraNia.Server.WebApp")]
       public StreamPart[] Parts;

       [MessageHeader(Namespace="http://selrania.com/services/")]
       [XmlElement(IsNullable=true)]
       public string RichComment;

       [MessageBodyMember(Namespace="http://selrania.com/services/", Order=0)]
       public System.IO.Stream Stream;
    
       public TaskCompleteStream()
       {
       }
       
       public TaskCompleteStream(long AccoutID, string Comment, System.DateTime DateComplete, bool MoveToRecycle, StreamPart[] Parts, string RichComment, System.IO.Stream Stream)
       {
           this.AccoutID = AccoutID;
           this.Comment = Comment;
           this.DateComplete = DateComplete;
           this.MoveToRecycle = MoveToRecycle;
           this.Parts = Parts;
           this.RichComment = RichComment;
           this.Stream = Stream;
       }
    }

    [MessageContract(WrapperName="TaskReopenStream", WrapperNamespace="http://selrania.com/services/", IsWrapped = true)]
    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class TaskReopenStream 
    {
    
       [MessageHeader(Namespace="http://selrania.com/services/")]
       public long AccoutID;
    
       [MessageHeader(Namespace="http://selrania.com/services/")]
       [XmlElement(IsNullable=true)]
       public string Comment;
    
       [MessageHeader(Namespace="http://selrania.com/services/")]
       [XmlArray(IsNullable=true)]
       [XmlArrayItem(Namespace="http://schemas.datacontract.org/2004/07/SelraNia.Server.WebApp")]
       public StreamPart[] Parts;

       [MessageHeader(Namespace="http://selrania.com/services/")]
       [XmlArray(IsNullable=true)]
       [XmlArrayItem(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
       public long[] Recipients;

       [MessageHeader(Namespace="http://selrania.com/services/")]
       [XmlElement(IsNullable=true)]
       public string RichComment;
    
       [MessageBodyMember(Namespace="http://selrania.com/services/", Order=0)]
       public System.IO.Stream Stream;
    
       public TaskReopenStream()
       {
       }
       
       public TaskReopenStream(long AccoutID, string Comment, StreamPart[] Parts, long[] Recipients, string RichComment, System.IO.Stream Stream)
       {
           this.AccoutID = AccoutID;
           this.Comment = Comment;
           this.Parts = Parts;
           this.Recipients = Recipients;
           this.RichComment = RichComment;
           this.Stream = Stream;
       }
    }
}
