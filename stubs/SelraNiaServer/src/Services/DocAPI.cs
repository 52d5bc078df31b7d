// Stands in for the SelraNia server's DocAPI.asmx (SOAP namespace http://selrania.com/webservices/).
using System.Web.Services;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The document service: the shared document operations (see <see cref="DocServiceBase"/>).
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "DocAPISoap", Namespace = Namespace)]
    public class DocAPI : DocServiceBase
    {
    }
}
