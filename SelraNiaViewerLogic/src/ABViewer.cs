/*
 * Hosts one embedded EO.WebBrowser view of a configured dashboard address inside a WinForms
 * window, keeps in-viewer navigation on pages that pass IsSelraNiaUrl, and hands other http/https
 * links to the system shell. The lazily built singleton Modal first sets runtime options, the
 * cache folder and the license, then runs the private constructor, which checks the address and
 * calls Load to wire WebView events, keyboard shortcuts and JavaScript extension functions. A page
 * calls DownloadForViewer to save an attachment locally and open it. Each saved file is recorded
 * per document in m_OpenAttachmentDic, and a FIFO queue caps how many documents are tracked. After
 * a save, OnAfterSaveItem compares file timestamps and, through AttachmentActionsDic, lets the
 * user add or replace the changed files. The find and dev-tools commands each reuse a single form
 * instance held in a field.
 */
using System;
using System.Windows.Forms;
using System.IO;
using EO.WebEngine;
using EO.WinForm;
using System.Security.Principal;
using System.Reflection;
using EO.WebBrowser;
using System.Web;
using System.Drawing;
using System.Collections.Generic;
using SelraNia.Viewer.Logic.Properties;
using System.Linq;

namespace SelraNia.Viewer.Logic
{
    public class ABViewer
    {
        /// <summary>
        /// Created only in Load, so it stays null when the constructor rejects the address;
        /// AddBrowser and every WebView handler depend on Load having run.
        /// </summary>
        private WebControl webControl;      
        /// <summary>
        /// Dev-tools window; form_FormClosing hides it instead of closing it, so WebView_Command
        /// can show the same instance again.
        /// </summary>
        private Form form;
        /// <summary>
        /// Registered once per instance at field initialization; the same id is used in Shortcuts,
        /// in the context menu and in WebView_Command to recognise the command.
        /// </summary>
        private int nOpenDevToolsCommand = CommandIds.RegisterUserCommand("OpenDevTools");
        private int nSearchCommand = CommandIds.RegisterUserCommand("Find");
        /// <summary>
        /// The term that started the current find session; the search handlers compare against it
        /// to choose between starting a new session and stepping through matches.
        /// </summary>
        private string searchTerm = "";
        /// <summary>
        /// Limit on documents tracked in m_OpenAttachmentDic; when the count goes above it, the
        /// oldest document's entry is evicted.
        /// </summary>
        private const int MAX_DOCS_OPEN_ATTACHMENTS = 50;
        
        /// <summary>
        /// Maps a document ID to the attachments saved locally for it; each entry keeps the saved
        /// path and the file's last-write time right after saving, as the baseline for change
        /// detection.
        /// </summary>
        private Dictionary<long, List<OpenAttachment>> m_OpenAttachmentDic = new Dictionary<long, List<OpenAttachment>>();

        /// <summary>
        /// Holds the tracked document IDs from least to most recently used. AddToOpenAttachmentsDic
        /// and RemoveItemFromOpenAttachmentsDic rebuild it so that each ID appears once and matches
        /// the dictionary keys.
        /// </summary>
        private Queue<long> m_OpenAttachDocIDsQueue = new Queue<long>();
        /// <summary>
        /// Maps the dialog's chosen action to its handler. It is filled only on the constructor's
        /// success path, so if the address was rejected any choice is ignored.
        /// </summary>
        private Dictionary<AttachmentActionEnum, Action<long, long, List<OpenAttachment>>> AttachmentActionsDic = new Dictionary<AttachmentActionEnum, Action<long, long, List<OpenAttachment>>>();

        /// <summary>
        /// Marquee style animates without using Value, so Minimum and Maximum show no real
        /// progress; the bar is shown in Load and hidden in WebView_LoadCompleted.
        /// </summary>
        private ProgressBar progressBar = new ProgressBar
        {
            Dock = DockStyle.Bottom,
            Minimum = 0,
            Maximum = 100,
            Style = ProgressBarStyle.Marquee
        };

