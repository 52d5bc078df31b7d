/*
 * Action taken on an item through the email gateway; None is the zero default.
 */
namespace SelraNia.Common.EmailGateway
{
    public enum GatewayAction
    {
        None,
        Respond,
        Complete,
        Reject
    }
}
