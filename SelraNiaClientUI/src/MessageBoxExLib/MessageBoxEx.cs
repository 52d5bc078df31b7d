using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.UI.MessageBoxExLib
{

    /// <summary>
    /// This wraps a single MessageBoxExForm. After Show, the form is disposed, so each instance is
    /// shown only once.
    /// </summary>
    public class MessageBoxEx
    {
        /// <summary>
        /// To get, set MSG box message name
        /// </summary>
        public string MsgBoxName
        {
            get { return m_msgBoxName; }
            set { m_msgBoxName = value; }
        }

        private MessageBoxExForm m_msgBox = new MessageBoxExForm();
        private string m_msgBoxName = string.Empty;

        #region Public properties

        /// <summary>
        /// Sets message box caption.
        /// </summary>
        public string Caption { set { m_msgBox.Caption = value; } }

        /// <summary>
        /// Sets message box text.
        /// </summary>
        public string Text { set { m_msgBox.Message = value; } }

        ///<summary>
        /// Set message box custom icon
        ///</summary>
        public Icon CustomIcon { set { m_msgBox.CustomIcon = value; } }

        ///<summary>
        /// Sets message box standard icon
        ///</summary>
        public MessageBoxExIcon Icon { set { m_msgBox.StandardIcon = (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), value.ToString()); } }

        /// <summary>
        /// Sets the font.
        /// </summary>
        public Font Font { set { m_msgBox.Font = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether [allow save response].
        /// </summary>
        /// <value><c>true</c> if [allow save response]; otherwise, <c>false</c>.</value>
        public bool AllowSaveResponse
        {
            get { return m_msgBox.AllowSaveResponse; }
            set { m_msgBox.AllowSaveResponse = value; }
        }

        /// <summary>
        /// Sets text of "save response" checkbox
        /// </summary>
        public string SaveResponseText { set { m_msgBox.SaveResponseText = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether [play alsert sound].
        /// </summary>
        /// <value><c>true</c> if [play alsert sound]; otherwise, <c>false</c>.</value>
        public bool PlayAlsertSound
        {
            get { return m_msgBox.PlayAlertSound; }
            set { m_msgBox.PlayAlertSound = value; }
        }

        /// <summary>
        /// Gets or sets the default button.
        /// </summary>
        /// <value>The default button.</value>
        public MessageBoxDefaultButton DefaultButton
        {
            get { return m_msgBox.DefaultButton; }
            set { m_msgBox.DefaultButton = value; }
        }


        #endregion

        /// <summary>
        /// The constructor is internal, so callers outside the assembly go through
        /// LocalizedMessageBox.
        /// </summary>
        internal MessageBoxEx()
        {
        }

        internal void Dispose()
        {
            if (m_msgBox != null)
                m_msgBox.Dispose();
        }

        /// <summary>
        /// Displays message box.
        /// </summary>
        /// <returns></returns>
        public DialogResultAndCheck Show()
        {
            return Show(null);
        }

        private delegate DialogResultAndCheck ShowMassage(IWin32Window owner);

        /// <summary>
        /// Displays message box in owner window if there's given parent.
        /// </summary>
        /// <param name="owner">Parent window.</param>
        /// <returns></returns>
        public DialogResultAndCheck Show(IWin32Window owner)
        {
            // The form's handle was created on the thread that built this instance. A call from
            // another thread is sent to that thread and waits for the result.
            if (m_msgBox.InvokeRequired)
                return m_msgBox.Invoke(new ShowMassage(SafeShow), owner) as DialogResultAndCheck;
            else
                return SafeShow(owner);
        }

        private delegate DialogResult DialogResultShowMassage(IWin32Window owner);

        /// <summary>
        /// The result is read from the form after the dialog closes and before Dispose, because
        /// Dispose releases the form.
        /// </summary>
        private DialogResultAndCheck SafeShow(IWin32Window owner)
        {
            if (owner == null)
            {
                TryShowDialog(null);
            }
            else
            {
                Form form = owner as Form;
                if (form != null)
                {
                    // An owner on another thread is shown through that owner's thread. The call
                    // blocks until the dialog closes there.
                    if (form.InvokeRequired)
                    {
                        form.Invoke(new DialogResultShowMassage(TryShowDialog), owner);
                    }
                    else
                    {
                        TryShowDialog(owner);
                    }
                }
                else
                {
                    TryShowDialog(owner);
                }
            }
            // The save and dismissible flags come from the form's state after the user's click.
            DialogResultAndCheck dialogResultAndCheck =
                    new DialogResultAndCheck(m_msgBox.Result, m_msgBox.SaveResponse, m_msgBox.IsDismissibleButtonPressed);
            // The form is disposed after every show, including a failed one, so this instance
            // cannot be shown again.
            Dispose();
            return dialogResultAndCheck;
        }

        private DialogResult TryShowDialog(IWin32Window owner)
        {
            try
            {
                // The return value is ignored; the result is read later from m_msgBox.Result.
                m_msgBox.ShowDialog(owner);
                return DialogResult.None;
            }
            catch (Exception ex)
            {
                SelraNia.Common.Logging.Log.GetLog().Warn("Error while calling the 'ShowDialog' method.", ex);
            }

            // When showing with an owner fails, the box is shown again without an owner. A failure
            // with no owner has no second try.
            if (owner != null)
            {
                m_msgBox.ShowDialog();
            }

            return DialogResult.None;
        }



        /// <summary>
        /// Adds button to message box
        /// </summary>
        /// <param name="button">Button to add.</param>
        public void AddButton(MessageBoxExButton button)
        {
            if (button == null)
                throw new ArgumentNullException("button", "A null button cannot be added");
            m_msgBox.Buttons.Add(button);
            if (button.IsCancelButton)
                m_msgBox.CustomCancelButton = button;
        }

        /// <summary>
        /// Adds button to message box.
        /// </summary>
        /// <param name="text">Text to display on button.</param>
        /// <param name="val">Value to return on pressing.</param>
        public void AddButton(string text, DialogResultEx val)
        {
            if (text == null)
                throw new ArgumentNullException("text", "Text of a button cannot be null");
            // None is reserved to mean "no answer", so a button may never return it.
            if (val == DialogResultEx.None)
                throw new ArgumentNullException("val", "Value of a button cannot be None");
            MessageBoxExButton btn = new MessageBoxExButton();
            btn.Text = text;
            btn.Result = val;
			AddButton(btn);
        }

        /// <summary>
        /// Adds button to message box.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="val">The val.</param>
        /// <param name="isDismissableButton">if set to <c>true</c> [is dismissable button].</param>
		public void AddButton(MessageBoxExButtonType button, DialogResultEx val, bool isDismissableButton)
		{
			// The button label is the localized resource named after the button type, in the
			// current UI culture.
			string text = StandardButtonsText.ResourceManager.GetString(button.ToString());
			// If no resource exists for the type, the label falls back to the enum name.
			if (text == null)
				text = button.ToString();
			MessageBoxExButton btn = new MessageBoxExButton();
			btn.Text = text;
			btn.Result = val;
			btn.IsDismissableButton = isDismissableButton;
			// A Cancel button becomes the form's cancel button, so Esc or closing the box gives
			// its result.
			if (button == MessageBoxExButtonType.Cancel)
				btn.IsCancelButton = true;

			AddButton(btn);
		}

        /// <summary>
        /// Adds buttons to MessageBox. Each button has localized text in according 
        /// to current culture.
        /// </summary>
        /// <param name="buttons">Enumeration of standard buttons.</param>
        public void AddButtons(MessageBoxExButtons buttons)
        {
            // Each button set enum member carries ButtonsAttribute entries that list its buttons.
            Attribute[] atts = Attribute.GetCustomAttributes(typeof(MessageBoxExButtons).GetField(buttons.ToString()), typeof(ButtonsAttribute));
            // The attributes are sorted with ButtonsAttribute's own ordering, and that order fixes
            // the left-to-right order of the buttons.
            Array.Sort(atts);
            for (int i = 0; i < atts.Length; ++i)
            {
                ButtonsAttribute att = (ButtonsAttribute)atts[i];
                this.AddButton(att.Type, att.Result, att.IsDismissibleButton);
            }
        }
    }
}
