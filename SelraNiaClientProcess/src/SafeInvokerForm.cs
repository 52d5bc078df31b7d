using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using SelraNia.Client.API;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Helpers;
using SelraNia.Client.Process.Services;
using SelraNia.Common;
using SelraNia.Common.Config;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;

using Microsoft.Win32;

namespace SelraNia.Client.Process
{
    public partial class SafeInvokerForm : Form, ISynchronizeInvoke
    {
        /// <summary>
        /// Windows message sent when the user session is about to end.
        /// </summary>
        const int WM_QUERYENDSESSION = 0x11;

        /* Private fields */
        private SelraNiaIpcProcess m_ipcProcess;
        private ComponentResourceManager m_resources;
        /// <summary>
        /// Makes the session-end disposal in WndProc run once, even if the message arrives again.
        /// </summary>
        private bool m_sessionEnded;
        /// <summary>
        /// Last status rendered by UpdateDisplayedStatus; the ping handler compares against it to
        /// decide whether a refresh is due.
        /// </summary>
        private ConnectionStatus _currentlyDisplayedStatus;
        /// <summary>
        /// Maps each connection status to the name of its tray icon resource; filled in Init, and a
        /// status with no entry makes SetIconStatus throw and so kill the IPC processes.
        /// </summary>
        private Dictionary<ConnectionStatus, string> m_connectionStatusDetails = new Dictionary<ConnectionStatus, string>();
        /// <summary>
        /// Stays unset until Load has run, which holds off ISynchronizeInvoke callers until the
        /// window handle exists and the message loop is pumping.
        /// </summary>
        private ManualResetEvent m_loadWaitHandle = new ManualResetEvent(false);
        /// <summary>
        /// Time of the last kill round; MinValue lets the first KillIPCProcess call act at once.
        /// </summary>
        private DateTime _LastKillTime = DateTime.MinValue;

        /* Constructor */
        public SafeInvokerForm()
        {
            InitializeComponent();
            Text = "SelraNia Invoker Form";
            Load += SafeInvokerForm_Load;
            // The tray menu's only item closes this form, which ends Application.Run in Main.
            notifyIconSA.ContextMenu = new ContextMenu(
                new[]
                {
                    new MenuItem(Properties.Resources.SA_CLOSE, (cSender, cE) =>  { Close(); })
                }
            );
        }

        /* Public methods */
        public void Init()
        {
            // The exit handlers remove the tray icon so it does not linger after the process ends;
            // the two exception handlers only log.
            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.ApplicationExit += Application_ApplicationExit;
            Application.ThreadException += Application_ThreadException;

            m_resources = new ComponentResourceManager(typeof(SafeInvokerForm));
            m_connectionStatusDetails.Add(ConnectionStatus.Connected, "ConnectionGreen");
            m_connectionStatusDetails.Add(ConnectionStatus.Connecting, "ConnectionYellow");
            m_connectionStatusDetails.Add(ConnectionStatus.Disconnected, "ConnectionRed");
            // The icon shows Disconnected until the first real status is rendered; the icon map
            // must be filled before this call.
            SetIconStatus(ConnectionStatus.Disconnected);

            FormClosing += SafeInvokerForm_FormClosing;

            // Must exist before the status handlers run, because UpdateDisplayedStatus does
            // nothing while m_ipcProcess is null.
            m_ipcProcess = new SelraNiaIpcProcess(this);

            ConnectionManager.Instance.ConnectionStatusChanged += Instance_ConnectionStatusChanged;

            // ServerAvailability class may subscribe to the ConnectionStatusChanged event BEFORE us,
            // while its handler depends on data displayed by ours. Therefore we also subscribe to Ping.
            ServerAvailability2.Instance.ServerPing += ServerAvailability2_ServerPing;

            ConnectionManager.Instance.Connect();

            SelraNiaIpcProcess.SetCultureInfo();

            // Renders the current status at once instead of waiting for the next change event.
            Instance_ConnectionStatusChanged(this, EventArgs.Empty);

            // Preload GUI to reduce subsequent app start time
            if (IpcProxyHelper.ClientSettings.UI.EnableGUIPreload)
            {
                try
                {
                    long processId;
                    var form = CDocManager.Instance.CreateWarmupForm(long.MaxValue, SelraNia.Common.Types.DocTypeEnum.Task, Common.View.ViewType.Outlook, out processId) as View.BaseForm;
                    if (form == null)
                    {
                        Log.ClientLog.Warn("Failed to create invisible view.");
                        // Returning here only skips the rest of the preload; Init has nothing
                        // after this block.
                        return;
                    }

                    form.ForceCreateHandle();
                    // Creates handles for the whole control tree of the view, not just the form
                    // itself.
                    CreateControlHandle(form);
                    Log.ClientLog.WarnFormat("Invisible view created (hWnd: {0}).", form.Handle);
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Warn("Failed to preload GUI.", ex);
                }
            }
        }

