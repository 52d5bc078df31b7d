/*
 * Keeps a client host process connected to a separate IPC process reached through remoting,
 * restarting that process when it stops answering. A thread-pool timer ticks every second after a
 * 15 second delay. Each tick sets the thread culture and pings: it reads the connection status,
 * raises SaStatusChanged or ProcessReconnected, and can poll for updates that are raised as
 * NewUpdates. When a ping fails, HandleConnectivityError starts the process if none is running,
 * retries the connection, and kills the instances if the retries fail; kill counters stop the
 * timer once a limit is passed. Session end, environment shutdown or Dispose make every step
 * return early, and Dispose stops the timer.
 */
using System;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;
using System.Threading;
using SelraNia.Common.Logging;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using SelraNia.Common.Helpers;
using SelraNia.Client.Common.Interfaces.IpcProcess.Availability;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings;
using SelraNia.Client.Common.IPC;
using CultureInfo = System.Globalization.CultureInfo;
using SelraNia.Client.Common.Interfaces;
using System.Runtime.Remoting;

namespace SelraNia.Client.Process.Proxy
{
    public class ClientConnector : IDisposable
    {
        /// <summary>
        /// Used to find running instances in the current session; the executable path is built
        /// separately from the registry.
        /// </summary>
        private const string IPC_PROCESS_NAME = "SelraNia.Client.Process";
        /// <summary>
        /// When the host process has this name, every ping returns false at once and no IPC
        /// connection is made.
        /// </summary>
        public const string VS_PROCESS_NAME = "devenv";
        public const string OUTLOOK_PROCESS_NAME = "outlook";
        /// <summary>
        /// Up to 20 attempts with a 500 ms sleep after each failure, so about 10 seconds plus the
        /// time of the calls.
        /// </summary>
        private const int CONNECT_RETRY_COUNT = 20;
        private const int CONNECT_ATTEMPT_INTERVAL = 500;
        /// <summary>
        /// Once 2200 ms have passed, every fifth attempt from the first late one checks the
        /// process; if the threshold is first crossed on attempt 4, checks run on attempts 4, 9, 14
        /// and 19.
        /// </summary>
        private const int ENSURE_PROCESS_WAIT_TIME = 2200;
        private const int ENSURE_PROCESS_ATTEMPT_COUNT = 5;
        /// <summary>
        /// Compared with "greater than", so kills continue until a counter exceeds the limit; both
        /// counters rise on every kill, but only the one matching the host name is checked.
        /// </summary>
        private const int MAX_KILL_COUNT = 20;
        private const int MAX_KILL_COUNT_OUTLOOOK = 100;

        /// <summary>
        /// The first tick comes after 15 seconds, then one every second; overlapping ticks are
        /// skipped through pingInProccess.
        /// </summary>
        private readonly TimeSpan m_connectivityTimerStartTick = new TimeSpan(0, 0, 15);
        private readonly TimeSpan m_connectivityTimerTickInterval = new TimeSpan(0, 0, 1);
        private System.Threading.Timer m_processConnectivityTimer;
        private ConnectionStatusAndError m_connStatusAndError;
        /// <summary>
        /// Static, so at most one ping runs at a time across all connectors in the process; set and
        /// cleared with Interlocked.Exchange.
        /// </summary>
        private static int s_pingRunning;
        /// <summary>
        /// Starts false, so the first successful ping also raises ProcessReconnected.
        /// </summary>
        private bool m_serviceAlive;
        private bool m_checkForUpdates;
        private bool pingInProccess = false;
        private INotifier m_notifier;
        private bool m_sessionEnding;
        private bool m_disposeStarted;
        /// <summary>
        /// Holds the thread running the current tick so Dispose can abort it from another thread.
        /// </summary>
        private Thread m_connectivityThread;
        private int m_killCount = 0;
        private int m_killCountOutlook = 0;
        private string m_processName;

        /// <summary>
        /// Serializes Dispose so two callers cannot both tear down the timer.
        /// </summary>
        private object m_lockObject = new object();

        public ClientConnector()
        {
            Init();
        }

