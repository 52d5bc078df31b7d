/*
 * Results of an extended dialog: None through No keep the Windows Forms DialogResult numbers.
 */
namespace SelraNia.Client.UI.MessageBoxExLib
{
	public enum DialogResultEx
	{
		None,
		OK = 1,
		Cancel = 2,
		Abort = 3,
		Retry = 4,
		Ignore = 5,
		Yes = 6,
		No = 7,
		Save = 8,
		Send = 9,
		SetMeAsOwner = 10,
		UseCurrentOwner = 11
	}
}
