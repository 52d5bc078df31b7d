/*
 * Supplies callers with an IErrorPublisher; each CreateErrorPublisher call constructs a fresh
 * MessageBoxErrorPublisher rather than returning a cached instance.
 */
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Logic.Outbox;

namespace SelraNia.Client.API.Factories
{
    public class ErrorPublisherFactory
    {
        /// <summary>
        /// Creates the error publisher.
        /// </summary>
        public static IErrorPublisher CreateErrorPublisher()
        {
            return new MessageBoxErrorPublisher();
        }
    }
}