        /// <summary>
        /// Singleton backing field. It stays null if construction throws, so the next access to
        /// Modal runs the whole setup again.
        /// </summary>
        private static ABViewer _Modal;
        public static ABViewer Modal
        {
            get
            {
                Log.Modal.Debug("Modal: Viewer Initailization started");
                if (_Modal == null)
                {
                    try
                    {
                        Log.Modal.Debug("Modal: setting culture");
                        // Kept in its own try so that a failure in the runtime language settings
                        // is only logged and does not stop the cache, license and viewer steps.
                        try
                        {

                            EO.Base.Runtime.EnableEOWP = true;
                            EO.WebBrowser.Runtime.UILanguage = "he";
                        }
                        catch (Exception e)
                        {
                            Log.Modal.Debug("Modal: failed setting culture", e);
                        }
                        Log.Modal.Debug("Modal: creating cache");
                        // Sets the runtime cache path before the constructor below creates the
                        // WebView.
                        CreateCachePath();
                        Log.Modal.Debug("Modal: validating license");
						// Registered before the constructor runs Load, which creates the first
						// WebView.
						EO.WebBrowser.Runtime.AddLicense("YOUR_EO_LICENSE_KEY");
                        Log.Modal.Debug("Modal: loading viewer");
                        _Modal = new ABViewer();
                    }
                    catch (Exception e)
                    {
                        // On failure Modal returns null; callers such as OpenFrom then throw
                        // NullReferenceException on member access, and their own catch logs it.
                        Log.Modal.Error("Modal: Initailization failed on exception "+e);
                    }
                }
                Log.Modal.Debug("Modal Exit");
                return _Modal;
            }
        }

        /// <summary>
        /// Makes sure the folder from UrlHelper exists, creating it if needed, and then points the
        /// EO runtime cache at it.
        /// </summary>
        private static void CreateCachePath()
        {
            string path = UrlHelper.GetCachePath();
            Log.Modal.Info("CreateCachePath ABViewerCacheFolder: " + path);
            if (System.IO.Directory.Exists(path) == false)
            {
                System.IO.Directory.CreateDirectory(path);
            }
            EO.WebBrowser.Runtime.CachePath = path;
        }

        private string _Url;
        /// <summary>
        /// Read lazily from UrlHelper and cached. If UrlHelper returns null or empty, it is asked
        /// again on every read. B_Click writes _Url directly, so later reads return the switched
        /// address.
        /// </summary>
        public string Url
        {
            get
            {
                if (string.IsNullOrEmpty(_Url))
                {
                    _Url = UrlHelper.GetUrl();
                }
                return _Url;
            }            
        }

