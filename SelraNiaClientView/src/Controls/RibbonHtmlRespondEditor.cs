/*
 * Respond editor that wraps a single RibbonTinyMCEEditor inside panel2 and passes text, HTML,
 * dirty state, ribbon merging and shortcut keys through to it. Publish is simply the inherited
 * send button's Click event. The click-here and input-mode overrides do nothing. Focus moves into
 * the inner editor on Enter and on load complete, and when the inner editor gives up focus it
 * moves to the next control. Ending an edit with RejectChanges on a dirty editor records an
 * activity and resets the editor's initial content.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using SelraNia.Client.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.UI;
using SelraNia.Common.ClientDataSets;

using SelraNia.Client.Common.Spelling;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common.Logging;
using SelraNia.Client.View.CommonControls.TinyMCEEditor;
using SelraNia.Client.View.Properties;
using SelraNia.Shared.Resources;
using SelraNia.Client.UI.CommonControls.TinyMCEEditor;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// This editor is responsible for user respond.
    /// </summary>
    public class RibbonHtmlRespondEditor : BaseRespondEditor, ISpellCheckable, IComparable, IEndEditable, IChangeable
    {
        private bool allowSpellCheck;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel2;
        private RibbonTinyMCEEditor ribbonHtmlEditor1;

        /// <summary>
        /// No event of its own: subscribers are attached directly to the inherited btnSend's Click.
        /// </summary>
        public event EventHandler Publish
        {
            add
            {
                this.btnSend.Click += value;
            }
            remove
            {
                this.btnSend.Click -= value;
            }
        }
        #region Properties

        /// <summary>
        /// Forwards to the inner editor, which exists only after InitializeComponent, so subscribe
        /// after construction.
        /// </summary>
        public event KeyEventHandler EditorExternalShortcut
        {
            add
            {
                this.ribbonHtmlEditor1.EditorExternalShortcut += value;
            }
            remove
            {
                this.ribbonHtmlEditor1.EditorExternalShortcut -= value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the text box allows ribbon merging or not.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowMergeRibbon
        {
            get
            {
                return ribbonHtmlEditor1.AllowMergeRibbon;
            }
            set
            {
                ribbonHtmlEditor1.AllowMergeRibbon = value;
            }
        }

        /// <summary>
        /// Get the inner text box.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected override IRichTextEditor InnerTextBox
        {
            get
            {
                // Creates an editor if this is accessed before InitializeComponent runs.
                // InitializeComponent then assigns a new instance, so a pre-created one is not the
                // one that is shown.
                if (ribbonHtmlEditor1 == null)
                    ribbonHtmlEditor1 = new RibbonTinyMCEEditor();

                return ribbonHtmlEditor1;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                // Always reports Color.Empty, and the setter discards any value, so the foreground
                // color cannot be changed through this control.
                return Color.Empty;
            }

            set
            {
                return;
            }
        }

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                // The cast holds because InnerTextBox only ever returns a RibbonTinyMCEEditor.
                // Text is the plain ControlText, while RichText below is the HTML.
                return ((RibbonTinyMCEEditor)InnerTextBox).ControlText;
            }

            set
            {
                ((RibbonTinyMCEEditor)InnerTextBox).ControlText = value;
            }
        }

        /// <summary>
        /// Gets or sets the document of the text.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string RichText
        {
            get
            {                
                return ((RibbonTinyMCEEditor)InnerTextBox).HtmlContent;
            }
            set
            {
                ((RibbonTinyMCEEditor)InnerTextBox).HtmlContent = value;
            }
        }
        #endregion

        #region ISpellCheckable Members

        /// <summary>
        /// Gets or sets a value indicating whether the object allows spell check or not.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowSpellCheck
        {
            // Only stored here; nothing in this class reads the flag.
            get { return allowSpellCheck; }
            set { allowSpellCheck = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ISpellCheck> SpellCheckables
        {
            get
            {
                // A new list is built on each call and holds only the inner editor, so changing it
                // does not affect the control.
                List<ISpellCheck> spellCheckables = new List<ISpellCheck>();
                spellCheckables.Add(ribbonHtmlEditor1);
                return spellCheckables;
            }
        }
        #endregion

        /// <summary>
        /// Default constructor. Occures when user interface control creted.
        /// </summary>
        public RibbonHtmlRespondEditor()
        {
            InitializeComponent();
            // Hooked after InitializeComponent, because ribbonHtmlEditor1 is created there.
            ribbonHtmlEditor1.LoadComplete += new EventHandler(RibbonHtmlRespondEditor_HtmlEditorLoadComplete);
            ribbonHtmlEditor1.LoosingFocus += new EditorLooseFocusEventHandler(ribbonHtmlEditor1_LoosingFocus);
        }
        /// <summary>
        /// Set the stale date to the click here format.
        /// </summary>
        public override void SetClickHereFormat()
        {

        }

        /// <summary>
        /// Set the click here format to the input text format.
        /// </summary>
        /// <remarks>
        /// This usual used to initialize the click here text.
        /// </remarks>
        public override void SetInputFormat()
        {
        }

        /// <summary>
        /// Save the state if the editor text as the click here text format.
        /// </summary>
        public override void SaveClickHereFormat()
        {
        }

        /// <summary>
        /// Sets the focus to the editor and moves the cursor to the last line.
        /// </summary>
        public override void EnterInputMode()
        {
        }

        /// <summary>
        /// Clears the editor.
        /// </summary>
        public override void Clear()
        {
            // Clearing is done only through ControlText; the dirty flag is not reset here.
            this.ribbonHtmlEditor1.ControlText = string.Empty;
        }

        public override void UndoDataBind()
        {
            base.UndoDataBind();
            // The base undo runs first, then the inner editor's ribbon is unmerged from its host.
            ribbonHtmlEditor1.Ribbon.UnmergeRibbon();
        }
        public void FocusOnTextEditor()
        {
            ribbonHtmlEditor1.FocusOnEditor();
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Always 0, so every instance compares equal to any object.
            return 0;
        }

        #endregion
        #region IEndEditable Members

        void IEndEditable.EndEdit(EndEditMode mode, bool cancelable)
        {
            // Acts only when the editor is dirty and changes are rejected: OnAddActivity runs
            // first, then the inner editor's current content becomes its initial content. Any
            // other mode, or a clean editor, does nothing.
            if (ribbonHtmlEditor1.IsDirty && mode == EndEditMode.RejectChanges)
            {
                OnAddActivity();
                ribbonHtmlEditor1.SetContentAsInitial();
            }

        }
        public void Resolve()
        {

        }
        #endregion

        #region IChangeable Members

        public bool IsDirty
        {
            get
            {
                return ribbonHtmlEditor1.IsDirty;
            }
            set
            {
                // The dirty state lives only in the inner editor; this class keeps no copy of it.
                ribbonHtmlEditor1.IsDirty = value;
            }
        }
        #endregion

        public void InitializeDirtyFlag()
        {
            ribbonHtmlEditor1.IsDirty = false;
        }

        private void RibbonHtmlRespondEditor_Enter(object sender, EventArgs e)
        {
            Log.ClientLog.Info("RespondEditor was entered");
            // Entering the wrapper passes focus straight into the HTML editor.
            FocusOnTextEditor();
        }

        void RibbonHtmlRespondEditor_HtmlEditorLoadComplete(object sender, EventArgs e)
        {
            Log.ClientLog.Info("RespondEditor Load complete");
            FocusOnTextEditor();
        }

        private void ribbonHtmlEditor1_LoosingFocus(bool selectForward)
        {
            Log.ClientLog.Info("RespondEditor loosing focus");
            // Moves focus from the inner editor in the requested direction, only to tab stops,
            // including nested controls, and wraps around at the ends.
            SelectNextControl(ribbonHtmlEditor1, selectForward, true, true, true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonHtmlRespondEditor));
            Janus.Windows.Common.SuperTipSettings superTipSettings1 = new Janus.Windows.Common.SuperTipSettings();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ribbonHtmlEditor1 = new RibbonTinyMCEEditor();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSend
            // 
            this.btnSend.AccessibleDescription = null;
            this.btnSend.AccessibleName = null;
            resources.ApplyResources(this.btnSend, "btnSend");
            this.btnSend.BackgroundImage = null;
            this.btnSend.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSend.Font = null;
            resources.ApplyResources(superTipSettings1, "superTipSettings1");
            superTipSettings1.ImageListProvider = null;
            this.janusSuperTip1.SetSuperTip(this.btnSend, superTipSettings1);
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Font = null;
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.ribbonHtmlEditor1);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            // 
            // ribbonHtmlEditor1
            // 
            this.ribbonHtmlEditor1.AccessibleDescription = null;
            this.ribbonHtmlEditor1.AccessibleName = null;
            resources.ApplyResources(this.ribbonHtmlEditor1, "ribbonHtmlEditor1");
            this.ribbonHtmlEditor1.BackgroundImage = null;
            this.ribbonHtmlEditor1.ControlText = "";
            this.ribbonHtmlEditor1.Font = null;
            this.ribbonHtmlEditor1.Name = "ribbonHtmlEditor1";
            this.ribbonHtmlEditor1.RtlOnStartUp = false;
            // 
            // RibbonHtmlRespondEditor
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.panel2);
            this.Font = null;
            this.Name = "RibbonHtmlRespondEditor";
            this.Enter += new System.EventHandler(this.RibbonHtmlRespondEditor_Enter);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
