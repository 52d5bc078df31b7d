/*
 * A WinForms control that hosts a TinyMCE HTML editor page in a WebBrowser and drives it through
 * named page script functions for content, dirty state, focus and formatting. Every script call on
 * the page needs the page loaded and the editorInReadyState flag set, which happens only in
 * SetEditorReadyState; most members check this through IsEditorAvailable and do nothing otherwise.
 * Because the control is COM-visible and set as the browser's ObjectForScripting, page script can
 * call its public members back. FixClipboardData cleans HTML on the clipboard in four regex
 * passes, then recomputes the clipboard header's byte offsets. addFile turns Word files into HTML
 * with Aspose.Words and loads it into the editor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using SelraNia.Common.Utilities;
using SelraNia.Common.Logging;
using SelraNia.Client.Common;
using SelraNia.Client.UI.CommonControls.TinyMCEEditor;
using SelraNia.Client.Presenters;
using SelraNia.Client.Process.Proxy;
using System.Text.RegularExpressions;
using SelraNia.Client.View.Properties;
using Aspose.Words;
using Aspose.Words.Saving;
using SelraNia.Client.UI.MessageBoxExLib;
using System.IO;
using System.Threading;
using SelraNia.Client.Common.View;


namespace SelraNia.Client.View.CommonControls.TinyMCEEditor
{
    /// <summary>
    /// ComVisible is needed because the constructor sets this object as
    /// webBrowserControl.ObjectForScripting, which WebBrowser only accepts for COM-visible classes;
    /// page script then reaches public members such as SetEditorReadyState and LooseFocus through
    /// window.external.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class TinyMCEEditor : BaseEditor, IRichTextEditor, ITinyMCE
    {

        #region "Members"

        /// <summary>
        /// List of regular expressions for missing protocol tags 
        /// </summary>
        List<Regex> missingProtocolRegexList;
        // The prefix that is appended to the missing URLs
        const string HTTP_PROTOCOL_PREFIX = "http:";
        // The pattern of the SCRIPT tags
        const string SCRIPT_TAG_PATTERN = "<script.*?>.*?</script>";
        // The pattern of the orphan SCRIPT tags
        const string ORPHAN_SCRIPT_TAG_PATTERN = "<script.*?/>";
        // The regular expression that we use to catch the SCRIPT tags
        readonly Regex ScriptTagRegex =
                new Regex("<script.*?>.*?</script>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        // The regular expression that we use to catch the orphan SCRIPT tags
        readonly Regex OrphanScriptTagRegex =
                new Regex("<script.*?/>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        // The regular expression that catches MSO bookmarks
        readonly Regex WordBookmarkRegex =
                new Regex("mso-bookmark", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        // The regular expression that catches styles within HTML tags
        readonly Regex PositionAttributeRegex =
                new Regex("<[a-z]+[^>]*\\s+(POSITION\\s*:\\s*(\"[^\"]*\"|'[^']*'|[^\\s >]*))", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        // The patterns of the tags whose links lack a protocol
        readonly string[] MISSING_PROTOCOL_TAG_PATTERNS = new string[] {
			@"<img [^<>]*?src=[""']{0,1}(//).*?>", 
			@"<link [^<>]*?href=[""']{0,1}(//).*?>", 
			@"<a [^<>]*?href=[""']{0,1}(//).*?>", 
			@"<area [^<>]*?src=[""']{0,1}(//).*?>"
		};
        // The value of the MSO bookmark replacement
        const string WORD_BOOKMARK_PATTERN = "mso-bookmark";

        /// <summary>
        /// Replaces each case-insensitive "mso-bookmark" match in RuinWordBookmarks; both strings
        /// are 12 characters, so this pass alone does not change the text length.
        /// </summary>
        const string WORD_BOOKMARK_REPLACE_PATTERN = "mmmmbookmark";

        /// <summary>
        /// RuinWordBookmarks swaps every exact, case-sensitive occurrence of this anchor prefix for
        /// the one below; the two have the same length.
        /// </summary>
        const string AB_BOOKMARK_LINK = "<a name=\"AB_";
        const string BOOKMARK_PERLACE_LINK = "<a name=\"KK_";

        // Position pattern
        const string POSITION_ATTRIBUTE_PATTERN = @"<[a-z]+[^>]*\s+(POSITION\s*:\s*(""[^""]*""|'[^']*'|[^\s >]*))";
        /// <summary>
        /// Compared with StartsWith against the captured value, which is case-sensitive, so
        /// "absolute;" matches but "ABSOLUTE" does not.
        /// </summary>
        const string POSITION_ABSOLUTE_VAL = "absolute";
        const string POSITION_FIXED_VAL = "fixed";

        /// <summary>
        /// Cache filled lazily by WebSitePath; an empty value means it has not been computed yet.
        /// </summary>
        protected string webSitePath = String.Empty;
        /// <summary>
        /// Ready state is to set once editor finished loading in the browser
        /// </summary>
        bool editorInReadyState;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Hosts the editor page; all content and formatting calls go through its
        /// Document.InvokeScript.
        /// </summary>
        protected System.Windows.Forms.WebBrowser webBrowserControl;

        #endregion

        #region "Events"

        /// <summary>
        /// Raised by SetEditorReadyState after the ready flag is set and the default font settings
        /// are reread, so handlers can already read and write content.
        /// </summary>
        public event EventHandler LoadComplete;
        /// <summary>
        /// Starts true and flips on every PreviewKeyDown: an event that is handled sets it false,
        /// and the next event only sets it back to true, so the 1st, 3rd, 5th... events are
        /// processed.
        /// </summary>
        bool m_browserEventEnabled = true;
        /// <summary>
        /// Raised from webBrowserControl_PreviewKeyDown with a null sender for Ctrl combinations,
        /// Escape, F7 and F1.
        /// </summary>
        public event System.Windows.Forms.KeyEventHandler EditorExternalShortcut;
        /// <summary>
        /// Raised by LooseFocus, which page script can call through ObjectForScripting.
        /// </summary>
        public event EditorLooseFocusEventHandler LoosingFocus;
        #endregion

        #region "Properties"

        /// <summary>
        /// Returns the page's GetContent result; an empty string when the editor is not ready, and
        /// null if the script returns something that is not a string.
        /// </summary>
        [Browsable(false)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string GetContent
        {
            get
            {
                string content = string.Empty;
                if (IsEditorAvailable())
                {
                    content = webBrowserControl.Document.InvokeScript("GetContent") as String;
                }
                return content;
            }
        }

        // Sets and gets content in RTF format
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string RichText
        {
            // Forwards to HtmlContent in both directions, so reading uses GetHTML and writing
            // clears and then uses InsertContent.
            get
            {
                return HtmlContent;
            }
            set
            {
                HtmlContent = value;
            }
        }

        /// <summary>
        /// Plain-text access through the page's GetText and SetText; a null value or a not-ready
        /// editor makes the setter do nothing.
        /// </summary>
        [Browsable(false)]
        public override string ControlText
        {
            get
            {
                string content = String.Empty;
                if (IsEditorAvailable())
                {
                    content = webBrowserControl.Document.InvokeScript("GetText") as String;
                }
                return content;
            }
            set
            {
                if (IsEditorAvailable() && value != null)
                {
                    webBrowserControl.Document.InvokeScript("SetText", new object[] { value });
                }
            }
        
        }

        // Sets and gets content in HTML format
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                string content = String.Empty;
                if (IsEditorAvailable())
                {
                    content = webBrowserControl.Document.InvokeScript("GetHTML") as string;
                }
                return content;
            }
            // Clears the editor first and then calls SetContent; unlike the HtmlContent setter,
            // which calls InsertContent, this one replaces the content in one call. Nothing
            // happens before the editor is ready.
            set
            {
                if (IsEditorAvailable()&& value != null)
                {
                    Clear();
                    webBrowserControl.Document.InvokeScript("SetContent", new object[] { value });
                }
            }
        }
        // Sets and gets content in HTML format  
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HtmlContent
        {
            get
            {
                string content = string.Empty;
                if (IsEditorAvailable())
                {
                    content = webBrowserControl.Document.InvokeScript("GetHTML") as String;
                }
                return content;
            }
            // Clear runs first so InsertContent writes into an empty editor instead of adding to
            // what is already there.
            set
            {
                if (IsEditorAvailable()&& value != null)
                {
                    Clear();
                    webBrowserControl.Document.InvokeScript("InsertContent", new object[] { value });
                }
            }
        }
        /// <summary>
        /// Gets and Sets the dirty state of html Editor
        /// </summary>

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override bool IsDirty
        {
            // In the designer, or before the editor is ready, this returns false. Any script
            // failure counts as dirty: a null or non-bool result makes the unboxing cast throw,
            // and the catch returns true.
            get
            {
                if (!DesignMode && IsEditorAvailable())
                {
                    try
                    {
                        return (bool) webBrowserControl.Document.InvokeScript("CheckDirtyState");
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
            // Unlike the getter, this does not check DesignMode; it only needs a ready editor.
            set
            {
                if (IsEditorAvailable())
                {
                    webBrowserControl.Document.InvokeScript("SetDirtyState", new object[] { value });
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public virtual string Language
        {
            // Takes the first two characters of the UI culture name, for example "he-IL" gives
            // "he" and "en-US" gives "en". The culture name must have at least two characters,
            // otherwise Substring throws.
            get
            {
                return Thread.CurrentThread.CurrentUICulture.Name.Substring(0, 2);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public virtual string Directionality
        {
            // RtlOnStartUp wins; otherwise only the exact culture name "he-IL" gives "rtl", and
            // every other name, "he" included, gives "ltr".
            get
            {
                if (isRtl == true)
                {
                    return "rtl";
                }
                if (Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
                {
                    return "rtl";
                }
                return "ltr";
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public virtual string Plugins
        {
            // A fixed comma-separated plugin list; it is virtual so that subclasses can return a
            // different one.
            get
            {
                return "abdirectionality,abtabfocus";
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public virtual string FontSize
        {
            // Appends "pt" to the configured size, for example "10" gives "10pt"; "12pt" is used
            // when nothing is configured. The value is not trimmed, so a setting of "Arial, 10"
            // yields " 10pt".
            get
            {
                if (!string.IsNullOrEmpty(_fontSize))
                {
                    return _fontSize + "pt";
                }
                return "12pt";
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public virtual string FontFamily
        {
            // The configured family, or "Tahoma" when none was parsed.
            get
            {
                if (!string.IsNullOrEmpty(_fontFamily))
                {
                    return _fontFamily;
                }
                return "Tahoma";
            }
        }

        /// <summary>
        /// Both are filled only by SetEditorDefaultFontAndSize, from a "family,size" setting.
        /// </summary>
        private string _fontFamily;
        private string _fontSize;
        /// <summary>
        /// Set through RtlOnStartUp and read by Directionality.
        /// </summary>
        private bool isRtl;
        public bool RtlOnStartUp
        {
            get { return isRtl; }
            set { isRtl = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string SelectionHtml
        {
            // Null when the editor is not ready; the direct cast throws if the script returns a
            // value that is neither null nor a string.
            get
            {
                if (IsEditorAvailable())
                {
                    return (string)webBrowserControl.Document.InvokeScript("GetSelectionHtml");
                }
                else
                {
                    return null;
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsTextSelected
        {
            // A selection counts only if its HTML, converted to text by HtmlTool.ConvertToText and
            // trimmed, is not empty; a selection of whitespace alone returns false.
            get
            {
                string selectionHtml = SelectionHtml;
                if (String.IsNullOrEmpty(selectionHtml))
                {
                    return false;
                }
                selectionHtml = HtmlTool.ConvertToText(selectionHtml, HtmlTool.Method.Regex).Trim();
                return !String.IsNullOrEmpty(selectionHtml);
            }
        }

        /// <summary>
        /// Gets the web site path.
        /// </summary>
        /// <returns> The path to current web site. </returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected string WebSitePath
        {
            get
            {
                if (String.IsNullOrEmpty(webSitePath))
                {
                    Uri uri = new Uri(ClientProxy.Instance.ABSettings.Urls.GeneralAPI);
                    webSitePath = uri.Scheme + "://" + uri.Host + ":" + uri.Port + "/" + uri.Segments[1];
                }
                return webSitePath;
            }
        }

        /// <summary>
        /// The default filter for Word formats, used by addFile and changeable through
        /// FileDialogFilter.
        /// </summary>
        protected string fileDialogFilter = "Word Documents|*.dot;*.dotx;*.doc;*.docx";
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute( DesignerSerializationVisibility.Hidden )]
        public virtual string FileDialogFilter
        {
            get
            {
                return fileDialogFilter;
            }
            set
            {
                fileDialogFilter = value;
            }
        }

        #endregion

        #region "Constructor"
        /// <summary>
        /// The order matters: InitializeComponent creates the browser, the scripting object is
        /// attached before CreateEditor starts navigation, and the Aspose.Words licence is applied
        /// before GetWordHtml can use the library. An exception in the try is logged and skips the
        /// remaining steps in it, but construction still finishes.
        /// </summary>
        public TinyMCEEditor()
        {
            InitializeComponent();
            try
            {
                // This must be set before navigation starts so that page script calling back
                // during load finds this object.
                webBrowserControl.ObjectForScripting = this;
                CreateEditor();
                SetEditorDefaultFontAndSize();
                using (MemoryStream myContent = new MemoryStream(global::SelraNia.Client.View.Properties.Resources.Aspose_Total))
                {
                    Aspose.Words.License license = new Aspose.Words.License();
                    license.SetLicense(myContent);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to load tinymce editor!", ex);
            }
            // This call sits outside the try so the regex list always exists; FixHtmlLinks would
            // fail on a null list.
            CreateRegexObjects();
        }
        #endregion

        #region "Public methods"
        /// <summary>
        /// Script errors are logged rather than thrown, so a caller cannot tell whether the call
        /// succeeded.
        /// </summary>
        public void SetContentAsInitial()
        {
            try
            {
                if (IsEditorAvailable())
                {
                    webBrowserControl.Document.InvokeScript("SetContentAsInitial");
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to set tiny mce content as initial", ex);
            }
        }

        /// <summary>
        /// Sends mceFocus for the editor id "tinyMceEditor" through execCommand3. Unlike
        /// FocusOnEditor, it does not marshal to the UI thread.
        /// </summary>
        public void SetFocus()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand3", new object[] {"mceFocus", false, "tinyMceEditor"});
            }
        }
            
        /// <summary>
        /// Invoke is synchronous, so a caller on another thread waits until FocusSet has run on the
        /// UI thread; failures are logged.
        /// </summary>
        public virtual void FocusOnEditor()
        {
            try
            {
                if (InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(FocusSet));
                }
                else
                {
                    FocusSet();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to set focus on tinymce editor", ex);
            }
           
        }

        
        void FocusSet()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("FocusOnEditor");
            }
        }
        
        
        #endregion

        #region "Private methods"

        /// <summary>
        /// Gets state of editor if it is available to display and the user can use it
        /// </summary>
        /// <returns> true if editor is available to use </returns>
        private bool IsEditorAvailable()
        {
            // All three conditions must hold: the control exists, its document exists, and
            // SetEditorReadyState has run. A loaded document alone is not enough.
            if (webBrowserControl != null)
                if (webBrowserControl.Document != null)
                    if (editorInReadyState)
                        return true;
            return false;
        }

        /// <summary>
        /// Like the commands that follow, this passes a command name to the page's execCommand1 and
        /// does nothing while the editor is not ready.
        /// </summary>
        public virtual void EditorCut()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Cut" });
            }
        }

        public virtual void EditorCopy()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Copy" });
            }
        }

        /// <summary>
        /// The dirty flag is set before the paste command, so the content counts as changed
        /// whatever the paste does.
        /// </summary>
        public virtual void EditorPaste()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("SetDirtyState", new object[] { true });
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Paste" });
            }
        }        

        public virtual void EditorBold()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Bold" });
            }
        }

        public virtual void EditorItalic()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Italic" });
            }
        }

        public virtual void EditorUnderline()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "Underline" });
            }
        }

        /// <summary>
        /// The size is rounded to whole points with Math.Round, which rounds halves to even: 10.5
        /// gives "10pt" and 11.5 gives "12pt". Bold and Italic are applied after the dialog through
        /// EditorBold and EditorItalic, which check readiness themselves. With ShowEffects off, the
        /// dialog offers no underline or strikeout.
        /// </summary>
        public virtual void EditorFont()
        {
            FontDialog dlgFont = new FontDialog();
            dlgFont.ShowColor = true;
            dlgFont.ShowEffects = false;
            if (dlgFont.ShowDialog() == DialogResult.OK)
            {
                if (IsEditorAvailable())
                {
                    string l_FontSize = string.Format("{0}{1}", Math.Round(Convert.ToDouble(dlgFont.Font.Size)).ToString(), "pt");
                    webBrowserControl.Document.InvokeScript("execCommand3", new object[] { "FontSize", 0, l_FontSize });
                    webBrowserControl.Document.InvokeScript("execCommand3", new object[] { "FontName", false, dlgFont.Font.Name });
                }
                if (dlgFont.Font.Bold)
                {
                    EditorBold();
                }
                if (dlgFont.Font.Italic)
                {
                    EditorItalic();
                }
            }
        }

        /// <summary>
        /// Opens a color dialog and applies the chosen color as the text color.
        /// </summary>
        public virtual void EditorForeColor()
        {
            SelectColor("ForeColor");
        }

        /// <summary>
        /// Opens a color dialog and applies the chosen color as the background color.
        /// </summary>
        public virtual void EditorBackColor()
        {
            SelectColor("BackColor");
        }

        public virtual void EditorAlignLeft()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "JustifyLeft" });
            }
        }

        public virtual void EditorAlignCenter()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "JustifyCenter" });
            }
        }

        public virtual void EditorAlignRight()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "JustifyRight" });
            }
        }

        public virtual void EditorBullets()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "InsertUnorderedList" });
            }
        }

        public virtual void EditorNumbering()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "InsertOrderedList" });
            }
        }

        /// <summary>
        /// Sends two commands in order: left justification first, then left-to-right direction.
        /// EditorRightToLeft below is the mirror image.
        /// </summary>
        public virtual void EditorLeftToRight()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "JustifyLeft" });
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "mceDirectionLTR" });
            }
        }

        public virtual void EditorRightToLeft()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "JustifyRight" });
                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { "mceDirectionRTL" });
            }
        }

        /// <summary>
        /// Under the "he-IL" UI culture, Indent and Outdent are swapped; EditorOutdent applies the
        /// same swap the other way.
        /// </summary>
        public virtual void EditorIndent()
        {
            if (IsEditorAvailable())
            {
                string l_Direction = Thread.CurrentThread.CurrentUICulture.IetfLanguageTag == "he-IL" ? "Outdent" : "Indent";
                webBrowserControl.Document.InvokeScript("execCommand1", new Object[] { l_Direction });
            }
        }

        public virtual void EditorOutdent()
        {
            if (IsEditorAvailable())
            {
                string l_Direction = Thread.CurrentThread.CurrentUICulture.IetfLanguageTag == "he-IL" ? "Indent" : "Outdent";
                webBrowserControl.Document.InvokeScript("execCommand1", new Object[] { l_Direction });
            }
        }

        /// <summary>
        /// The color is sent as six uppercase hex digits of RGB, with the alpha masked off and no
        /// '#'. For example, Color.Red (ARGB FFFF0000) gives "FF0000" and DarkBlue (FF00008B) gives
        /// "00008B", zero-padded.
        /// </summary>
        private void SelectColor(string cmd)
        {
            ColorDialog dlgColor = new ColorDialog();
            if (dlgColor.ShowDialog(this) == DialogResult.OK)
            {
                string color = String.Format("{0:X6}", dlgColor.Color.ToArgb() & 0x00FFFFFF);
                webBrowserControl.Document.InvokeScript("execCommand3", new object[] { cmd, false, color });
            }
        }

        /// <summary>
        /// Loads and prepares TinyMCE editor in the context of the given web browser
        ///usage of TinyMCE :http://wiki.moxiecode.com/index.php/TinyMCE:Index
        /// </summary>
        public void CreateEditor()
        {
            // The page comes from one of two places. When IsOutlook2013competible is true, it is
            // under WebSitePath; otherwise it is served from localhost on ABServerPort. Setting
            // Url only starts an asynchronous navigation, so the editor becomes usable only when
            // SetEditorReadyState is later called.
            if (ClientProxy.Instance.ABSettings.UI.IsOutlook2013competible)
            {
                string tinyMceScriptPath = String.Empty;
                try
                {
                    tinyMceScriptPath = Path.Combine(WebSitePath, @"HtmlEditor/tinymce.htm");
                    tinyMceScriptPath = tinyMceScriptPath.Replace('\\', '/');
                    Log.ClientLog.Debug(string.Format("Tinymce initialized in view with path: '{0}'", tinyMceScriptPath));
                    webBrowserControl.Url = new System.Uri(tinyMceScriptPath);
                    webBrowserControl.ScriptErrorsSuppressed = true;
                }
                catch (Exception)
                {
                    // This also catches failures from WebSitePath itself, such as a missing or
                    // malformed GeneralAPI URL; only the message is logged, not the exception.
                    Log.ClientLog.Error(string.Format("Could not find the tinyMCE script in host '{0}'", tinyMceScriptPath));
                }
            }
            else
            {
                string tinyMceScriptPath = String.Empty;
                try
                {
                    //load the editor web page of the web server using localhost
                    int serverPort = ClientProxy.Instance.ABSettings.System.ABServerPort;
                    tinyMceScriptPath = @"http://localhost:" + serverPort + @"/HtmlEditor/tinymce.htm";
                    webBrowserControl.Url = new System.Uri(tinyMceScriptPath);
                    webBrowserControl.ScriptErrorsSuppressed = true;
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error(string.Format("Could not find the tinyMCE script in host '{0}'", tinyMceScriptPath), ex);
                }
            }
        }

        /// <summary>
        /// Creates regular expression objects
        /// </summary>
        private void CreateRegexObjects()
        {
            // Builds one case-insensitive, single-line regex per pattern, in array order; group 1
            // of each captures the "//" that starts a protocol-relative URL.
            missingProtocolRegexList = new List<Regex>();
            foreach (var regExPattern in MISSING_PROTOCOL_TAG_PATTERNS)
            {
                missingProtocolRegexList.Add(new Regex(regExPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline));
            }
        }

        /// <summary>
        /// Fixes the content pasted from Word
        /// </summary>
        public void FixClipboardData()
        {
            // Reads the clipboard's HTML format and runs the four passes in a fixed order, each on
            // the previous result. The clipboard is written back only when the text changed, and
            // then only after FixIndexes has realigned the header offsets to the new lengths.
            // Clipboard failures, such as a call from a non-STA thread, are logged as warnings and
            // leave the clipboard as it was.
            try
            {
                object data = Clipboard.GetData(DataFormats.Html);
                if (data is string)
                {
                    string clipBoardHtml = data as string;
                    if (!String.IsNullOrEmpty(clipBoardHtml))
                    {
                        string html = clipBoardHtml;
                        // Step #1: Remove the SCRIPT tags
                        html = RemoveScriptTags(html);
                        // Step #2: Fix links that have missing protocol
                        html = FixHtmlLinks(html);
                        // Step #3: Replace MSO bookmarks
                        html = RuinWordBookmarks(html);
                        // Step #4: Fix broken HTML tags that have POSITION attribute
                        html = RemovePositionAttribute(html);
                        // Comparison is by value, so clipboard data that needed no cleaning is
                        // never rewritten.
                        if (html != clipBoardHtml)
                        {
                            html = FixIndexes(html);
                            Clipboard.SetData(DataFormats.Html, html);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Warn(ex);
                //non-critical
            }
        }

        /// <summary>
        /// Rewrites the numeric clipboard header fields StartFragment, EndFragment, StartHTML,
        /// EndHTML, StartSelection and EndSelection as byte offsets into the changed text. Each
        /// step searches the html left by the previous step. A missing marker is logged and leaves
        /// that field as it was. StartSelection and EndSelection reuse the fragment positions, so
        /// the selection is made equal to the fragment.
        /// </summary>
        private string FixIndexes(string html)
        {
            const string StartFragmentElement = "<!--StartFragment-->";
            const string EndFragmentElement = "<!--EndFragment--";
            const string StartHtmlElement = "<!DOCTYPE";
            const string StartHtmlElementAlter = "<html";
            const string EndHtmlElement = "</HTML>";

            try
            {
                //find content and replace
                var dataToReplace = GetDataForReplacement(html, "StartFragment:", Environment.NewLine);
                // The last occurrence of the start marker is used.
                var startFragmentIndex = html.LastIndexOf(StartFragmentElement);

                if (startFragmentIndex != -1)
                {
                    // This points just past the marker, where the fragment content begins; the
                    // marker is 20 characters long, so a marker at index 150 gives 170.
                    startFragmentIndex = startFragmentIndex + StartFragmentElement.Length;
                    html = ReplaceValues(html, dataToReplace, startFragmentIndex);
                }
                else
                {
                    Log.ClientLog.Error("StartFragment: " + StartFragmentElement + " was not found in current html");
                }


                dataToReplace = GetDataForReplacement(html, "EndFragment:", Environment.NewLine);
                var endFragmentIndex = html.LastIndexOf(EndFragmentElement);
                if (endFragmentIndex != -1)
                {
                    // Unlike the start, this index points at the '<' of the end marker, the first
                    // character after the fragment content.
                    html = ReplaceValues(html, dataToReplace, endFragmentIndex);
                }
                else
                {
                    Log.ClientLog.Error("EndFragment: " + EndFragmentElement + " was not found in current html");
                }

                dataToReplace = GetDataForReplacement(html, "StartHTML:", Environment.NewLine);
                // StartHTML points at the first "<!DOCTYPE"; if there is none, the lowercase
                // "<html" below is tried. Both searches are case-sensitive.
                var startHtmlIndex = html.IndexOf(StartHtmlElement);

                //can be uppercase
                if (startHtmlIndex < 0)
                {
                    startHtmlIndex = html.IndexOf(StartHtmlElementAlter);
                }

                if (startHtmlIndex != -1)
                {
                    html = ReplaceValues(html, dataToReplace, startHtmlIndex);
                }
                else
                {
                    Log.ClientLog.Error("StartHTML: " + StartHtmlElementAlter + " was not found in current html");
                }

                dataToReplace = GetDataForReplacement(html, "EndHTML:", Environment.NewLine);
                // The last "</HTML>" in any letter case; the offset points at the start of that
                // closing tag.
                var endHtmlIndex = html.LastIndexOf(EndHtmlElement, html.Length - 1, StringComparison.InvariantCultureIgnoreCase);

                if (endHtmlIndex != -1)
                {
                    html = ReplaceValues(html, dataToReplace, endHtmlIndex);
                }
                else
                {
                    Log.ClientLog.Error("EndHTML: " + EndHtmlElement + " was not found in current html");
                }

                // If no fragment marker was found, the selection fields are left unchanged.
                dataToReplace = GetDataForReplacement(html, "StartSelection:", Environment.NewLine);
                if (startFragmentIndex != -1)
                {
                    html = ReplaceValues(html, dataToReplace, startFragmentIndex);
                }


                dataToReplace = GetDataForReplacement(html, "EndSelection:", Environment.NewLine);
                if (endFragmentIndex != -1)
                {
                    html = ReplaceValues(html, dataToReplace, endFragmentIndex);
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to change indexes of copy / paste from clipboard ", ex);
            }


            return html;
        }

        /// <summary>
        /// A null dataToReplace, meaning the header field was missing, returns the html unchanged.
        /// An index past the end makes Substring throw; FixIndexes catches that and returns the
        /// html with the fields already rewritten, leaving the rest as they were.
        /// </summary>
        private static string ReplaceValues(string html, string dataToReplace, int newIndexForReplacement)
        {
            //exceptions that are not here will be thrown

            if (dataToReplace != null)
            {
                // Each clipboard header offset is rewritten as the UTF-8 byte offset of the index,
                // zero-padded to the width of the old value, so the header keeps its length and the byte
                // offsets after it stay valid. For example, an old value "0000000105" with a new index
                // of 187 in ASCII text becomes "0000000187". An index with more digits than the old
                // value widens the field.
                // This replaces every occurrence of the old digit run in the whole string, not
                // only the one in the header.
                html = html.Replace(dataToReplace, String.Format("{0:" + new String('0', dataToReplace.Length) + "}", Encoding.UTF8.GetByteCount(html.Substring(0, newIndexForReplacement))));
            }
            return html;
        }

        /// <summary>
        /// Returns the text between the first occurrence of the label and the next newline. For
        /// example, "StartHTML:0000000105\r\n" with the label "StartHTML:" gives "0000000105".
        /// Returns null when the label or the newline after it is missing.
        /// </summary>
        private string GetDataForReplacement(string src, string initialElement, string nextElement)
        {
            int startIndexOfElement = src.IndexOf(initialElement);
            if (startIndexOfElement == -1)
            {
                return null;
            }
            var lengthToStartingPoint = initialElement.Length;
            startIndexOfElement = startIndexOfElement + lengthToStartingPoint;
            int endIndexOfElement = src.IndexOf(nextElement, startIndexOfElement);

            if (endIndexOfElement == -1)
            {
                return null;
            }


            return src.Substring(startIndexOfElement, endIndexOfElement - startIndexOfElement);
        }

        /// <summary>
        /// Removes SCRIPT tags from clipboard HTML prior to paste
        /// </summary>
        /// <param name="html"> The HTML from clipboard </param>
        /// <returns> The cleansed HTML </returns>
        public String RemoveScriptTags(string html)
        {
            // Both patterns are non-greedy and single-line, so a paired tag is cut from "<script"
            // to the nearest "</script>" even across lines. The paired pass runs before the
            // self-closing one.
            html = ScriptTagRegex.Replace(html, String.Empty);
            html = OrphanScriptTagRegex.Replace(html, String.Empty);
            return html;
        }

        /// <summary>
        /// Fixes broken links in clipboard HTML. An example of broken link is:
        /// <a href="//site.example">Hi</a>
        /// </summary>
        /// <param name="html"> The HTML from clipboard </param>
        /// <returns> The cleansed HTML </returns>
        public String FixHtmlLinks(string html)
        {
            foreach (Regex missingProtocolRegex in missingProtocolRegexList)
            {
                MatchCollection missingProcolLinkMatches = missingProtocolRegex.Matches(html);
                if (missingProcolLinkMatches.Count > 0)
                {
                    int offset = 0;
                    StringBuilder sb = new StringBuilder(html);
                    foreach (Match m in missingProcolLinkMatches)
                    {
                        // The 1st group is what we're interested in, it indicates the character 
                        // where we need to insert missing text
                        int insertionIndex = offset + m.Groups[1].Index;
                        sb.Insert(insertionIndex, HTTP_PROTOCOL_PREFIX);
                        // Remember we have to increase the offset!
                        offset += HTTP_PROTOCOL_PREFIX.Length;
                    }
                    html = sb.ToString();
                }
            }
            return html;
        }

        /// <summary>
        /// Escapes MSO bookmarks ruining valid Word bookmarks in the clipboard HTML
        /// </summary>
        /// <param name="html">The HTML from clipboard</param>
        /// <returns>The cleansed HTML</returns>
        public String RuinWordBookmarks(string html)
        {
            // The first replacement ignores case; the second is an exact, case-sensitive string
            // replacement.
            html = WordBookmarkRegex.Replace(html, WORD_BOOKMARK_REPLACE_PATTERN);
            html = html.Replace(AB_BOOKMARK_LINK, BOOKMARK_PERLACE_LINK);
            return html;
        }

        /// <summary>
        /// Removes the styles in HTML tags that start with POSITION:absolute.
        /// Works only on the top HTML tags.
        /// </summary>
        /// <param name="html"> The HTML from clipboard </param>
        /// <returns> The cleansed HTML </returns>
        private string RemovePositionAttribute(string html)
        {
            // Matches are taken from the unmodified html, so each removal index is reduced by the
            // total length already removed. For example, in `<div style="top:0; position:absolute;
            // left:0">` group 2 is "absolute;", and "position:absolute;" is removed, leaving
            // `style="top:0;  left:0"`. The property must be preceded by whitespace, and each
            // match starts at a tag, so at most one such property per tag is removed.
            StringBuilder sb = new StringBuilder(html);
            int offset = 0;
            MatchCollection posMatches = PositionAttributeRegex.Matches(html);
            foreach (Match m in posMatches)
            {
                if (m.Groups[2].Value.StartsWith(POSITION_ABSOLUTE_VAL)
                 || m.Groups[2].Value.StartsWith(POSITION_FIXED_VAL))
                {
                    int removalIndex = m.Groups[1].Index - offset;
                    sb.Remove(removalIndex, m.Groups[1].Value.Length);
                    offset += m.Groups[1].Value.Length;
                }
            }
            html = sb.ToString();
            return html;
        }

        /// <summary>
        /// Forwards the direction flag to LoosingFocus subscribers; it does nothing when there are
        /// none.
        /// </summary>
        public void LooseFocus( bool selectForward )
        {
            if ( LoosingFocus != null )
            {
                LoosingFocus( selectForward );
            }
        }

        /// <summary>
        /// The flag is set first, so LoadComplete handlers already pass IsEditorAvailable. This is
        /// the only place the flag becomes true, and nothing resets it.
        /// </summary>
        public void SetEditorReadyState()
        {
            editorInReadyState = true;
            SetEditorDefaultFontAndSize();
            if (this.LoadComplete != null)
            {
                LoadComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Expects exactly "family,size", for example "Arial,10", which gives FontFamily "Arial"
        /// and FontSize "10pt". Any other number of parts, such as "Arial" or "Arial,10,bold",
        /// keeps the previous values, and any exception is ignored.
        /// </summary>
        private void SetEditorDefaultFontAndSize()
        {
            try
            {
                var fontAndSizeDefaults = ClientProxy.Instance.ABSettings.UI.EditorFontAndSizeDefaults;
                if (string.IsNullOrEmpty(fontAndSizeDefaults) == false)
                {
                    var fontAndSizeSplit = fontAndSizeDefaults.Split(',');
                    if (fontAndSizeSplit.Length == 2)
                    {
                        _fontFamily = fontAndSizeSplit[0];
                        _fontSize = fontAndSizeSplit[1];
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Empties the editor with SetContent and an empty string; the Text and HtmlContent setters
        /// call this before writing.
        /// </summary>
        public void Clear()
        {
            if (IsEditorAvailable())
            {
                webBrowserControl.Document.InvokeScript("SetContent", new object[] { string.Empty });
            }
        }
       

        #endregion

        #region NotImplemented
        /// <summary>
        /// Returns 0 for any object, so every instance compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            return 0;
        }
        #endregion

        /// <summary>
        /// Handlers attach directly to the browser's PreviewKeyDown, so they run on every key event
        /// and are not affected by the m_browserEventEnabled alternation.
        /// </summary>
        public event PreviewKeyDownEventHandler webBrowserKeyPressed
        {
            add
            {
                webBrowserControl.PreviewKeyDown += value;
            }
            remove
            {
                webBrowserControl.PreviewKeyDown -= value;
            }
        }

        /// <summary>
        /// Maps keys to shortcut events. Ctrl with any key other than Ctrl gives that key plus
        /// Keys.Control (Ctrl+S gives S|Control); Escape, F7 and F1 map to themselves; Ctrl pressed
        /// alone gives nothing. Any other key is still counted as handled and flips the alternation
        /// flag.
        /// </summary>
        private void webBrowserControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                if (m_browserEventEnabled)
                {
                    KeyEventArgs eventKey = null;
                    if (e.KeyValue != (int)Keys.ControlKey && e.Control)
                    {
                        eventKey = new KeyEventArgs(e.KeyCode | Keys.Control);
                    }
                    else if (e.KeyValue == (int)Keys.Escape)
                    {
                        eventKey = new KeyEventArgs(Keys.Escape);
                    }
                    else if (e.KeyValue == (int)Keys.F7)
                    {
                        eventKey = new KeyEventArgs(Keys.F7);
                    }
                    else if (e.KeyValue != (int)Keys.ControlKey || !e.Control)
                    {
                        if (e.KeyValue == (int)Keys.F1)
                        {
                            eventKey = new KeyEventArgs(Keys.F1);
                        }
                    }

                    if (EditorExternalShortcut != null && eventKey != null)
                    {
                        // The sender is null, so handlers cannot tell from it which editor raised
                        // the shortcut.
                        EditorExternalShortcut(null, eventKey);
                    }

                    m_browserEventEnabled = false;
                }
                else
                {
                    m_browserEventEnabled = true;
                }
            }
            catch (Exception ex)
            {
                SelraNia.Common.Logging.Log.ClientLog.Error("Failed to handle key preview event of webbrowser", ex);
            }
            
        }


        /// <summary>
        /// Converts the chosen Word file to HTML and puts it into the editor through Text, which
        /// clears and sets the content. It then marks the editor dirty and passes the same HTML to
        /// execCommand1. Any failure, including a file longer than int.MaxValue bytes making
        /// Convert.ToInt32 throw, is logged, shown to the user and clears the editor.
        /// </summary>
        public void addFile()
        {
            Stream fileStream = null;            
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Multiselect = true;
            openFileDlg.Filter = fileDialogFilter;
            var openFileDlgResult = openFileDlg.ShowDialog();

            //if cancelled leave
            if (openFileDlgResult != DialogResult.OK)
                return;

            if (openFileDlgResult == DialogResult.OK)
            {
                try
                {
                    fileStream = openFileDlg.OpenFile();
                    if (fileStream != null)
                    {
                        using (fileStream)
                        {
                            var wordHtml = GetWordHtml(fileStream, Convert.ToInt32(fileStream.Length));
                            Text = wordHtml;
                            if (IsEditorAvailable())
                            {
                                webBrowserControl.Document.InvokeScript("SetDirtyState", new object[] { true });
                                webBrowserControl.Document.InvokeScript("execCommand1", new object[] { wordHtml });
                            }

                            
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("TinyMCEEditor - Error adding file ", ex);
                    LocalizedMessageBox.Show(global::SelraNia.Client.View.Properties.Resources.AddFileError);
                    Text = "";
                }
            }         
        }


        /// <summary>
        /// Loads the stream with Aspose.Words, removes every bookmark and every structured document
        /// tag with its content, and saves as HTML with language information. The result is read
        /// back from memory as a string.
        /// </summary>
        public string GetWordHtml(Stream inputStream, int inputLength)
        {            
            string content = string.Empty;
            Aspose.Words.Document doc = new Aspose.Words.Document(inputStream);
            // Removal runs from the last index down, so removing an item does not shift the
            // indexes still to be visited.
            for (int i = doc.Range.Bookmarks.Count - 1; i >= 0; i--)
            {
                doc.Range.Bookmarks[i].Remove();
            }
            
            // Passing true collects these nodes at every depth, not just direct children; they are
            // also removed in reverse order.
            var notes = doc.GetChildNodes(NodeType.StructuredDocumentTag, true);
            for (int i = notes.Count - 1; i >= 0; i--)
                notes.RemoveAt(i);
                     

            var htmlSaveOptions = new HtmlSaveOptions();
            htmlSaveOptions.ExportLanguageInformation = true;
            

            using (MemoryStream ms = new MemoryStream())
            {
                doc.Save(ms, htmlSaveOptions);
                // The stream is rewound after saving, otherwise the reader would start at the end
                // and return an empty string.
                ms.Position = 0;
                StreamReader reader = new StreamReader(ms);
                content = reader.ReadToEnd();
            }
            return content;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The standard designer disposal pattern; the base class releases the rest, including
            // the hosted browser, as a child control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. AllowWebBrowserDrop is off so a file dropped on the control cannot
        /// navigate the browser away from the editor page. The PreviewKeyDown handler is wired
        /// here, before any page loads.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TinyMCEEditor));
            this.webBrowserControl = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowserControl
            // 
            this.webBrowserControl.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.webBrowserControl, "webBrowserControl");
            this.webBrowserControl.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserControl.Name = "webBrowserControl";
            this.webBrowserControl.ScrollBarsEnabled = false;
            this.webBrowserControl.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowserControl_PreviewKeyDown);
            // 
            // TinyMCEEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowserControl);
            this.Name = "TinyMCEEditor";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Explicit interface implementations that forward subscriptions to the control's own Enter
        /// event.
        /// </summary>
        event EventHandler IRichTextEditor.Enter
        {
            add
            {
                this.Enter += value;
            }
            remove
            {
                this.Enter -= value;
            }
        }

        /// <summary>
        /// Forwards subscriptions to the control's own Leave event in the same way.
        /// </summary>
        event EventHandler IRichTextEditor.Leave
        {
            add
            {
                this.Leave += value;
            }
            remove
            {
                this.Leave -= value;
            }
        }

    }
}
