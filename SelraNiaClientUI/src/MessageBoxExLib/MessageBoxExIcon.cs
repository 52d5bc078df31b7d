/*
 * Icon choices numbered 0 to 8 in order, with None as the default.
 */
namespace SelraNia.Client.UI.MessageBoxExLib
{
	public enum MessageBoxExIcon
	{
		None,
		Asterisk,
		Error,
		Exclamation,
		Hand,
		Information,
		Question,
		Stop,
		Warning
	}
}
