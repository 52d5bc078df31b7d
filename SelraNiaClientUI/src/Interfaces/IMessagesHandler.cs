/*
 * Declares a message dialog service. Errors, information and plain messages return nothing, while
 * the save, close, delete and yes/no prompts return the chosen DialogResultEx. Most operations
 * come in pairs: one overload takes an IWin32Window owner for the dialog and one does not.
 */
using SelraNia.Client.UI.MessageBoxExLib;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Interfaces
{
	public interface IMessagesHandler
	{
		void ShowException(string primaryMessage);

		void ShowException(string primaryMessage, string secondaryMessage);

		/// <summary>
		/// Only this three-argument form both takes an owner and adds a secondary message.
		/// </summary>
		void ShowException(IWin32Window owner, string primaryMessage, string secondaryMessage);

		DialogResultEx PromptSaving(string situation);

		DialogResultEx PromptSaving(IWin32Window owner, string situation);

		DialogResultEx PromptClosing(string situation);

		DialogResultEx PromptClosing(IWin32Window owner, string situation);

		DialogResultEx ConfirmDeletion(string confirmationText);

		DialogResultEx ConfirmDeletion(IWin32Window owner, string confirmationText);

		DialogResultEx ConfirmDeletionWithCancel(string confirmationText);

		DialogResultEx ConfirmDeletionWithCancel(IWin32Window owner, string confirmationText);

		DialogResultEx AskYesNoCancel(string confirmationText);

		DialogResultEx AskYesNoCancel(IWin32Window owner, string confirmationText);

		DialogResultEx AskYesNo(string confirmationText);

		DialogResultEx AskYesNo(IWin32Window owner, string confirmationText);

		/// <summary>
		/// AskYesNo is the only member that lets the caller set a caption.
		/// </summary>
		DialogResultEx AskYesNo(IWin32Window owner, string confirmationText, string caption);

		void ShowInformation(string message);

		void ShowInformation(IWin32Window owner, string message);

		void ShowMessage(string message);

		void ShowMessage(IWin32Window owner, string message);
	}
}
