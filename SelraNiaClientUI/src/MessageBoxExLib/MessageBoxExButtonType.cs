/*
 * Button kinds as powers of two, except that Ok is 0 and Cancel implicitly becomes 1.
 */
namespace SelraNia.Client.UI.MessageBoxExLib
{
	public enum MessageBoxExButtonType
	{
		Ok = 0,
		Cancel,
		Yes = 2,
		No = 4,
		Abort = 8,
		Retry = 16,
		Ignore = 32,
		Save = 64,
		Send = 128,
		SetMeAsOwner = 256,
		UseCurrentOwner = 512
	}
}
