using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SelraNia.Common.LocalDatabase;
using SelraNia.Common.Logging;

namespace SelraNia.Client.UI.MessageBoxExLib
{
    /// <summary>
    /// to create missing message boxes with custom buttons locazed values
    /// </summary>
    public class LocalizedMessageBox
    {
        #region Constants

        /// <summary>
        /// CBT hook code sent when a window is about to be activated
        /// </summary>
        private const int HCBT_ACTIVATE = 5;

        // Possible results to return from a message box.
        private const int IDABORT = 3;
        private const int IDCANCEL = 2;
        private const int IDHELP = 9;
        private const int IDIGNORE = 5;
        private const int IDNO = 7;
        private const int IDOK = 1;
        private const int IDRETRY = 4;
        private const int IDYES = 6;
        private const int MAX_CLASS_NAME_LENGTH = 256;
        private const string MESSAGE_BOX_CLASS_NAME = "#32770";

        /// <summary>
        /// CBT hook type
        /// </summary>
        private const int WH_CBT = 5;

        #endregion

        // Delegate declaration.
        private delegate int HookProc(int nCode, int wParam, int lParam);

        #region DllImports

        /// <summary>
        /// Imports the set windows hookControl EX.
        /// </summary>
        /// <param name="idHook">The identifier hook.</param>
        /// <param name="lpfn">The LPFN.</param>
        /// <param name="hmod">The hmod.</param>
        /// <param name="dwThreadId">The dw thread identifier.</param>
        /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SetWindowsHookEx(int idHook, int lpfn, int hmod, int dwThreadId);

        /// <summary>
        /// Imports the unhook windows hookControl EX.
        /// </summary>
        /// <param name="hHook">The h hook.</param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(int hHook);

        /// <summary>
        /// Imports the next hookControl EX.
        /// </summary>
        /// <param name="hHook">The h hook.</param>
        /// <param name="nCode">The n code.</param>
        /// <param name="wParam">The w param.</param>
        /// <param name="lParam">The l param.</param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern int CallNextHookEx(int hHook, int nCode, int wParam, int lParam);

        /// <summary>
        /// Imports the name of the class.
        /// </summary>
        /// <param name="hWnd">The h WND.</param>
        /// <param name="lpClassName">Name of the lp class.</param>
        /// <param name="nMaxCount">The n maximum count.</param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "GetClassNameA")]
        private static extern int GetClassName(int hWnd, StringBuilder lpClassName, int nMaxCount);

        /// <summary>
        /// Imports the set window text.
        /// </summary>
        /// <param name="hWnd">The h WND.</param>
        /// <param name="lpString">The lp string.</param>
        /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SetWindowText(int hWnd, string lpString);

        /// <summary>
        /// Imports the set window item text.
        /// </summary>
        /// <param name="hDlg">The h DLG.</param>
        /// <param name="nIDDlgItem">The n identifier DLG item.</param>
        /// <param name="lpString">The lp string.</param>
        /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SetDlgItemText(int hDlg, int nIDDlgItem, string lpString);

        /// <summary>
        /// Imports the get current thread identifier.
        /// </summary>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        public static extern int GetCurrentThreadId();

        /// <summary>
        /// Imports the get window thread process identifier.
        /// </summary>
        /// <param name="hWnd">The h WND.</param>
        /// <param name="lpdwProcessId">The lpdw process identifier.</param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);

        /// <summary>
        /// Imports the get current process identifier.
        /// </summary>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        private static extern int GetCurrentProcessId();

        #endregion

        #region Members and Properties

        /// <summary>
        /// The serialization manager
        /// </summary>
        static SerializationManager serializationManager = new SerializationManager();

        /// <summary>
        /// if true then the message box messages are localized
        /// </summary>
        private static bool localizeMessages = true;

        /// <summary>
        /// localize the message strings for this and all appDomains
        /// </summary>
        public static bool LocalizeMessages
        {
            get { return localizeMessages; }
            set { localizeMessages = value; }
        }



        #endregion

        #region Methods

        #region Overloads

