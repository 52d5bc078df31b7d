using SelraNia.Client.Process.Proxy;
using System.ServiceModel;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SelraNia.Client.Web
{
    public partial class TaskServiceClient
    {
    }
}
