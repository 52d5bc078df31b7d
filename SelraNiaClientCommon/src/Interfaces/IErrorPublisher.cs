/*
 * Publishes one error described by a PublishErrorData object.
 */
using SelraNia.Client.Common.Outbox;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IErrorPublisher
    {
        void PublishError(PublishErrorData errorData);
    }
}
