/*
 * Lists the button sets a message box can offer. Each member carries one Buttons attribute per
 * button, and each attribute pairs a MessageBoxExButtonType with the DialogResultEx it yields,
 * plus an integer and two flags.
 */
namespace SelraNia.Client.UI.MessageBoxExLib
{
	public enum MessageBoxExButtons
	{
		/// <summary>
		/// OK is value 0, so it is the default for an unset Buttons field.
		/// </summary>
		[Buttons(0, MessageBoxExButtonType.Ok, DialogResultEx.OK, false, true)]
		OK,
		[Buttons(0, MessageBoxExButtonType.Ok, DialogResultEx.OK, false, true)]
		[Buttons(1, MessageBoxExButtonType.Cancel, DialogResultEx.Cancel, true, false)]
		OKCancel,
		/// <summary>
		/// In this set Abort carries the first flag that Cancel entries carry elsewhere.
		/// </summary>
		[Buttons(0, MessageBoxExButtonType.Abort, DialogResultEx.Abort, true, false)]
		[Buttons(1, MessageBoxExButtonType.Retry, DialogResultEx.Retry, false, false)]
		[Buttons(2, MessageBoxExButtonType.Ignore, DialogResultEx.Ignore, false, false)]
		AbortRetryIgnore,
		[Buttons(0, MessageBoxExButtonType.Yes, DialogResultEx.Yes, false, true)]
		[Buttons(1, MessageBoxExButtonType.No, DialogResultEx.No, false, false)]
		[Buttons(2, MessageBoxExButtonType.Cancel, DialogResultEx.Cancel, true, false)]
		YesNoCancel,
		/// <summary>
		/// This differs from YesNoCancel only in setting the last flag on the No entry.
		/// </summary>
		[Buttons(0, MessageBoxExButtonType.Yes, DialogResultEx.Yes, false, true)]
		[Buttons(1, MessageBoxExButtonType.No, DialogResultEx.No, false, true)]
		[Buttons(2, MessageBoxExButtonType.Cancel, DialogResultEx.Cancel, true, false)]
		YesNoDismissCancel,
		[Buttons(0, MessageBoxExButtonType.Yes, DialogResultEx.Yes, false, true)]
		[Buttons(1, MessageBoxExButtonType.No, DialogResultEx.No, false, false)]
		YesNo,
		/// <summary>
		/// This differs from YesNo only in setting the last flag on the No entry.
		/// </summary>
		[Buttons(0, MessageBoxExButtonType.Yes, DialogResultEx.Yes, false, true)]
		[Buttons(1, MessageBoxExButtonType.No, DialogResultEx.No, false, true)]
		YesNoDismiss,
		/// <summary>
		/// Here and in the next two sets the attributes are listed out of integer order. For
		/// example, Cancel is declared first with 1 and Retry second with 0.
		/// </summary>
		[Buttons(1, MessageBoxExButtonType.Cancel, DialogResultEx.Cancel, true, false)]
		[Buttons(0, MessageBoxExButtonType.Retry, DialogResultEx.Retry, false, false)]
		RetryCancel,
		[Buttons(2, MessageBoxExButtonType.Cancel, DialogResultEx.Cancel, true, false)]
		[Buttons(1, MessageBoxExButtonType.Send, DialogResultEx.Send, false, true)]
		[Buttons(0, MessageBoxExButtonType.Save, DialogResultEx.Save, false, true)]
		SaveSendCancel,
		[Buttons(2, MessageBoxExButtonType.Cancel, DialogResultEx.Cancel, true, false)]
		[Buttons(0, MessageBoxExButtonType.SetMeAsOwner, DialogResultEx.SetMeAsOwner, false, true)]
		[Buttons(1, MessageBoxExButtonType.UseCurrentOwner, DialogResultEx.UseCurrentOwner, false, true)]
		SetOwnerCancel
	}
}
