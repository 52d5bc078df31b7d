/*
 * Starts the hidden IPC host process of the client. Main first makes sure only one such process
 * runs per session, using a named auto-reset event as a turnstile plus a process count or an IPC
 * port probe, and quietly returns otherwise. It then refreshes the tray area, records the file
 * version, and builds and initializes a SafeInvokerForm while holding a named mutex, so two
 * starting processes never initialize at once. The form is run as the message loop; a
 * SettingsException anywhere in a failure's inner-exception chain is shown to the user, any other
 * failure is only logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;

using SelraNia.Client.Common;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Helpers;
using SelraNia.Common;
using SelraNia.Common.Config;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process
{
    /// <summary>
    /// Process-wide registry that holds one object per exact runtime type, reached through the
    /// single static Instance.
    /// </summary>
    public class RemoteObjectsList_OLD
    {
        // Singletone
        private RemoteObjectsList_OLD()
        {
        }
        public static RemoteObjectsList_OLD Instance
        { [System.Diagnostics.DebuggerNonUserCode]get { return instance; } }
        static RemoteObjectsList_OLD()
        {
            // Both static fields are filled once, when the type is first used, so the map exists
            // before any caller can reach Instance.
            objects = new Dictionary<Type, object>();
            instance = new RemoteObjectsList_OLD();
        }

        //Member variables
        private static IDictionary<Type, object> objects;
        private static readonly RemoteObjectsList_OLD instance;

        // Public methods
        public void RegisterRemoteObject(object obj)
        {
            if (obj == null)
                ExceptionHelper.ThrowIfArgumentNull(obj, "obj");

            // The key is the runtime type of obj, not a declared base or interface, so a derived
            // object is found only by asking for its own type.
            var t = obj.GetType();

            // A second object of the same type is rejected instead of replacing the first.
            if (objects.ContainsKey(t))
                throw new RemotingException(string.Format("Remote type '{0}' already registered.", t.ToString()));

            objects.Add(t, obj);
        }
        public T GetRemoteObject<T>()
        {
            // Lookup is by exact type T: registering a Derived instance and asking for Base throws
            // the 'not found' exception.
            var t = typeof(T);
            if (!objects.ContainsKey(t))
                throw new RemotingException(string.Format("Type '{0}' not found.", t.ToString()));

            return (T)objects[t];
        }

    }

    /// <summary>
    /// IPC process container.
    /// </summary>
    static class Program
    {
        /* Private static fields */
        private static System.Threading.Mutex s_invokerLoadMutex;
        /// <summary>
        /// Keeps the single-instance event open for the life of the process once this process
        /// created it, so later starters find an existing event and queue on it.
        /// </summary>
        private static System.Threading.EventWaitHandle s_singleInstanceWaitHandle;


        /* Main entry point */
        [STAThread]
        static void Main()
        {
			System.Threading.Thread.CurrentThread.Name = "IPC_MAIN";

            // A second instance returns here before touching the tray, files or the invoker mutex.
            if (!IsSingleInstance_Synchronized()) return;

            // The tray refresh is best-effort; any failure is ignored so startup continues.
            try
            {
                // Refreshes notification area icons
                NotificationArea.RefreshTrayArea();
            }
            catch (Exception)
            { }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            APIManager.AssemblyName = "SelraNia.Client.Logic";

            // A failed version write is only logged as a warning and does not stop startup.
            try
            {
                WriteFileVersionToFile();
            }
            catch (Exception exception)
            {
                Log.ClientLog.Warn(exception.Message, exception);
            }

            try
            {
                string mutexNameInvokerForm = SynchronizationHelper.GetMutexName(ABMutex.IPC_InvokerLoad, false);

                bool invokerFormMutexCreated;
                // The mutex is named, so it is shared with other processes; WaitOne blocks until
                // no other holder is building its invoker form.
                s_invokerLoadMutex = new System.Threading.Mutex(false, mutexNameInvokerForm, out invokerFormMutexCreated);
                s_invokerLoadMutex.WaitOne();

                SafeInvokerForm form;
                try
                {
                    form = new SafeInvokerForm();
                    form.Init();
                }
                finally
                {
                    // Released in finally so a throwing constructor or Init does not leave other
                    // processes blocked; the exception still reaches the outer catch.
                    s_invokerLoadMutex.ReleaseMutex();
                    s_invokerLoadMutex = null;
                }

                Log.ClientLog.Debug("Invoker initialization complete");


                // A zero-size borderless form with no taskbar entry keeps the message loop running
                // while nothing is visible.
                form.Size = new System.Drawing.Size(0, 0);
                form.ShowInTaskbar = false;
                form.FormBorderStyle = FormBorderStyle.None;

                // Blocks until the form closes; the process then leaves Main.
                Application.Run(form);
            }
            catch (Exception ex)
            {
                // Searches the InnerException chain, so a SettingsException wrapped in other
                // exceptions still gets the user-facing message.
                var settingsException = GetInnerSettingsException(ex);

                if (settingsException != null)
                {
                    System.Windows.Forms.MessageBox.Show("An unexpected error has occurred." + Environment.NewLine + settingsException.Message, "SelraNia");
                }
                else
                {
                    Log.ClientLog.Error("--> Error loading IPC process.", ex);
                }
            }
		}
		
        /* Private methods */
        private static bool IsSingleInstance_Synchronized()
        {
            var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            var currentProcessId = currentProcess.Id;
            bool IsNewHandle;
            string eventName = SynchronizationHelper.GetEventName(ABEvent.IPC_SingleInstance);

            // The event starts unsignaled and auto-resets: the creating process passes straight
            // on, while each later starter blocks in WaitOne until the previous one calls Set,
            // which releases one waiter. The checks therefore run one process at a time.
            var handle = new System.Threading.EventWaitHandle(false, EventResetMode.AutoReset, eventName, out IsNewHandle);
            try
            {
                if (!IsNewHandle)
                {
                    // Here we know that existing process exits.
                    // First wait if that process can be consideder single instance process
                    handle.WaitOne();

                    // Another process created the event first, so the count of same-named
                    // processes decides.
                    if (!IsSingleInstance()) return false;
                }
                else
                {
                    // Where named events are local to a process (Mono), another instance shows
                    // only by the IPC port it holds.
                    if (IsIpcPortTaken()) return false;

                    // Here we know that current process is single instance process.
                    // In order to deceide if IPC process is running
                    // in other E-mail client profile or other Windows account session
                    // we have to store event in self
                    s_singleInstanceWaitHandle = handle;
                }
            }
            finally
            {
                // Set runs on every path, including the early return, so the next waiting starter
                // is never left blocked.
                handle.Set();
            }

            return true;
        }

        private static bool IsSingleInstance()
        {
            // The current process is in this list too, so more than one match means another copy
            // exists.
            var processes = System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName);
            int currentProcessSessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId;

            // In session 0 every same-named process counts, whatever its session.
            if (currentProcessSessionId == 0)
            {
                if (processes.Length > 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            int localProcessCount = 0;

            // Example: three matches, two in the current session 1 (this one included) and one in
            // session 2, give a count of 2, so the result is false.
            for (int i = 0; i < processes.Length; i++)
            {

                if (processes[i].SessionId == currentProcessSessionId)
                {
                    localProcessCount += 1;
                }
            }

            if (localProcessCount > 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens and closes a channel on the IPC process port: that fails while another instance
        /// serves the port.
        /// </summary>
        private static bool IsIpcPortTaken()
        {
            try
            {
                var channel = new System.Runtime.Remoting.Channels.Ipc.IpcServerChannel("SelraNiaIpcProcessProbe", SelraNia.Client.Common.IPC.IpcConstantsManager.ProcessPortName);
                channel.StopListening(null);
                return false;
            }
            catch (Exception)
            {
                // Any exception, not only a port conflict, counts as the port being taken.
                return true;
            }
        }

        private static void WriteFileVersionToFile()
        {
            AddinHelper.WriteIPCFileVersionToAppDataFolder(System.Diagnostics.Process.GetCurrentProcess());
        }

        private static SettingsException GetInnerSettingsException(Exception exception)
        {
            SettingsException settingsException = null;
            // Recursion stops at null and returns the outermost SettingsException met on the way
            // down. Example: an exception wrapping a TargetInvocationException that wraps a
            // SettingsException returns that SettingsException.
            if (exception == null)
            {
                return null;
            }
            if (exception is SettingsException)
            {
                settingsException = exception as SettingsException;
                return settingsException;
            }
            settingsException = GetInnerSettingsException(exception.InnerException);
            return settingsException;
        }
        
    }
}
