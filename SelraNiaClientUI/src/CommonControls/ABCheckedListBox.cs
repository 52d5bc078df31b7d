using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
	/// <summary>
	/// Summary description for ABCheckedListBox.
	/// </summary>
	public class ABCheckedListBox : CheckedListBox
	{
		#region Ctor
		public ABCheckedListBox()
		{
			// GDI text rendering is used instead of the older GDI+ compatible mode.
			UseCompatibleTextRendering = false;
		}

		#endregion Ctor
	}
}
