/*
 * Bundles the settings for one localized message box. Because it is a struct, unset fields default
 * to no owner, OK buttons and button 1.
 */
using System.Windows.Forms;

namespace SelraNia.Client.UI.MessageBoxExLib
{
	public struct LocalizedMessageBoxOptions
	{
		public IWin32Window Owner;

		public bool Dismissable;

		public string Text;

		public string Caption;

		public MessageBoxExButtons Buttons;

		public MessageBoxIcon Icon;

		public MessageBoxDefaultButton DefaultButton;

		public bool DisplayHelpButton;

		public string MsgBoxName;
	}
}
