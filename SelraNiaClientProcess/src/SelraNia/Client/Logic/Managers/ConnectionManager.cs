using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process;
using SelraNia.Client.Process.Helpers;
using SelraNia.Client.Process.Services;
using SelraNia.Client.UI.ServerAvailability;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Logic.Managers
{
    /// <summary>
    /// Manages the connection of the application to the server.
    /// </summary>
    class ConnectionManager : IConnectionManager
    {
        #region Construction.
        private SelraNia.Client.UI.ServerAvailability.ConnectionStatusDialog m_connectionDialog;
        private bool m_restarting = false;
        private Thread m_connectThread;

        /// <summary>
        /// No creation, private only.
        /// </summary>
        private ConnectionManager()
        {
            // The singleton is never disposed, so these subscriptions last for the lifetime of the
            // process.
            ServerAvailability2.Instance.ConnectionStatusChanged += Availability_ConnectionChanged;
            ServerAvailability2.Instance.RestartRequired += Availability_RestartRequired;
        }

        private ConnectionStatusDialog ConnectionDialog
        {
            get
            {
                if (m_connectionDialog == null)
                {
                    m_connectionDialog = new ConnectionStatusDialog();
                    // Subscribes only once, at creation, so each dialog instance raises its
                    // ConnectionAction to this manager exactly once per user choice.
                    ConnectionDialog.ConnectionAction += connectionDialog_ConnectionAction;
                }
                return m_connectionDialog;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Changes in connection status.
        /// </summary>
        public event EventHandler ConnectionStatusChanged;
        #endregion

        #region Instance
        /// <summary>
        /// There is only one instance of the connection manager.
        /// </summary>
        private static readonly ConnectionManager connManger = new ConnectionManager();
        
        /// <summary>
        /// Singleton
        /// </summary>
        public static ConnectionManager Instance
        {
            [DebuggerNonUserCode]
            get { return connManger; }
        }
        #endregion
        
        #region Event listeners
        /// <summary>
        /// Listen for connection change events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Availability_ConnectionChanged(object sender, EventArgs e)
        {
            //If the dialog is open, update it
            if (ConnectionDialog != null && ConnectionDialog.Visible)
            {
                Show();
            }
            // Pass on the event to those listening to us
            OnConnectionChanged(sender, e);
        }

        /// <summary>
        /// A restart is required.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Availability_RestartRequired(object sender, EventArgs e)
        {
            // Guards against re-entry while a restart is under way, because Application.Restart
            // can raise further events before the process exits.
            if(m_restarting)
            {
                return;
            }
            
            Log.ClientLog.Debug("Application restart required.");
            // A RestartInterval of zero or less turns automatic restarts off entirely.
            if (IpcProxyHelper.ClientSettings.Network.RestartInterval > 0)
            {
                using (var proc = System.Diagnostics.Process.GetCurrentProcess())
                {
                    // Uptime is measured from the process start time, so a restart request within
                    // the first RestartInterval hours is logged but ignored; for example, with an
                    // interval of 24, a process started 30 hours ago restarts and one started 10
                    // hours ago does not.
                    TimeSpan uptime = DateTime.Now.Subtract(proc.StartTime);
                    Log.ClientLog.DebugFormat("Application uptime: {0}.", uptime);
                    if (uptime.TotalHours > IpcProxyHelper.ClientSettings.Network.RestartInterval)
                    {
                        Log.ClientLog.Info("Application is restarting...");
                        m_restarting = true;
                        try
                        {
                            Application.Restart();
                        }
                        catch (Exception ex)
                        {
                            Log.ClientLog.Error("Application restart failed.", ex);
                        }
                        finally
                        {
                            // Cleared in every case, so that after a failed restart a later
                            // request can try again.
                            m_restarting = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region Connection
        /// <summary>
        /// A connection dialog was notifying us of a decision
        /// </summary>
        /// <param name="e"></param>
        void connectionDialog_ConnectionAction(object sender, UI.ServerAvailability.ConnectionEventArgs e)
        {
            switch (e.ConnectionAction)
            {
                case UI.ServerAvailability.ConnectionAction.Connect:
                    Connect();
                    break;
                case UI.ServerAvailability.ConnectionAction.Disconnect:
                    ForceDisconnect();
                    break;
                case UI.ServerAvailability.ConnectionAction.Cancel:
                    Cancel();
                    break;
            }
        }

        /// <summary>
        /// Notify any listeners that connection has changed.
        /// </summary>
        void OnConnectionChanged(object sender, EventArgs e)
        {
            if (ConnectionStatusChanged != null)
            {
                // The sender and arguments received are replaced, so listeners always see this
                // manager as the source.
                ConnectionStatusChanged(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Connect to the server in a background thread.
        /// </summary>
        public void Connect()
        {
            // If the connection dialog is open - show that we are connecting
            if (ConnectionDialog.Visible)
            {
                // The error text is empty because a fresh attempt is starting, and any earlier
                // error no longer applies.
                ConnectionDialog.SafeShow(new ConnectionStatusAndError(ConnectionStatus.Connecting,
                                                                       ClientConnectionMode.Online,
                                                                       String.Empty));
            }

            // A new thread is started on every call, and m_connectThread keeps only the latest
            // one, so calling again while a connect is running starts a second, concurrent
            // attempt.
            m_connectThread = new Thread(ConnectInThread);
            m_connectThread.Name = "CONNECT_THREAD";
            // A background thread does not keep the process alive, so a pending connect cannot
            // block application exit.
            m_connectThread.IsBackground = true;
            m_connectThread.Start();
        }

        /// <summary>
        /// Connect in a background thread.
        /// </summary>
        /// <param name="state"></param>
        void ConnectInThread(Object state)
        {
            try
            {
                // New threads do not inherit the UI culture, so it is set before connecting so
                // that any messages produced use the user's language.
                SelraNiaIpcProcess.SetCultureInfo();
                ServerAvailability2.Instance.Connect(false);

            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, because an unhandled exception on this
                // thread would end the whole process.
                Log.ClientLog.Error("Error occured on ConnectThread.", e);
            }

        }

        /// <summary>
        /// User force disconnect.
        /// </summary>
        private void ForceDisconnect()
        {
            ServerAvailability2.Instance.ForceDisconnect();
        }

        /// <summary>
        /// User selected cancel.
        /// </summary>
        private void Cancel()
        {
            Close();
        }

        /// <summary>
        /// Disconnect from the server manually.
        /// </summary>
        public void Disconnect()
        {
            ServerAvailability2.Instance.Disconnect();
        }
        #endregion
        #region Connection Dialog
        /// <summary>
        /// Close.
        /// </summary>
        public void Close()
        {
            ConnectionDialog.SafeClose();
        }


        #endregion

        /// <summary>
        /// The current UI Culture has changed - ie the application language has changed.
        /// </summary>
        public void UICultureChanged()
        {
            // Close any existing dialogs so they can be reopened with the new locale.
            if (m_connectionDialog != null && m_connectionDialog.Created)
            {
                Close();
            }
        }

        /// <summary>
        /// The full connection status.
        /// </summary>
        public ConnectionStatusAndError FullStatus
        {
            [DebuggerNonUserCode]
            get
            {
                return new ConnectionStatusAndError(ServerAvailability2.Instance.Status,
                                                               ConnectionHelper.ClientConnectionModeStatus,
                                                               ServerAvailability2.Instance.Error);
            }
        }

        /// <summary>
        /// Show any necessary UI elements.
        /// </summary>
        public void Show()
        {
            // A dialog built under a different culture cannot be retranslated, so it is closed,
            // disposed and dropped, and the ConnectionDialog getter below builds a fresh one under
            // the user's culture.
            if (ConnectionDialog.CurrentCultureInfo != SelraNiaIpcProcess.UserCultureInfo)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = SelraNiaIpcProcess.UserCultureInfo;
                // The field is used directly here because the getter would have created the dialog
                // if it were null.
                m_connectionDialog.Close();
                m_connectionDialog.Dispose();
                m_connectionDialog = null;
            }
            ConnectionDialog.SafeShow(FullStatus);
        }

        /// <summary>
        /// Is the client currently connected.
        /// </summary>
        public bool IsConnected()
        {
            // Asking for the status while disconnected has a side effect: the connection dialog is
            // shown.
            if (FullStatus.Status != ConnectionStatus.Connected)
            {
                Show();
                return false;
            }
            return true;
        }
    }
}
