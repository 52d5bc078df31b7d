using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.Spelling;
using SelraNia.Common.Logging;
using SelraNia.Client.View.Spelling;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX;

namespace SelraNia.Client.View.CommonControls
{
    /// <summary>
    /// this control suppose to be very styled look with no borders but
    /// has some problem with the Cntrl+A selectAll that exist also in the
    /// general textBox over Janus edit box
    /// </summary>
    public partial class StyledRichTextBox : UserControl, IRichTextEditor, ISpellCheck
    {
        /// <summary>
        /// Only stored and returned by AllowSpellCheck here. CheckSpelling below runs whatever its
        /// value is.
        /// </summary>
        private bool allowSpellCheck;

        public StyledRichTextBox()
        {
            InitializeComponent();
            // Sizes the inner box once here. Every later resize of either box runs
            // AdjustInnerBoxSize again through the size event handlers.
            AdjustInnerBoxSize();

            //can generate a google-translation window if wont set Parent to sub window
            richTextBox1.Parent = editBox1;

            // The rich text box must be on top of the Janus edit box, because the edit box only
            // draws the styled frame behind it.
            richTextBox1.BringToFront();
            editBox1.SendToBack();
            // Fill docking inside editBox1 makes the rich text box follow the frame. Because of
            // this, the margins set in AdjustInnerBoxSize no longer apply once it is docked.
            richTextBox1.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Specifies the visual style the control uses to draw itself.
        /// </summary>
        [Description(@"Specifies the visual style the control uses to draw itself.")]
        [Localizable(false)]
        public VisualStyle VisualStyle
        {
            get
            { return editBox1.VisualStyle; }
            set
            { editBox1.VisualStyle = value; }
        }

        /// <summary>
        /// Specifies the color scheme used when VisualStyle of the control is Office2007.
        /// </summary>
        [Description(@"Specifies the color scheme used when VisualStyle of the control is Office2007.")]
        [Localizable(false)]
        public Office2007ColorScheme Office2007ColorScheme
        {
            get
            { return editBox1.Office2007ColorScheme; }
            set
            { editBox1.Office2007ColorScheme = value; }
        }

        /// <summary>
        /// Specifies the Color to be used as the base color for
        /// a custom Office2007 color scheme.
        /// </summary>
        [Description(@"Specifies the Color to be used as the base color for a custom Office2007 color scheme.")]
        [Localizable(false)]
        public Color Office2007CustomColor
        {
            get
            { return editBox1.Office2007CustomColor; }
            set
            { editBox1.Office2007CustomColor = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="T:System.Windows.Forms.RichTextBox"/> enables drag-and-drop operations to be automatically performed within the control.
        /// </summary>
        /// <returns>
        /// true if drag-and-drop operations are performed automatically within the control when <see cref="P:System.Windows.Forms.RichTextBox.AllowDrop"/> is true; otherwise, false. The default is false.
        /// </returns>
        [DefaultValue(false)]
        public bool EnableAutoDragDrop
        {
            get
            {
                return richTextBox1.EnableAutoDragDrop;
            }
            set
            {
                richTextBox1.EnableAutoDragDrop = value;
            }
        }

        /// <summary>
        /// Gets the number of characters selected in the text box.
        /// </summary>
        /// <returns>
        /// The number of characters selected in the control's text.
        /// </returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLength
        {
            get
            {
                return richTextBox1.SelectionLength;
            }
            set
            {
                richTextBox1.SelectionLength = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected text in the rich text box is protected.
        /// </summary>
        /// <returns>
        /// true if the selected text is protected; false if the selected text is not protected.
        /// </returns>
        [Browsable(false)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SelectionProtected
        {
            get
            {
                return richTextBox1.SelectionProtected;
            }
            set
            {
                richTextBox1.SelectionProtected = value;
            }
        }

        /// <summary>
        /// Gets or sets the starting point of text selected in the text box.
        /// </summary>
        /// <returns>
        /// The starting position of text selected in the text box.
        /// </returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectionStart
        {
            get
            {
                return richTextBox1.SelectionStart;
            }
            set
            {
                richTextBox1.SelectionStart = value;
            }
        }

        /// <summary>
        /// Gets the current cusrsor position inside the editor 
        /// </summary>
        [Browsable(false)]
        public Point GetcurrentCusrsorPosition
        {
            get
            {
                // Returns client coordinates of the caret within the rich text box.
                // UsersAutoCompleteListBox adds this X to the form position to place the dropdown.
                return richTextBox1.GetPositionFromCharIndex(richTextBox1.SelectionStart);
            }
        }

        /// <summary>
        /// Gets or sets a string containing the currently selected text in the <see cref="T:System.Windows.Forms.RichTextBox"/>.
        /// </summary>
        /// <returns>
        /// A string that represents the currently selected text in the rich text box.
        /// </returns>
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SelectedText
        {
            get
            {
                return richTextBox1.SelectedText;
            }
            set
            {
                richTextBox1.SelectedText = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether pressing the TAB key in a multiline text box control types a TAB character in the control instead of moving the focus to the next control in the tab order.
        /// </summary>
        /// <returns>
        /// true if the TAB key is entered in the text box when the user presses the TAB key; false if the TAB key moves the focus to the next control in the tab order. The default is false.
        /// </returns>
        [Browsable(false)]
        public bool AcceptsTab
        {
            // Write only. The autocomplete dropdown turns Tab acceptance on while it is shown and
            // off when it hides, so Tab can pick an item instead of moving focus.
            set
            {
                richTextBox1.AcceptsTab = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public string RichText
        {
            get
            {
                return richTextBox1.Rtf;
            }
            set
            {
                richTextBox1.Rtf = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Localizable(true)]
        public override string Text
        {
            get
            {
                return richTextBox1.Text;
            }
            set
            {
                richTextBox1.Text = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [RefreshProperties(RefreshProperties.All)]
        [ParenthesizePropertyName(true)]
        public ControlBindingsCollection DataBindings
        {
            get
            {
                return richTextBox1.DataBindings;
            }
        }

        /// <summary>
        /// Setting this also resets BackColor to the window color, so read-only text is not greyed
        /// out. Read-only text is shown in italics instead.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            set
            {
                richTextBox1.ReadOnly = value;
                richTextBox1.BackColor = SystemColors.Window;

                var setFont = FontStyle.Regular;
                if (richTextBox1.ReadOnly)
                {
                    setFont = FontStyle.Italic;
                }

                // Builds a new Font each time from the current font, so family and size are kept.
                // Only the style switches between Regular and Italic.
                richTextBox1.Font = new Font(richTextBox1.Font, setFont);
            }
            get
            {
                return richTextBox1.ReadOnly;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public RichTextBox InnerRichTextBox
        {
            get
            {
                return richTextBox1;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override Color ForeColor
        {
            get
            {
                return richTextBox1.ForeColor;
            }
            set
            {
                richTextBox1.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets if the control shall allow spell checking.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool AllowSpellCheck
        {
            get
            {
                return allowSpellCheck;
            }

            set
            {
                allowSpellCheck = value;
            }
        }



        /// <summary>
        /// Write only. It maps true to RightToLeft.Yes and false to RightToLeft.No on the inner
        /// rich text box only.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool RightToLeftOmStatrtUp
        {
            set
            {
                if (value)
                {
                    richTextBox1.RightToLeft = RightToLeft.Yes;
                }
                else
                {
                    richTextBox1.RightToLeft = RightToLeft.No;
                }
            }
        }

        /// <summary>
        /// Activates the control.
        /// </summary>
        /// <param name="directed">true to specify the direction to cycle within the tab order of the control's container; otherwise, false. <see cref="System.Windows.Forms.ContainerControl.Select" /> tries to give the focus to a control after it.</param>
        /// <param name="forward">true to specify whether to cycle forward or backward through the tab order of the control's container; otherwise, false. This parameter is only relevant when directed is true.</param>
        public new void Select(bool directed, bool forward)
        {
            base.Select(directed, forward);
        }

        /// <summary>
        /// Selects a range of text in the text box.
        /// </summary>
        /// <param name="start">The position of the first character in the current text selection within the text box. <em>This is a zero-based index</em>.</param>
        /// <param name="length">The number of characters to select.</param>
        public void Select(int start, int length)
        {
            // Selecting on a disposed inner box would throw, so the call is silently skipped after
            // disposal.
            if (richTextBox1.IsDisposed == false)
            {
                richTextBox1.Select(start, length);
            }
        }

        /// <summary>
        /// Occurs when the mouse hovers over the RichtextBox area
        /// </summary>
        public new event EventHandler MouseHover
        {
            add
            {
                richTextBox1.MouseHover += value;
            }
            remove
            {
                richTextBox1.MouseHover -= value;
            }
        }

        /// <summary>
        /// Occours when the user leaves the RichtextBox area
        /// </summary>
        public new event EventHandler MouseLeave
        {
            add
            {
                richTextBox1.MouseLeave += value;
            }
            remove
            {
                richTextBox1.MouseLeave -= value;
            }
        }

        /// <summary>
        /// The interface events are forwarded to this UserControl's own Enter and Leave, not to the
        /// inner rich text box.
        /// </summary>
        event EventHandler IRichTextEditor.Enter
        {
            add
            {
                Enter += value;
            }

            remove
            {
                Enter -= value;
            }
        }

        event EventHandler IRichTextEditor.Leave
        {
            add
            {
                Leave += value;
            }

            remove
            {
                Leave -= value;
            }
        }

        /// <summary>
        /// Wired to richTextBox1.SelectionChanged in the designer. It is empty here so derived
        /// classes can override it.
        /// </summary>
        protected virtual void OnSelectionChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// This leaves a frame margin around the inner box. With the designer size of 331 by 23,
        /// the inner box becomes 325 by 13 at position (4, 4).
        /// </summary>
        private void AdjustInnerBoxSize()
        {
            richTextBox1.Height = editBox1.Height - 10;
            richTextBox1.Width = editBox1.Width - 6;
            richTextBox1.Location = new Point(4, 4);
        }

        private void editBox1_SizeChanged(object sender, EventArgs e)
        {
            AdjustInnerBoxSize();
        }

        private void StyledRichTextBox_SizeChanged(object sender, EventArgs e)
        {
            AdjustInnerBoxSize();
        }

        private void StyledRichTextBox_ClientSizeChanged(object sender, EventArgs e)
        {
            AdjustInnerBoxSize();
        }

        private void StyledRichTextBox_Resize(object sender, EventArgs e)
        {
            AdjustInnerBoxSize();
        }

        /// <summary>
        /// The edit box only paints the frame and has TabStop false. Focus arriving on it is passed
        /// to the rich text box so typing goes there.
        /// </summary>
        private void editBox1_Enter(object sender, EventArgs e)
        {
            richTextBox1.Focus();
        }

        private void editBox1_Resize(object sender, EventArgs e)
        {
            AdjustInnerBoxSize();
        }

        /// <summary>
        /// Only links that TryGetWebLink accepts are opened. Anything else is logged and ignored,
        /// not handed to the shell.
        /// </summary>
        private void richTextBox1_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Uri link;
            if (!TryGetWebLink(e.LinkText, out link))
            {
                Log.ClientLog.Error(string.Format("Link not opened, unsupported address: {0}", e.LinkText));
                return;
            }

            try
            {
                // Process.Start hands the URI to the shell's default handler. Failures, such as no
                // registered handler, are logged rather than thrown into the UI.
                System.Diagnostics.Process.Start(link.AbsoluteUri);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(string.Format("Error starting process: {0}", e.LinkText), ex);
            }
        }

        private static bool TryGetWebLink(string linkText, out Uri link)
        {
            if (!Uri.TryCreate(linkText, UriKind.Absolute, out link) &&
                !Uri.TryCreate(Uri.UriSchemeHttp + Uri.SchemeDelimiter + linkText, UriKind.Absolute, out link))
            {
                return false;
            }

            return link.Scheme == Uri.UriSchemeHttp
                || link.Scheme == Uri.UriSchemeHttps
                || link.Scheme == Uri.UriSchemeFtp
                || link.Scheme == Uri.UriSchemeMailto;
        }

        public SpellingResult CheckSpelling()
        {
            // Checks plain Text, not RTF, so formatting codes are not spell checked.
            return SpellingChecker.CheckSpelling(this, TextFormat.Plain);
        }
    }
}