        /// <summary>
        /// Shows the specified message box options.
        /// </summary>
        /// <param name="options">The message box options.</param>
        /// <returns></returns>
        public static DialogResultEx Show(LocalizedMessageBoxOptions options)
        {
            // A dismissable box goes through the settings store and may return a remembered answer
            // without showing anything. Any other box is always shown and always asks.
            if (options.Dismissable)
            {
                // MsgBoxName is the key for the remembered answer, so two boxes that share a name
                // also share their saved answer.
                return DissmissableMessageBoxShow(options.Owner, options.Text, options.Caption, options.Buttons, options.Icon,
                                                  options.DefaultButton, options.DisplayHelpButton, options.MsgBoxName);
            }
            else
            {
                // A non-dismissable box never reads or writes the settings store, so MsgBoxName is
                // not passed on this path.
                return MessageBoxShow(options.Owner, options.Text, options.Caption, options.Buttons, options.Icon,
                                      options.DefaultButton, options.DisplayHelpButton);
            }

        }




        /// <summary>
        /// Shows the message box with the OK button.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text)
        {
            // This is the simplest form: no owner, an empty caption, a single OK button, no icon,
            // and the first button as the default.
            return MessageBoxShow(null, text, string.Empty, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
        }

        /// <summary>
        /// Shows the message box with the OK button and the given caption.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption)
        {
            // The same defaults apply as in the text-only form, but the caller supplies the
            // caption.
            return MessageBoxShow(null, text, caption, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
        }

        /// <summary>
        /// Shows the message box with the owner and OK button.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text)
        {
            // With an owner, the box is shown modal to that window. If the owner's handle belongs
            // to another thread, MessageBoxEx switches to that thread first.
            return MessageBoxShow(owner, text, string.Empty, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
        }

        /// <summary>
        /// Shows the message box with the given caption and buttons.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, MessageBoxExButtons buttons)
        {
            // When buttons are given without a default, the first button in the set's sorted order
            // becomes the default.
            return MessageBoxShow(null, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
        }

        /// <summary>
        /// Shows the message box with the owner, caption and OK button.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption)
        {
            return MessageBoxShow(owner, text, caption, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
        }

        /// <summary>
        /// Shows the message box with the given caption, buttons and icon.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, MessageBoxExButtons buttons, MessageBoxIcon icon)
        {
            // The icon value is later cast to MessageBoxExIcon and then parsed by name into
            // MessageBoxIcon. Both enums must therefore share member names, or the setter throws.
            return MessageBoxShow(null, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, false);
        }

        /// <summary>
        /// Shows the message box with the given owner, caption and buttons.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxExButtons buttons)
        {
            return MessageBoxShow(owner, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
        }

        /// <summary>
        /// Shows the message box with the given caption, buttons, icon and default button.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            // The default button is passed through as given. Choosing a button beyond the number
            // of buttons added is left to MessageBoxExForm to handle.
            return MessageBoxShow(null, text, caption, buttons, icon, defaultButton, false);
        }

        /// <summary>
        /// Shows the message box with the given owner, caption, buttons and icon.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon)
        {
            return MessageBoxShow(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, false);
        }

        /// <summary>
        /// Shows the message box with the given caption, buttons, icon and default button.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <param name="options">The options.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, MessageBoxExButtons buttons, MessageBoxIcon icon,
                                                MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            // Only text, caption, buttons, icon and default button reach MessageBoxShow here.
            return MessageBoxShow(null, text, caption, buttons, icon, defaultButton, false);
        }

        /// <summary>
        /// Shows the message box with the given owner, caption, buttons and icon.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBoxShow(owner, text, caption, buttons, icon, defaultButton, false);
        }

        /// <summary>
        /// Shows the message box with the given caption, buttons, icon and default button.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <param name="options">The options.</param>
        /// <param name="displayHelpButton">if set to <c>true</c> [display help button].</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, MessageBoxExButtons buttons, MessageBoxIcon icon,
                                                MessageBoxDefaultButton defaultButton, MessageBoxOptions options, bool displayHelpButton)
        {
            // This is one of the few public forms that pass a caller-chosen displayHelpButton on
            // to MessageBoxShow.
            return MessageBoxShow(null, text, caption, buttons, icon, defaultButton, displayHelpButton);
        }

        /// <summary>
        /// Shows the message box with the given caption, buttons, icon and default button.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <param name="options">The options.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            return MessageBoxShow(owner, text, caption, buttons, icon, defaultButton, false);
        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, bool dismissable, string msgBoxName)
        {
            // When the flag is false, this call behaves exactly like Show(text), and msgBoxName is
            // never used.
            if (dismissable)
            {
                // With OK as the only button, any remembered answer for this name can only be the
                // value that the OK button's attribute maps to.
                return DissmissableMessageBoxShow(null, text, string.Empty, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(null, text, string.Empty, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
            }

        }


        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, bool dismissable, string msgBoxName)
        {
            // The branch on the dismissable flag is repeated in every dismissable overload. Keep
            // the defaults in both calls the same so that the two paths differ only in remembering
            // the answer.
            if (dismissable)
            {
                return DissmissableMessageBoxShow(null, text, caption, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(null, text, caption, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
            }

        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, bool dismissable, string msgBoxName)
        {
            if (dismissable)
            {
                return DissmissableMessageBoxShow(owner, text, string.Empty, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(owner, text, string.Empty, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
            }

        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, MessageBoxExButtons buttons, bool dismissable, string msgBoxName)
        {
            // A remembered answer is returned as it is, even if this call passes a different
            // button set than the one used when the answer was saved.
            if (dismissable)
            {
                return DissmissableMessageBoxShow(null, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(null, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
            }

        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, bool dismissable, string msgBoxName)
        {
            if (dismissable)
            {
                return DissmissableMessageBoxShow(owner, text, caption, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(owner, text, caption, MessageBoxExButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
            }

        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, MessageBoxExButtons buttons, MessageBoxIcon icon, bool dismissable, string msgBoxName)
        {
            if (dismissable)
            {
                return DissmissableMessageBoxShow(null, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(null, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, false);
            }

        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxExButtons buttons, MessageBoxIcon icon, bool dismissable, string msgBoxName)
        {
            if (dismissable)
            {
                return DissmissableMessageBoxShow(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, false);
            }

        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, bool dismissable, string msgBoxName)
        {
            if (dismissable)
            {
                return DissmissableMessageBoxShow(null, text, caption, buttons, icon, defaultButton, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(null, text, caption, buttons, icon, defaultButton, false);
            }

        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, bool dismissable, string msgBoxName)
        {
            // This is the fullest owner form. The owner is used only when the box is actually
            // shown, not when a saved answer is returned.
            if (dismissable)
            {
                return DissmissableMessageBoxShow(owner, text, caption, buttons, icon, defaultButton, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(owner, text, caption, buttons, icon, defaultButton, false);
            }

        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <param name="options">The options.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
                                                MessageBoxOptions options, bool dismissable, string msgBoxName)
        {
            if (dismissable)
            {
                return DissmissableMessageBoxShow(null, text, caption, buttons, icon, defaultButton, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(null, text, caption, buttons, icon, defaultButton, false);
            }

        }


        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxExButtons buttons,
                                                bool dismissable, string msgBoxName)
        {
            if (dismissable)
            {
                return DissmissableMessageBoxShow(owner, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(owner, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, false);
            }

        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <param name="options">The options.</param>
        /// <param name="displayHelpButton">if set to <c>true</c> [display help button].</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(string text, string caption, MessageBoxExButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, MessageBoxOptions options, bool displayHelpButton, bool dismissable, string msgBoxName)
        {
            // displayHelpButton reaches DissmissableMessageBoxShow here, but
            // CreateDissmissableMessageBox does not take it.
            if (dismissable)
            {
                return DissmissableMessageBoxShow(null, text, caption, buttons, icon, defaultButton, displayHelpButton, msgBoxName);
            }
            else
            {
                return MessageBoxShow(null, text, caption, buttons, icon, defaultButton, displayHelpButton);
            }

        }

        /// <summary>
        /// Dissmissables the message box.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <param name="options">The options.</param>
        /// <param name="dismissable">if set to <c>true</c> the message box can be dismissed.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        public static DialogResultEx Show(IWin32Window owner, string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, bool dismissable, string msgBoxName)
        {
            if (dismissable)
            {
                return DissmissableMessageBoxShow(owner, text, caption, buttons, icon, defaultButton, false, msgBoxName);
            }
            else
            {
                return MessageBoxShow(owner, text, caption, buttons, icon, defaultButton, false);
            }

        }

        #endregion

        #region Main execution functions

        /// <summary>
        /// Ordinary message box.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="buttons"></param>
        /// <param name="icon"></param>
        /// <param name="defaultButton"></param>
        /// <param name="displayHelpButton"></param>
        /// <returns>MsgBoxResult</returns>
        static private DialogResultEx MessageBoxShow(IWin32Window owner, string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, bool displayHelpButton)
        {
            // A new MessageBoxEx is built on every call, because SafeShow disposes of its form
            // after one show and it cannot be reused.
            MessageBoxEx msgBox = new MessageBoxEx();
            msgBox.Caption = caption;
            msgBox.Text = text;
            msgBox.AddButtons(buttons);
            // This cast requires MessageBoxIcon and MessageBoxExIcon to have matching numeric
            // values for the same icons.
            msgBox.Icon = (MessageBoxExIcon)icon;
            msgBox.DefaultButton = defaultButton;

            //send logs to Agent
            SelraNia.Client.Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.SendLogToSystem();

            // Only the clicked result is returned. The save flag and the dismissible-button flag
            // are not used on this path.
            return msgBox.Show(owner).MsgBoxResult;
        }

        /// <summary>
        /// Dissmissables the message box show.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <param name="displayHelpButton">if set to <c>true</c> [display help button].</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        static private DialogResultEx DissmissableMessageBoxShow(IWin32Window owner, string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, bool displayHelpButton, string msgBoxName)
        {
            // This starts as None so the out parameter has a defined value. CheckMsgBoxResult
            // overwrites it with the stored answer or with None.
            DialogResultEx resultFromDismissableMsgBox = DialogResultEx.None;
            // A stored answer of None counts as "not found", so the box is shown again.
            if (!serializationManager.CheckMsgBoxResult(msgBoxName, out resultFromDismissableMsgBox))
            {
                // The box is shown only when no answer has been remembered for this name.
                DialogResultAndCheck resultAndCheck = CreateDissmissableMessageBox(text, caption, buttons, icon, defaultButton, msgBoxName).Show(owner);
                resultFromDismissableMsgBox = resultAndCheck.MsgBoxResult;

                // An answer is saved only when the user ticked the save box and also pressed a
                // button marked dismissible. Pressing any other button, such as Cancel, is never
                // remembered even if the box was ticked.
                if (resultAndCheck.Save && resultAndCheck.IsDismissibleButton)
                    serializationManager.SaveThisMessageBoxAsDissmissed(msgBoxName, resultFromDismissableMsgBox);
            }
            else
            {
                // Returning a saved answer is logged so that a box the user never sees can still
                // be traced.
                Log.ClientLog.Info("Succeeded in getting MessageBox: " + msgBoxName + " result: " + resultFromDismissableMsgBox + " from db");
            }

            // This returns either the remembered answer or the answer just clicked; both are
            // DialogResultEx values.
            return resultFromDismissableMsgBox;
        }


        /// <summary>
        /// Creates the dissmissable message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The default button.</param>
        /// <param name="msgBoxName">Name of the MSG box.</param>
        /// <returns></returns>
        static private MessageBoxEx CreateDissmissableMessageBox(string text, string caption, MessageBoxExButtons buttons,
                                                MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string msgBoxName)
        {
            MessageBoxEx msgBox = new MessageBoxEx();
            msgBox.Caption = caption;
            msgBox.Text = text;
            msgBox.AddButtons(buttons);
            msgBox.Icon = (MessageBoxExIcon)icon;
            msgBox.DefaultButton = defaultButton;
            // This turns on the save-response checkbox. Without it, SaveResponse stays false and
            // no answer could ever be remembered.
            msgBox.AllowSaveResponse = true;
            // The name is stored on the box so it travels with the instance that is shown.
            msgBox.MsgBoxName = msgBoxName;
            return msgBox;
        }
        #endregion

        #endregion
    }
}