        /// <summary>
        /// Hides and disposes the tray icon as the process exits; if that throws, the IPC processes
        /// are killed instead.
        /// </summary>
        void CurrentDomain_ProcessExit(object sender, System.EventArgs e)
        {
            try
            {
                notifyIconSA.Visible = false;
                notifyIconSA.Dispose();
            }
            catch (Exception exc)
            {
                KillIPCProcess();
                Log.ClientLog.Error("CurrentDomain_ProcessExit - killed IPC", exc);
            }
        }

        /// <summary>
        /// Same cleanup as CurrentDomain_ProcessExit, run when the application's message loop
        /// exits.
        /// </summary>
        void Application_ApplicationExit(object sender, System.EventArgs e)
        {
            try
            {
                notifyIconSA.Visible = false;
                notifyIconSA.Dispose();
            }
            catch (Exception exc)
            {
                KillIPCProcess();
                Log.ClientLog.Error("CurrentDomain_ProcessExit - killed IPC", exc);
            }
        }

        /// <summary>
        /// Calls the protected Control.CreateHandle through reflection for each control without a
        /// handle, then recurses into its children, so every control in the tree gets a native
        /// window. GetMethod on the runtime type finds this protected method inherited from
        /// Control.
        /// </summary>
        void CreateControlHandle(System.Windows.Forms.Control control)
        {
            if (!control.IsHandleCreated)
            {
                control
                    .GetType()
                    .GetMethod("CreateHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(control, null);
            }

            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                CreateControlHandle(child);
            }
        }

        /* Private methods */
        private void SetNotifyIconText(string text)
        {
            try
            {
                // A null text throws here and, like any failure below, is caught and ends in
                // KillIPCProcess.
                ExceptionHelper.ThrowIfArgumentNull(text, "text");

                // SET INDICATOR MESSAGE
                if (text.Length >= 64)
                {
                    // NotifyIcon.Text accepts at most 63 characters, so a text of 64 or more is
                    // cut to its first 62, trimmed, plus an ellipsis. Example: 70 characters
                    // become 62 characters plus '…', 63 in all.
                    text = text.Substring(0, 62).Trim() + "…";
                }

                // The text redraws the tray image, as the icon does in SetIconStatus: both are set under its lock.
                lock (notifyIconSA)
                notifyIconSA.Text = text;
            }
            catch (Exception exp)
            {
                KillIPCProcess();

                Log.ClientLog.Error("SetNotifyIconText - killed IPC", exp);
            }
        }

        private delegate void SetIconStatusDelegate(ConnectionStatus status);

        private void SetIconStatus(ConnectionStatus status)
        {
            try
            {
                // Calls from other threads are re-run synchronously on the UI thread;
                // InvokeRequired is false before the handle exists, so early calls run on the
                // caller's own thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new SetIconStatusDelegate(SetIconStatus), status);
                    return;
                }

                if (notifyIconSA != null)
                {
                    // Before the handle exists a status can come from two threads at once; the
                    // icon's image must not be swapped by both together.
                    lock (notifyIconSA)
                    notifyIconSA.Icon = (Icon)Properties.Resource.ResourceManager.GetObject(m_connectionStatusDetails[status]);
                }
            }
            catch (Exception exp)
            {
                KillIPCProcess();
                Log.ClientLog.Error("SetIconStatus - killed IPC", exp);
            }
           
        }

        /// <summary>
        /// Command failures are logged and dropped, so a bad WM_COPYDATA message never throws out
        /// of WndProc.
        /// </summary>
        private void TryExecuteCommand(string command)
        {
            try
            {
                ExecuteCommand(command);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(string.Format("Failed to execute command '{0}'.", command), ex);
            }
        }

