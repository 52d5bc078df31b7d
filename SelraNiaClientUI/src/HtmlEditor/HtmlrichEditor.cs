/*
 * Hosts an HTML editing surface under a toolbar and adapts it to the BaseEditor contract, so hosts
 * read and write the document as HTML and read its plain body text. Toolbar clicks become
 * formatting commands on the surface's HtmlDocument2, either directly or through the execCommand
 * helpers; the font and color buttons first show a dialog. Content flows through HtmlContent,
 * which reads with GetDocumentSource and writes with LoadDocument, and Text and ControlRichText
 * forward to it. Mouse and key downs share two flags: the dirty flag, and a once-only flag that
 * lets SetTextDirection pick a default direction for an empty document. InitializeComponent must
 * run before the constructor sets images and events, since those steps use the controls it
 * creates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;

using SelraNia.Client.Common.Spelling;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Spelling;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.Logging;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.UI.HtmlEditor
{
	/// <summary>
	/// Toolbar-driven wrapper around HtmlEditor. Text and ControlRichText read and write the
	/// document as HTML; ControlText only reads the plain body text.
	/// </summary>
	public class HtmlrichEditor : BaseEditor
	{
		#region members

		//==========================================================================================		

		//==========================================================================================
        // Indicates that the document was modified
        private bool m_isDirty;

        /// <summary>
        /// Set on the first enter, mouse down or key down, so the default text direction is chosen
        /// at most once per instance.
        /// </summary>
        private bool controlWasEntered;

        #endregion

        #region SetIconTitleFont

        /// <summary>
        /// Static, so the icon title font is applied once per process; it stays false after a
        /// failure, letting the next editor try again.
        /// </summary>
        private static bool isIconTitleFontSet;

        #endregion
                
        //==========================================================================================
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The toolbar returned by both EditCommands and Tools; the Enter and Leave handlers both
		/// set it enabled.
		/// </summary>
		private System.Windows.Forms.ToolStrip toolStripEditCommands;
		private System.Windows.Forms.ToolStripButton cutToolStripButton;
		private System.Windows.Forms.ToolStripButton copyToolStripButton;
		private System.Windows.Forms.ToolStripButton pasteToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton boldToolStripButton;
		private System.Windows.Forms.ToolStripButton spellCheckToolStripButton;
		private System.Windows.Forms.ToolStripButton italicToolStripButton;
		private System.Windows.Forms.ToolStripButton underlineToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton bulletsToolStripButton;
		private System.Windows.Forms.ToolStripButton numberedToolStripButton;
        /// <summary>
        /// The two direction buttons set the CSS direction on the body element, not a document
        /// command.
        /// </summary>
        private System.Windows.Forms.ToolStripButton leftToRightToolStripButton;
		private System.Windows.Forms.ToolStripButton rightToLeftToolStripButton;
		/// <summary>
		/// Keyed image list filled from resources; the constructor reads the UNDERLINE, BULLET,
		/// NUMBERED and HIGHLIGHT entries by key.
		/// </summary>
		private System.Windows.Forms.ImageList toolbarImages;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		/// <summary>
		/// Opens a FontDialog and turns the chosen font into FontSize, FontName, bold and italic
		/// commands.
		/// </summary>
		private System.Windows.Forms.ToolStripButton fontStripButton;
        private System.Windows.Forms.ToolStripButton fontColorStripButton;
        private System.Windows.Forms.ToolStripButton backColorStripButton;
        /// <summary>
        /// The editing surface; content properties, clipboard buttons and formatting commands all
        /// act on it, mostly through its HtmlDocument2.
        /// </summary>
        private HtmlEditor htmlEditorControl;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton justifyLeftToolStripButton;
        private ToolStripButton justifyCenterToolStripButton;
        private ToolStripButton justifyRightToolStripButton;
        private ToolStripSeparator toolStripSeparator5;

        //==========================================================================================
        public HtmlrichEditor()
        {
            // Construction errors are logged, not thrown, so the control can exist with a partly
            // built toolbar or editor.
            try
            {
                // Creates every control used below, so it must come first; a failure here skips
                // the rest of this try block.
                InitializeComponent();

                // Double buffering with all painting in WM_PAINT reduces flicker when the
                // control's own surface repaints.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);

                // Images are looked up by the keys given in InitializeComponent; a key missing
                // from the list leaves the button without an image.
                underlineToolStripButton.Image = toolbarImages.Images["UNDERLINE"];
                // Buttons not set here keep the images that ApplyResources gave them in
                // InitializeComponent.
                bulletsToolStripButton.Image = toolbarImages.Images["BULLET"];
                numberedToolStripButton.Image = toolbarImages.Images["NUMBERED"];
                backColorStripButton.Image = toolbarImages.Images["HIGHLIGHT"];

                // Enter, Leave, MouseDown and KeyUp are subscribed here; KeyDown is subscribed
                // inside InitializeComponent, so the enter, mouse and key paths all reach
                // SetTextDirection.
                htmlEditorControl.Enter += new System.EventHandler(htmlEditorControl_Enter);
                htmlEditorControl.Leave += new System.EventHandler(htmlEditorControl_Leave);

                htmlEditorControl.MouseDown += new MouseEventHandler(htmlEditorControl_MouseDown);
                htmlEditorControl.KeyUp += new KeyEventHandler(htmlEditorControl_KeyUp);

                // Runs after InitializeComponent, which sets this to false, so compose settings
                // end up enabled.
                htmlEditorControl.DefaultComposeSettings.Enabled = true;
            }
            catch (TypeInitializationException ex)
            {
                // The real cause is wrapped by the type initializer failure, so only the inner
                // exception is logged.
                Log.ClientLog.Fatal("HTML editor constructor failed.", ex.InnerException);
            }
            catch (Exception ex)
            {
                // Logged as fatal but not rethrown; construction carries on to the icon title font
                // step.
                Log.ClientLog.Fatal("HTML editor constructor failed.", ex);
            }
            
            // Runs even when the block above failed.
            if (ClientProxy.Instance.ABSettings.UI.SetIconTitleFontMethod != Common.ABSettings.SetIconTitleFontMethodEnum.None
                && !isIconTitleFontSet)
            {
                // Reached only when a method other than None is configured and no earlier editor
                // in this process has succeeded.
                try
                {
                    // The argument is true only for SystemStatusFont; any other non-None method
                    // passes false.
                    NativeMethods.SetIconTitleFont(ClientProxy.Instance.ABSettings.UI.SetIconTitleFontMethod == Common.ABSettings.SetIconTitleFontMethodEnum.SystemStatusFont);
                    // Set only after the call returns, so an exception leaves the flag false.
                    isIconTitleFontSet = true;
                }
                // SetIconTitleFont can fail without breaking the editor.
                catch (Exception ex)
                {
                    // Only a warning; the editor stays usable and the next instance will retry.
                    Log.ClientLog.Warn("SetIconTitleFont failed.", ex);
                }
            }
        }

        //==========================================================================================
        public override SpellingResult CheckSpelling(bool silent)
        {
            // Spelling is checked on the HTML, not the plain text, with silent passed through.
            return SpellingChecker.CheckSpelling(this, TextFormat.Html, silent);
        }

        //==========================================================================================
        private void htmlEditorControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Ctrl+A and F7 are marked handled; every other key is left for the host.
            e.Handled = true;

            // Only the key code is compared, so F7 triggers a spelling check with or without
            // modifiers.
            switch (e.KeyCode)
            {
                case Keys.A:
                    // Without Control the A case still leaves Handled true; only the SelectAll
                    // call is skipped.
                    if (e.Control)
                    {
                        htmlEditorControl.SelectAll();
                    }
                    break;
                case Keys.F7:
                    // Runs the same check as the spelling toolbar button.
                    CheckSpelling();
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }

        //==========================================================================================
        public bool TextRightToLeft
        {
            // Write-only: there is no getter, so callers cannot read back the current direction.
            set { execCommand(value ? "DirRTL" : "DirLTR"); }
        }

        //==========================================================================================
        public override bool IsDirty
        {
            get
            {
                // True once any mouse or key down has reached the editor since the flag was last
                // cleared.
                return m_isDirty;
            }
            // Only cleared through this setter; mouse and key downs in the editor set it, whether
            // or not the content changes.
            set
            {
                // Lets callers clear the flag, for example after saving; nothing in this class
                // resets it to false.
                m_isDirty = value;
            }
        }

        //==========================================================================================
        public bool EditEnabled
        {
            get
            {
                // InitializeComponent sets IsDesignMode to true, so a new editor starts editable.
                return htmlEditorControl.IsDesignMode;
            }
            set
            {
                htmlEditorControl.IsDesignMode = value;
            }
        }

        //==========================================================================================
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HtmlContent
        {
            get
            {
                // On failure the error is logged and shown, and null is returned.
                string htmlContent = null;

                try
                {
                    // Returns the whole document source, not just the body's inner HTML.
                    htmlContent = htmlEditorControl.GetDocumentSource();
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Get HtmlContent failed.", ex);
                    // Shows a modal box, so a failing read interrupts the user each time Text or
                    // ControlRichText is read.
                    LocalizedMessageBox.Show("Failed to get HTML content. See log for more details.",
                    "Error", MessageBoxExButtons.OK, MessageBoxIcon.Error);
                }

                // Null is returned on failure; callers of Text and ControlRichText must allow for
                // it.
                return htmlContent;
            }
            set
            {
                try
                {
                    // Null or empty input is ignored and leaves the current document in place, so
                    // assigning it cannot clear the editor.
                    if (!String.IsNullOrEmpty(value))
                    {
                        // Loading replaces the document but leaves controlWasEntered as it was, so
                        // the default direction is not chosen again for the new content.
                        htmlEditorControl.LoadDocument(value);
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Set HtmlContent failed.", ex);
                    // Like the getter, a failed write is reported to the user and swallowed; the
                    // caller sees no exception.
                    LocalizedMessageBox.Show("Failed to set HTML content. See log for more details.",
                        "Error", MessageBoxExButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        //==========================================================================================
        public ToolStrip EditCommands
        {
            // Returns the toolbar itself, the same object Tools returns.
            get { return toolStripEditCommands; }
        }

        //==========================================================================================
        public string TextContent
        {
            // Same value as InnerText, the body's plain text.
            get { return InnerText; }
        }

        //==========================================================================================
        public string InnerText
        {
            // Plain text of the body, without markup; used for the empty check in
            // SetTextDirection.
            get { return htmlEditorControl.HtmlDocument2.GetBody().innerText; }
        }

        //==========================================================================================
        public override string Text
        {
            get
            {
                // Text is the HTML source, not plain text; use TextContent for that.
                return HtmlContent;
            }
            set
            {
                // Writing goes through HtmlContent, so an empty string leaves the document
                // unchanged and failures end in a message box.
                HtmlContent = value;
            }
        }

        //==========================================================================================
        private void htmlEditorControl_Leave(object sender, System.EventArgs e)
        {
            // The toolbar is left enabled when focus leaves the editor, so its buttons stay
            // clickable.
            toolStripEditCommands.Enabled = true;
        }

        //==========================================================================================
        private void htmlEditorControl_Enter(object sender, System.EventArgs e)
        {
            // Enter usually comes before MouseDown or KeyDown, so it is usually this call that
            // picks the direction.
            toolStripEditCommands.Enabled = true;

            // First entry picks the default direction while the document may still be empty.
            SetTextDirection();
        }

        //==========================================================================================
        private void htmlEditorControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Later calls return at once because controlWasEntered is already true.
            SetTextDirection();

            // Marked dirty on any click, before any edit is known to have happened.
            m_isDirty = true;
        }

        //==========================================================================================
        private void htmlEditorControl_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown is wired in InitializeComponent rather than in the constructor.
            SetTextDirection();

            // Any key, including arrows or Ctrl+C, marks the document dirty.
            m_isDirty = true;
        }

        //==========================================================================================
        private void cutToolStripButton_Click(object sender, System.EventArgs e)
        {
            // Clipboard buttons call the surface's own Cut, Copy and Paste methods rather than
            // document commands.
            htmlEditorControl.Cut();
        }

        //==========================================================================================
        private void copyToolStripButton_Click(object sender, System.EventArgs e)
        {
            htmlEditorControl.Copy();
        }

        //==========================================================================================
        private void pasteToolStripButton_Click(object sender, System.EventArgs e)
        {
            htmlEditorControl.Paste();
        }

        //==========================================================================================
        private void boldToolStripButton_Click(object sender, System.EventArgs e)
        {
            // Calls HtmlDocument2 directly; execCommand("bold") would pass the same arguments.
            htmlEditorControl.HtmlDocument2.ExecCommand("bold", false, null);
        }

        //==========================================================================================
        private void italicToolStripButton_Click(object sender, System.EventArgs e)
        {
            htmlEditorControl.HtmlDocument2.ExecCommand("italic", false, null);
        }

        //==========================================================================================
        private void underlineToolStripButton_Click(object sender, System.EventArgs e)
        {
            htmlEditorControl.HtmlDocument2.ExecCommand("underline", false, null);
        }

        //==========================================================================================
        private void fontStripButton_Click(object sender, System.EventArgs e)
        {
			// A new dialog each click, so it opens without the previous choice.
			FontDialog fd = new FontDialog();
			fd.ShowColor = true;
			// Hides the strikeout and underline choices, so the dialog offers none of those
			// effects.
			fd.ShowEffects = false;

			// Cancelling applies nothing; on OK, size and name are applied before bold and italic.
			if ( fd.ShowDialog() == DialogResult.OK )
			{
				// The size in points is rounded and divided by three to get an HTML font size,
				// e.g. 12 pt gives 4 and 10 pt gives 3.
				execCommand("FontSize", (Convert.ToInt16(fd.Font.Size) / 3).ToString() );
				// Uses the family name of the chosen font, such as Arial, without any fallback
				// list.
				execCommand("FontName", fd.Font.Name);
				// The bold and italic commands toggle, so on a selection that is already bold,
				// choosing a bold font turns bold off.
				if ( fd.Font.Bold ) execCommand("bold");
				if ( fd.Font.Italic ) execCommand("italic");
			}
        }

        //==========================================================================================
        private void fontColorStripButton_Click(object sender, System.EventArgs e)
        {
            // ForeColor and BackColor take the hex string built in selectColor.
            selectColor("ForeColor");
        }

        //==========================================================================================
        private void backColorStripButton_Click(object sender, System.EventArgs e)
        {
            // Same dialog and hex conversion as the font color button, but the result goes to the
            // BackColor command.
            selectColor("BackColor");
        }

        //==========================================================================================
        private void justifyLeftToolStripButton_Click(object sender, EventArgs e)
        {
            // The justify commands act on the block holding the selection or caret.
            execCommand("JustifyLeft");
        }

        //==========================================================================================
        private void justifyCenterToolStripButton_Click(object sender, EventArgs e)
        {
            execCommand("JustifyCenter");
        }

        //==========================================================================================
        private void justifyRightToolStripButton_Click(object sender, EventArgs e)
        {
            execCommand("JustifyRight");
        }

        //==========================================================================================
        private void bulletsToolStripButton_Click(object sender, EventArgs e)
        {
            // Running the list command again on list items removes the list.
            execCommand("InsertUnorderedList");
        }

        //==========================================================================================
        private void numberedToolStripButton_Click(object sender, EventArgs e)
        {
            // Uses the same toggling list behavior as the bullet button, with numbered items.
            execCommand("InsertOrderedList");
        }

        //==========================================================================================
        private void spellCheckToolStripButton_Click(object sender, EventArgs e)
        {
            // The same check that F7 triggers from the editor's KeyUp handler.
            CheckSpelling();
        }

        //==========================================================================================
        private void leftToRightToolStripButton_Click(object sender, EventArgs e)
		{
            // Sets the direction on the body style, so it affects the whole document rather than
            // only the selection.
            htmlEditorControl.HtmlDocument2.GetBody().style.SetAttribute("DIRECTION", "ltr", 0);
		}

        //==========================================================================================
        private void rightToLeftToolStripButton_Click(object sender, EventArgs e)
		{
            // Unlike TextRightToLeft, which sends the DirRTL command, this writes rtl straight
            // into the body style.
            htmlEditorControl.HtmlDocument2.GetBody().style.SetAttribute("DIRECTION", "rtl", 0);
		}

        //==========================================================================================
        private void SetTextDirection()
        {
            // Only the first call does anything. The direction is changed only when the body has
            // no text, so loaded content keeps its own direction; it becomes right-to-left when
            // either the active keyboard layout or the UI culture is right-to-left.
            if (!controlWasEntered)
            {
                // IsNullOrEmpty covers both a null and an empty body text, so either counts as an
                // empty document.
                if (string.IsNullOrEmpty(InnerText))
                {
                    // Uses the culture of the active keyboard layout, read through NativeMethods,
                    // and checks the current thread's UI culture too; either one being
                    // right-to-left is enough.
                    TextRightToLeft = NativeMethods.GetKeyboardCulture().TextInfo.IsRightToLeft
                                    || Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;
                }

                // Set even when the body already had text, so a loaded document is never given a
                // default direction later.
                controlWasEntered = true;
            }
        }

        //==========================================================================================
        private void execCommand(string cmd)
        {
            // A null value is passed for commands that take no argument.
            execCommand(cmd, null);
        }

        //==========================================================================================
        private void execCommand(string cmd, string param)
        {
            // The false argument asks the document not to show its own dialog for the command.
            htmlEditorControl.HtmlDocument2.ExecCommand(cmd, false, param);
        }

        //==========================================================================================
        private void selectColor(string cmd)
        {
            // A new dialog each time, so it starts from its default color rather than the last one
            // picked.
            ColorDialog dlg = new ColorDialog();
			// Cancelling the dialog leaves the formatting unchanged.
			if ( dlg.ShowDialog(this) == DialogResult.OK ) 
			{
				// Alpha is masked off and the RGB is written as six hex digits, e.g. Color.Red
				// (0xFFFF0000) becomes "FF0000".
				string newColor = String.Format("{0:X6}", dlg.Color.ToArgb() & 0x00FFFFFF);
				// The hex string has no leading hash; cmd is either ForeColor or BackColor, as
				// passed by the two color buttons.
				execCommand(cmd, newColor);
			}
        }        

        //==========================================================================================
        public override string ControlText
        {
            get
            {
                // Plain body text through TextContent and InnerText, with no markup.
                return TextContent;
            }
            // The setter ignores the value; content can only be set through Text or
            // ControlRichText.
            set
            {
                // can't set text
            }
        }

        //==========================================================================================
        public override ToolStrip Tools
        {
            get
            {
                // Same toolbar instance as EditCommands.
                return EditCommands;
            }
        }

        //==========================================================================================
        public override string ControlRichText
        {
            get
            {
                // Same HTML source as Text, so a read failure also returns null here.
                return HtmlContent;
            }
            set
            {
                // Goes through HtmlContent, so null or empty values are ignored as in Text.
                HtmlContent = value;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only designer components are disposed here; child controls are disposed by the base
            // Control.
            if( disposing )
            {
                // The container owns toolbarImages, which was created with it, so disposing it
                // frees the toolbar images.
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            // The base Control disposes the child controls added in InitializeComponent, including
            // the editing surface and the toolbar.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HtmlrichEditor));
            this.toolStripEditCommands = new System.Windows.Forms.ToolStrip();
            this.fontStripButton = new System.Windows.Forms.ToolStripButton();
            this.boldToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.italicToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.underlineToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.fontColorStripButton = new System.Windows.Forms.ToolStripButton();
            this.backColorStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.copyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.pasteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bulletsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.numberedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.leftToRightToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.rightToLeftToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.justifyLeftToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.justifyCenterToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.justifyRightToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.spellCheckToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolbarImages = new System.Windows.Forms.ImageList(this.components);
            this.htmlEditorControl = new SelraNia.Client.UI.HtmlEditor.HtmlEditor();
            this.toolStripEditCommands.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripEditCommands
            // 
            this.toolStripEditCommands.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fontStripButton,
            this.boldToolStripButton,
            this.italicToolStripButton,
            this.underlineToolStripButton,
            this.fontColorStripButton,
            this.backColorStripButton,
            this.toolStripSeparator3,
            this.cutToolStripButton,
            this.copyToolStripButton,
            this.pasteToolStripButton,
            this.toolStripSeparator1,
            this.bulletsToolStripButton,
            this.numberedToolStripButton,
            this.toolStripSeparator4,
            this.leftToRightToolStripButton,
            this.rightToLeftToolStripButton,
            this.toolStripSeparator2,
            this.justifyLeftToolStripButton,
            this.justifyCenterToolStripButton,
            this.justifyRightToolStripButton,
            this.toolStripSeparator5,
            this.spellCheckToolStripButton});
            resources.ApplyResources(this.toolStripEditCommands, "toolStripEditCommands");
            this.toolStripEditCommands.Name = "toolStripEditCommands";
            // 
            // fontStripButton
            // 
            this.fontStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.fontStripButton, "fontStripButton");
            this.fontStripButton.Name = "fontStripButton";
            this.fontStripButton.Click += new System.EventHandler(this.fontStripButton_Click);
            // 
            // boldToolStripButton
            // 
            this.boldToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.boldToolStripButton, "boldToolStripButton");
            this.boldToolStripButton.Name = "boldToolStripButton";
            this.boldToolStripButton.Click += new System.EventHandler(this.boldToolStripButton_Click);
            // 
            // italicToolStripButton
            // 
            this.italicToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.italicToolStripButton, "italicToolStripButton");
            this.italicToolStripButton.Name = "italicToolStripButton";
            this.italicToolStripButton.Click += new System.EventHandler(this.italicToolStripButton_Click);
            // 
            // underlineToolStripButton
            // 
            this.underlineToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.underlineToolStripButton, "underlineToolStripButton");
            this.underlineToolStripButton.Name = "underlineToolStripButton";
            this.underlineToolStripButton.Click += new System.EventHandler(this.underlineToolStripButton_Click);
            // 
            // fontColorStripButton
            // 
            this.fontColorStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.fontColorStripButton, "fontColorStripButton");
            this.fontColorStripButton.Name = "fontColorStripButton";
            this.fontColorStripButton.Click += new System.EventHandler(this.fontColorStripButton_Click);
            // 
            // backColorStripButton
            // 
            this.backColorStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.backColorStripButton, "backColorStripButton");
            this.backColorStripButton.Name = "backColorStripButton";
            this.backColorStripButton.Click += new System.EventHandler(this.backColorStripButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // cutToolStripButton
            // 
            this.cutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.cutToolStripButton, "cutToolStripButton");
            this.cutToolStripButton.Name = "cutToolStripButton";
            this.cutToolStripButton.Click += new System.EventHandler(this.cutToolStripButton_Click);
            // 
            // copyToolStripButton
            // 
            this.copyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.copyToolStripButton, "copyToolStripButton");
            this.copyToolStripButton.Name = "copyToolStripButton";
            this.copyToolStripButton.Click += new System.EventHandler(this.copyToolStripButton_Click);
            // 
            // pasteToolStripButton
            // 
            this.pasteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.pasteToolStripButton, "pasteToolStripButton");
            this.pasteToolStripButton.Name = "pasteToolStripButton";
            this.pasteToolStripButton.Click += new System.EventHandler(this.pasteToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // bulletsToolStripButton
            // 
            this.bulletsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bulletsToolStripButton, "bulletsToolStripButton");
            this.bulletsToolStripButton.Name = "bulletsToolStripButton";
            this.bulletsToolStripButton.Click += new System.EventHandler(this.bulletsToolStripButton_Click);
            // 
            // numberedToolStripButton
            // 
            this.numberedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.numberedToolStripButton, "numberedToolStripButton");
            this.numberedToolStripButton.Name = "numberedToolStripButton";
            this.numberedToolStripButton.Click += new System.EventHandler(this.numberedToolStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // leftToRightToolStripButton
            // 
            this.leftToRightToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.leftToRightToolStripButton, "leftToRightToolStripButton");
            this.leftToRightToolStripButton.Name = "leftToRightToolStripButton";
            this.leftToRightToolStripButton.Click += new System.EventHandler(this.leftToRightToolStripButton_Click);
            // 
            // rightToLeftToolStripButton
            // 
            this.rightToLeftToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.rightToLeftToolStripButton, "rightToLeftToolStripButton");
            this.rightToLeftToolStripButton.Name = "rightToLeftToolStripButton";
            this.rightToLeftToolStripButton.Click += new System.EventHandler(this.rightToLeftToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // justifyLeftToolStripButton
            // 
            this.justifyLeftToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.justifyLeftToolStripButton, "justifyLeftToolStripButton");
            this.justifyLeftToolStripButton.Name = "justifyLeftToolStripButton";
            this.justifyLeftToolStripButton.Click += new System.EventHandler(this.justifyLeftToolStripButton_Click);
            // 
            // justifyCenterToolStripButton
            // 
            this.justifyCenterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.justifyCenterToolStripButton, "justifyCenterToolStripButton");
            this.justifyCenterToolStripButton.Name = "justifyCenterToolStripButton";
            this.justifyCenterToolStripButton.Click += new System.EventHandler(this.justifyCenterToolStripButton_Click);
            // 
            // justifyRightToolStripButton
            // 
            this.justifyRightToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.justifyRightToolStripButton, "justifyRightToolStripButton");
            this.justifyRightToolStripButton.Name = "justifyRightToolStripButton";
            this.justifyRightToolStripButton.Click += new System.EventHandler(this.justifyRightToolStripButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // spellCheckToolStripButton
            // 
            this.spellCheckToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.spellCheckToolStripButton, "spellCheckToolStripButton");
            this.spellCheckToolStripButton.Name = "spellCheckToolStripButton";
            this.spellCheckToolStripButton.Click += new System.EventHandler(this.spellCheckToolStripButton_Click);
            // 
            // toolbarImages
            // 
            this.toolbarImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImages.ImageStream")));
            this.toolbarImages.TransparentColor = System.Drawing.Color.Transparent;
            this.toolbarImages.Images.SetKeyName(0, "HIGHLIGHT");
            this.toolbarImages.Images.SetKeyName(1, "BOLD");
            this.toolbarImages.Images.SetKeyName(2, "");
            this.toolbarImages.Images.SetKeyName(3, "FONTCOLOR");
            this.toolbarImages.Images.SetKeyName(4, "");
            this.toolbarImages.Images.SetKeyName(5, "");
            this.toolbarImages.Images.SetKeyName(6, "");
            this.toolbarImages.Images.SetKeyName(7, "");
            this.toolbarImages.Images.SetKeyName(8, "");
            this.toolbarImages.Images.SetKeyName(9, "");
            this.toolbarImages.Images.SetKeyName(10, "");
            this.toolbarImages.Images.SetKeyName(11, "REDO");
            this.toolbarImages.Images.SetKeyName(12, "");
            this.toolbarImages.Images.SetKeyName(13, "");
            this.toolbarImages.Images.SetKeyName(14, "");
            this.toolbarImages.Images.SetKeyName(15, "");
            this.toolbarImages.Images.SetKeyName(16, "UNDERLINE");
            this.toolbarImages.Images.SetKeyName(17, "UNDO");
            this.toolbarImages.Images.SetKeyName(18, "");
            this.toolbarImages.Images.SetKeyName(19, "BULLET");
            this.toolbarImages.Images.SetKeyName(20, "NUMBERED");
            this.toolbarImages.Images.SetKeyName(21, "JustifyLeft");
            this.toolbarImages.Images.SetKeyName(22, "JustifyCenter");
            this.toolbarImages.Images.SetKeyName(23, "JustifyRight");
            this.toolbarImages.Images.SetKeyName(24, "LeftToRight");
            this.toolbarImages.Images.SetKeyName(25, "RightToLeft");
            // 
            // htmlEditorControl
            // 
            this.htmlEditorControl.DefaultComposeSettings.BackColor = System.Drawing.Color.White;
            this.htmlEditorControl.DefaultComposeSettings.DefaultFont = new System.Drawing.Font("Arial", 10F);
            this.htmlEditorControl.DefaultComposeSettings.Enabled = false;
            this.htmlEditorControl.DefaultComposeSettings.ForeColor = System.Drawing.Color.Black;
            this.htmlEditorControl.DefaultPreamble = SelraNia.Client.UI.HtmlEditor.EncodingType.UTF8;
            resources.ApplyResources(this.htmlEditorControl, "htmlEditorControl");
            this.htmlEditorControl.DocumentEncoding = SelraNia.Client.UI.HtmlEditor.EncodingType.WindowsCurrent;
            this.htmlEditorControl.IsAnsiStreamAlwaysUsed = true;
            this.htmlEditorControl.IsDesignMode = true;
            this.htmlEditorControl.IsDivOnEnter = true;
            this.htmlEditorControl.Name = "htmlEditorControl";
            this.htmlEditorControl.OpenLinksInNewWindow = false;
            this.htmlEditorControl.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.htmlEditorControl.SelectionBackColor = System.Drawing.Color.Empty;
            this.htmlEditorControl.SelectionBullets = false;
            this.htmlEditorControl.SelectionFont = null;
            this.htmlEditorControl.SelectionForeColor = System.Drawing.Color.Empty;
            this.htmlEditorControl.SelectionNumbering = false;
            this.htmlEditorControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.htmlEditorControl_KeyDown);
            // 
            // HtmlrichEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.htmlEditorControl);
            this.Controls.Add(this.toolStripEditCommands);
            this.Name = "HtmlrichEditor";
            this.toolStripEditCommands.ResumeLayout(false);
            this.toolStripEditCommands.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
        #endregion
    }
}
