using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using SelraNia.Common;
using SelraNia.Client.UI.HtmlEditor;

namespace SelraNia.Client.UI.CommonControls.TinyMCEEditor
{
    [ComVisible(true)]
    public partial class TinyMCEEditor : BaseEditor, IRichTextEditor, ITinyMCE
	{
		#region Clipboard fix objects

        /// <summary>
        /// This list holds regular expresions built from MISSING_PROTOCOL_TAG_PATTERNS
        /// Each regex there (if any) should marks a match within the HTML that has a missing HTTP: prefix in the URL
        /// </summary>
		private List <Regex> missingProtocolRegexList;

		// Those are new regular expression objects for thos aspects that we know how to fix.
		/// <summary>
		/// Reular expression that captures onePart of URLs that miss the protocol name
		/// </summary>
        private readonly string[] MISSING_PROTOCOL_TAG_PATTERNS = new string[]
                         {
                            "<img [^<>]*?src=[\"']{0,1}(//).*?>",
                            "<link [^<>]*?href=[\"']{0,1}(//).*?>",
                            "<a [^<>]*?href=[\"']{0,1}(//).*?>",
                            "<area [^<>]*?src=[\"']{0,1}(//).*?>"
                        };

        /// <summary>
        /// Regular expression that captures html script tags content
        /// </summary>
        private readonly Regex ScriptTagRegex = new Regex(SCRIPT_TAG_PATTERN, RegexOptions.Singleline | RegexOptions.IgnoreCase);

        /// <summary>
        /// Regular expression that captures html orphan script tags content
        /// </summary>
        private readonly Regex OrphanScriptTagRegex = new Regex(ORPHAN_SCRIPT_TAG_PATTERN, RegexOptions.Singleline | RegexOptions.IgnoreCase);

        /// <summary>
        /// Regular expression that captures word bookmark pattern
        /// </summary>
        private readonly Regex WordBookmarkRegex = new Regex(WORD_BOOKMARK_PATTERN, RegexOptions.Singleline | RegexOptions.IgnoreCase);

        /// <summary>
        /// A string constant that specifies the usual HTTP protocol prefix
        /// </summary>
        private const string HTTP_PROTOCOL_PREFIX = "http:";
        private const string SCRIPT_TAG_PATTERN = @"<script.*?>.*?</script>";
        private const string ORPHAN_SCRIPT_TAG_PATTERN = @"<script.*?/>";
        private const string WORD_BOOKMARK_PATTERN = @"mso-bookmark";
        private const string WORD_BOOKMARK_REPLACE_PATTERN = @"mmmmbookmark";
        private const string AB_BOOKMARK_LINK = @"<a name=""AB_";
        private const string BOOKMARK_PERLACE_LINK = @"<a name=""KK_";

        /// <summary>
        /// A string constant that specifies CSS position attribute name
        /// </summary>
        private const string POSITION_ATTRIBUTE_PATTERN = @"<[a-z]+[^>]*\s+(POSITION\s*:\s*(""[^""]*""|'[^']*'|[^\s >]*))";

        /// <summary>
        /// A string constant that specifies absolute position values
        /// </summary>
        private const string POSITION_ABSOLUTE_VAL = "absolute";

        /// <summary>
        /// A string constant that specifies CSS fixed position value
        /// </summary>
        private const string POSITION_FIXED_VAL = "fixed";

        /// <summary>
        /// Regular expression that locates POSITION styles in html snippets
        /// </summary>
        private readonly Regex PositionAttributeRegex = new Regex(POSITION_ATTRIBUTE_PATTERN, RegexOptions.Singleline | RegexOptions.IgnoreCase);

		#endregion

		/// <summary>
		/// Web path of the AB client
		/// </summary>
		protected string webSitePath = string.Empty;

		private bool editorInReadyState;
		private bool isRtl;

		/// <summary>
		/// Fired when the contorl completes it initialization
		/// </summary>
		public event EventHandler LoadComplete;

		/// <summary>
		/// Occurs on tab / escape
		/// </summary>
		public event KeyEventHandler EditorExternalShortcut;