        /// <summary>
        /// Builds a new Form each call, titles it with the address and moves the singleton's
        /// progress bar and browser into it. Adding a control to a new parent removes it from its
        /// old one, so a second call takes the browser away from the first window.
        /// </summary>
        public static void OpenFrom()
        {
            try
            {
                Form control = new Form();         
                control.Text = Modal.Url;                                  
                Modal.AddBrowser(control);
                control.Show();             
                
            }
            catch (Exception e)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + e);
            }
        
        }



        
        private ABViewer()
        {
            try
            {
                Log.Modal.Debug("Viewer Url:" + Url);
                if ((Url.ToLower().Contains("http://") || Url.ToLower().Contains("https://")) && IsSelraNiaUrl(Url))
                {
                    Load();
                }
                else
                {
                    Log.Modal.Error("Not a valid dashboard url in ABSettings or ABViewerSettings");
                    MessageBox.Show("Not a valid dashboard url in ABSettings or ABViewerSettings", "SelraNia Today - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    this.progressBar.Visible = false;
                    return;
                }

                // Registered only after a successful Load, because WebView_JSOnAfterSaveItem looks
                // these handlers up by the action the dialog returns.
                AttachmentActionsDic.Add(AttachmentActionEnum.Add, AddAttachments);
                AttachmentActionsDic.Add(AttachmentActionEnum.Replace, ReplaceAttachments);

            }
            catch (Exception e)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + e);
                MessageBox.Show("Unexpected Error has occured, please contact system administrator (" + e.Message + ")" , "Unexpected Error has occured");
            }
        }

        public bool IsSelraNiaUrl(string url)
        {
            Uri target, home;
            return Uri.TryCreate(url, UriKind.Absolute, out target)
                && Uri.TryCreate(Url, UriKind.Absolute, out home)
                && string.Equals(target.Host, home.Host, StringComparison.OrdinalIgnoreCase)
                && (url.ToLower().Contains("dashboard") || url.ToLower().Contains("adminconsole"));
        }

        /// <summary>
        /// Shows the progress bar, builds a fill-docked WebControl on the configured address,
        /// subscribes the navigation, popup, download, command and menu handlers, and exposes the
        /// JS extension functions before applying the options.
        /// </summary>
        private void Load()
        {
            try
            {
                progressBar.Visible = true;
                progressBar.BringToFront();
                BrowserOptions EOOptions = new BrowserOptions
                {
                    EnableWebSecurity=false
                };

                webControl = new WebControl
                {
                    WebView = new EO.WebBrowser.WebView(),
                    Dock = DockStyle.Fill


                };

                this.webControl.WebView.Url = this.Url;
                webControl.WebView.BeforeContextMenu += WebView_BeforeContextMenu;
                webControl.WebView.BeforeNavigate += WebView_BeforeNavigate;
                webControl.WebView.Command += WebView_Command;
                webControl.WebView.NewWindow += WebView_NewWindow;
                webControl.WebView.DownloadCompleted += WebView_DownloadCompleted;
                webControl.WebView.CertificateError += webview_CertificateError;
                // F12 and F5 have no modifier flags set and F has the first one set. F12 and F
                // reach WebView_Command through their registered ids; F5 uses id 103, the same id
                // as the Reload menu item.
                webControl.WebView.Shortcuts = new EO.WebBrowser.Shortcut[] {
                new EO.WebBrowser.Shortcut(nOpenDevToolsCommand,EO.WebBrowser.KeyCode.F12,false,false,false),
                new EO.WebBrowser.Shortcut(103,EO.WebBrowser.KeyCode.F5,false,false,false),
                new EO.WebBrowser.Shortcut(nSearchCommand,EO.WebBrowser.KeyCode.F,true,false,false)};

                // The only place the progress bar is hidden after a page finishes loading.
                webControl.WebView.LoadCompleted += (sender, e) => WebView_LoadCompleted(sender, e);
                // Page script calls these functions by name, and the values it passes arrive in
                // JSExtInvokeArgs.Arguments in the order each handler reads them.
                webControl.WebView.RegisterJSExtensionFunction("IsViewer", WebView_JSIsViewer);
                webControl.WebView.RegisterJSExtensionFunction("DownloadForViewer", WebView_JSDownloadForViewer);
                webControl.WebView.RegisterJSExtensionFunction("OnAfterSaveItem", WebView_JSOnAfterSaveItem);
                webControl.WebView.SetOptions(EOOptions);
            }
            catch (Exception e)
            {
                Log.Modal.Error("Error in CTOR ABViewer" + e);
                MessageBox.Show("Unexpected Error has occured, please contact system administrator (" + e.Message + ")" , "Unexpected Error has occured");
                MessageBox.Show("Unexpected Error has occured, please contact system administrator (" + e.Message + ")" , "Unexpected Error has occured");
            }
        }

        /// <summary>
        /// Expects docID, delegateID and a url. Files tracked for the document whose current
        /// last-write time is later than the recorded one are listed in the dialog, and on OK the
        /// chosen action runs on them. Example: a file saved at 10:00 and edited at 10:05 is
        /// listed; an untouched file is not.
        /// </summary>
        private void WebView_JSOnAfterSaveItem(object sender, JSExtInvokeArgs e)
        {
            try
            {
                if (e.Arguments.Length > 1)
                {
                    long docID = long.Parse(e.Arguments[0].ToString());
                    long delegateID = long.Parse(e.Arguments[1].ToString());
                    string url = e.Arguments[2].ToString();
                    // Nothing happens for a document that was never downloaded through the viewer
                    // or was already evicted or cleared.
                    if (m_OpenAttachmentDic.ContainsKey(docID))
                    {
                        List<OpenAttachment> openAttachList = m_OpenAttachmentDic[docID];
                        List<OpenAttachment> changedAttachList = new List<OpenAttachment>();
                        foreach (var item in m_OpenAttachmentDic[docID])
                        {
                            FileInfo info = new FileInfo(item.Path);
                            // A deleted file has Exists false and is skipped, so it is never
                            // offered for upload.
                            if (info.Exists && info.LastWriteTime > item.OriginalModifiedDate)
                            {
                                changedAttachList.Add(item);
                            }
                        }

                        if (changedAttachList.Count > 0)
                        {
                            var dlg = new ModifiedAttachmentsDialog();
                            dlg.Init(url, changedAttachList);
                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                AttachmentActionEnum action = dlg.GetAction();
                                // An action without a registered handler is ignored without any
                                // message.
                                if (AttachmentActionsDic.ContainsKey(action))
                                {
                                    AttachmentActionsDic[action].Invoke(docID, delegateID, changedAttachList);
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure, including an unparsable ID, is logged and the user sees only the
                // generic error string.
                Log.Modal.Error("Error in JSOnAfterSaveItem", ex);
                MessageBox.Show(SelraNia.Viewer.Logic.Strings.Strings.GeneralError);
            }
        }

       

        /// <summary>
        /// Sends each changed file through DashboardHandler with Key=AddAttachment, then drops the
        /// document from tracking, so later edits are not detected until the file is downloaded
        /// again.
        /// </summary>
        private void AddAttachments(long docID, long delegateID, List<OpenAttachment> changedAttachList)
        {
            string addAttachUrl = Url + "DataHandler/DataHandler.ashx";
            foreach (var attach in changedAttachList)
            {
                DashboardHandler.AddAttachments(addAttachUrl + "?Key=AddAttachment&DocID=" + docID + "&DelegateID=" + delegateID + "&IsFromViewer=true&Name=" + attach.FileName, docID, delegateID, attach);
            }
            RemoveItemFromOpenAttachmentsDic(docID);
        }

        /// <summary>
        /// Same flow as AddAttachments, but with Key=ReplaceAttachment and each file's AttachID in
        /// the query.
        /// </summary>
        private void ReplaceAttachments(long docID, long delegateID, List<OpenAttachment> changedAttachList)
        {
            string replaceAttachUrl = Url + "DataHandler/DataHandler.ashx";
            foreach (var attach in changedAttachList)
            {
                DashboardHandler.AddAttachments(replaceAttachUrl + "?Key=ReplaceAttachment&DocID=" + docID + "&DelegateID=" + delegateID + "&AttachID=" + attach.AttachID + "&Name=" + attach.FileName, docID, delegateID, attach);
            }
            RemoveItemFromOpenAttachmentsDic(docID);
        }

        /// <summary>
        /// Removes the document and rebuilds the queue without its ID, keeping the other IDs in
        /// order. Example: queue [3,7,9] with docID 7 becomes [3,9].
        /// </summary>
        private void RemoveItemFromOpenAttachmentsDic(long docID)
        {
            m_OpenAttachmentDic.Remove(docID);
            Queue<long> tmpQueue = new Queue<long>();
            var arr = m_OpenAttachDocIDsQueue.ToArray();
            for (int j = 0; j < arr.Length; j++)
            {
                if (arr[j] != docID)
                {
                    tmpQueue.Enqueue(arr[j]);
                }
            }
            m_OpenAttachDocIDsQueue = tmpQueue;
        }

        /// <summary>
        /// Expects a relative path, docID, attachID and a suggested file name. It fetches the
        /// attachment from Url plus path, asks where to save it, writes it, records it for change
        /// tracking and opens it with the associated program.
        /// </summary>
        private void WebView_JSDownloadForViewer(object sender, JSExtInvokeArgs e)
        {           
            try
            {
                if (e.Arguments.Length > 2)
                {
                    string path = e.Arguments[0].ToString();
                    long docID = long.Parse(e.Arguments[1].ToString());
                    long attachID = long.Parse(e.Arguments[2].ToString());
                    string initialFileName = e.Arguments[3].ToString();
                    // The returned dictionary carries the base64 file content under "Data" and can
                    // carry "ContentDisposition", which GetFileNameFromAttachDic uses for the
                    // default name.
                    Dictionary<string, string> attachDic = DashboardHandler.GetAttachment(Url + path.ToString());
                    SaveFileDialog saveDialog = new SaveFileDialog
                    {
                        FileName = GetFileNameFromAttachDic(attachDic, initialFileName)
                    };
                    if (saveDialog.ShowDialog() == DialogResult.OK)
                    {
                        string fullPath = saveDialog.FileName;
                        // SaveAttachment returns null when there is no "Data". The next line then
                        // throws on openAttach.DocID; the catch below logs it and shows no
                        // message.
                        var openAttach = SaveAttachment(docID, attachID, fullPath, attachDic);
                        AddToOpenAttachmentsDic(openAttach);
                        System.Diagnostics.Process.Start(openAttach.Path);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error downloading attachment", ex);
            }
        }

        /// <summary>
        /// A document already tracked has its ID taken out of the queue, so the enqueue at the end
        /// moves it to the most recent position; a new document gets an empty list. A stored entry
        /// with the same AttachID is replaced, otherwise the attachment is appended.
        /// </summary>
        private void AddToOpenAttachmentsDic(OpenAttachment openAttach)
        {            
            if (m_OpenAttachmentDic.ContainsKey(openAttach.DocID))
            {
                Queue<long> tmpQueue = new Queue<long>();
                var arr = m_OpenAttachDocIDsQueue.ToArray();
                for (int j = 0; j < arr.Length; j++)
                {
                    if (arr[j] != openAttach.DocID)
                    {
                        tmpQueue.Enqueue(arr[j]);
                    }
                }
                m_OpenAttachDocIDsQueue = tmpQueue;
            }
            else
            {
                m_OpenAttachmentDic.Add(openAttach.DocID, new List<OpenAttachment>());    
            }

            // Eviction runs before the new ID is enqueued, so the document just added is never the
            // one removed. Example: 50 documents tracked and a 51st arrives; the count is 51,
            // which is over 50, so the oldest is dequeued and removed.
            if (m_OpenAttachmentDic.Keys.Count > MAX_DOCS_OPEN_ATTACHMENTS)
            {
                var docID = m_OpenAttachDocIDsQueue.Dequeue();
                m_OpenAttachmentDic.Remove(docID);
            }

            bool wasAdded = false;
            // Re-downloading the same attachment overwrites its entry with the new path and
            // baseline time instead of adding a duplicate.
            for (int i = 0; i < m_OpenAttachmentDic[openAttach.DocID].Count; i++)
            {
                if (m_OpenAttachmentDic[openAttach.DocID][i].AttachID == openAttach.AttachID)
                {
                    m_OpenAttachmentDic[openAttach.DocID][i] = openAttach;
                    wasAdded = true;
                }
            }
            if (!wasAdded)
            {   
                m_OpenAttachmentDic[openAttach.DocID].Add(openAttach);
            }
            m_OpenAttachDocIDsQueue.Enqueue(openAttach.DocID);
        }

        /// <summary>
        /// Decodes "Data" from base64 and overwrites the chosen file. The last-write time is read
        /// right after writing and becomes the baseline. The name is the last backslash segment, so
        /// "C:\Temp\a.pdf" splits to [C:, Temp, a.pdf] and gives "a.pdf". Returns null for an empty
        /// path, a null dictionary or a missing "Data".
        /// </summary>
        private OpenAttachment SaveAttachment(long docID, long attachID, string fullPath, Dictionary<string, string> attachDic)
        {
            OpenAttachment openAttach = null;
            if (!string.IsNullOrEmpty(fullPath)
                   && attachDic != null
                   && attachDic.ContainsKey("Data"))
            {
                string[] parts = fullPath.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                File.WriteAllBytes(fullPath, System.Convert.FromBase64String(attachDic["Data"]));
                FileInfo info = new FileInfo(fullPath);
                openAttach = new OpenAttachment
                {
                    AttachID = attachID,
                    DocID = docID,
                    FileName = parts[parts.Length - 1],
                    Path = fullPath,
                    OriginalModifiedDate = info.LastWriteTime
                };
            }
            return openAttach;
        }

        /// <summary>
        /// The caller's name wins unless it is empty; then the text after "filename=" in
        /// ContentDisposition is used. Example: "attachment; filename=report.pdf" splits to
        /// ["attachment; ", "report.pdf"] and gives "report.pdf", with any quotes kept.
        /// </summary>
        private string GetFileNameFromAttachDic(Dictionary<string, string> attachDic, string fileName)
        {
            string result = fileName;
            if (string.IsNullOrEmpty(fileName) && attachDic.ContainsKey("ContentDisposition"))
            {
                string disposition = attachDic["ContentDisposition"];
                if (!string.IsNullOrEmpty(disposition))
                {
                    var parts = disposition.Split(new string[] { "filename=" }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length > 1)
                    {
                        result = parts[1];
                    }
                }
            }
            return result;
        }

        private void WebView_JSIsViewer(object sender, JSExtInvokeArgs e)
        {
        }

        private void WebView_LoadCompleted(object sender, LoadCompletedEventArgs e)
        {
            try
            {
                progressBar.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
        }

        /// <summary>
        /// Passes the downloaded file's full path to RunClientIPCCommend, which opens it through
        /// the shell.
        /// </summary>
        private void WebView_DownloadCompleted(object sender, DownloadEventArgs e)
        {
            try
            {
                string url = e.Item.FullPath;
                this.RunClientIPCCommend(url);
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
        }

        void webview_CertificateError(object sender, EO.WebBrowser.CertificateErrorEventArgs e)
        {
            try
            {
                Log.Modal.Warn("Certificate error, the request is not continued");
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
        }
        
        /// <summary>
        /// Popup targets that are absolute http or https go to the shell, which opens the default
        /// browser; anything else is only logged.
        /// </summary>
        private void WebView_NewWindow(object sender, NewWindowEventArgs e)
        {

            try
            {
               var url = e.TargetUrl;
                if (IsExternalWebUrl(url))
                {
                    RunClientIPCCommend(url);
                }
                else
                {
                    Log.Modal.Warn("Viewer is not opening new window url in browser, url is not http or https: " + url);
                }
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
        }

        /// <summary>
        /// On the dev-tools command, the tools go into a form half the browser's size, created once
        /// and reused after that. The find command opens the search form. Only the dev-tools branch
        /// sets e.Handled.
        /// </summary>
        private void WebView_Command(object sender, CommandEventArgs e)
        {
            try
            {
                var browser = (WebView)sender;
                if (e.CommandId == nOpenDevToolsCommand)
                {
                    if ((form == null) || form.IsDisposed)
                    {
                        // Since you're opening a form, store it in a variable!
                        form = new Form()
                        {
                            Width = this.webControl.Width / 2,
                            Height = this.webControl.Height / 2
                        };
                        this.webControl.WebView.ShowDevTools(form.Handle);
                        form.Show();
                        form.FormClosing += form_FormClosing;
                    }
                    else
                    {
                        form.Show();
                        form.Activate();

                    }
                    e.Handled = true;
                }
                if (e.CommandId == nSearchCommand)
                {
                    HandleFindEvent();
                }
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
        }

        /// <summary>
        /// Single shared search window and find session; HandleFindEvent and the search callbacks
        /// create, reuse and clear them.
        /// </summary>
        SearchForm searchForm;
        EO.WebBrowser.FindSession findSession;

        /// <summary>
        /// Creates the search form only when none exists or the old one was disposed, so its
        /// callbacks are wired once per instance.
        /// </summary>
        private void HandleFindEvent()
        {
            if (searchForm == null || searchForm.IsDisposed)
            {
                searchForm = new SearchForm();
                searchForm.SearchTermNext = new Action<string>(SearchTermInWebPageNext);
                searchForm.SearchTermPrev = new Action<string>(SearchTermInWebPagePrev);
                searchForm.OnClose = new Action(OnSearchClose);
            }
            searchForm.Show();
            searchForm.BringToFront();
        }

        /// <summary>
        /// A session starts when none exists or the term changed; starting it locates the first
        /// match. Pressing again with the same term calls Next. Example: "abc" starts a session,
        /// "abc" again moves to the next match, and "abd" stops it and starts a new one.
        /// </summary>
        private void SearchTermInWebPageNext(string term)
        {
            if (this.findSession == null || term != searchTerm)
            {
                if (this.findSession != null)
                {
                    this.findSession.Stop();
                }
                searchTerm = term;
                //Create a find session, then set the Pattern property to the search       
                //pattern the user typed in. If another session already exists,call its       
                //Stop method to end that session.

                this.findSession = this.webControl.WebView.StartFindSession(term, false);
            }
            else
            {
                findSession.Next();
            }
        }

        /// <summary>
        /// Mirrors SearchTermInWebPageNext. A new or changed term starts a fresh session, and only
        /// repeated presses with the same term step back.
        /// </summary>
        private void SearchTermInWebPagePrev(string term)
        {
            if (this.findSession == null || term != searchTerm)
            {
                if (this.findSession != null)
                {
                    this.findSession.Stop();
                }
                searchTerm = term;
                //Create a find session, then set the Pattern property to the search       
                //pattern the user typed in. If another session already exists,call its       
                //Stop method to end that session.

                this.findSession = this.webControl.WebView.StartFindSession(term, false);
            }
            else
            {
                findSession.Previous();
            }
        }

        /// <summary>
        /// Clears both the session and searchTerm, so reopening the search form starts from a new
        /// session.
        /// </summary>
        private void OnSearchClose()
        {
            if (findSession != null)
            {
                findSession.Stop();
                findSession = null;
            }
            searchTerm = "";
        }

        /// <summary>
        /// Cancelling the close and hiding keeps the form and its handle alive, so the dev tools
        /// attached to that handle can be shown again.
        /// </summary>
        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                form.Hide();
                e.Cancel = true;
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
        }

        private void WebView_BeforeNavigate(object sender, EO.WebBrowser.BeforeNavigateEventArgs e)
        {
            try
            {


                var url = e.NewUrl.ToLower();
                if (!string.IsNullOrEmpty(url) && url != "about:blank")
                {
                    if ((!url.Contains("http://") && !url.Contains("https://")) || !IsSelraNiaUrl(url))
                    {
                        if (IsExternalWebUrl(e.NewUrl))
                        {
                            Log.Modal.Warn("Viewer is opening content in browser due to bad dashboard URL (need to start with http:// or https:// and contain dashboard or adminconsole is path), url is: " + url);
                            RunClientIPCCommend(e.NewUrl);
                        }
                        else
                        {
                            Log.Modal.Warn("Viewer is not opening content, url is not http or https: " + url);
                        }
                        e.Cancel = true;

                    }
                }
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
        }

        /// <summary>
        /// Decodes the address before parsing, so a percent-encoded absolute URL is still
        /// recognised; only the http and https schemes pass.
        /// </summary>
        private static bool IsExternalWebUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(HttpUtility.UrlDecode(url), UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Decodes the address again and hands it to Process.Start. On .NET Framework that uses the
        /// shell, which opens the default browser or the associated program; failures are only
        /// logged.
        /// </summary>
        private void RunClientIPCCommend(string url)
        {
            url = HttpUtility.UrlDecode(url);
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception e)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + e);
            }
        }

        /// <summary>
        /// Replaces the default menu with a fixed list. The dev-tools item uses the registered id
        /// so that WebView_Command handles it; the other ids are passed through as they are.
        /// </summary>
        private void WebView_BeforeContextMenu(object sender, BeforeContextMenuEventArgs e)
        {
            try
            {
                e.Menu.Items.Clear();
                e.Menu.Items.Add(new EO.WebBrowser.MenuItem("Cut", 112));
                e.Menu.Items.Add(new EO.WebBrowser.MenuItem("Copy", 113));
                e.Menu.Items.Add(new EO.WebBrowser.MenuItem("Paste", 114));
                e.Menu.Items.Add(EO.WebBrowser.MenuItem.CreateSeparator());
                e.Menu.Items.Add(new EO.WebBrowser.MenuItem("Reload", 103));
                e.Menu.Items.Add(EO.WebBrowser.MenuItem.CreateSeparator());
                e.Menu.Items.Add(new EO.WebBrowser.MenuItem("ViewSource", 132));
                e.Menu.Items.Add(new EO.WebBrowser.MenuItem("Open Dev Tools", nOpenDevToolsCommand));
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
        }

        public string GetTitle()
        {
            string title = "SelraNia Viewer";
            try
            {
                var baseUrl = new Uri(Url);
                title += " - " + baseUrl.Host;
            }
            catch (Exception ex)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + ex);
            }
            return title;
        }

        /// <summary>
        /// Moves the shared progress bar and browser into the given form, sets the icon and
        /// maximizes it; a null form is only logged.
        /// </summary>
        public void AddBrowser(Form control)
        {
            try
            {
                if (control != null)
                {
                    Log.Modal.Debug("AddBrowser Started " + control.Name);
                    control.Controls.Add(this.progressBar);
                    control.Controls.Add(this.webControl);
                    control.Icon = SelraNia.Viewer.Logic.Properties.Resources.favicon;
                    control.WindowState = FormWindowState.Maximized;
                    Log.Modal.Debug("AddBrowser Finished " + control.Name);
                }
                else
                {
                    Log.Modal.Debug("AddBrowser, control is null!!!");
                }
            }
            catch (Exception e)
            {
                Log.Modal.Error("Error in " + MethodBase.GetCurrentMethod().Name + "\r\nError:" + e);
            }

        }

        /// <summary>
        /// The Tag starts as "Dashboard", and B_Click reads it to know which address the button
        /// switches to next.
        /// </summary>
        private void AddButton(Form control)
        {
            Button b = new Button();
            b.Text = "מעבר לממשק הדוחות";
            b.Tag = "Dashboard";
            b.Click += new EventHandler(B_Click);
            b.Location = new Point(300, 35);

            b.BackColor = System.Drawing.Color.Transparent;
            b.Font = new Font("Microsoft Sans Serif", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)177);
            b.FlatAppearance.BorderColor = Color.Black;
            b.ForeColor = Color.Black;
            b.Size = new Size(180, 35);

            control.Controls.Add(b);
        }

        private void B_Click(object sender, EventArgs e)
        {
            var b = ((Button)sender);
            if (b.Tag == "Dashboard")
            {
                b.Text = "מעבר לדשבורד";
                b.Tag = "Reporting";
                this._Url = Path.Combine(Url.Substring(0, Url.IndexOf("Dashboard")), "Reporting");
            }
            else
            {
                b.Text = "מעבר לממשק הדוחות";
                b.Tag = "Dashboard";
                this._Url = Path.Combine(Url.Substring(0, Url.IndexOf("Reporting")), "Dashboard");
            }

            webControl.WebView.Url = this.Url;
        }

    }
}
