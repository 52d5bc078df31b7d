using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace SelraNia.Client.UI.MessageBoxExLib
{
    /// <summary>
    /// The window MessageBoxEx shows: an icon, the message, one button per MessageBoxExButton (in
    /// the order added) and, when AllowSaveResponse is set, a "don't show this again" check box.
    /// The clicked button's result is kept in Result; closing the window any other way gives the
    /// cancel button's result, or None when there is no cancel button.
    /// </summary>
    internal class MessageBoxExForm : Form
    {
        private const int ButtonWidth = 80;
        private const int Margin8 = 8;

        private readonly List<MessageBoxExButton> m_buttons = new List<MessageBoxExButton>();
        private PictureBox picIcon;
        private Label lblMessage;
        private FlowLayoutPanel buttonsPanel;
        private CheckBox chkSaveResponse;
        private Icon m_customIcon;
        private MessageBoxIcon m_standardIcon = MessageBoxIcon.None;
        private MessageBoxDefaultButton m_defaultButton = MessageBoxDefaultButton.Button1;
        private bool m_playAlertSound = true;
        private DialogResultEx m_result = DialogResultEx.None;
        private bool m_isDismissibleButtonPressed;
        private bool m_allowSaveResponse;
        private bool m_hasIcon;

        public MessageBoxExForm()
        {
            InitializeComponent();
        }

        #region Properties

        public string Caption
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// Icon shown instead of the standard one.
        /// </summary>
        public Icon CustomIcon
        {
            get { return m_customIcon; }
            set { m_customIcon = value; }
        }

        public MessageBoxIcon StandardIcon
        {
            get { return m_standardIcon; }
            set { m_standardIcon = value; }
        }

        public bool AllowSaveResponse
        {
            get { return m_allowSaveResponse; }
            set { m_allowSaveResponse = value; }
        }

        public string SaveResponseText
        {
            get { return chkSaveResponse.Text; }
            set { chkSaveResponse.Text = value; }
        }

        /// <summary>
        /// True when the user ticked the "don't show this again" box.
        /// </summary>
        public bool SaveResponse
        {
            get { return chkSaveResponse.Checked; }
        }

        public bool PlayAlertSound
        {
            get { return m_playAlertSound; }
            set { m_playAlertSound = value; }
        }

        public MessageBoxDefaultButton DefaultButton
        {
            get { return m_defaultButton; }
            set { m_defaultButton = value; }
        }

        public List<MessageBoxExButton> Buttons
        {
            get { return m_buttons; }
        }

        /// <summary>
        /// The button whose result counts when the box is closed with Esc or the close box.
        /// </summary>
        public MessageBoxExButton CustomCancelButton { get; set; }

        public DialogResultEx Result
        {
            get { return m_result; }
        }

        /// <summary>
        /// True when the button pressed allows its answer to be remembered.
        /// </summary>
        public bool IsDismissibleButtonPressed
        {
            get { return m_isDismissibleButtonPressed; }
        }

        #endregion

        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            Icon icon = m_customIcon ?? GetStandardIcon(m_standardIcon);
            m_hasIcon = icon != null;
            picIcon.Image = m_hasIcon ? icon.ToBitmap() : null;
            picIcon.Visible = m_hasIcon;
            chkSaveResponse.Visible = m_allowSaveResponse;

            Button defaultButton = null;
            int index = 0;
            foreach (MessageBoxExButton item in m_buttons)
            {
                Button button = new Button();
                button.Name = "btn" + item.Result;
                button.Text = item.Text;
                button.Tag = item;
                button.Size = new Size(ButtonWidth, 24);
                button.Click += new EventHandler(button_Click);
                buttonsPanel.Controls.Add(button);
                if (index == DefaultButtonIndex)
                    defaultButton = button;
                index++;
            }
            if (defaultButton == null && buttonsPanel.Controls.Count > 0)
                defaultButton = (Button)buttonsPanel.Controls[0];
            this.AcceptButton = defaultButton;
            if (defaultButton != null)
                this.ActiveControl = defaultButton;

            LayoutControls();
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (m_playAlertSound)
                GetSound(m_standardIcon).Play();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (m_result == DialogResultEx.None && CustomCancelButton != null)
            {
                m_result = CustomCancelButton.Result;
                m_isDismissibleButtonPressed = CustomCancelButton.IsDismissableButton;
            }
            base.OnFormClosing(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape && CustomCancelButton != null)
            {
                this.Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        #endregion

        #region Private methods

        private int DefaultButtonIndex
        {
            get
            {
                switch (m_defaultButton)
                {
                    case MessageBoxDefaultButton.Button2: return 1;
                    case MessageBoxDefaultButton.Button3: return 2;
                    default: return 0;
                }
            }
        }

        private void button_Click(object sender, EventArgs e)
        {
            MessageBoxExButton item = (MessageBoxExButton)((Button)sender).Tag;
            m_result = item.Result;
            m_isDismissibleButtonPressed = item.IsDismissableButton;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private static Icon GetStandardIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand: return SystemIcons.Error;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Exclamation: return SystemIcons.Exclamation;
                case MessageBoxIcon.Asterisk: return SystemIcons.Information;
                default: return null;
            }
        }

        private static SystemSound GetSound(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand: return SystemSounds.Hand;
                case MessageBoxIcon.Question: return SystemSounds.Question;
                case MessageBoxIcon.Exclamation: return SystemSounds.Exclamation;
                case MessageBoxIcon.Asterisk: return SystemSounds.Asterisk;
                default: return SystemSounds.Beep;
            }
        }

        /// <summary>
        /// Sizes the window to the message (wrapped at 400 pixels) and the buttons.
        /// </summary>
        private void LayoutControls()
        {
            int left = m_hasIcon ? picIcon.Right + Margin8 * 2 : Margin8 * 2;
            Size textSize = TextRenderer.MeasureText(lblMessage.Text ?? string.Empty, this.Font,
                new Size(400, 0), TextFormatFlags.WordBreak);
            lblMessage.Location = new Point(left, Margin8 * 2);
            lblMessage.Size = new Size(textSize.Width + 4, Math.Max(textSize.Height, m_hasIcon ? picIcon.Height : 0));

            int buttonsWidth = m_buttons.Count * (ButtonWidth + 6) + Margin8;
            int width = Math.Max(lblMessage.Right + Margin8 * 2, buttonsWidth + Margin8 * 2);
            int top = lblMessage.Bottom + Margin8 * 2;
            if (m_allowSaveResponse)
            {
                chkSaveResponse.Location = new Point(left, top);
                top = chkSaveResponse.Bottom + Margin8;
            }
            buttonsPanel.Location = new Point(width - buttonsWidth - Margin8, top);
            buttonsPanel.Size = new Size(buttonsWidth, 32);
            this.ClientSize = new Size(width, buttonsPanel.Bottom + Margin8);
        }

        private void InitializeComponent()
        {
            this.picIcon = new PictureBox();
            this.lblMessage = new Label();
            this.buttonsPanel = new FlowLayoutPanel();
            this.chkSaveResponse = new CheckBox();
            this.SuspendLayout();
            this.picIcon.Location = new Point(Margin8 * 2, Margin8 * 2);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new Size(32, 32);
            this.picIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            this.lblMessage.Name = "lblMessage";
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.WrapContents = false;
            this.chkSaveResponse.AutoSize = true;
            this.chkSaveResponse.Name = "chkSaveResponse";
            this.chkSaveResponse.Text = StandardButtonsText.DontShowThisDialogAgain;
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.chkSaveResponse);
            this.Controls.Add(this.buttonsPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxExForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
