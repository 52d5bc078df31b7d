// Stands in for EO.WebBrowser.WebView (Essential Objects' Chromium view). Nothing is rendered:
// setting Url navigates (BeforeNavigate, which may cancel, then LoadCompleted), commands and the
// context menu are raised by the hosting WebControl, and JavaScript extension functions are kept
// by name so that the page side (ExtInvoke, as eoapi.extInvoke) can call them.
using System;
using System.Collections.Generic;
using EO.WebEngine;

namespace EO.WebBrowser
{
    public delegate void JSExtInvokeHandler(object sender, JSExtInvokeArgs e);

    public class WebView
    {
        private const int ReloadCommand = 103;

        private readonly Dictionary<string, JSExtInvokeHandler> _jsExtensions = new Dictionary<string, JSExtInvokeHandler>();
        private string _url = "";
        private BrowserOptions _options = new BrowserOptions();

        public event EventHandler<BeforeContextMenuEventArgs> BeforeContextMenu;
        public event EventHandler<BeforeNavigateEventArgs> BeforeNavigate;
        public event EventHandler<CommandEventArgs> Command;
        public event EventHandler<NewWindowEventArgs> NewWindow;
        public event EventHandler<DownloadEventArgs> DownloadCompleted;
        public event EventHandler<CertificateErrorEventArgs> CertificateError;
        public event EventHandler<LoadCompletedEventArgs> LoadCompleted;

        public Shortcut[] Shortcuts { get; set; }

        /// <summary>The page shown; setting it navigates there unless BeforeNavigate cancels.</summary>
        public string Url
        {
            get { return _url; }
            set
            {
                var args = new BeforeNavigateEventArgs(value);
                BeforeNavigate?.Invoke(this, args);
                if (args.Cancel)
                    return;
                _url = value;
                LoadCompleted?.Invoke(this, new LoadCompletedEventArgs());
            }
        }

        public void SetOptions(BrowserOptions options)
        {
            _options = options;
        }

        public void RegisterJSExtensionFunction(string name, JSExtInvokeHandler handler)
        {
            _jsExtensions[name] = handler;
        }

        /// <summary>Calls a registered JavaScript extension function, as the page's eoapi.extInvoke does.</summary>
        public void ExtInvoke(string name, params object[] arguments)
        {
            JSExtInvokeHandler handler;
            if (!_jsExtensions.TryGetValue(name, out handler))
                throw new ArgumentException("No JavaScript extension function named " + name, "name");
            handler(this, new JSExtInvokeArgs(arguments));
        }

        /// <summary>The stand-in has no developer tools to show in the window.</summary>
        public void ShowDevTools(IntPtr containerWindow)
        {
        }

        public FindSession StartFindSession(string pattern, bool matchCase)
        {
            return new FindSession(pattern, matchCase);
        }

        internal void RaiseCommand(int commandId)
        {
            var args = new CommandEventArgs(commandId);
            Command?.Invoke(this, args);
            if (!args.Handled && commandId == ReloadCommand)
                Url = _url;
        }

        internal Menu RaiseBeforeContextMenu()
        {
            var args = new BeforeContextMenuEventArgs(new Menu());
            BeforeContextMenu?.Invoke(this, args);
            return args.Menu;
        }
    }
}
