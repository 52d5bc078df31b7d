/*
 * Generic WCF client base for any channel interface TChannel. Each constructor passes its
 * arguments unchanged to the matching ClientBase constructor: an endpoint name from configuration,
 * optionally with an address, or a binding and address given in code.
 */
using System.ServiceModel;

namespace SelraNia.Client.Web
{
    public class WCFProtocol<TChannel> : ClientBase<TChannel> where TChannel : class
    {
        public WCFProtocol()
        {

        }

        public WCFProtocol(string endpointConfigurationName) : base(endpointConfigurationName)
        {

        }

        public WCFProtocol(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {

        }

        public WCFProtocol(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {

        }

        public WCFProtocol(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {

        }
    }
}