		/// <summary>
		/// Occurs when the webbrowser keys are pressed.
		/// </summary>
		public event PreviewKeyDownEventHandler webBrowserKeyPressed
		{
			// Handlers are attached straight to the browser's own PreviewKeyDown, so they run
			// beside the internal shortcut handler.
			add		{ this.webBrowserControl.PreviewKeyDown += value; }
			remove  { this.webBrowserControl.PreviewKeyDown -= value; }
		}

		/// <summary>
		/// Occures when the user shifts focus from the TINYMCE, meaning he tabs out.
		/// Example Usages: focusing on the next control outside the Document frame when TINYMCE is inside the document frame.
		/// At the moment, it is only used in Validtiy Status field for the SelectAll and focus other.
		/// The event is only fired from the TINYMCE control when a script is executed from the TINYMCE side.
		/// </summary>
		public event EditorLooseFocusEventHandler LoosingFocus;

		//---------------------------------

		#region Properties

		/// <summary>
		/// Gets the content of the control in the tiny mce.
		/// </summary>
		/// <value>The content of the control in the tinyMCE.</value>
         [Browsable(false), DebuggerBrowsable(DebuggerBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string GetContent
		{
			get
			{
				string tinyMceContent = string.Empty;
				if (IsEditorAvailable())
				{
					tinyMceContent = this.webBrowserControl.Document.InvokeScript("GetContent") as string;
				}
				return tinyMceContent;
			}
		}

        #region IRichTextEditor Members

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RichText
        {
            get
            {
                return HtmlContent;
            }
            set
            {
                HtmlContent = value;
            }
        }

        #endregion

        #region IEditor Members

        [Browsable(false)]
        public override string ControlText
        {
            get
            {
                string tinyMceContent = string.Empty;

                if (IsEditorAvailable())
                {
                    tinyMceContent = this.webBrowserControl.Document.InvokeScript("GetText") as string;
                }
                return tinyMceContent;
            }
            set
            {
                if (IsEditorAvailable())
                {
                   if (value != null)
					    this.webBrowserControl.Document.InvokeScript("SetText", new object[] { value });
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {

                string tinyMceHtmlContent = string.Empty;

                if (IsEditorAvailable())
                {
                    tinyMceHtmlContent = this.webBrowserControl.Document.InvokeScript("GetHTML") as string;
                }
                return tinyMceHtmlContent;
            }
            set
            {
                if (IsEditorAvailable())
                {
					if (value != null)
					{
						// A null value is ignored. Otherwise the content is cleared first, then
						// set.
						Clear();
						this.webBrowserControl.Document.InvokeScript("SetContent", new object[] { value });
					}
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HtmlContent
        {
            get
            {
                string tinyMceHtmlContent = string.Empty;

                if (IsEditorAvailable())
                {
                    tinyMceHtmlContent = this.webBrowserControl.Document.InvokeScript("GetHTML") as string;
                }
                return tinyMceHtmlContent;
            }
            set
            {
                if (IsEditorAvailable())
                {
					if (value != null)
					{
						// This property inserts into the cleared editor, whereas Text calls
						// SetContent.
						Clear();
						this.webBrowserControl.Document.InvokeScript("InsertContent", new object[] { value });
					}
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override bool IsDirty
        {
            get
            {
                // Outside design mode, a failed script call counts as dirty, so unsaved changes
                // are not reported as clean. In design mode, or before the editor is ready, the
                // value is always false.
                if (this.DesignMode == false && IsEditorAvailable())
                {
                    try
                    {
                        return (bool)webBrowserControl.Document.InvokeScript("CheckDirtyState");
                    }
                    catch (Exception)
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (IsEditorAvailable())
                {
                    this.webBrowserControl.Document.InvokeScript("SetDirtyState", new object[] { value });
                }
            }
        }
        #endregion

        #region ITinyMCE Members
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public virtual string Language
        {
            get { return Thread.CurrentThread.CurrentUICulture.Name.Substring(0, 2); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public virtual string Directionality
        {
            get
            {
                // The RtlOnStartUp flag takes precedence. Otherwise only the he-IL UI culture
                // gives rtl.
                if (isRtl)
                {
                    return "rtl";
                }
                else if (Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
                {
                    return "rtl";
                }
                else
                {
                    return "ltr";
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public virtual string Plugins
        {
            get { return "abdirectionality,abtabfocus"; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public virtual string FontSize
        {
            get
            {
                // A configured size gains a "pt" suffix, for example "10" gives "10pt". Otherwise
                // the size is 12pt.
                if (!string.IsNullOrEmpty(_fontSize))
                {
                    return _fontSize + "pt";
                }

                return "12pt";
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public virtual string FontFamily
        {
            get
            {
                if (!string.IsNullOrEmpty(_fontFamily))
                {
                    return _fontFamily;
                }
                return "Tahoma";
            }
        }

        private string _fontSize;
        private string _fontFamily;

        /// <summary>
        /// true: when you can set it before calling SetEditorReadyState.
        /// </summary>
        public bool RtlOnStartUp
        {
            get { return isRtl; }
            set { isRtl = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string SelectionHtml
        {
            get
            {
                // Returns null, not an empty string, when the editor is unavailable.
                return (IsEditorAvailable()) ? (string)(webBrowserControl.Document.InvokeScript("GetSelectionHtml")) : null;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsTextSelected
        {
            get
            {
                string selection = SelectionHtml;
                if (string.IsNullOrEmpty(selection)) return false;
                // The selection is converted to trimmed text, so a selection holding only markup
                // or whitespace counts as no selection.
                selection = HtmlTool.ConvertToText(selection, HtmlTool.Method.Regex).Trim();
                return (!string.IsNullOrEmpty(selection));
            }
        }

        #endregion
        

		/// <summary>
		/// Gets the web path of the client.
		/// </summary>
		/// <value>The site path.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected string WebSitePath
        {
            get
            {
                if (string.IsNullOrEmpty(webSitePath))
                {
                    Uri uri = new Uri(ClientProxy.Instance.ABSettings.Urls.GeneralAPI);

                    webSitePath = string.Format("{0}://{1}:{2}/{3}",
                        uri.Scheme, uri.Host, uri.Port, uri.Segments[1]);

                    return webSitePath;
                }
                return webSitePath;
            }
        }
		
		//---------------------------------
		#endregion
		
		#region C'tor

		/// <summary>
		/// C'tor
		/// </summary>
		public TinyMCEEditor()
		{
			InitializeComponent();

			try
			{
				// The browser's scripting object is set before the page is loaded, so page script
				// can reach this control's public members through window.external.
				this.webBrowserControl.ObjectForScripting = this;
				CreateEditor();
                // The font defaults are read here and read again on ready state, after the
                // settings may have become available.
                SetEditorDefaultFontAndSize();
			}
			catch (Exception exc)
			{
				Log.ClientLog.Error("Failed to load tinymce editor!", exc);
			}

            // The regex list is built outside the try block, so clipboard cleaning still works
            // even if the editor page fails to load.
            CreateRegexObjects();
		}

		#endregion

		//---------------------------------

		/// <summary>
		/// Save current content as initial, so no save request will arise unless the content changes
		/// </summary>
		public void SetContentAsInitial()
		{
			try
			{
				if (IsEditorAvailable())
				{
					this.webBrowserControl.Document.InvokeScript("SetContentAsInitial");
				}
			}
			catch (Exception exc)
			{
				Log.ClientLog.Error("Failed to set tiny mce content as initial", exc);
			}
		}

		/// <summary>
		/// Sets focus on the current editor embedded in the current active window
		/// </summary>
		public void SetFocus()
		{
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript(
					"execCommand3", new object[] { "mceFocus", false, "tinyMceEditor" });
			}
		}

        /// <summary>
        /// Sets focus on the editor
        /// </summary>
        public virtual void FocusOnEditor()
        {
            try
            {
                if (InvokeRequired)
                    Invoke(new MethodInvoker(FocusSet));
                else
                    FocusSet();
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("Failed to set focus on tinymce editor", exc);
            }
        }

        private void FocusSet()
        {
			if (IsEditorAvailable())
			{
				this.webBrowserControl.Document.InvokeScript("FocusOnEditor");
			}
        }

        private bool IsEditorAvailable()
        {
            // The editor counts as ready only after SetEditorReadyState has run. Until then, every
            // getter returns empty or false and every setter and command is dropped.
            if (webBrowserControl != null && webBrowserControl.Document != null && editorInReadyState)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Performs the cut on the clipboard.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorCut()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Cut" });
			}
        }

        /// <summary>
        /// Performs the copy on the clipboard.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorCopy()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Copy" });
			}
        }

        /// <summary>
        /// Performs the paste of the current selection on the Rich Text doc.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorPaste()
        {
			if (IsEditorAvailable())
			{
				// The content is marked dirty before the paste runs, whatever the paste inserts.
				webBrowserControl.Document.InvokeScript("SetDirtyState", new object[] { true });
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Paste" });
			}
        }

        /// <summary>
        /// Performs the bold change for the selected text.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorBold()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Bold" });
			}
        }

        /// <summary>
        /// Performs the italic change for the selected text.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorItalic()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Italic" });
			}
        }

        /// <summary>
        /// Performs the underline change for the selected text.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorUnderline()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Underline" });
			}
        }

        /// <summary>
        /// This opens the font dialog, and you can choose the type of font, size and style
        /// </summary>
        public virtual void EditorFont()
        {
            FontDialog dlg = new FontDialog();
            dlg.ShowColor = true;
            dlg.ShowEffects = false;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (IsEditorAvailable())
                {
                    // The font size is rounded to whole points, for example 9.75 gives "10pt".
                    // Bold and italic are applied as toggles after the size and name.
                    string strSize = string.Format("{0}{1}", Math.Round(Convert.ToDouble(dlg.Font.Size)).ToString(), "pt");

                    webBrowserControl.Document.InvokeScript("execCommand3", new object[] { "FontSize", 0, strSize });
                    webBrowserControl.Document.InvokeScript("execCommand3", new object[] { "FontName", false, dlg.Font.Name });
                }
                if (dlg.Font.Bold)
                {
                    EditorBold();
                }
                if (dlg.Font.Italic)
                {
                    EditorItalic();
                }
            }
        }

        /// <summary>
        /// This opens the color dialog, and you can choose a font color.
        /// Applies the color to selected text.
        /// </summary>
        public virtual void EditorForeColor()
        {
            SelectColor("ForeColor");
        }

        /// <summary>
        /// This opens the color dialog, and you can choose a background color.
        /// Applies the color to selected text.
        /// </summary>
        public virtual void EditorBackColor()
        {
            SelectColor("BackColor");
        }

        /// <summary>
        /// Performs the align left option on the selected paragraph or text.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorAlignLeft()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "JustifyLeft" });
			}
        }

        /// <summary>
        /// Performs the align center option on the selected paragraph.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorAlignCenter()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "JustifyCenter" });
			}
        }

        /// <summary>
        /// Performs the align right option on the selected paragraph.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorAlignRight()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "JustifyRight" });
			}
        }

        /// <summary>
        /// Toogles bullets for the selected text.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorBullets()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "InsertUnorderedList" });
			}
        }

        /// <summary>
        /// Toogles numbering for the selected text.  Only with TinyMCE.
        /// </summary>
        public virtual void EditorNumbering()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "InsertOrderedList" });
			}
        }

        /// <summary>
        /// Left to Rigth alignment for the selected text or paragraph.
        /// </summary>
        public virtual void EditorLeftToRight()
        {
			if (IsEditorAvailable())
			{
				// The alignment is set before the direction command, so text is both aligned and
				// ordered to match.
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "JustifyLeft" });
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "mceDirectionLTR" });
			}
        }

        /// <summary>
        /// Right to Left alignment for the selected text or paragraph.
        /// </summary>
        public virtual void EditorRightToLeft()
        {
			if (IsEditorAvailable())
			{
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "JustifyRight" });
				webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "mceDirectionRTL" });
			}
        }

        /// <summary>
        /// Indents if selected text is ltr, otherwise Outdent
        /// </summary>
        public virtual void EditorIndent()
        {
            if (IsEditorAvailable())
            {
                // Under the he-IL UI culture, indent and outdent are swapped to match
                // right-to-left layout.
                string command = (Thread.CurrentThread.CurrentUICulture.IetfLanguageTag == "he-IL") ? "Outdent" : "Indent";
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { command });
            }
        }

        /// <summary>
        /// Outdents if selected text is ltr, otherwise Indent
        /// </summary>
        public virtual void EditorOutdent()
        {
            if (IsEditorAvailable())
            {
                string command = (Thread.CurrentThread.CurrentUICulture.IetfLanguageTag == "he-IL") ? "Indent" : "Outdent";
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { command });
            }
        }

        private void SelectColor(string cmd)
        {
            ColorDialog dlg = new ColorDialog();
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // The alpha channel is masked off and six hex digits are kept, for example opaque
                // red gives "FF0000".
                string value = string.Format("{0:X6}", (dlg.Color.ToArgb() & 0x00FFFFFF));
                this.webBrowserControl.Document.InvokeScript("execCommand3", new object[] { cmd, false, value });
            }
        }

		public void CreateEditor()
		{
			//If this is outlook 2013 competible mode - we will take the path from the webPath settings.
			if (ClientProxy.Instance.ABSettings.UI.IsOutlook2013competible)
			{
                string tinyMceUrl = string.Empty;
				try
				{
					tinyMceUrl = Path.Combine(WebSitePath, "HtmlEditor/tinymce.htm");
					// Path.Combine can insert backslashes, and these are turned into URL slashes.
					tinyMceUrl = tinyMceUrl.Replace('\\', '/');
					Log.ClientLog.Debug(string.Format("Tinymce initialized with path: '{0}'", tinyMceUrl));
					webBrowserControl.Url = new Uri(tinyMceUrl);
                    webBrowserControl.ScriptErrorsSuppressed = true;
				}
				catch (Exception exc)
				{
					Log.ClientLog.Error(string.Format("Could not find the tinyMCE script in host '{0}'", tinyMceUrl), exc);
				}
			}
			else //If this is NOT outlook 2013 competible mode - we will take the path from the client settings.
			{
                string tinyMceUrl = string.Empty;
				try
				{
					int abPort = ClientProxy.Instance.ABSettings.System.ABServerPort;

                    // Outside Outlook 2013 mode, the page is always loaded from localhost on the
                    // configured server port.
                    tinyMceUrl = "http://localhost:" + abPort + "/HtmlEditor/tinymce.htm";
					Log.ClientLog.Debug(string.Format("Tinymce initialized with path: '{0}'", tinyMceUrl));
					webBrowserControl.Url = new Uri(tinyMceUrl);
                    webBrowserControl.ScriptErrorsSuppressed = true;
				}
				catch (Exception exc)
				{
                    Log.ClientLog.Error(string.Format("Could not find the tinyMCE script in host '{0}'", tinyMceUrl), exc);
				}
			}
		}

        /// <summary>
        /// Create a regex pattern objects
        /// </summary>
        private void CreateRegexObjects()
        {
            missingProtocolRegexList = new List<Regex>();

            foreach (string pattern in MISSING_PROTOCOL_TAG_PATTERNS)
            {
                // a regex to pattern missing protocols always start with //, so we check for that
                missingProtocolRegexList.Add(new Regex(pattern, RegexOptions.Singleline | RegexOptions.IgnoreCase));
            }
        }

        /// <summary>
        /// This function is meant to extract and fix the CF_HTML data that's composed when one copies a html 
        /// Fix the nasty indexes, so when you copy something from Word, the paste remains OK!!!!!!
        /// Look here: http://blogs.msdn.com/jmstall/archive/2005/09/13/htmlclipboard.aspx
        /// </summary>
        public void FixClipboardData()
        {
            try
            {
                // The clipboard is rewritten only when it holds a non-empty HTML string. Any
                // failure is logged as a warning and leaves the clipboard as it was.
                object oClipboardObject = Clipboard.GetData(DataFormats.Html);
                if (oClipboardObject is string)
                {
                    string origHtmlData = oClipboardObject as string;
                    if (!string.IsNullOrEmpty(origHtmlData))
                    {
                        string fixedHtmlData = origHtmlData;
                        // The cleaning steps run in this order: scripts, then links, then
                        // bookmarks, then positioning. Each step works on the previous step's
                        // output.
                        fixedHtmlData = RemoveScriptTags(fixedHtmlData);
                        fixedHtmlData = FixHtmlLinks(fixedHtmlData);
                        fixedHtmlData = RuinWordBookmarks(fixedHtmlData);
                        fixedHtmlData = RemovePositionAttribute(fixedHtmlData);

                        if (fixedHtmlData != origHtmlData)
                        {
                            // The header offsets are recomputed only after every content change,
                            // and only when something changed. Each removal or insertion above
                            // shifts the positions that the CF_HTML header records, so this step
                            // must stay last.
                            fixedHtmlData = FixIndexes(fixedHtmlData);
                            Clipboard.SetData(DataFormats.Html, fixedHtmlData);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.ClientLog.Warn(exc);
            }
        }

        /// <summary>
        /// Fixes indexes of copy/paste clipboard s
        /// </summary>
        /// <param name="html">HTML to fix</param>
        /// <returns>Fixed HTML string</returns>
        private string FixIndexes(string html)
        {
            const string START_FRAGMENT_ELEMENT = @"<!--StartFragment-->";	// the Start of the fragment
            const string END_FRAGMENT_ELEMENT = @"<!--EndFragment--";		// the End of the fragment

            const string DOCTYPE_ELEMENT = @"<!DOCTYPE";		// the Start of the HTML
            const string HTML_ELEMENT = @"<html";		        // the Start of the HTML, if no doctype element is found
            const string END_HTML_ELEMENT = @"</HTML>";		    // the End of the HTML, from the last position of the END_FRAGMENT position

            try
            {
                // Each header value is replaced with the UTF-8 byte offset of a position in the
                // rewritten string. The new value is zero-padded to the old value's width, so the
                // header length never changes and earlier offsets stay valid.
                string dataToReplace = GetDataForReplacement(html, "StartFragment:", Environment.NewLine);
                int indexOfStartFragment = html.LastIndexOf(START_FRAGMENT_ELEMENT);
                if (indexOfStartFragment != -1)
                {
                    // StartFragment points just past the marker comment, while EndFragment points
                    // at the start of its marker.
                    indexOfStartFragment += START_FRAGMENT_ELEMENT.Length;
                    html = ReplaceValues(html, dataToReplace, indexOfStartFragment);
                }
                else
                {
                    Log.ClientLog.Error("StartFragment: " + START_FRAGMENT_ELEMENT + " was not found in current html");
                }

                dataToReplace = GetDataForReplacement(html, "EndFragment:", Environment.NewLine);
                int indexOfEndFragment = html.LastIndexOf(END_FRAGMENT_ELEMENT);
                if (indexOfEndFragment != -1)
                {
                    html = ReplaceValues(html, dataToReplace, indexOfEndFragment);
                }
                else
                {
                    Log.ClientLog.Error("EndFragment: " + END_FRAGMENT_ELEMENT + " was not found in current html");
                }

                dataToReplace = GetDataForReplacement(html, "StartHTML:", Environment.NewLine);
                // The document start is taken from the DOCTYPE. If there is none, the first html
                // tag is used.
                int indexOfStartHtml = html.IndexOf(DOCTYPE_ELEMENT);
                if (indexOfStartHtml < 0)
                {
                    indexOfStartHtml = html.IndexOf(HTML_ELEMENT);
                }
                if (indexOfStartHtml != -1)
                {
                    html = ReplaceValues(html, dataToReplace, indexOfStartHtml);
                }
                else
                {
                    Log.ClientLog.Error("StartHTML: " + HTML_ELEMENT + " was not found in current html");
                }

                dataToReplace = GetDataForReplacement(html, "EndHTML:", Environment.NewLine);
                // The closing HTML tag is matched without regard to case, searching back from the
                // end.
                int indexOfEndHtml = html.LastIndexOf(END_HTML_ELEMENT, html.Length - 1, StringComparison.InvariantCultureIgnoreCase);
                if (indexOfEndHtml != -1)
                {
                    html = ReplaceValues(html, dataToReplace, indexOfEndHtml);
                }
                else
                {
                    Log.ClientLog.Error("EndHTML: " + END_HTML_ELEMENT + " was not found in current html");
                }

                // The selection offsets reuse the fragment positions found above. They are skipped
                // when the matching marker was missing.
                dataToReplace = GetDataForReplacement(html, "StartSelection:", Environment.NewLine);
                if (indexOfStartFragment != -1)
                    html = ReplaceValues(html, dataToReplace, indexOfStartFragment);

                dataToReplace = GetDataForReplacement(html, "EndSelection:", Environment.NewLine);
                if (indexOfEndFragment != -1)
                    html = ReplaceValues(html, dataToReplace, indexOfEndFragment);
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("Failed to change indexes of copy / paste from clipboard ", exc);
            }

            return html;
        }

        private static string ReplaceValues(string html, string dataToReplace, int newIndexForReplacement)
        {
            // A null value means the header field was not found, and the html is returned
            // unchanged. For example, an old value "0000000105" and index 123 give "0000000123".
            // string.Replace changes every occurrence of the old digit string.
            if (dataToReplace != null)
            {
                html = html.Replace(dataToReplace,
                                    string.Format("{0:" + new string('0', dataToReplace.Length) + "}",
                                                  Encoding.UTF8.GetByteCount(html.Substring(0, newIndexForReplacement))));
            }
                
            return html;
        }

        /// <summary>
        /// Returns the text between the label and the next newline, such as the digits after
        /// "StartHTML:". Returns null if the label or the newline is missing.
        /// </summary>
        private string GetDataForReplacement(string src, string initialElement, string nextElement)
        {
            int initialSpot = src.IndexOf(initialElement);

            if (initialSpot == -1)
                return null;

            initialSpot += initialElement.Length;

            //Check for next element
            int nextElementSpot = src.IndexOf(nextElement, initialSpot);

            if (nextElementSpot == -1)
                return null;

            return src.Substring(initialSpot, nextElementSpot - initialSpot);
        }

        /// <summary>
        /// Total elimination of script tags from html
        /// </summary>
        /// <param name="html">HTML to clean</param>
        /// <returns>HTML without script tags</returns>
        public string RemoveScriptTags(string html)
        {
            html = ScriptTagRegex.Replace(html, string.Empty);
            html = OrphanScriptTagRegex.Replace(html, string.Empty);
            
            return html;
        }
  
        /// <summary>
        /// Fix/append missing protocol name to urls
        /// </summary>
        public string FixHtmlLinks(string html)
        {
            // loop all regex objects of missing protocol patterns
            foreach (Regex missProtocolRegex in missingProtocolRegexList)
            {
                // fetch all missing protocol matches (if any) within html
                MatchCollection matches = missProtocolRegex.Matches(html);
                
                if (matches.Count > 0)
                {
                    // each insertion shifts the following match indexes, so keep track of the offset
                    int offset = 0;
                    
                    // We will use a string builder to insert the text
                    // standard concatenation is too slow when it comes to large pieces of text
                    StringBuilder sb = new StringBuilder(html);

                    // loop the matches await insertion
                    foreach (Match m in matches)
                    {
                        // add the offset before calculating the actual insertion point
                        int insIndex = offset + m.Groups[1].Index;
                        sb.Insert(insIndex, HTTP_PROTOCOL_PREFIX);

                        offset += HTTP_PROTOCOL_PREFIX.Length;
                    }
                    html = sb.ToString();
                }
            }
    
             return html;

        }

        // Escapes Word bookmark styles and AB bookmark anchors with less common strings,
        // so the editor does not treat them as bookmarks.
        public string RuinWordBookmarks(string html)
        {
            // Word bookmark styles and AB_ anchors are renamed to KK_ and similar forms, so the
            // editor does not treat them as bookmarks.
            html = WordBookmarkRegex.Replace(html, WORD_BOOKMARK_REPLACE_PATTERN);
            html = html.Replace(AB_BOOKMARK_LINK, BOOKMARK_PERLACE_LINK);

            return html;
        }

        /// <summary>
        /// Dynamic fix for odd POSITION attributes that might end up messing
        /// the editor area size 
        /// </summary>
        /// <param name="html">HTML to fix</param>
        /// <returns>HTML with ruined POSITION styles</returns>
        private string RemovePositionAttribute(string html)
        {
            StringBuilder sb = new StringBuilder(html);

            // keep track of modifications
            int offset = 0;

            // get all position attribute matches
            MatchCollection matches = PositionAttributeRegex.Matches(html);
            
            foreach (Match match in matches)
            {
                // take only absolute or fixed positions, since these can harm the flow
                if (match.Groups[2].Value.StartsWith(POSITION_ABSOLUTE_VAL) || match.Groups[2].Value.StartsWith(POSITION_FIXED_VAL))
                {
                    // the remove offset is calculated based upon removed chars to date
                    int removeOffset = match.Groups[1].Index - offset;

                    // remove the position string from the original html string
                    sb.Remove(removeOffset, match.Groups[1].Value.Length);
                    offset += match.Groups[1].Value.Length;
                }
            }

            html = sb.ToString();
            
            return html;
        }

		//--------------------------------------------------

        /// <summary>
        /// Loose the focus of the current editor
        /// </summary>
        /// <param name="selectForward">Select focus direction</param>
        public void LooseFocus(bool selectForward)
        {
            // Page script raises this event through LooseFocus. The flag tells whether focus moves
            // forward.
            if (LoosingFocus != null)
            {
                LoosingFocus(selectForward);
            }
        }

		/// <summary>
		/// Sets the editor as ready
		/// </summary>
		public void SetEditorReadyState()
		{
			// The ready flag is set before the defaults are reapplied and LoadComplete is raised,
			// so handlers can already use the editor.
			editorInReadyState = true;
			SetEditorDefaultFontAndSize();

			if (LoadComplete != null)			
			{
				LoadComplete(this, EventArgs.Empty);
			}
		}

        /// <summary>
        /// The setting must be "family,size" with exactly two parts, for example "Arial,10" gives
        /// Tahoma replaced by Arial and "10pt". Any other shape, or a failure reading settings,
        /// keeps the built-in defaults.
        /// </summary>
        private void SetEditorDefaultFontAndSize()
        {
            try
            {
                string editorFontAndSizeDefaults = ClientProxy.Instance.ABSettings.UI.EditorFontAndSizeDefaults;
                if (!string.IsNullOrEmpty(editorFontAndSizeDefaults))
                {
                    string[] args = editorFontAndSizeDefaults.Split(',');
                    if (args.Length == 2)
                    {
                        _fontFamily = args[0];
                        _fontSize = args[1];
                    }

                }
            }
            catch (Exception)
            { 
            }
        }

		/// <summary>
		/// Clears the current content
		/// </summary>
		public void Clear()
		{
			if (IsEditorAvailable())
			{
				this.webBrowserControl.Document.InvokeScript("SetContent", new object[] { string.Empty });
			}
		}

        /// <summary>
        /// Compares editor to given object
        /// </summary>
        /// <param name="obj">Object of comparison</param>
        /// <returns>Comparison result</returns>
        public int CompareTo(object obj)
        {
            return 0;
        }

		private void webBrowserControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			try
			{
				// Only every other PreviewKeyDown is handled. A handled event clears the flag, so
				// the next event only sets it back without forwarding anything. Changing this
				// changes how many times each shortcut reaches EditorExternalShortcut.
				if (m_browserEventEnabled == true)
				{
					KeyEventArgs args = null;
					// The order of these checks matters. Any key held with Ctrl, except the Ctrl
					// key itself (value 17), is forwarded with the Control modifier added. Escape
					// (27), F7 (118) and F1 (112) are forwarded without modifiers. Ctrl pressed on
					// its own leaves args null, so nothing is raised.
					if (e.KeyValue != (int)Keys.ControlKey && e.Control == true)
					{
						args = new KeyEventArgs(e.KeyCode | Keys.Control);
					}
					else if (e.KeyValue == (int)Keys.Escape)
					{
						args = new KeyEventArgs(Keys.Escape);
					}
					else if (e.KeyValue == (int)Keys.F7)
					{
						args = new KeyEventArgs(Keys.F7);
					}
					else if (e.KeyValue == (int)Keys.ControlKey && e.Control == true)
					{

					}
					else if (e.KeyValue == (int)Keys.F1)
					{
						args = new KeyEventArgs(Keys.F1);
					}

                    // The sender is always null for this event. Handlers must not rely on it.
                    if (EditorExternalShortcut != null && args != null)
                        EditorExternalShortcut(null, args);

					m_browserEventEnabled = false;
				}
				else
					m_browserEventEnabled = true;
			}
			catch (Exception exc)
			{
                Log.ClientLog.Error("Failed to handle key preview event of webbrowser", exc);
			}
		}

		private bool m_browserEventEnabled = true;
	}
}
