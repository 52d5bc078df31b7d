/*
 * The four choices for a server connection, with NoAction, value 0, as the default.
 */
namespace SelraNia.Client.UI.ServerAvailability
{
	public enum ConnectionAction
	{
		NoAction,
		Connect,
		Disconnect,
		Cancel
	}
}