        private void ExecuteCommand(string command)
        {
            if (string.IsNullOrEmpty(command)) return;
            if (!command.StartsWith("selrania://", StringComparison.OrdinalIgnoreCase)) return;
            var parts = command.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3) return;
            long userAccountID = -1;
            long entityID = -1;
            if (!long.TryParse(parts[1], out userAccountID)) return;
            if (!long.TryParse(parts[2], out entityID)) return;
            if (userAccountID == -1)
            {
                userAccountID = SelraNiaIpcProcess.UserAccountID;
            }
            ((IClientAPI)ABClientAPI.IpcProxy).EntityAPI.Open(userAccountID, entityID);
        }

        private void SafeInvokerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The icon is hidden first so it disappears even if disposing the IPC process
                // fails or takes time.
                notifyIconSA.Visible = false;

                try
                {
                    Log.ClientLog.Debug("--> SafeInvokerForm_FormClosing started");

                    // Closes not started by the user wait before the IPC process is disposed.
                    if (e.CloseReason != CloseReason.UserClosing)
                    {
                        Log.ClientLog.Debug(string.Format("Closing reason: {0}. Delay for an one second", e.CloseReason.ToString()));
                        System.Threading.Thread.Sleep(2000);
                    }
                    m_ipcProcess.Dispose();

                    Log.ClientLog.Debug("--> SafeInvokerForm_FormClosing finished");
                }
                catch (Exception exc)
                {
                    Log.ClientLog.Error("Error occured 'SafeInvokerForm_FormClosing'", exc);
                }
            }
            catch (Exception exp)
            {
                // Reached only when hiding the icon or the inner catch's logging throws; failures
                // of Dispose are handled by the inner catch.
                KillIPCProcess();
                Log.ClientLog.Error("SafeInvokerForm_FormClosing - killed IPC", exp);
            }
           
          
		}
		
        private void SafeInvokerForm_Load(object sender, EventArgs e)
        {
            // Releases waiting ISynchronizeInvoke callers; Load runs once the handle exists, when
            // Application.Run first shows the form.
            m_loadWaitHandle.Set();

            // Force to hide the form after loaded.
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged; ;
            // Hides the form right after its first show, leaving only the tray icon.
            this.Hide();
        }

        void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {

            // On resume from standby or hibernation the form is closed, which ends the message
            // loop and Main.
            if (e.Mode == PowerModes.Resume)
            {
                Log.ClientLog.Debug("Resuming from Hibernation or StandBy - Rastarting IPC");
               Close();
            }
        }

        protected override void WndProc(ref Message m)
        {

            switch (m.Msg)
            {
                case WM_QUERYENDSESSION:
                    if (!m_sessionEnded)
                    {
                        m_sessionEnded = true;
                        Log.ClientLog.Info("Session_Ended...");
                        m_ipcProcess.Dispose();
                    }
                    break;
                case Win32ApiHelper.WM_COPYDATA:
                    // The sender's COPYDATASTRUCT is read from LParam and its lpData taken as the
                    // command string.
                    var data = (Win32ApiHelper.COPYDATASTRUCT)m.GetLParam(typeof(Win32ApiHelper.COPYDATASTRUCT));
                    TryExecuteCommand(data.lpData);
                    break;
            }

            // Every message, handled above or not, still goes to the base handler.
            base.WndProc(ref m);
        }

        /* EVENTS */

        private void ServerAvailability2_ServerPing(object sender, Common.EventArgs<bool> e)
        {
            var server2IsAvailable = e.Argument;
            // && binds tighter than ||, so a refresh happens only when the ping disagrees with
            // what is shown. Example: displayed Connecting and a successful ping trigger a
            // refresh; displayed Connected and a successful ping do not.
            if (server2IsAvailable && _currentlyDisplayedStatus != ConnectionStatus.Connected ||
                !server2IsAvailable && _currentlyDisplayedStatus != ConnectionStatus.Disconnected)
            {
                UpdateDisplayedStatus();
            }
        }

        private void Instance_ConnectionStatusChanged(object sender, EventArgs e)
        {
            UpdateDisplayedStatus();
        }

        private void UpdateDisplayedStatus()
        {
            // Status events arriving before Init created the IPC process are ignored.
            if (m_ipcProcess == null)
                return;

            try
            {
                SelraNiaIpcProcess.SetCultureInfo();

                ConnectionStatusAndError status = ConnectionManager.Instance.FullStatus;


                Log.ClientLog.Debug(string.Format("IpcProc ConnectionStatusChanged: status={0}, error={1}.", status.Status.ToString(), status.Error));

                // SetIconStatus marshals to the UI thread itself, so this method may run on the
                // event's thread.
                SetIconStatus(status.Status);

                string balloonTitle = null;
                string balloonMessage = null;
                string newTooltip = null;

                // A status outside the three cases leaves balloonTitle null, so tooltip and
                // balloon keep their previous text.
                switch (status.Status)
                {
                    case ConnectionStatus.Connected:
                        balloonTitle = Properties.Resources.SA_CONNETED_TITLE;
                        balloonMessage = Properties.Resources.SA_CONNETED_BODY;
                        newTooltip = Properties.Resources.SA_CONNETED_TOOLTIP;
                        break;
                    case ConnectionStatus.Connecting:
                        balloonTitle = Properties.Resources.SA_CONNECTING_TITLE;
                        balloonMessage = Properties.Resources.SA_CONNECTING_BODY;
                        newTooltip = Properties.Resources.SA_CONNECTING_TOOLTIP;
                        break;
                    case ConnectionStatus.Disconnected:
                        balloonTitle = Properties.Resources.SA_DISCONNECTED_TITLE;
                        // The Disconnected texts carry the error on a second line; a tooltip that
                        // grows too long is cut by SetNotifyIconText.
                        balloonMessage = Properties.Resources.SA_DISCONNECTED_BODY + "\n" + status.Error;
                        newTooltip = Properties.Resources.SA_DISCONNECTED_TOOLTIP + "\n" + status.Error;
                        break;
                }

                if (balloonTitle != null)
                {
                    notifyIconSA.BalloonTipTitle = balloonTitle;
                    notifyIconSA.BalloonTipText = balloonMessage;
                    SetNotifyIconText(newTooltip);
                }

                // Recorded even when no text changed, so the ping comparison matches the icon last
                // set.
                _currentlyDisplayedStatus = status.Status;
            }
            catch (Exception exc)
            {
                Log.ClientLog.Debug("Error while handling the ConnectionStatusChanged event.", exc);
                // Any failure here kills the IPC processes of this session, subject to the
                // five-minute throttle.
                this.KillIPCProcess();
            }
        }

        private void KillIPCProcess()
        {
            try
            {
                System.Diagnostics.Process[] procs = SelraNia.Common.Helpers.ProcessHelper.GetProcessInstancesInCurrentSession("SelraNia.Client.Process");
                // Kills only when the last kill round was more than five minutes ago; otherwise
                // the call is logged and skipped. _LastKillTime is updated per killed process, so
                // an empty list leaves the throttle open.
                if (DateTime.Now.AddMinutes(-5) > _LastKillTime)
                {
                    Log.ClientLog.Debug("Killing IPC process Running proccesses count: " + (procs != null ? procs.Length : -1).ToString());
                    foreach (System.Diagnostics.Process proc in procs)
                    {
                        Log.ClientLog.Debug("Killing IPC process with id " + proc.Id);
                        proc.Kill();
                        _LastKillTime = DateTime.Now;
                    }
                }
                else
                {
                    Log.ClientLog.Debug("Skipped IPC process kill " + _LastKillTime.ToString());
                }
            }
            catch (Exception exp)
            {
                Log.ClientLog.Debug("Failed killing IPC process " + exp);
            }
        }

        #region Events
        private void notifyIconSA_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only a left double-click reacts.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                ConnectionManager.Instance.Show();
            }
        }

        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log.ClientLog.Fatal("Fatal Error Occured on IPC process >>>>>Application_ThreadException" + Environment.NewLine, e.Exception);

        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string sessionContent;
            var exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                sessionContent = exception.ToString();
            }
            else
            {
                // ExceptionObject need not be an Exception, so its type and text are logged
                // instead.
                sessionContent = string.Format(" Non CLS compliant exception: Type={0}, String={1}", e.ExceptionObject.GetType(), e.ExceptionObject);
            }
            Log.ClientLog.Fatal("Fatal Error Occured on IPC process >>>>>CurrentDomain_UnhandledException" + Environment.NewLine + sessionContent);

        } 
        #endregion

        /* ISynchronizedInvoke implementations */
        IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, object[] args)
        {
            // Blocks the caller until Load has run, so the delegate is never posted before the
            // message loop is pumping; because Load runs on the UI thread, this must not be called
            // from that thread before Load.
            m_loadWaitHandle.WaitOne();

            return this.BeginInvoke(method, args);
        }

        object ISynchronizeInvoke.Invoke(Delegate method, object[] args)
        {
            // Same wait as BeginInvoke, then runs the delegate synchronously on the UI thread and
            // returns its result.
            m_loadWaitHandle.WaitOne();

            return this.Invoke(method, args);
        }
    }
}
