using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SelraNia.Client.UI.HtmlEditor
{
    /// <summary>
    /// Encoding of the HTML the editor reads and writes.
    /// </summary>
    public enum EncodingType
    {
        WindowsCurrent,
        UTF8
    }

    /// <summary>
    /// Font and colours given to the body of an empty document when Enabled.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ComposeSettings
    {
        private bool m_enabled;
        private Color m_backColor = Color.White;
        private Color m_foreColor = Color.Black;
        private Font m_defaultFont = new Font("Arial", 10F);

        public bool Enabled { get { return m_enabled; } set { m_enabled = value; } }
        public Color BackColor { get { return m_backColor; } set { m_backColor = value; } }
        public Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; } }
        public Font DefaultFont { get { return m_defaultFont; } set { m_defaultFont = value; } }
    }

    /// <summary>
    /// The editor's document as its callers use it: editing commands on the selection and the
    /// body element.
    /// </summary>
    public class HtmlEditorDocument
    {
        private readonly HtmlEditor m_editor;

        internal HtmlEditorDocument(HtmlEditor editor)
        {
            m_editor = editor;
        }

        /// <summary>
        /// Runs an MSHTML editing command ("bold", "InsertOrderedList", "ForeColor" ...) on the
        /// selection. Without a loaded browser document there is no selection and nothing changes.
        /// </summary>
        public void ExecCommand(string command, bool showUI, object value)
        {
            HtmlDocument document = m_editor.BrowserDocument;
            if (document != null)
                document.ExecCommand(command, showUI, value);
        }

        public HtmlEditorElement GetBody()
        {
            return new HtmlEditorElement(m_editor);
        }
    }

    /// <summary>
    /// The body element of the editor's document.
    /// </summary>
    public class HtmlEditorElement
    {
        private readonly HtmlEditor m_editor;

        internal HtmlEditorElement(HtmlEditor editor)
        {
            m_editor = editor;
        }

        /// <summary>
        /// The body's text without markup.
        /// </summary>
        public string innerText
        {
            get { return m_editor.BodyText; }
        }

        public HtmlEditorStyle style
        {
            get { return new HtmlEditorStyle(m_editor); }
        }
    }

    /// <summary>
    /// The inline style of the body element.
    /// </summary>
    public class HtmlEditorStyle
    {
        private readonly HtmlEditor m_editor;

        internal HtmlEditorStyle(HtmlEditor editor)
        {
            m_editor = editor;
        }

        /// <summary>
        /// Sets one style property of the body, e.g. ("DIRECTION", "rtl", 0).
        /// </summary>
        public void SetAttribute(string name, object value, int flags)
        {
            m_editor.SetBodyStyle(name, Convert.ToString(value));
        }
    }

    /// <summary>
    /// An HTML editing control: the document is shown in a web browser switched to design mode, so
    /// the user edits it in place, and is read back as HTML source. The source last loaded is kept,
    /// so it can be read back (and its body text and style worked on) also where no browser
    /// document exists.
    /// </summary>
    public class HtmlEditor : UserControl
    {
        private static readonly Regex BodyTag = new Regex(@"<body([^>]*)>", RegexOptions.IgnoreCase);
        private static readonly Regex BodyContent = new Regex(@"<body[^>]*>(.*?)(</body>|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Tag = new Regex(@"<[^>]*>");

        private WebBrowser webBrowser;
        private HandleWndProc m_wndProc;
        private string m_source = "<html><body></body></html>";
        private bool m_isDesignMode;
        private ComposeSettings m_defaultComposeSettings = new ComposeSettings();
        private EncodingType m_documentEncoding = EncodingType.WindowsCurrent;
        private EncodingType m_defaultPreamble = EncodingType.UTF8;
        private bool m_isAnsiStreamAlwaysUsed;
        private bool m_isDivOnEnter;
        private bool m_openLinksInNewWindow;
        private HorizontalAlignment m_selectionAlignment = HorizontalAlignment.Left;
        private Color m_selectionBackColor = Color.Empty;
        private Color m_selectionForeColor = Color.Empty;
        private Font m_selectionFont;
        private bool m_selectionBullets;
        private bool m_selectionNumbering;

        public HtmlEditor()
        {
            this.webBrowser = new WebBrowser();
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
            this.webBrowser.HandleCreated += new EventHandler(webBrowser_HandleCreated);
            this.Controls.Add(this.webBrowser);
            this.Name = "HtmlEditor";
        }

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ComposeSettings DefaultComposeSettings
        {
            get { return m_defaultComposeSettings; }
        }

        public EncodingType DocumentEncoding { get { return m_documentEncoding; } set { m_documentEncoding = value; } }
        public EncodingType DefaultPreamble { get { return m_defaultPreamble; } set { m_defaultPreamble = value; } }
        public bool IsAnsiStreamAlwaysUsed { get { return m_isAnsiStreamAlwaysUsed; } set { m_isAnsiStreamAlwaysUsed = value; } }

        /// <summary>
        /// Enter starts a new DIV rather than a paragraph.
        /// </summary>
        public bool IsDivOnEnter { get { return m_isDivOnEnter; } set { m_isDivOnEnter = value; } }
        public bool OpenLinksInNewWindow { get { return m_openLinksInNewWindow; } set { m_openLinksInNewWindow = value; } }

        /// <summary>
        /// True when the document can be edited.
        /// </summary>
        public bool IsDesignMode
        {
            get { return m_isDesignMode; }
            set
            {
                m_isDesignMode = value;
                ApplyDesignMode();
            }
        }

        [Browsable(false)]
        public HtmlEditorDocument HtmlDocument2
        {
            get { return new HtmlEditorDocument(this); }
        }

        public HorizontalAlignment SelectionAlignment
        {
            get { return m_selectionAlignment; }
            set
            {
                m_selectionAlignment = value;
                HtmlDocument2.ExecCommand(value == HorizontalAlignment.Center ? "JustifyCenter"
                    : value == HorizontalAlignment.Right ? "JustifyRight" : "JustifyLeft", false, null);
            }
        }

        public Color SelectionBackColor
        {
            get { return m_selectionBackColor; }
            set
            {
                m_selectionBackColor = value;
                if (!value.IsEmpty)
                    HtmlDocument2.ExecCommand("BackColor", false, ColorTranslator.ToHtml(value));
            }
        }

        public Color SelectionForeColor
        {
            get { return m_selectionForeColor; }
            set
            {
                m_selectionForeColor = value;
                if (!value.IsEmpty)
                    HtmlDocument2.ExecCommand("ForeColor", false, ColorTranslator.ToHtml(value));
            }
        }

        public Font SelectionFont
        {
            get { return m_selectionFont; }
            set
            {
                m_selectionFont = value;
                if (value != null)
                    HtmlDocument2.ExecCommand("FontName", false, value.Name);
            }
        }

        public bool SelectionBullets
        {
            get { return m_selectionBullets; }
            set
            {
                if (value != m_selectionBullets)
                    HtmlDocument2.ExecCommand("InsertUnorderedList", false, null);
                m_selectionBullets = value;
            }
        }

        public bool SelectionNumbering
        {
            get { return m_selectionNumbering; }
            set
            {
                if (value != m_selectionNumbering)
                    HtmlDocument2.ExecCommand("InsertOrderedList", false, null);
                m_selectionNumbering = value;
            }
        }

        internal HtmlDocument BrowserDocument
        {
            get { return webBrowser.Document != null && webBrowser.Document.Body != null ? webBrowser.Document : null; }
        }

        /// <summary>
        /// The body's text without markup.
        /// </summary>
        internal string BodyText
        {
            get
            {
                HtmlDocument document = BrowserDocument;
                if (document != null)
                    return document.Body.InnerText ?? string.Empty;

                Match body = BodyContent.Match(m_source);
                string html = body.Success ? body.Groups[1].Value : m_source;
                html = Regex.Replace(html, @"<br\s*/?>|</p>|</div>|</li>", "\r\n", RegexOptions.IgnoreCase);
                return WebUtility.HtmlDecode(Tag.Replace(html, string.Empty)).Trim();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the given HTML document.
        /// </summary>
        public void LoadDocument(string html)
        {
            m_source = string.IsNullOrEmpty(html) ? "<html><body></body></html>" : html;
            if (m_defaultComposeSettings.Enabled && BodyText.Length == 0)
            {
                SetBodyStyle("FONT-FAMILY", m_defaultComposeSettings.DefaultFont.Name);
                SetBodyStyle("COLOR", ColorTranslator.ToHtml(m_defaultComposeSettings.ForeColor));
                SetBodyStyle("BACKGROUND-COLOR", ColorTranslator.ToHtml(m_defaultComposeSettings.BackColor));
            }
            webBrowser.DocumentText = m_source;
        }

        /// <summary>
        /// The document as HTML source, with the user's edits.
        /// </summary>
        public string GetDocumentSource()
        {
            HtmlDocument document = BrowserDocument;
            if (document != null && document.Body.Parent != null)
                return document.Body.Parent.OuterHtml;
            return m_source;
        }

        public void Cut() { HtmlDocument2.ExecCommand("Cut", false, null); }
        public void Copy() { HtmlDocument2.ExecCommand("Copy", false, null); }
        public void Paste() { HtmlDocument2.ExecCommand("Paste", false, null); }
        public void SelectAll() { HtmlDocument2.ExecCommand("SelectAll", false, null); }

        #endregion

        #region Browser window messages (HandleWndProc)

        internal void InvokeOnMouseDown(MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        internal void InvokeOnDoubleClick()
        {
            OnDoubleClick(EventArgs.Empty);
        }

        internal void InvokeWndProc(ref Message m)
        {
            WndProc(ref m);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets one property of the body's inline style, in the browser document and in the kept
        /// source.
        /// </summary>
        internal void SetBodyStyle(string name, string value)
        {
            HtmlDocument document = BrowserDocument;
            if (document != null)
            {
                document.Body.Style = ReplaceStyle(document.Body.Style, name, value);
                m_source = GetDocumentSource();
                return;
            }

            if (!BodyTag.IsMatch(m_source))
                m_source = "<html><body>" + m_source + "</body></html>";
            m_source = BodyTag.Replace(m_source, match =>
            {
                string attributes = match.Groups[1].Value;
                Match style = Regex.Match(attributes, "style=\"([^\"]*)\"", RegexOptions.IgnoreCase);
                string newStyle = "style=\"" + ReplaceStyle(style.Success ? style.Groups[1].Value : null, name, value) + "\"";
                attributes = style.Success ? attributes.Replace(style.Value, newStyle) : attributes + " " + newStyle;
                return "<body" + attributes + ">";
            }, 1);
        }

        /// <summary>
        /// "COLOR: red; DIRECTION: ltr" with ("DIRECTION", "rtl") gives "COLOR: red; DIRECTION: rtl".
        /// </summary>
        private static string ReplaceStyle(string style, string name, string value)
        {
            string result = Regex.Replace(style ?? string.Empty, @"(^|;)\s*" + Regex.Escape(name) + @"\s*:[^;]*", string.Empty, RegexOptions.IgnoreCase).Trim(' ', ';');
            return (result.Length > 0 ? result + "; " : string.Empty) + name + ": " + value;
        }

        private void ApplyDesignMode()
        {
            HtmlDocument document = BrowserDocument;
            if (document == null || document.DomDocument == null)
                return;
            try
            {
                document.DomDocument.GetType().InvokeMember("designMode", BindingFlags.SetProperty, null,
                    document.DomDocument, new object[] { m_isDesignMode ? "On" : "Off" });
            }
            catch (Exception)
            {
                // The browser's document object has no designMode (no MSHTML); it stays read-only.
            }
        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            ApplyDesignMode();
        }

        private void webBrowser_HandleCreated(object sender, EventArgs e)
        {
            m_wndProc = new HandleWndProc();
            m_wndProc.thecontrol = this;
            m_wndProc.AssignHandle(webBrowser.Handle);
        }

        #endregion
    }
}
