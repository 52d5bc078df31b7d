/*
 * Two user controls each wrap a borderless text editor: a RichTextBox in one and a
 * SpellCheckTextBox in the other. Each paints its own background and a one-pixel border, either a
 * horizontal two-colour gradient or a solid line. Most public properties and events are passed
 * straight through to the inner editor, so callers treat the wrapper as the editor itself. Each
 * paint also places the inner editor three pixels in from the border. The file also holds a
 * designer that adds a text-baseline snap line, and a GridEX subclass set up as a disabled, empty
 * grid that fills its parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.UI.Documents.CommonControls;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Rich text editor with a painted border. The inner RichTextBox is protected, so subclasses
    /// can use it directly, and selection changes reach subclasses through the virtual
    /// OnSelectionChanged rather than a public event.
    /// </summary>
    [DefaultEvent("TextChanged")]
    [DefaultProperty("_Text")]
    [ToolboxBitmap(typeof(RichTextBox))]
    public class BorderColoredRichTextBox : UserControl
    {
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Members

        /// <summary>
        /// First border colour, drawn on the left edge (the right edge when RightToLeft is Yes). It
        /// holds the Color default until BorderColor1 is set.
        /// </summary>
        private Color color1;
        /// <summary>
        /// Second border colour, drawn on the right edge (the left edge when RightToLeft is Yes).
        /// It holds the Color default until BorderColor2 is set.
        /// </summary>
        private Color color2;
        /// <summary>
        /// Chooses between the gradient border and a solid border in color1. Its setter does not
        /// invalidate, so a change only shows at the next repaint.
        /// </summary>
        private bool gradientBorder = true;
        protected RichTextBox richTextBox1 = new RichTextBox();

        #endregion

        #region Constructors and Destructor
        public BorderColoredRichTextBox()
        {
            // UserPaint and AllPaintingInWmPaint hand all background and border drawing to
            // OnPaint. Double buffering stops the fill-then-border sequence from flickering.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // Layout is suspended while the child is configured and added, then run once at the
            // end of the constructor.
            this.SuspendLayout();

            // The inner box draws no border of its own; the wrapper paints the only visible frame
            // around it.
            richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Forwards the inner box's selection changes into the virtual hook below.
            richTextBox1.SelectionChanged += new EventHandler(richTextBox1_SelectionChanged);

            // With no auto-scaling, the fixed 3-pixel inset that OnPaint uses is not rescaled by
            // font or DPI changes.
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoSize = false;

            this.Controls.Add(richTextBox1);

            this.ResumeLayout(false);
            this.PerformLayout();

            // Runs after the child is added, because ForeColor here is the hiding property that
            // writes to richTextBox1.
            SetDefaultProperties();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Protected and Private Methods

        /// <summary>
        /// Copies the stock defaults of a throwaway RichTextBox: colours, size and cursor. A new
        /// wrapper therefore starts out looking like a plain RichTextBox. BackColor goes to the
        /// wrapper itself and is used to fill the area behind the inner box.
        /// </summary>
        private void SetDefaultProperties()
        {
            using (RichTextBox tb = new RichTextBox())
            {
                this.BackColor = tb.BackColor;
                this.ForeColor = tb.ForeColor;
                this.Size = tb.Size;
                this.Cursor = tb.Cursor;
            }
        }

        #endregion
        #region Overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The colour pair is read into locals so the right-to-left swap below never changes
            // the stored fields.
            Color tempColor1 = this.color1;
            Color tempColor2 = this.color2;

            // This RightToLeft is the hiding property, so it reads the inner box's setting. In
            // right-to-left layout the gradient runs from color2 on the left to color1 on the
            // right.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                tempColor1 = this.color2;
                tempColor2 = this.color1;
            }

            // Re-placed on every paint so the inner box follows resizes. This leaves 3 pixels at
            // left, top and right and 1 at the bottom. For a 100x30 control the box sits at (3,3)
            // and is 94x26, ending at x=97 and y=29.
            richTextBox1.Location = new Point(3, 3);
            richTextBox1.Size = new Size(Width - 6, Height - 4);

            // One is subtracted from each size because a 1-pixel pen draws to x+width inclusive.
            // For 100x30 the rectangle's edges land on x=99 and y=29, the last visible column and
            // row.
            Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            // When there is a parent, the parent's Enabled state decides the fill colour and the
            // control's own Enabled is not checked. When disabled, the fill is
            // SystemColors.Control instead of BackColor.
            if (this.Parent != null)
            {
                using (SolidBrush br = new SolidBrush(Parent.Enabled ? this.BackColor : SystemColors.Control))
                {
                    e.Graphics.FillRectangle(br, rect);
                }
            }
            else
            {
                using (SolidBrush br = new SolidBrush(Enabled ? this.BackColor : SystemColors.Control))
                {
                    e.Graphics.FillRectangle(br, rect);
                }
            }
            // The gradient is drawn only when GradientBorder is on and the VisualStyles check
            // passes. Otherwise the else branch draws a solid border in tempColor1.
            if (this.gradientBorder && VisualStyles.IsActive(this.DesignMode))
            {
                // A horizontal gradient across the full rectangle gives the top and bottom edges a
                // colour ramp from tempColor1 to tempColor2, a solid tempColor1 left edge, and a
                // right edge that the next step overwrites.
                using (LinearGradientBrush br = new LinearGradientBrush(rect, tempColor1, tempColor2, LinearGradientMode.Horizontal))
                {
                    using (Pen p = new Pen(br))
                    {
                        e.Graphics.DrawRectangle(p, rect);
                    }
                }
                // Redraws the rightmost column in solid tempColor2, so that edge shows exactly the
                // second colour rather than whatever the gradient brush gives at its boundary.
                using (SolidBrush br = new SolidBrush(tempColor2))
                {
                    using (Pen p = new Pen(br))
                    {
                        e.Graphics.DrawLine(p, new Point(this.Width - 1, 0), new Point(this.Width - 1, this.Height - 1));
                    }
                }
            }
            else
            {
                using (SolidBrush br = new SolidBrush(tempColor1))
                {
                    using (Pen p = new Pen(br))
                    {
                        e.Graphics.DrawRectangle(p, rect);
                    }
                }
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Relays the inner RichTextBox event to the overridable hook, passing the original event
        /// arguments.
        /// </summary>
        private void richTextBox1_SelectionChanged(object sender, EventArgs e)
        {
            OnSelectionChanged(e);
        }
        /// <summary>
        /// Empty by default. Subclasses override it to react when the caret or selection moves in
        /// the inner box.
        /// </summary>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Overload that selects a character range in the inner box. It does nothing once the inner
        /// box has been disposed, so late calls during teardown do not reach a disposed control.
        /// </summary>
        public void Select(int start, int length)
        {
            if (!richTextBox1.IsDisposed)
            {
                richTextBox1.Select(start, length);
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Get or set value indicating whether border color changes bet by specifying colors 
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool GradientBorder
        {
            // Changing this does not repaint; call Invalidate or wait for the next paint to see
            // the new border style.
            get { return gradientBorder; }
            set { gradientBorder = value; }
        }
        /// <summary>
        /// Get or set the Text associated with this control.
        /// </summary>
        [Localizable(true)]
        [Category("Appearance")]
        [Browsable(true)]
        [DisplayName("Text")]
        public string _Text
        {
            // This is the designer-facing text property (DefaultProperty points here). DisplayName
            // makes the Properties window show it as "Text". Reads and writes go to the inner box.
            get { return richTextBox1.Text; }
            set { richTextBox1.Text = value; }
        }
        /// <summary>
        /// Routes Control.Text through _Text, so code that holds the wrapper as a plain Control
        /// still reads and writes the inner box's text.
        /// </summary>
        public override string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
        /// <summary>
        /// Get or set first color of the border.
        /// </summary>
        [Category("Appearance")]
        public Color BorderColor1
        {
            get { return color1; }
            // Invalidate repaints the border at once with the new colour.
            set { color1 = value; Invalidate(); }
        }
        [Category("Appearance")]
        public new RightToLeft RightToLeft
        {
            // Hides Control.RightToLeft and stores the value only on the inner box, so the
            // wrapper's own RightToLeft stays unchanged. OnPaint reads it back to decide whether
            // to swap the border colours, which is why the setter invalidates.
            get { return richTextBox1.RightToLeft; }
            set { richTextBox1.RightToLeft = value; Invalidate(); }
        }
        /// <summary>
        /// Get or set second color of the border.
        /// </summary>
        [Category("Appearance")]
        public Color BorderColor2
        {
            get { return color2; }
            set { color2 = value; Invalidate(); }
        }
        /// <summary>
        /// Handlers are attached to the inner box, so the sender they receive is the RichTextBox,
        /// not this wrapper.
        /// </summary>
        public new event KeyEventHandler KeyDown
        {
            add { richTextBox1.KeyDown += value; }
            remove { richTextBox1.KeyDown -= value; }
        }
        [Category("Appearance")]
        public new System.Drawing.Color ForeColor
        {
            // Text colour belongs to the inner box. The wrapper's base ForeColor is hidden and not
            // set through this property.
            get { return richTextBox1.ForeColor; }
            set { richTextBox1.ForeColor = value; }
        }
        /// <summary>
        /// Gets or sets the lines of text in a text box control.
        /// </summary>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] Lines
        {
            // Pass-through to the inner box. It is hidden from designer serialization so lines are
            // not written out as well as the text.
            get { return richTextBox1.Lines; }
            set { richTextBox1.Lines = value; }
        }
        /// <summary>
        /// Specifies which scroll bars will be displayed within the TextBox object.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(RichTextBoxScrollBars.Both)]
        public new System.Windows.Forms.RichTextBoxScrollBars ScrollBars
        {
            // The DefaultValue matches RichTextBox's own default, so the designer only writes this
            // when it is changed.
            get { return richTextBox1.ScrollBars; }
            set { richTextBox1.ScrollBars = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this is a multiline text box control.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool Multiline
        {
            // The DefaultValue of true matches RichTextBox, which is multiline unless told
            // otherwise.
            get { return richTextBox1.Multiline; }
            set { richTextBox1.Multiline = value; }
        }

        /// <summary>
        /// This and the following Behavior properties are direct pass-throughs. Their DefaultValue
        /// attributes copy the inner box's defaults, so the designer only serializes values that
        /// differ.
        /// </summary>
        [Category("Behavior")]

        [DefaultValue(false)]
        public bool AcceptsTab
        {
            get { return richTextBox1.AcceptsTab; }
            set { richTextBox1.AcceptsTab = value; }
        }

        [Category("Behavior")]

        [DefaultValue(false)]
        public bool AutoWordSelection
        {
            get { return richTextBox1.AutoWordSelection; }
            set { richTextBox1.AutoWordSelection = value; }
        }

        [Category("Behavior")]

        [DefaultValue(false)]
        public bool EnableAutoDragDrop
        {
            get { return richTextBox1.EnableAutoDragDrop; }
            set { richTextBox1.EnableAutoDragDrop = value; }
        }

        [Category("Behavior")]

        [DefaultValue(false)]
        public bool ShowSelectionMargin
        {
            get { return richTextBox1.ShowSelectionMargin; }
            set { richTextBox1.ShowSelectionMargin = value; }
        }

        [Category("Behavior")]

        [DefaultValue(1F)]
        public float ZoomFactor
        {
            get { return richTextBox1.ZoomFactor; }
            set { richTextBox1.ZoomFactor = value; }
        }

        [Category("Behavior")]

        [DefaultValue(0)]
        public int RightMargin
        {
            get { return richTextBox1.RightMargin; }
            set { richTextBox1.RightMargin = value; }
        }

        [Category("Behavior")]

        [DefaultValue(true)]
        public bool DetectUrls
        {
            get { return richTextBox1.DetectUrls; }
            set { richTextBox1.DetectUrls = value; }
        }

        [Category("Behavior")]

        [DefaultValue(0)]
        public int BulletIndent
        {
            get { return richTextBox1.BulletIndent; }
            set { richTextBox1.BulletIndent = value; }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool HideSelection
        {
            get { return richTextBox1.HideSelection; }
            set { richTextBox1.HideSelection = value; }
        }
        /// <summary>
        /// int.MaxValue as the default reflects that a RichTextBox places no practical limit on
        /// length unless one is set.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(int.MaxValue)]
        public int MaxLength
        {
            get { return richTextBox1.MaxLength; }
            set { richTextBox1.MaxLength = value; }
        }
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return richTextBox1.ReadOnly; }
            set { richTextBox1.ReadOnly = value; }
        }
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool ShortcutsEnabled
        {
            get { return richTextBox1.ShortcutsEnabled; }
            set { richTextBox1.ShortcutsEnabled = value; }
        }
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            get { return richTextBox1.WordWrap; }
            set { richTextBox1.WordWrap = value; }
        }
        [Category("Data")]
        public new ControlBindingsCollection DataBindings
        {
            // Bindings attach to the inner box, so a binding on "Text" binds the inner box's text.
            // There is no setter because the collection itself is replaced through the inner box
            // only.
            get { return richTextBox1.DataBindings; }
        }
        /// <summary>
        /// This and the selection and Rtf properties below are runtime-only (Browsable false). They
        /// read or change the current selection or content of the inner box.
        /// </summary>
        [Browsable(false)]
        public RichTextBoxSelectionTypes SelectionType
        {
            get { return richTextBox1.SelectionType; }
        }
        [Browsable(false)]
        public bool SelectionProtected
        {
            get { return richTextBox1.SelectionProtected; }
            set { richTextBox1.SelectionProtected = value; }
        }
        /// <summary>
        /// Returns true for null or empty input. Otherwise it loads the RTF into a temporary
        /// RichTextBox and reports whether any plain text came out, so RTF with only a header and
        /// formatting counts as empty. Each call creates and disposes a control.
        /// </summary>
        private static bool RtfHasNoText(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
                return true;
            using (RichTextBox probe = new RichTextBox())
            {
                probe.Rtf = rtf;
                return probe.TextLength == 0;
            }
        }
        [Browsable(false)]
        public string SelectedRtf
        {
            get { return richTextBox1.SelectedRtf; }
            set
            {
                // RTF that holds no text only removes the selection. Mono's RichTextBox
                // throws when asked to insert such RTF, so do the removal directly.
                if (RtfHasNoText(value))
                {
                    // With nothing selected there is nothing to remove, so empty RTF leaves the
                    // box unchanged.
                    if (richTextBox1.SelectionLength > 0)
                        richTextBox1.SelectedText = string.Empty;
                }
                else
                    richTextBox1.SelectedRtf = value;
            }
        }
        [Browsable(false)]
        public int SelectionLength
        {
            get { return richTextBox1.SelectionLength; }
            set { richTextBox1.SelectionLength = value; }
        }
        [Browsable(false)]
        public string Rtf
        {
            // Whole-document RTF pass-through. Unlike SelectedRtf it has no empty-content
            // handling.
            get { return richTextBox1.Rtf; }
            set { richTextBox1.Rtf = value; }
        }
        [Browsable(false)]
        public int SelectionStart
        {
            get { return richTextBox1.SelectionStart; }
            set { richTextBox1.SelectionStart = value; }
        }
        [Browsable(false)]
        public string SelectedText
        {
            get { return richTextBox1.SelectedText; }
            set { richTextBox1.SelectedText = value; }
        }
        #endregion
        #region Events
        /// <summary>
        /// This and the following events are forwarded to the inner box's events of the same name.
        /// Handlers see the RichTextBox as sender, and the changes they report are the inner box's,
        /// not the wrapper's.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler AcceptsTabChanged
        {
            add { richTextBox1.AcceptsTabChanged += value; }
            remove { richTextBox1.AcceptsTabChanged -= value; }
        }
        [Category("Property Changed")]
        public new event EventHandler BorderStyleChanged
        {
            // Reports changes to the inner box's BorderStyle, which the constructor sets to None.
            // The wrapper's painted border never raises it.
            add { richTextBox1.BorderStyleChanged += value; }
            remove { richTextBox1.BorderStyleChanged -= value; }
        }
        /// <summary>
        /// Occurs when the HideSelection property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler HideSelectionChanged
        {
            add { richTextBox1.HideSelectionChanged += value; }
            remove { richTextBox1.HideSelectionChanged -= value; }
        }
        /// <summary>
        /// Occurs when the Modified property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler ModifiedChanged
        {
            add { richTextBox1.ModifiedChanged += value; }
            remove { richTextBox1.ModifiedChanged -= value; }
        }
        /// <summary>
        /// Occurs when the Multiline property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler MultilineChanged
        {
            add { richTextBox1.MultilineChanged += value; }
            remove { richTextBox1.MultilineChanged -= value; }
        }
        /// <summary>
        /// Occurs when the ReadOnly property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler ReadOnlyChanged
        {
            add { richTextBox1.ReadOnlyChanged += value; }
            remove { richTextBox1.ReadOnlyChanged -= value; }
        }
        /// <summary>
        /// Occurs when the Text property value changes.
        /// </summary>
        [Category("Property Changed")]
        [Browsable(true)]
        new public event EventHandler TextChanged
        {
            // This is the DefaultEvent, so double-clicking the control in the designer attaches
            // here. It fires when the inner box's text changes, including changes made through
            // _Text or Text.
            add { richTextBox1.TextChanged += value; }
            remove { richTextBox1.TextChanged -= value; }
        }

        #endregion

    }
    /// <summary>
    /// Single-line or multiline text box with the same painted border as the rich text version. It
    /// wraps a SpellCheckTextBox and meets ISpellCheck by delegating to it. It adds autocomplete,
    /// password and key events but does not forward RightToLeft, so the colour swap follows the
    /// wrapper's own RightToLeft.
    /// </summary>
    [DefaultEvent("TextChanged")]
    [DefaultProperty("_Text")]
    [ToolboxBitmap(typeof(TextBox))]
    public class BorderColoredTextBox : UserControl, ISpellCheck
    {

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Members
        #region Fields

        private Color color1;
        private Color color2;
        private bool gradientBorder = true;
        /// <summary>
        /// Private here, unlike the rich text version, so subclasses reach the editor only through
        /// the forwarded members.
        /// </summary>
        private SpellCheckTextBox textBox1 = new SpellCheckTextBox();

        #endregion
        #endregion

        #region Constructors and Destructor
        public BorderColoredTextBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.SuspendLayout();

            // The inner box draws no border; OnPaint draws the only frame.
            textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;

            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoSize = false;

            this.Controls.Add(textBox1);

            this.ResumeLayout(false);
            this.PerformLayout();

            // Must follow Controls.Add, because ForeColor resolves to the hiding property that
            // writes to textBox1.
            SetDefaultProperties();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Protected and Private Methods

        /// <summary>
        /// Takes stock TextBox defaults from a disposable instance, so a new wrapper matches a
        /// plain TextBox in colour, size and cursor.
        /// </summary>
        private void SetDefaultProperties()
        {
            using (TextBox tb = new TextBox())
            {
                this.BackColor = tb.BackColor;
                this.ForeColor = tb.ForeColor;
                this.Size = tb.Size;
                this.Cursor = tb.Cursor;
            }
        }

        #endregion

        #region Overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color tempColor1 = this.color1;
            Color tempColor2 = this.color2;

            // There is no RightToLeft override in this class, so this is Control.RightToLeft: the
            // wrapper's own or inherited setting, not the inner box's.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                tempColor1 = this.color2;
                tempColor2 = this.color1;
            }

            // Same 3-pixel inset as the rich text version. A single-line TextBox with AutoSize on
            // keeps its font-based height, so the Height - 4 request mainly takes effect when
            // Multiline is set.
            textBox1.Location = new Point(3, 3);
            textBox1.Size = new Size(Width - 6, Height - 4);

            // The rectangle is inset by one pixel on the right and bottom so the 1-pixel pen's far
            // edges stay inside the client area.
            Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            if (this.Parent != null)
            {
                using (SolidBrush br = new SolidBrush(Parent.Enabled ? this.BackColor : SystemColors.Control))
                {
                    e.Graphics.FillRectangle(br, rect);
                }
            }
            else
            {
                using (SolidBrush br = new SolidBrush(Enabled ? this.BackColor : SystemColors.Control))
                {
                    e.Graphics.FillRectangle(br, rect);
                }
            }
            // The gradient is drawn only when enabled and the VisualStyles check passes; otherwise
            // a solid tempColor1 frame is drawn.
            if (this.gradientBorder && VisualStyles.IsActive(this.DesignMode))
            {
                using (LinearGradientBrush br = new LinearGradientBrush(rect, tempColor1, tempColor2, LinearGradientMode.Horizontal))
                {
                    using (Pen p = new Pen(br))
                    {
                        e.Graphics.DrawRectangle(p, rect);
                    }
                }
                // Forces the right edge to exactly tempColor2 after the gradient frame has been
                // drawn.
                using (SolidBrush br = new SolidBrush(tempColor2))
                {
                    using (Pen p = new Pen(br))
                    {
                        e.Graphics.DrawLine(p, new Point(this.Width - 1, 0), new Point(this.Width - 1, this.Height - 1));
                    }
                }
            }
            else
            {
                using (SolidBrush br = new SolidBrush(tempColor1))
                {
                    using (Pen p = new Pen(br))
                    {
                        e.Graphics.DrawRectangle(p, rect);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Delegates to the inner SpellCheckTextBox and returns its result unchanged.
        /// </summary>
        public SpellingResult CheckSpelling()
        {
            return textBox1.CheckSpelling();
        }

        /// <summary>
        /// Passes the silent flag straight through to the inner box's overload.
        /// </summary>
        public SpellingResult CheckSpelling(bool silent)
        {
            return textBox1.CheckSpelling(silent);
        }

        #region Public Properties
        /// <summary>
        /// Get or set value indicating whether border color changes bet by specifying colors 
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool GradientBorder
        {
            // The setter does not repaint; the new border mode appears on the next paint.
            get { return gradientBorder; }
            set { gradientBorder = value; }
        }
        /// <summary>
        /// Get or set the Text associated with this control.
        /// </summary>
        [Localizable(true)]
        [Category("Appearance")]
        [Browsable(true)]
        [DisplayName("Text")]
        public string _Text
        {
            // Designer-facing text shown as "Text". It is backed entirely by the inner box.
            get { return textBox1.Text; }
            set { textBox1.Text = value; }
        }
        /// <summary>
        /// Lets code using Control.Text reach the inner box's text through _Text.
        /// </summary>
        public override string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
        /// <summary>
        /// Get or set first color of the border.
        /// </summary>
        [Category("Appearance")]
        public Color BorderColor1
        {
            get { return color1; }
            // Invalidate so the border is redrawn with the new colour.
            set { color1 = value; Invalidate(); }
        }
        /// <summary>
        /// Get or set second color of the border.
        /// </summary>
        [Category("Appearance")]
        public Color BorderColor2
        {
            get { return color2; }
            set { color2 = value; Invalidate(); }
        }
        [Category("Appearance")]
        public new System.Drawing.Color ForeColor
        {
            // Only the inner box's text colour changes. The wrapper's base ForeColor is hidden.
            get { return textBox1.ForeColor; }
            set { textBox1.ForeColor = value; }
        }
        /// <summary>
        /// Gets or sets the lines of text in a text box control.
        /// </summary>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] Lines
        {
            get { return textBox1.Lines; }
            set { textBox1.Lines = value; }
        }
        /// <summary>
        /// Specifies which scroll bars will be displayed within the TextBox object.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(System.Windows.Forms.ScrollBars.None)]
        public new System.Windows.Forms.ScrollBars ScrollBars
        {
            // The default of None matches TextBox; scroll bars only show when Multiline is on.
            get { return textBox1.ScrollBars; }
            set { textBox1.ScrollBars = value; }
        }

        /// <summary>
        /// Specifies the horizontal alignment of the TextBox object.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(HorizontalAlignment.Left)]
        public new HorizontalAlignment TextAlign
        {
            get { return textBox1.TextAlign; }
            set { textBox1.TextAlign = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is a multiline text box control.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool Multiline
        {
            // The default of false matches TextBox, unlike the rich text wrapper's default of
            // true.
            get { return textBox1.Multiline; }
            set { textBox1.Multiline = value; }
        }

        [Category("Behavior")]

        [DefaultValue(false)]
        public bool AcceptsReturn
        {
            get { return textBox1.AcceptsReturn; }
            set { textBox1.AcceptsReturn = value; }
        }

        [Category("Behavior")]

        [DefaultValue(false)]
        public bool AcceptsTab
        {
            get { return textBox1.AcceptsTab; }
            set { textBox1.AcceptsTab = value; }
        }

        [Category("Behavior")]
        [DefaultValue(CharacterCasing.Normal)]
        public CharacterCasing CharacterCasing
        {
            get { return textBox1.CharacterCasing; }
            set { textBox1.CharacterCasing = value; }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool HideSelection
        {
            get { return textBox1.HideSelection; }
            set { textBox1.HideSelection = value; }
        }
        /// <summary>
        /// int.MaxValue &gt;&gt; 16 is 2147483647 shifted right 16 bits, which is 32767. That
        /// equals TextBox's standard MaxLength, so the designer omits it when unchanged.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(int.MaxValue >> 16)]
        public int MaxLength
        {
            get { return textBox1.MaxLength; }
            set { textBox1.MaxLength = value; }
        }
        /// <summary>
        /// The null character means no masking character is set on the inner box.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue('\x0000')]
        public char PasswordChar
        {
            get { return textBox1.PasswordChar; }
            set { textBox1.PasswordChar = value; }
        }
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return textBox1.ReadOnly; }
            set { textBox1.ReadOnly = value; }
        }
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool ShortcutsEnabled
        {
            get { return textBox1.ShortcutsEnabled; }
            set { textBox1.ShortcutsEnabled = value; }
        }
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool UseSystemPasswordChar
        {
            get { return textBox1.UseSystemPasswordChar; }
            set { textBox1.UseSystemPasswordChar = value; }
        }
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            get { return textBox1.WordWrap; }
            set { textBox1.WordWrap = value; }
        }
        [Category("Data")]
        public new System.Windows.Forms.ControlBindingsCollection DataBindings
        {
            // Data bindings go to the inner box, so binding "Text" tracks the editor's content
            // directly.
            get { return textBox1.DataBindings; }
        }
        [Category("Misc")]
        public AutoCompleteStringCollection AutoCompleteCustomSource
        {
            // Custom autocomplete entries are used by the inner box when AutoCompleteSource is
            // CustomSource.
            get { return textBox1.AutoCompleteCustomSource; }
            set { textBox1.AutoCompleteCustomSource = value; }
        }
        [Category("Misc")]
        [DefaultValue(AutoCompleteSource.None)]
        public AutoCompleteSource AutoCompleteSource
        {
            get { return textBox1.AutoCompleteSource; }
            set { textBox1.AutoCompleteSource = value; }
        }
        [Category("Misc")]
        [DefaultValue(AutoCompleteMode.None)]
        public AutoCompleteMode AutoCompleteMode
        {
            get { return textBox1.AutoCompleteMode; }
            set { textBox1.AutoCompleteMode = value; }
        }
        #endregion
        #region Events
        /// <summary>
        /// Occurs when the AcceptsTab property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler AcceptsTabChanged
        {
            // This and the following events forward to the inner box's same-named events, so
            // handlers receive the SpellCheckTextBox as sender.
            add { textBox1.AcceptsTabChanged += value; }
            remove { textBox1.AcceptsTabChanged -= value; }
        }
        /// <summary>
        /// Occurs when the BorderStyle property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler BorderStyleChanged
        {
            add { textBox1.BorderStyleChanged += value; }
            remove { textBox1.BorderStyleChanged -= value; }
        }
        /// <summary>
        /// Occurs when the HideSelection property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler HideSelectionChanged
        {
            add { textBox1.HideSelectionChanged += value; }
            remove { textBox1.HideSelectionChanged -= value; }
        }
        /// <summary>
        /// Occurs when the Modified property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler ModifiedChanged
        {
            add { textBox1.ModifiedChanged += value; }
            remove { textBox1.ModifiedChanged -= value; }
        }
        /// <summary>
        /// Occurs when the Multiline property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler MultilineChanged
        {
            add { textBox1.MultilineChanged += value; }
            remove { textBox1.MultilineChanged -= value; }
        }
        /// <summary>
        /// Occurs when the TextAlign property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler TextAlignChanged
        {
            add { textBox1.TextAlignChanged += value; }
            remove { textBox1.TextAlignChanged -= value; }
        }
        /// <summary>
        /// Occurs when the ReadOnly property value changes.
        /// </summary>
        [Category("Property Changed")]
        public new event EventHandler ReadOnlyChanged
        {
            add { textBox1.ReadOnlyChanged += value; }
            remove { textBox1.ReadOnlyChanged -= value; }
        }
        /// <summary>
        /// Occurs when the Text property value changes.
        /// </summary>
        [Category("Property Changed")]
        [Browsable(true)]
        new public event System.EventHandler TextChanged
        {
            // This is the DefaultEvent. It reports text changes in the inner box, whether typed or
            // set through _Text or Text.
            add { textBox1.TextChanged += value; }
            remove { textBox1.TextChanged -= value; }
        }
        /// <summary>
        /// Occurs when key is released while the control has focus.
        /// </summary>
        new public event KeyEventHandler KeyUp
        {
            // The key events are forwarded because keystrokes go to the focused inner box, so the
            // wrapper's own key events would not be raised by typing.
            add { textBox1.KeyUp += value; }
            remove { textBox1.KeyUp -= value; }
        }

        /// <summary>
        /// Occurs when key is pressed while the control has focus.
        /// </summary>
        new public event KeyEventHandler KeyDown
        {
            add { textBox1.KeyDown += value; }
            remove { textBox1.KeyDown -= value; }
        }

        /// <summary>
        /// Occurs when key pressed while the control has focus.
        /// </summary>
        new public event KeyPressEventHandler KeyPress
        {
            add { textBox1.KeyPress += value; }
            remove { textBox1.KeyPress -= value; }
        }
        #endregion

    }

    /// <summary>
    /// Designer that adds a baseline snap line, so the form designer can align this control's text
    /// with neighbouring labels and boxes.
    /// </summary>
    class TextBoxDesigner : ParentControlDesigner
    {
        public override System.Collections.IList SnapLines
        {
            get
            {
                // The list from the base designer is extended in place and returned, so the
                // standard edge and margin snap lines are kept.
                System.Collections.IList snapLines = base.SnapLines;
                // The baseline sits at the font height plus 2 pixels from the top. For a font
                // height of 13, the snap line is at y=15.
                snapLines.Add(new SnapLine(SnapLineType.Baseline, Control.Font.Height + 2));
                return snapLines;
            }
        }
    }

    /// <summary>
    /// GridEX set up as a blank, disabled placeholder. It fills its parent, has no lines, scroll
    /// bars or editing, and shows a single data-less column over an empty table.
    /// </summary>
    class EmptyGrid : GridEX
    {

        public EmptyGrid()
        {
            this.AllowCardSizing = false;
            this.AllowColumnDrag = false;
            this.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.AutomaticSort = false;
            this.BackColor = System.Drawing.Color.White;
            this.ColumnAutoResize = true;
            // Disabled, so the grid takes no clicks, focus or keyboard input.
            this.Enabled = false;
            this.FocusStyle = Janus.Windows.GridEX.FocusStyle.None;
            this.GridLines = Janus.Windows.GridEX.GridLines.None;
            this.GroupByBoxVisible = false;
            // Location and Size are only initial values; the Dock of Fill below replaces them once
            // the grid has a parent.
            this.Location = new System.Drawing.Point(272, 134);
            this.ScrollBars = Janus.Windows.GridEX.ScrollBars.None;
            this.Size = new System.Drawing.Size(310, 206);
            this.TabIndex = 5;
            this.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
            this.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            // An empty DataTable is bound first, so RetrieveStructure has a data source from which
            // to build RootTable. Without it, RootTable would not be there to receive the column.
            this.DataSource = new System.Data.DataTable();
            this.RetrieveStructure();
            // The DataTable has no columns, so this added column is the only one and the
            // Columns[0] settings below all apply to it.
            this.RootTable.Columns.Add(new GridEXColumn());
            this.RootTable.Columns[0].AllowDrag = false;
            this.RootTable.Columns[0].AllowRemove = Janus.Windows.GridEX.InheritableBoolean.False;
            this.RootTable.Columns[0].AllowSize = false;
            this.RootTable.Columns[0].AllowSort = false;
            this.RootTable.Columns[0].BoundMode = Janus.Windows.GridEX.ColumnBoundMode.DataValue;
            this.RootTable.Columns[0].EditType = Janus.Windows.GridEX.EditType.NoEdit;
            this.RootTable.Columns[0].HideWhenGrouped = Janus.Windows.GridEX.InheritableBoolean.False;
            this.RootTable.Columns[0].Position = 0;
            this.RootTable.Columns[0].Selectable = false;
            // Together with Selectable false and FocusStyle None, this keeps any cell from showing
            // a selection or focus mark.
            this.RootTable.Columns[0].SelectableCells = Janus.Windows.GridEX.SelectableCells.None;
            this.RootTable.Columns[0].ShowInFieldChooser = false;
            // The wide column and ScrollBars None let the single column cover the visible area
            // without any scroll bar appearing.
            this.RootTable.Columns[0].Width = 5000;
            this.RootTable.Columns[0].UseHeaderSelector = false;
        }

    }
}