        private void Init()
        {
            m_connStatusAndError = new ConnectionStatusAndError(ConnectionStatus.Disconnected, ClientConnectionMode.Offline, string.Empty);
            // The timer starts in the constructor, so no separate start call is needed.
            m_processConnectivityTimer = new System.Threading.Timer(new TimerCallback(processConnectivityTimer_Tick), null, m_connectivityTimerStartTick, m_connectivityTimerTickInterval);
            // Logoff or shutdown disposes the connector through this handler.
            Microsoft.Win32.SystemEvents.SessionEnding += new SessionEndingEventHandler(SystemEvents_SessionEnding);
            m_processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
        }

        public event EventHandler<EventArgs<ConnectionStatusAndError>> SaStatusChanged;
        public event EventHandler<EventArgs<ChunkUpdate>> NewUpdates;
        public event EventHandler ProcessReconnected;

        /// <summary>
        /// Asks the remote IDelegateAgent for its culture; only if that agent is null does it read
        /// the language from the client settings. If the agent returns a null culture, or no source
        /// works, it falls back to "he-IL". Any exception, such as an unknown culture name, is only
        /// logged and the thread keeps its previous culture.
        /// </summary>
        private void fixThreadLanguege()
        {
            try
            {
                CultureInfo culture = null;
                IDelegateAgent ipc = RemotingHelper.GetObject<IDelegateAgent>();
                if(ipc != null)
                {
                    culture = ipc.GetCurrentCulture;
                    if (culture == null)
                        Log.ClientLog.Debug("@#@#@# no  culture based on IPC Remoting.");
                }
                else
                {
                    Log.ClientLog.Debug("@#@#@# sCannot get delegate info. Trying by absettings");
                    IClientSettingsHandler absettings = RemotingHelper.GetObject<IClientSettingsHandler>();
                    if (absettings != null)
                    {
                        string lang = absettings.ClientSettings.UI.Language;
                        Log.ClientLog.Debug("@#@#@# setting culture based on Absetting. lang = " + lang);
                        culture = new CultureInfo(lang);
                    }
                }

                if (culture != null)
                {
                    // Timer callbacks run on pool threads that may carry any culture, so both the
                    // formatting and UI cultures are set on every tick.
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = culture;
                }
                else
                {
                    Log.ClientLog.Debug("Could not get culture from anywhere..... Setting HE-IL");
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("he-IL");
                }
            }
            catch(Exception ex)
            {
                Log.ClientLog.Debug("Error Setting culture to IPC_CONNECTIVITY thread " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on a pool thread for each timer tick and returns at once if a previous tick on this
        /// instance is still running.
        /// </summary>
        private void processConnectivityTimer_Tick(object state)
        {
            if (!pingInProccess)
            {
                try
                {
                    pingInProccess = true;
                    m_connectivityThread = Thread.CurrentThread;
                    // Pool threads are reused and a thread name can be set only once, so it is set
                    // only when still null.
                    if (Thread.CurrentThread.Name == null)
                        Thread.CurrentThread.Name = "IPC_CONNECTIVITY";
                    fixThreadLanguege();
                    // The result and the cancellation flag are discarded; the outcome shows
                    // through events and the stored status.
                    PingIpcProcess(m_checkForUpdates);
                }
                catch (ThreadAbortException)
                {
                    // Dispose from another thread aborts this thread; the runtime rethrows
                    // ThreadAbortException at the end of this catch, after the finally block runs.
                    Log.ClientLog.Debug("Thread aborted");
                }
                finally { m_connectivityThread = null; pingInProccess = false; }
                
            }
        }

        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            // Set before Dispose so a ping still running sees the flag through DetectShutdown.
            m_sessionEnding = true;
            Dispose();
        }

        public static string IpcProcessName
        {
            [DebuggerNonUserCode]
            get { return IPC_PROCESS_NAME; }
        }

        public ConnectionStatusAndError StatusAndError
        {
            get { return m_connStatusAndError; }
        }

        public bool UpdatesEnabled
        {
            get { return m_checkForUpdates; }
            set { m_checkForUpdates = value; }
        }

        public INotifier Notifier
        {
            set { m_notifier = value; }
        }

        /// <summary>
        /// Only Status is compared, so a change of mode or error text under the same status is
        /// neither stored nor raised. Remoting exceptions propagate, and callers treat them as a
        /// failed connection.
        /// </summary>
        private void CheckProcessConnectivity()
        {
            ConnectionStatusAndError connStatusAndError = RemotingHelper.GetObject<IAvailabilityNotifier>().ConnectionStatusAndError;

            if (connStatusAndError.Status != m_connStatusAndError.Status)
            {
                m_connStatusAndError = connStatusAndError;
                OnSaStatusChanged(m_connStatusAndError);
            }
        }

        /// <summary>
        /// Raises NewUpdates only when the chunk holds at least one entity to update or delete;
        /// null or empty arrays are ignored.
        /// </summary>
        private void CheckForUpdates()
        {
            if (m_disposeStarted)
            { return; }

            ChunkUpdate chunkUpdate = RemotingHelper.GetObject<IUpdateNotifier>().CheckForUpdates();
            
            if (chunkUpdate != null)
            {
                if (
                        (
                            chunkUpdate.EntitiesToUpdate != null && chunkUpdate.EntitiesToUpdate.Length > 0
                        )
                    ||
                        (
                            chunkUpdate.EntitiesToDelete != null && chunkUpdate.EntitiesToDelete.Length > 0
                        )
                    )
                {
                    OnNewUpdates(chunkUpdate);
                }
            }
        }

        /// <summary>
        /// Handlers run synchronously on the connectivity thread, and nothing is raised once
        /// disposal has started.
        /// </summary>
        private void OnSaStatusChanged(ConnectionStatusAndError newConnStatusAndError)
        {
            if (m_disposeStarted)
            { return; }

            if (SaStatusChanged != null)
            {
                SaStatusChanged(this, new EventArgs<ConnectionStatusAndError>(newConnStatusAndError));
            }
        }

        private void OnNewUpdates(ChunkUpdate chunkUpdates)
        {
            if (m_disposeStarted)
            { return; }

            if (NewUpdates != null)
            {
                NewUpdates(this, new EventArgs<ChunkUpdate>(chunkUpdates));
            }
        }

        /// <summary>
        /// An infinite due time and period suspends callbacks without disposing the timer. It does
        /// nothing once disposal has started, which is why Dispose calls it before setting the
        /// flag.
        /// </summary>
        private void StopProcessConnectivityTimer()
        {
            if (m_disposeStarted)
            { return; }

            if (this.m_processConnectivityTimer != null)
            {
                this.m_processConnectivityTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }
        }

        private bool PingIpcProcess(bool checkForUpdates)
        {
            bool cancelled;
            return PingIpcProcess(checkForUpdates, out cancelled);
        }

        /// <summary>
        /// Returns true when connected, or when another ping already holds s_pingRunning (then
        /// cancelled is true). Returns false for a Visual Studio host, on shutdown, or when
        /// recovery fails.
        /// </summary>
        private bool PingIpcProcess(bool checkForUpdates, out bool cancelled)
        {
            cancelled = false;
            if (m_processName == VS_PROCESS_NAME)
            {
                return false;
            }
            if (DetectShutdown())
            {
                return false;
            }

            // Exchange returns the previous value, so a nonzero result means another ping is in
            // progress.
            if (Interlocked.Exchange(ref s_pingRunning, 1) != 0) {
                cancelled = true;
                return true;
            }
            try
            {
                CheckProcessConnectivity();
                // m_serviceAlive is false at start and after every failure, so the event fires on
                // the first success and on each recovery.
                if (!m_serviceAlive && ProcessReconnected != null)
                {
                    ProcessReconnected(this, new System.EventArgs ());
                }
                m_serviceAlive = true;

                if (checkForUpdates)
                {
                    // Updates are polled only when the caller asked for them and a notifier
                    // reports it is ready.
                    if (m_notifier != null && m_notifier.ReadyForUpdates)
                    {
                        CheckForUpdates();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                m_serviceAlive = false;
                Log.ClientLog.Info("Error occurred on ConnectivityTimer handler. " + ex.Message);
                if (!(ex is RemotingException))
                {
                    Log.ClientLog.Debug("Error occurred on ConnectivityTimer handler.", ex);
                }
                // The status is reset without raising SaStatusChanged; the next successful check
                // compares against Disconnected and raises the event if the status differs.
                m_connStatusAndError = new ConnectionStatusAndError(ConnectionStatus.Disconnected, ClientConnectionMode.Offline, "Ipc process unavailable");
                // Recovery runs while s_pingRunning is still 1, so other pings are cancelled until
                // it finishes.
                return HandleConnectivityError();
            }
            finally
            {
                Interlocked.Exchange(ref s_pingRunning, 0);
            }
        }
        
        /// <summary>
        /// Kills every instance in the session. Both counters rise before Kill, so they grow even
        /// when Kill throws; those failures are ignored.
        /// </summary>
        private void KillIPCProcess()
        {
            foreach (System.Diagnostics.Process processInstance in GetIPCProcessInstancesInCurrentSession())
            {
                try
                {
                    Interlocked.Increment(ref m_killCount);
                    Interlocked.Increment(ref m_killCountOutlook);
                    
                    Log.ClientLog.Debug(string.Format("Killing IPC process with id {0}", processInstance.Id));
                    processInstance.Kill();
                }
                catch
                {
                }
            }
        }

        private System.Diagnostics.Process[] GetIPCProcessInstancesInCurrentSession()
        {
            return SelraNia.Common.Helpers.ProcessHelper.GetProcessInstancesInCurrentSession(IPC_PROCESS_NAME);
        }


        /// <summary>
        /// Returns true only when no instance was found and a start was attempted; it does not
        /// check that the start succeeded.
        /// </summary>
        private bool EnsureSingleIPCProcessInstance()
        {
            if (GetIPCProcessInstancesInCurrentSession().Length == 0)
            {
                StartIPCProcessInstance();
                return true;
            }
            else
            {
                Log.ClientLog.Debug("An IPC process instance exists");
            }

            return false;
        }

        /// <summary>
        /// Builds the path from the InstallDir value under HKLM Software\SelraNia\SelraNia. It
        /// pumps messages around a one-second pause, checking for shutdown before and after. After
        /// starting, it waits for input idle, then one retry interval, then for the IPC layer to
        /// load.
        /// </summary>
        private void StartIPCProcessInstance()
        {
            // This text is what the catch blocks log if the registry lookup throws before the path
            // is assigned.
            string ipcProcessFile = "[Cannot fetch file name]";
            try
            {
                Log.ClientLog.Debug("Starting an IPC process instance. Process: " + m_processName);

                ipcProcessFile = Path.Combine(Registry.LocalMachine.OpenSubKey("Software").OpenSubKey("SelraNia").OpenSubKey("SelraNia").GetValue("InstallDir").ToString(), "SelraNia.Client.Process.exe");

                if (DetectShutdown())
                {
                    return;
                }
                Application.DoEvents();
                Thread.Sleep(1000);
                Application.DoEvents();
                if (DetectShutdown())
                {
                    return;
                }
                System.Diagnostics.Process ipcProcess = System.Diagnostics.Process.Start(ipcProcessFile);

                try
                {
                    if (ipcProcess != null)
                    {
                        Log.ClientLog.Debug(string.Format("Process 'Responding'={0}, 'HasExited='{1}", ipcProcess.Responding, ipcProcess.HasExited));
                        Log.ClientLog.Debug("Waiting for idle state.");
                        // WaitForInputIdle throws InvalidOperationException when the process has
                        // no message loop or has exited. That case sets m_sessionEnding, so the
                        // next DetectShutdown reports shutdown unless a notifier overrides the
                        // flag.
                        ipcProcess.WaitForInputIdle();
                        Log.ClientLog.Debug("Finished waiting for idle state.");
                        Thread.Sleep(CONNECT_ATTEMPT_INTERVAL);
                        SelraNia.Client.Common.IPC.IPCHelper.WaitForIPCLoad();
                    }
                    else
                    {
                        Log.ClientLog.Debug("Process could not be started!!!");
                    }

                }
                catch (InvalidOperationException ex)
                {
                    m_sessionEnding = true;
                    Log.ClientLog.Warn("Error while waiting for idle state. 'InvalidOperationException'", ex);
                }
                catch (Exception ex)
                {
                    if (DetectShutdown())
                    { return; }
                    Log.ClientLog.Warn("Error while waiting for idle state.", ex);
                }

            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                Log.ClientLog.Info(string.Format("IpcProcess file name = '{0}'", ipcProcessFile));
                Log.ClientLog.Fatal("Fatal error occured.", ex);
                // Process.Start failures such as a missing file land here. AbortConnectionAttempt
                // stops the timer and throws out of this catch; AttemptRemoteConnection rethrows
                // it and HandleConnectivityError catches it.
                this.AbortConnectionAttempt();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Info(string.Format("IpcProcess file name = '{0}'", ipcProcessFile));
                Log.ClientLog.Error("Error occured while trying to start ipProcess.", ex);
            }
        }

        /// <summary>
        /// Suspends ticking and unwinds through the retry and start calls to
        /// HandleConnectivityError.
        /// </summary>
        private void AbortConnectionAttempt()
        {
            StopProcessConnectivityTimer();
            throw new AbortConncetionAttemptException();
        }

        /// <summary>
        /// Pauses 300 ms and checks for shutdown. It then checks the kill limit, using the larger
        /// Outlook budget when the lower-cased host name contains "outlook". If the limit is not
        /// passed, it ensures an instance exists and tries to connect. For a non-Outlook host whose
        /// m_killCount is 21, 21 &gt; 20 stops the timer and returns false.
        /// </summary>
        private bool HandleConnectivityError()
        {
            try
            {
                Thread.Sleep(300);
                if (DetectShutdown())
                {
                    return false;
                }
                Log.ClientLog.Debug("Connectivity error for process " + m_processName);
                if (m_processName.ToLower().Trim().Contains(OUTLOOK_PROCESS_NAME))
                {
                    if (m_killCountOutlook > MAX_KILL_COUNT_OUTLOOOK)
                    {
                        Log.ClientLog.Debug("Connectivity error exceeded limit " + m_killCountOutlook);
                        StopProcessConnectivityTimer();
                        return false;
                    }
                }
                else if (m_killCount > MAX_KILL_COUNT)
                {
                    Log.ClientLog.Debug("Connectivity error exceeded limit " + m_killCount);
                    StopProcessConnectivityTimer();
                    return false;
                }

                EnsureSingleIPCProcessInstance();

                if (!AttemptRemoteConnection())
                {

                    // Killing the instances after failed retries lets a later tick start a fresh
                    // process.
                    KillIPCProcess();
                    return false;
                }

                return true;
            }
            catch (AbortConncetionAttemptException)
            {
                Log.ClientLog.Debug("Connection attempt was aborted");
            }
            catch (Exception ex)
            {
                Log.ClientLog.Debug("Error while handling connection error.", ex);
            }

            return false;
        }

        /// <summary>
        /// Retries CheckProcessConnectivity until one call does not throw, timing the whole run
        /// with a LoggingTimer. A shutdown seen inside the loop aborts through the exception
        /// instead of counting as a failed attempt.
        /// </summary>
        private bool AttemptRemoteConnection()
        {
            // we assume the calling method is fully enveloped with an exception handler

            bool success = false;
            int attemptNo = 1;
            int startEnsureProccessAttemptNo = 0;
            LoggingTimer loggingTimer = new LoggingTimer();

            for (; attemptNo <= CONNECT_RETRY_COUNT; attemptNo++)
            {
                try
                {
                    if (DetectShutdown())
                    {
                        AbortConnectionAttempt();
                    }

                    if (loggingTimer.ElapsedMilliseconds >= ENSURE_PROCESS_WAIT_TIME)
                    {
                        if (startEnsureProccessAttemptNo == 0)
                        {
                            startEnsureProccessAttemptNo = attemptNo;
                        }

                        if ((attemptNo - startEnsureProccessAttemptNo) % ENSURE_PROCESS_ATTEMPT_COUNT == 0)
                        {
                            Log.ClientLog.Debug(loggingTimer.Continue("Making sure the process is still running on attempt # " + attemptNo));
                            
                            if (EnsureSingleIPCProcessInstance())
                            {
                                // The recursive call restarts the attempt count and the timer, so
                                // a newly started process gets the full retry window.
                                return AttemptRemoteConnection();
                            }

                            SelraNia.Client.Common.IPC.IPCHelper.WaitForIPCLoad();
                        }
                    }

                    CheckProcessConnectivity();

                    // The first call to CheckProcessConnectivity that does not throw counts as
                    // connected.
                    success = true;


                    Log.ClientLog.Info(loggingTimer.End(String.Format("Connected to IPC process on attempt # {0}", attemptNo)));

                    break;
                }
                catch (AbortConncetionAttemptException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Debug("Error thrown from CheckProcessConnectivity the error is:", ex);
                    Thread.Sleep(CONNECT_ATTEMPT_INTERVAL);
                }
            }

            if (!success)
            {
                Log.ClientLog.Warn(loggingTimer.End(string.Format("Connection to IPC process failed", attemptNo)));
            }

            return success;
        }

        /// <summary>
        /// Returns true if shutdown was detected and process is exiting
        /// </summary>
        private bool DetectShutdown()
        {
            // The notifier's value replaces the local flag on every call, so a flag set by the
            // SessionEnding event or ShutDownDetected is cleared when the notifier reports false.
            if (m_notifier != null)
            {
                m_sessionEnding = this.m_notifier.SessionEnding;
            }

            if (m_disposeStarted||m_sessionEnding || System.Environment.HasShutdownStarted)
            {
                Log.ClientLog.Debug(String.Format("Shutdown detected. disposeStarted = {0}, sessionEnding = {1}, Environment.HasShutdownStarted = {2}", m_disposeStarted, m_sessionEnding,System.Environment.HasShutdownStarted));
                // Dispose aborts the connectivity thread only when called from another thread,
                // so on that thread this call returns to the caller.
                Dispose();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entry point for other classes in the assembly; it never polls for updates.
        /// </summary>
        internal bool PingIpcProcess(out bool cancelled)
        {
            return PingIpcProcess(false, out cancelled);
        }

        #region IDisposable implementation
        /// <summary>
        /// Idempotent under m_lockObject. It aborts the connectivity thread only when called from
        /// another thread, suspends the timer before setting m_disposeStarted because the stop is a
        /// no-op afterwards, then disposes the timer.
        /// </summary>
        public void Dispose()
        {
            lock (m_lockObject)
            {
                if (!m_disposeStarted)
                {
                    Log.ClientLog.Debug("Disposing client connector");

                    if (m_connectivityThread != null && m_connectivityThread != Thread.CurrentThread)
                    {
                        try
                        {
                            Log.ClientLog.Debug("Terminating connectivity thread");

                            m_connectivityThread.Abort();
                        }
                        catch
                        { }
                    }

                    Log.ClientLog.Debug("Stopping connectivity timer");

                    StopProcessConnectivityTimer();
                    
                    m_disposeStarted = true;
                    
                    if (m_processConnectivityTimer != null)
                    {
                        Log.ClientLog.Debug("Disposing connectivity timer");

                        m_processConnectivityTimer.Dispose();
                        m_processConnectivityTimer = null;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Only sets the flag without disposing; the next DetectShutdown acts on it unless a
        /// notifier is set, since its value replaces the flag.
        /// </summary>
        internal void ShutDownDetected()
        {
            m_sessionEnding = true;
            Log.ClientLog.Debug("@@-->ShutDownDetected");
        }

        #region embedded class
        /// <summary>
        /// Private marker exception used only to unwind the nested start and retry calls up to
        /// HandleConnectivityError.
        /// </summary>
        private class AbortConncetionAttemptException : System.ApplicationException
        {
            public AbortConncetionAttemptException()
            { }
        }
        #endregion
    }
}
