/*
 * A WinForms user control that shows one bound document in an embedded WebBrowser and switches
 * among a locally built description preview, several server pages whose addresses start from the
 * GeneralAPI setting, and a best-practice HTML block taken from the template. DataBind stores the
 * user, the document data and the template, and SetView should follow it because the modes read
 * those fields. While a server page loads, a picture box covers the browser and a 500 ms timer
 * polls the page's isDoneLoading script until it reports true or ten seconds pass. Links in the
 * preview are intercepted: activity links load inside the panel and are remembered for
 * BackToNormalView, and other http, https or mailto links open through the shell. Key presses are
 * forwarded to EditorExternalShortcut subscribers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;

using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.EmailGateway;
using SelraNia.Common.DocPreview;
using SelraNia.Common.Utilities.Checksum;
using SelraNia.Common.BestPractice;
using SelraNia.Common.BestPractice.Regex;
using SelraNia.Common.Logging;

using Log = SelraNia.Common.Logging.Log;
using SelraNia.Client.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic;
using SelraNia.Client.Logic.Document;

namespace SelraNia.Client.View.Controls
{
    public class DescriptionViewPanel : BaseControl, ICDocBindable, IOfflineView
    {
        /// <summary>
        /// Backing delegate for ActionClick, exposed through explicit add and remove accessors.
        /// webBrowser1_BestPracticeNavigating raises it with the action details parsed from a
        /// clicked best-practice link.
        /// </summary>
        private event ActionClickEventHandler actionClick;
        /// <summary>
        /// Site root cache. It stays null until WebSitePath is first read, and after that it is
        /// never recomputed, so later changes to the settings are not picked up.
        /// </summary>
        protected string m_webSitePath;

        public event KeyEventHandler EditorExternalShortcut;

        public event ActionClickEventHandler ActionClick
        {
            add { actionClick += value; }
            remove { actionClick -= value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected string WebSitePath
        {
            get
            {
                if (m_webSitePath == null)
                {
                    string generalApiUrl = ClientProxy.Instance.ABSettings.Urls.GeneralAPI;
                    int lastIndex = generalApiUrl.LastIndexOf('/');
                    m_webSitePath = generalApiUrl.Substring(0, lastIndex + 1);
                }

                return m_webSitePath;
            }
        }

        /// <summary>
        /// When this is set to true, the next SetDescriptionPreview reloads the last activity page
        /// instead of rebuilding the preview, and the flag is reset to false.
        /// </summary>
        public bool BackToNormalView
        {
            get { return backToNormalView; }
            set { backToNormalView = value; }
        }

        #region InstanceVariables

        long m_userID;
        CDocDataSet m_data;
        CTemplateDataset m_template;
        EntityLogicalMode m_viewType;
        bool isOfflineMode = false;
        private bool backToNormalView;
        /// <summary>
        /// Last activity URL the user followed from the preview. It is cleared whenever the preview
        /// is rebuilt from the bound data.
        /// </summary>
        string lastActivityLink;
        /// <summary>
        /// Polling timer from the most recent non-activity page load. ClearTimerAndProgress and
        /// CreateNewBrowser stop it, but the instance is kept.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Counts 500 ms ticks of the current polling run, so 20 ticks means ten seconds.
        /// </summary>
        private int timerTicks = 0;
        /// <summary>
        /// Prefixes that link_Click strips or adds while turning an href into an absolute address.
        /// </summary>
        private string aboutPrefix = "about:";
        private string wwwPrefix = "www.";
        /// <summary>
        /// Flipped on every PreviewKeyDown call, so one call is acted on and the next one is
        /// skipped, in turn.
        /// </summary>
        private bool m_browserEventEnabled = true;

        private IContainer components;
        private WebBrowser webBrowser1;
        private PictureBox picBoxNavigation;
        #endregion

      
        #region Interface methods

        public DescriptionViewPanel()
        {
            InitializeComponent();
        }

        #region ICDocBindable Members

        /// <summary>
        /// Only stores the values. Nothing is shown or refreshed until SetView is called.
        /// </summary>
        public void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            m_userID = userID;
            m_data = data;
            m_template = template;
        }

        public void UndoDataBind()
        {
            // do nothing...
        }

        #endregion

        /// <summary>
        /// Records the mode first, because webBrowser1_BestPracticeNavigating checks it. Next it
        /// clears the overlay, the timer and the description and best-practice handlers left by the
        /// previous mode, and then loads the new content. For an unknown mode the error is logged
        /// and the browser keeps whatever it was showing.
        /// </summary>
        public void SetView(EntityLogicalMode viewType)
        {
            m_viewType = viewType;

            ClearEventsAndNavigation();

            switch (m_viewType)
            {
                case EntityLogicalMode.View:
                    {
                        LoggingTimer timer1 = new LoggingTimer();
                        SetDescriptionPreview();
                        Log.ClientLog.Debug(timer1.End("======DescriptionPanel.SetView() SetDescriptionPreview() - finished"));
                        break;
                    }
                case EntityLogicalMode.Attachments:
                    {
                        // The address is built from the site root, the user and the primary
                        // document id. The final true is passed on as given.
                        string url = ViewURLs.GetAttachmentViewUrl(WebSitePath, m_userID, m_data.PrimaryDoc.DocID, true);
                        SetWebBrowserUrl(url);
                        break;
                    }
                case EntityLogicalMode.ProcessExplorer:
                    {
                        string url = ViewURLs.GetProcessExplorerURL(WebSitePath, m_userID, m_data.PrimaryDoc.DocID, true);
                        SetWebBrowserUrl(url);
                        break;
                    }
                case EntityLogicalMode.GraphicProcessExplorer:
                    {
                        // The graphic explorer gets the session's string form as its parameter
                        // instead of the raw user and document ids.
                        GatewaySession session = new GatewaySession(m_userID, m_data.PrimaryDoc.DocID);
                        string url = ViewURLs.GetGraphicProcessExplorerURL(WebSitePath, session.ToString(), true);
                        SetWebBrowserUrl(url);
                        break;
                    }

                case EntityLogicalMode.BestPractice:
                    SetBestPracticeView();
                    break;

                default:
                    Log.ClientLog.Error("Unknown view type:" + viewType.ToString() + " for Custom view panel");
                    break;
            }
        }

        #endregion

        #region Communication Logic - Set url to browser & handle Documents finish completing

        /// <summary>
        /// Overload for server pages. It does not hook the preview's link handlers.
        /// </summary>
        private void SetWebBrowserUrl(string url)
        {
            SetWebBrowserUrl(url, false);
        }

        /// <summary>
        /// The browser goes to about:blank before the real URL so the previous page is gone when
        /// the new one starts loading. The PreviewKeyDown handler is removed before it is added, so
        /// it is attached once. The DocumentCompleted handlers are added again on every call. Only
        /// webBrowser1_DocumentCompleted removes itself afterwards.
        /// </summary>
        private void SetWebBrowserUrl(string url, bool description)
        {
            webBrowser1.PreviewKeyDown -= new PreviewKeyDownEventHandler(webBrowser1_PreviewKeyDown);
            webBrowser1.PreviewKeyDown += new PreviewKeyDownEventHandler(webBrowser1_PreviewKeyDown);
            // The overlay stays visible until ClearTimerAndProgress hides it, either right away
            // for activity pages or when polling ends.
            picBoxNavigation.Visible = true;
            webBrowser1.Url = new Uri("about:blank");
            webBrowser1.Url = new Uri(url);
            Log.ClientLog.Debug("Registering:  webBrowser1_DocumentCompleted event in SetWebBrowserUrl()");
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
            if (description)
                webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentDescriptionCompleted);
            webBrowser1.Focus();

        }

        /// <summary>
        /// Activity pages hide the overlay at once. Any other page starts a new poll, because its
        /// content may still be building after the browser reports the document complete. The
        /// handler then removes one registration of itself.
        /// </summary>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs args)
        {
            if (IsActivityLink(args.Url.OriginalString))
            {
                ClearTimerAndProgress();
            }
            else
            {
                // A new timer is created for each load, and timerTicks restarts at zero, so each
                // page gets its own ten-second limit.
                timer = new Timer();
                timerTicks = 0;
                timer.Tick += new EventHandler(timer_DocumentCompleted_Tick);
                timer.Interval = 500;
                timer.Start();
            }

            Log.ClientLog.Debug("Unegistering:  webBrowser1_DocumentCompleted event in webBrowser1_DocumentCompleted0()");
            webBrowser1.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
        }

        /// <summary>
        /// The checks run in this order: the timeout first, then whether the browser is gone, then
        /// the page script. If the script call throws, the error is logged and the timer keeps
        /// ticking, so the tick limit still ends the polling.
        /// </summary>
        private void timer_DocumentCompleted_Tick(object sender, EventArgs e)
        {
            try
            {
                timerTicks++;

                // check that 10 seconds passed 
                if (timerTicks >= 20)
                {
                    ClearTimerAndProgress();
                    return;
                }

                // check that webbroser is not NULL and its object documnet is valid                
                if (webBrowser1 == null || webBrowser1.IsDisposed || webBrowser1.Disposing)
                {
                    ClearTimerAndProgress();
                    return;
                }

                // some controls on the form fires script that defined on the page in order to see if the skin's loading is done
                // if the controls will not have the function - exception will be thrown.
                bool isDoneLoading = Convert.ToBoolean(webBrowser1.Document.InvokeScript("isDoneLoading"));

                // if the description is loaded - stop the timer & hide the progress
                if (isDoneLoading)
                {
                    ClearTimerAndProgress();
                    return;
                }
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("timer_DocumentCompleted_Tick - Failed to stop the timer", exc);
            }
        }

        /// <summary>
        /// Hides the overlay and stops the timer. It can be called before any timer exists and can
        /// be called more than once.
        /// </summary>
        private void ClearTimerAndProgress()
        {
            picBoxNavigation.Visible = false;
            if (timer != null)
            {
                timer.Stop();
            }
        }

        /// <summary>
        /// Removes the handlers that belong to the description and best-practice modes, so a
        /// handler from one mode does not act on pages loaded by another.
        /// </summary>
        private void ClearEventsAndNavigation()
        {
            ClearTimerAndProgress();
            webBrowser1.Navigating -= new WebBrowserNavigatingEventHandler(webBrowser1_BestPracticeNavigating);
            webBrowser1.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentDescriptionCompleted);
        }

        #endregion

        #region Communication Logic - DescriptionPreview

        /// <summary>
        /// Does nothing while no data is bound or the user id is zero or negative. Otherwise it
        /// reloads the remembered activity page, or builds the preview HTML, generating it if it is
        /// missing, applies the hiding rules and displays the result.
        /// </summary>
        public void SetDescriptionPreview()
        {
            if (m_data == null || m_userID <= 0)
                return;

            if (backToNormalView)
            {
                // The flag is reset even when no link is remembered. In that case the method falls
                // through and rebuilds the preview.
                backToNormalView = false;
                if (!string.IsNullOrEmpty(lastActivityLink))
                {
                    SetWebBrowserUrl(lastActivityLink, true);
                    return;
                }
            }

            lastActivityLink = null;

            string html = m_data.GetPreview();

            if (html == null)
            {
                bool previewCreated;
                // previewCreated reports whether a missing preview had to be generated here.
                // GetPreview is then read again to pick up the new HTML.
                m_data.EnsurePreview(m_userID, out previewCreated); // ensures that description preview is created

                if (previewCreated)
                {
                    Log.ClientLog.Warn("Generated missing preview for cdoc " + m_data.PrimaryDoc.DocID);
                }

                html = m_data.GetPreview();
            }

            html = ApplyRules(html);

            DisplayDescriptionHtml(html);
        }

        /// <summary>
        /// Applies the rules on preview html
        /// </summary>
        /// <param name="html">preview html</param>
        /// <returns>preview html after rules application</returns>
        private string ApplyRules(string html)
        {
            // Fetches the fields hidden in the "View" context for this user, document and
            // template, and removes them from the HTML. The false argument is passed on as given.
            List<string> hiddenFields = DocumentRuleHelper.Instance.GetHiddenFields(m_userID, "View", m_data, m_template);
            return PreviewRulesHelper.HideFields(html, hiddenFields, false);
        }

        /// <summary>
        /// A browser that already holds different content is replaced before the new HTML is set.
        /// If reading DocumentText throws, the browser is replaced anyway. The link-hooking handler
        /// is attached before DocumentText is assigned, so it is in place when that load completes.
        /// </summary>
        public void DisplayDescriptionHtml(string html)
        {
            try
            {
                // An empty DocumentText, as in a fresh browser, or identical HTML lets the current
                // control be reused.
                if (webBrowser1.DocumentText != string.Empty && webBrowser1.DocumentText != html)
                {
                    LoggingTimer timer1 = new LoggingTimer();
                    CreateNewBrowser();
                    Log.ClientLog.Debug(timer1.End("======DescriptionViewPanel.DisplayDescriptionHtml() -> creating new browser - finished"));
                }
            }
            catch (Exception exc)
            {
                Log.ClientLog.Debug("DisplayDescriptionHtml() : Getting browser text failed. Creating new webbrowser anyway", exc);

                LoggingTimer timer1 = new LoggingTimer();
                CreateNewBrowser();
                Log.ClientLog.Debug(timer1.End("======DescriptionViewPanel.DisplayDescriptionHtml() -> creating new browser - finished"));
            }

            Log.ClientLog.Debug("Registering:  webBrowser1_DocumentDescriptionCompleted event in DisplayDescriptionHtml()");
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentDescriptionCompleted);
            webBrowser1.PreviewKeyDown -= new PreviewKeyDownEventHandler(webBrowser1_PreviewKeyDown);
            webBrowser1.PreviewKeyDown += new PreviewKeyDownEventHandler(webBrowser1_PreviewKeyDown);
            webBrowser1.DocumentText = html;
        }

        /// <summary>
        /// Swaps in a fresh WebBrowser with the designer's Dock, drop and script-error settings.
        /// Handlers on the old control are not carried over, so the callers attach theirs again
        /// afterwards. The new control is appended after picBoxNavigation, so the overlay still
        /// sits in front of it.
        /// </summary>
        private void CreateNewBrowser()
        {
            if (this.Controls.Contains(webBrowser1))
            {
                this.Controls.Remove(webBrowser1);
            }
            webBrowser1.Stop();

            if (timer != null)
            {
                timer.Stop();
            }
            webBrowser1.Dispose();

            webBrowser1 = new WebBrowser();
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.ScriptErrorsSuppressed = true;

            this.Controls.Add(webBrowser1);
        }

        /// <summary>
        /// Hooks the Click of every link once the document is ready, then detaches itself, so the
        /// links are wired once per load. If the document or its link list is null, it returns and
        /// stays attached for the next completion.
        /// </summary>
        private void webBrowser1_DocumentDescriptionCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (webBrowser1.Document == null || webBrowser1.Document.Links == null) return;

            foreach (HtmlElement link in webBrowser1.Document.Links)
            {
                link.Click += link_Click;
            }

            webBrowser1.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentDescriptionCompleted);
        }

        /// <summary>
        /// The cases are tried in order: offline mode, activity link, in-page anchor, then external
        /// address. Setting BubbleEvent and ReturnValue to false cancels the browser's own
        /// navigation. A link that reaches no case that sets them is left to the browser.
        /// </summary>
        private void link_Click(object sender, HtmlElementEventArgs e)
        {
            if (!(sender is HtmlElement))
            {
                return;
            }

            // In offline mode every link click is cancelled.
            if (IsOfflineMode)
            {
                e.BubbleEvent = false;
                e.ReturnValue = false;
                return;
            }

            try
            {
                string href = (sender as HtmlElement).GetAttribute("href");

                // ignore if no href is defined
                if (string.IsNullOrEmpty(href))
                    return;

                // in case the link relates to activity - nevigate into it & remember the last link
                if (IsActivityLink(href))
                {
                    // Loads the activity page with the description handler, so its links are
                    // intercepted too. lastActivityLink lets BackToNormalView return to this page.
                    SetWebBrowserUrl(href, true);
                    lastActivityLink = href;
                    e.BubbleEvent = false;
                    e.ReturnValue = false;
                    return;
                }

                // special case for scrolling into view tag
                if (href.ToLower().StartsWith("about:blank"))
                {
                    // For example, "about:blank#Intro" becomes "intro". Because the href is
                    // lowercased, an element id is found only when it is already lowercase.
                    string tagToScrollTo = href.ToLower().Replace("about:blank#", "");
                    if (!string.IsNullOrEmpty(tagToScrollTo) && webBrowser1.Document != null)
                    {
                        try
                        {
                            HtmlElement elem = webBrowser1.Document.GetElementById(tagToScrollTo);
                            if (elem != null)
                            {
                                elem.ScrollIntoView(true);
                                e.BubbleEvent = false;
                                e.ReturnValue = false;
                                return;
                            }
                        }
                        catch (Exception exc)
                        {
                            Log.ClientLog.Error("Couldn't scroll description into view.", exc);
                        }
                    }
                }

                if (href.StartsWith(aboutPrefix))
                {
                    // start the external util explicitly if needed
                    href = href.Substring(aboutPrefix.Length);
                    if (!href.StartsWith(wwwPrefix) && !href.Contains(":")) // in case started with 'about'
                    {
                        href = wwwPrefix + href; // need to add if remove in the previous condition
                    }
                }

                if (href.StartsWith(wwwPrefix))
                {
                    href = Uri.UriSchemeHttp + Uri.SchemeDelimiter + href;
                }

                Log.ClientLog.Debug("Href is: " + href);

                Uri linkUri;
                // Relative addresses fail TryCreate. Absolute addresses with a scheme other than
                // http, https or mailto are also refused, and the click is cancelled.
                if (!Uri.TryCreate(href, UriKind.Absolute, out linkUri) || !IsExternalLinkScheme(linkUri.Scheme))
                {
                    Log.ClientLog.Warn("Link was not opened, unsupported address: " + href);
                    e.BubbleEvent = false;
                    e.ReturnValue = false;
                    return;
                }

                // proceed in a normal manner for other urls
                System.Diagnostics.Process.Start(linkUri.AbsoluteUri);
                e.BubbleEvent = false;
                e.ReturnValue = false;
            }
            catch (Exception ex)
            {
                // Failures are logged and also passed to the application's exception handler.
                Log.ClientLog.Error("Failed to open file. " + ex.Message, ex);
                SelraNia.Client.Logic.ExceptionManagement.ExceptionHandler.Instance.Publish(ex);
            }
        }

        /// <summary>
        /// Compares the scheme, ignoring case, against http, https and mailto only.
        /// </summary>
        private static bool IsExternalLinkScheme(string scheme)
        {
            return string.Equals(scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)
                || string.Equals(scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
                || string.Equals(scheme, Uri.UriSchemeMailto, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Ctrl with any other key is forwarded as that key plus Control; for example, Ctrl+P
        /// becomes P|Control. Escape and F1 are forwarded as they are, and Ctrl on its own or any
        /// other key forwards nothing. Subscribers receive a null sender.
        /// </summary>
        private void webBrowser1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                if (m_browserEventEnabled)
                {
                    KeyEventArgs args = null;
                    if ((e.KeyValue != (int)Keys.ControlKey) && e.Control)
                    {
                        args = new KeyEventArgs(e.KeyCode | Keys.Control);
                    }
                    else if (e.KeyValue == (int)Keys.Escape)
                    {
                        args = new KeyEventArgs(Keys.Escape);
                    }
                    else if (e.KeyValue == (int)Keys.ControlKey && e.Control)
                    {
                        // Do nothing
                    }
                    else if (e.KeyValue == (int)Keys.F1)
                    {
                        args = new KeyEventArgs(Keys.F1);
                    }

                    if (EditorExternalShortcut != null && args != null)
                    {
                        EditorExternalShortcut(null, args);
                    }

                    // The flag is flipped whether or not anything was raised, so the next call is
                    // skipped.
                    m_browserEventEnabled = false;
                }
                else
                {
                    m_browserEventEnabled = true;
                }
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error("Failed to handle key preview event of webbrowser", exc);
            }
        }

        #endregion

        #region Communication Logic - Best Practice

        /// <summary>
        /// Wraps the first best-practice row's HTML between line breaks, replaces the browser if it
        /// shows different content, and attaches the Navigating handler before setting the text. A
        /// null template is logged, and exceptions such as an empty best-practice table are caught
        /// and logged.
        /// </summary>
        private void SetBestPracticeView()
        {
            try
            {
                if (m_template != null)
                {
                    // Uses index 0, so only the first best-practice row is ever shown.
                    string html = String.Format("<html><br>{0}<br></html>", m_template.TemplateBestPractice[0].HTML);

                    if (webBrowser1.DocumentText != string.Empty && webBrowser1.DocumentText != html)
                    {
                        CreateNewBrowser();
                    }

                    // The handler is added on each call. ClearEventsAndNavigation removes one
                    // registration at the next SetView.
                    webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(webBrowser1_BestPracticeNavigating);
                    webBrowser1.DocumentText = html;
                }
                else
                {
                    Log.ClientLog.Error("Error occured on 'ViewBestPractice', there is no defined templated for ActionItem (template is NULL)");
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to bind best practice view", ex);
            }
        }

        /// <summary>
        /// In best-practice mode, a URL that is not well formed is read as an action link:
        /// navigation is cancelled, the URL is unescaped and parsed against the template's
        /// best-practice id, and ActionClick is raised with the result. Other URLs whose scheme is
        /// not "about" open in a new window, and "about" navigations, such as the DocumentText load
        /// itself, go ahead.
        /// </summary>
        private void webBrowser1_BestPracticeNavigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.IsWellFormedOriginalString() == false && m_viewType == EntityLogicalMode.BestPractice)
            {
                e.Cancel = true;
                string unescapedUrl = Uri.UnescapeDataString(e.Url.ToString());
                long bestPracticeID = m_template.GetBestPractice();
                BestPracticeActionDetails details = PracticeRegexHelper.Parser.GetActionDetails(bestPracticeID, unescapedUrl, true);
                // Parsing can find no match. In that case the error is logged and no event is
                // raised.
                if (details == null)
                {
                    Log.ClientLog.Error(string.Format("Error occured on 'webBrowser1_Navigating'. PracticeID={0}, Url={1}", bestPracticeID.ToString(), unescapedUrl));
                    return;
                }
                if (actionClick != null)
                {
                    actionClick(details);
                }
            }
            else if (!("about".Equals(e.Url.Scheme)))
            {
                //Open other links in a new window
                e.Cancel = true;
                webBrowser1.Navigate(e.Url.ToString(), true);
            }
        }

        #endregion

        #region Communication Logic - misc

        /// <summary>
        /// Opens the browser's print dialog for the page currently loaded. It needs a loaded
        /// document.
        /// </summary>
        internal void Print()
        {
            webBrowser1.Document.ExecCommand("print", true, null);
        }

        /// <summary>
        /// Compares case-insensitively with the configured item preview link and matches it
        /// anywhere in the string. Null or empty input returns false.
        /// </summary>
        private bool IsActivityLink(string link)
        {
            if (string.IsNullOrEmpty(link))
                return false;

            return link.IndexOf(ClientProxy.Instance.ABSettings.Urls.ItemPreviewLink, StringComparison.OrdinalIgnoreCase) != -1;
        }

        #endregion

        #region >> IOfflineView Members << >>

        /// <summary>
        /// Only sets the flag to true. Nothing in this class sets it back to false.
        /// </summary>
        public void ToOfflineMode()
        {
            this.isOfflineMode = true;
        }

        public bool IsOfflineMode
        {
            get { return this.isOfflineMode; }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// base.Dispose also disposes the child controls, including any browser created by
        /// CreateNewBrowser.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// picBoxNavigation is added before webBrowser1, so it sits in front in z-order and covers
        /// the browser whenever it is visible.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DescriptionViewPanel));
            this.webBrowser1 = new WebBrowser();
            this.picBoxNavigation = new PictureBox();
            ((ISupportInitialize)(this.picBoxNavigation)).BeginInit();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.Size = new System.Drawing.Size(352, 299);
            this.webBrowser1.TabIndex = 0;
            // 
            // picBoxNavigation
            // 
            this.picBoxNavigation.BackColor = System.Drawing.Color.White;
            this.picBoxNavigation.Dock = DockStyle.Fill;
            this.picBoxNavigation.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.picBoxNavigation.Location = new System.Drawing.Point(0, 0);
            this.picBoxNavigation.Name = "pictureBox1";
            this.picBoxNavigation.Size = new System.Drawing.Size(352, 299);
            this.picBoxNavigation.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picBoxNavigation.TabIndex = 0;
            this.picBoxNavigation.TabStop = false;
            this.picBoxNavigation.Visible = false;
            // 
            // DescriptionViewPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.picBoxNavigation);
            this.Controls.Add(this.webBrowser1);
            this.Name = "DescriptionViewPanel";
            this.Size = new System.Drawing.Size(352, 299);
            ((ISupportInitialize)(this.picBoxNavigation)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
