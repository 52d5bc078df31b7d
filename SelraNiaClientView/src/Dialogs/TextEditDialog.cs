/*
 * Shows a multi-line editor for one piece of text, with OK, Cancel and a spell-check link. Callers
 * pass the text, an optional window title and enabled and read-only flags to the constructor, then
 * read EditedText after the dialog closes. Ctrl+A selects all and Ctrl+Enter accepts from inside
 * the box, and the link runs CheckSpelling and reports when it finishes.
 */
using System;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.View.Spelling;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;
using MessageBoxExLib = SelraNia.Client.UI.MessageBoxExLib;

namespace SelraNia.Client.View.Dialogs
{
    /// <summary>
    /// Displays a dialog for editing notes
    /// </summary>
    public class TextEditDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Janus.Windows.GridEX.EditControls.EditBox editBox;
        private Janus.Windows.EditControls.UIButton btnOk;
        private Janus.Windows.EditControls.UIButton btnCancel;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
        private System.Windows.Forms.LinkLabel linkCheckSpelling;
        /// <summary>
        /// Gets the edited text.
        /// </summary>
        /// <value>The edited text.</value>
        public string EditedText
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return editBox.Text; }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                editBox.Text = value;
                // Moves the caret past the end so typing continues after the existing text rather
                // than at position 0.
                editBox.SelectionStart = editBox.Text.Length;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="TextEditDialog"/> class.
        /// </summary>
        public TextEditDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextEditDialog"/> class.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fieldName"></param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public TextEditDialog(string text, string fieldName, bool enabled) : this(text, fieldName, enabled, false)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="TextEditDialog"/> class.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fieldName"></param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="isreadonly"> </param>
        public TextEditDialog(string text, string fieldName, bool enabled, bool isreadonly)
        {
            InitializeComponent();
            EditedText = text;
            // A null or empty fieldName keeps the caption from the resources.
            if (!String.IsNullOrEmpty(fieldName))
            {
                Text = fieldName;
            }
            // Disabled and read-only are separate: enabled false disables only the edit box, so OK
            // and Cancel still work, while isreadonly keeps the box enabled but blocks typing.
            if (enabled == false)
                DisableAllcontrols();

            editBox.ReadOnly = isreadonly;
        }

        private void DisableAllcontrols()
        {
            editBox.Enabled = false;
        }


        /// <summary>
        /// Handles keydown events
        /// </summary>
        /// <param name="e">How the was pressed</param>
        private void KeyDownEvents(System.Windows.Forms.KeyEventArgs e)
        {
            // Handled starts true and only the default branch clears it, so A, Return and F7 are
            // reported handled whatever modifiers are down; Ctrl+A and Ctrl+Return return right
            // after acting.
            e.Handled = true;

            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.A: //Select all the text
                    if (e.Control)
                    {
                        editBox.SelectAll();
                        return;
                    }
                    break;
                // The box accepts Return, so plain Enter inserts a line break instead of pressing
                // the form's AcceptButton; Ctrl+Enter sets OK and closes directly.
                case System.Windows.Forms.Keys.Return: //Press Ctrl + Enter will confirm/save the changes
                    if (e.Control)
                    {
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                        Close();
                        return;
                    }
                    break;

                case System.Windows.Forms.Keys.F7:
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }


        /// <summary>
        /// Runs the shared checker on the edit box as plain text and hands back its result.
        /// </summary>
        public SpellingResult CheckSpelling()
        {
            return SpellingChecker.CheckSpelling(editBox, TextFormat.Plain);
        }



        #region Event handlers

        private void editBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            KeyDownEvents(e);
        }

        #endregion

        /// <summary>
        /// Any exception from the check is logged to the client log and swallowed, so the dialog
        /// stays open and shows no error.
        /// </summary>
        private void linkCheckSpelling_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                SpellingResult spellResult = CheckSpelling();

                // The completion message is shown for every result except Ignored.
                if (spellResult != SpellingResult.Ignored)
                {
                    LocalizedMessageBox.Show(Captions.SpellCheckComplete, String.Empty,
                                             MessageBoxExLib.MessageBoxExButtons.OK,
                                             System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to check spelling for  text ", ex);
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Sizes and captions come from resources, CancelButton maps Esc to Cancel, and
        /// editBox_KeyDown and linkCheckSpelling_LinkClicked are hooked up here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextEditDialog));
            this.editBox = new Janus.Windows.GridEX.EditControls.EditBox();
            this.btnOk = new Janus.Windows.EditControls.UIButton();
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
            this.linkCheckSpelling = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // editBox
            // 
            this.editBox.AcceptsReturn = true;
            resources.ApplyResources(this.editBox, "editBox");
            this.editBox.Multiline = true;
            this.editBox.Name = "editBox";
            this.editBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.editBox.VisualStyle = Janus.Windows.GridEX.VisualStyle.OfficeXP;
            this.editBox.KeyDown += editBox_KeyDown;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // uiTabPage1
            // 
            resources.ApplyResources(this.uiTabPage1, "uiTabPage1");
            this.uiTabPage1.Name = "uiTabPage1";
            this.uiTabPage1.TabStop = true;
            // 
            // linkCheckSpelling
            // 
            resources.ApplyResources(this.linkCheckSpelling, "linkCheckSpelling");
            this.linkCheckSpelling.Name = "linkCheckSpelling";
            this.linkCheckSpelling.TabStop = true;
            this.linkCheckSpelling.LinkClicked += linkCheckSpelling_LinkClicked;
            // 
            // TextEditDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.linkCheckSpelling);
            this.Controls.Add(this.editBox);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.Name = "TextEditDialog";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
