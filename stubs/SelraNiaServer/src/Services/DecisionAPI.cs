// Stands in for the SelraNia server's DecisionAPI.asmx (SOAP namespace http://selrania.com/webservices/).
using System.Web.Services;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The decision service: the shared document operations. The decision actions the client calls
    /// (freeze, reopen, delete) are not served.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "DecisionAPISoap", Namespace = Namespace)]
    public class DecisionAPI : DocServiceBase
    {
    }
}
