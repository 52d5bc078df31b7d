/*
 * Shows the application's standard message boxes: errors, save and close prompts, deletion
 * confirmations, yes/no questions and information notices. Each overload without an owner passes
 * null as the owner window. Every method uses a fixed caption from the shared Captions resources,
 * except the three-argument AskYesNo, and a fixed button set. Every prompt returns the
 * DialogResultEx of the button that was pressed. One instance is shared through Instance.
 */
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Interfaces;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.ExceptionManagement
{
    public class MessagesHandler : IMessagesHandler
    {
        /// <summary>
        /// Created when the type is initialized; the constructor is protected, so only this class
        /// or a subclass can create another.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly MessagesHandler s_Instance = new MessagesHandler();

        protected MessagesHandler() { }

        public static MessagesHandler Instance
        {
            [DebuggerNonUserCode]
            get { return s_Instance; }
        }

        /// <summary>
        /// Shows the message with an empty secondary text.
        /// </summary>
        public void ShowException(string primaryMessage)
        {
            ShowException(primaryMessage, "");
        }

        public void ShowException(string primaryMessage, string secondaryMessage)
        {
            ShowException(null, primaryMessage, secondaryMessage);
        }

        /// <summary>
        /// Errors go through ExceptionMessageBox rather than LocalizedMessageBox, unlike the other
        /// methods here.
        /// </summary>
        public void ShowException(IWin32Window owner, string primaryMessage, string secondaryMessage)
        {
            ExceptionMessageBox.Show(owner, primaryMessage, secondaryMessage);
        }

        public DialogResultEx PromptSaving(string situation)
        {
            return PromptSaving(null, situation);
        }

        /// <summary>
        /// Offers Yes, No and Cancel under the product caption with the fixed save-changes text, so
        /// the caller gets one of three outcomes.
        /// </summary>
        public DialogResultEx PromptSaving(IWin32Window owner, string situation)
        {
            string message = Messages.Confirmations.SaveChanges;
            string caption = Captions.SelraNia;
            return LocalizedMessageBox.Show(owner, message, caption, MessageBoxExButtons.YesNoCancel, MessageBoxIcon.Exclamation);
        }

        public DialogResultEx PromptClosing(string situation)
        {
            return PromptClosing(null, situation);
        }

        /// <summary>
        /// The situation text comes first, then a line break, then the close-window question. For
        /// example, a situation of "Report not saved" appears on its own line above the question.
        /// Only Yes and No are offered.
        /// </summary>
        public DialogResultEx PromptClosing(IWin32Window owner, string situation)
        {
            string message = situation + "\n" + Messages.Confirmations.CloseWindow;
            string caption = Captions.CloseDialog;
            return LocalizedMessageBox.Show(owner, message, caption, MessageBoxExButtons.YesNo, MessageBoxIcon.Question);
        }

        public DialogResultEx ConfirmDeletion(string confirmationText)
        {
            return ConfirmDeletion(null, confirmationText);
        }

        /// <summary>
        /// Offers only Yes and No; ConfirmDeletionWithCancel gives the caller a third choice.
        /// </summary>
        public DialogResultEx ConfirmDeletion(IWin32Window owner, string confirmationText)
        {
            return LocalizedMessageBox.Show(owner, confirmationText, Captions.Deleting, MessageBoxExButtons.YesNo, MessageBoxIcon.Question);
        }

        public DialogResultEx ConfirmDeletionWithCancel(string confirmationText)
        {
            return LocalizedMessageBox.Show(null, confirmationText, Captions.Deleting, MessageBoxExButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public DialogResultEx ConfirmDeletionWithCancel(IWin32Window owner, string confirmationText)
        {
            return LocalizedMessageBox.Show(owner, confirmationText, Captions.Deleting, MessageBoxExButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public DialogResultEx AskYesNoCancel(string confirmationText)
        {
            return AskYesNoCancel(null, confirmationText);
        }

        public DialogResultEx AskYesNoCancel(IWin32Window owner, string confirmationText)
        {
            return LocalizedMessageBox.Show(owner, confirmationText, Captions.Confirmation, MessageBoxExButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public DialogResultEx AskYesNo(string confirmationText)
        {
            return AskYesNo(null, confirmationText);
        }

        public DialogResultEx AskYesNo(IWin32Window owner, string confirmationText)
        {
            return LocalizedMessageBox.Show(owner, confirmationText, Captions.Confirmation, MessageBoxExButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Works like the two-argument form but uses the caption the caller passes instead of the
        /// Confirmation caption.
        /// </summary>
        public DialogResultEx AskYesNo(IWin32Window owner, string confirmationText, string caption)
        {
            return LocalizedMessageBox.Show(owner, confirmationText, caption, MessageBoxExButtons.YesNo, MessageBoxIcon.Question);
        }

        public void ShowInformation(string message)
        {
            ShowInformation(null, message);
        }

        /// <summary>
        /// ShowMessage below uses the same caption, icon and OK button, so both methods show the
        /// same kind of box.
        /// </summary>
        public void ShowInformation(IWin32Window owner, string message)
        {
            LocalizedMessageBox.Show(owner, message, Captions.GeneralInformation, MessageBoxExButtons.OK, MessageBoxIcon.Information);

        }

        public void ShowMessage(string message)
        {
            ShowMessage(null, message);
        }

        public void ShowMessage(IWin32Window owner, string message)
        {
            LocalizedMessageBox.Show(owner, message, Captions.GeneralInformation, MessageBoxExButtons.OK, MessageBoxIcon.Information);
        }
    }
}
