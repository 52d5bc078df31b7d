/*
 * Installs a pending client update that is described by an Update.xml file. A named mutex allows
 * only one instance to run. Under the SYSTEM account the program runs as a Windows service and
 * does the work on a thread-pool thread; otherwise it does the work synchronously. Update parses
 * the file and requires a logged-on user. It then deletes the file, rejects versions that are not
 * newer than this assembly, asks the user, and runs the setup executable. The outcome is reported
 * through message boxes, the event log, an .err file and registry values.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

using SelraNia.Common.AutoUpdate;
using SelraNia.Common.Utilities;
using SelraNia.Client.Common.Utils;
using SelraNia.Shared.Resources.Messages;
using Microsoft.Win32;
using System.Security.Principal;

namespace SelraNia.Client.UpdateAgent
{
    /// <summary>
    /// Program is both the entry point and the ServiceBase handed to Run. Update calls Stop when it
    /// finishes, so the service lives for a single update attempt.
    /// </summary>
    public class Program : ServiceBase
    {
        private const string mutexName = "498F8C6A-AC58-456e-BFFE-44A60598BBDB";
        private static Mutex mutex = null;

        private static void Main()
        {
            mutex = new Mutex(true, mutexName);
            // If another process already owns the named mutex, the zero-timeout wait returns false
            // immediately and this instance exits without doing anything.
            if (!mutex.WaitOne(0, false))
            {
                mutex.Close();
                return;
            }
            var p = new Program();
            if (p.RunAsService)
            {
                // The work is queued before Run because Run blocks while it dispatches service
                // control. The finally block in Update ends the service.
                p.UpdateAsync();
                Run(p);
            }
            else
            {
                // The state argument is ignored by Update, so null is passed.
                p.Update(null);
            }
        }

        public bool RunAsService
        {
            [DebuggerNonUserCode]
            get { return WindowsIdentity.GetCurrent().IsSystem; }
        }

        public bool UserLoggedOn
        {
            // Any running explorer process counts as a logged-on session, which the message-box
            // prompts need.
            [DebuggerNonUserCode]
            get { return Process.GetProcessesByName("explorer").Length > 0; }
        }

        public void UpdateAsync()
        {
            ThreadPool.QueueUserWorkItem(Update);
        }

        public void Update(object state)
        {
            try
            {
                var culture = GetUserCulture();

                // GetUpdateInfoPath returns null when nothing is found. File.Exists(null) is
                // false, so info stays null and the "no pending update" path is taken.
                var updatePath = GetUpdateInfoPath();
                ClientUpdateInfo info = null;
                if (File.Exists(updatePath))
                {
                    info = InfoBase<ClientUpdateInfo>.FromXml(File.ReadAllText(updatePath));
                }
                if (info == null)
                {
                    LogMessage("No pending update found.", EventLogEntryType.Information);
                    return;
                }
                // This is checked before the delete, so the file survives for a later run when
                // nobody is logged on.
                if (!UserLoggedOn)
                {
                    LogMessage("No user logged on currently.", EventLogEntryType.Information);
                    return;
                }
                // Because the file is deleted before the version check and the prompt, a declined
                // or failed update is not found again unless the file is rewritten.
                File.Delete(updatePath);
                if (new Version(info.SetupDetails.Version) <= GetType().Assembly.GetName().Version)
                {
                    LogMessage(string.Format("Update '{0}' is out-of-date.", info.SetupDetails.Version), EventLogEntryType.Warning);
                    WriteErrorToRegistry(info, null);
                    return;
                }

                LogMessage(string.Format("Pending update is '{0}'.", info.SetupDetails.CodeName), EventLogEntryType.Information);

                Exception error = null;
                int exitCode = 0;
                if (PromtForPendingUpdate(info, culture))
                {
                    try
                    {
                        exitCode = StartProcess(info.ExecutablePath);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    // A zero exit code is success. Any other code, such as 2, becomes an error
                    // that carries that code.
                    if (error == null && exitCode != 0)
                        error = new Exception(string.Format("Setup has exited with code {0}.", exitCode));

                    if (error == null)
                    {
                        LogMessage("SelraNia was updated.", EventLogEntryType.Information);
                        MessageBox.Show(string.Format(ClientUpdate.ResourceManager.GetString("UpgradeSuccess", culture), info.SetupDetails.Version),
                            AssemblyData.Instance.Product, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        LogMessage(error.Message, EventLogEntryType.Warning);
                        MessageBox.Show(string.Format(ClientUpdate.ResourceManager.GetString("UpgradeFailure", culture), info.SetupDetails.Version),
                            AssemblyData.Instance.Product, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    // The .err file is written on success too, with empty contents.
                    WriteErrorToFile(info, error);
                    WriteErrorToRegistry(info, error);
                }
                else
                {
                    LogMessage("User cancelled the update.", EventLogEntryType.Information);
                }
            }
            catch (Exception e)
            {
                // Parsing, file and registry failures from any step above end up here.
                LogMessage(e.Message, EventLogEntryType.Error);
                MessageBox.Show(e.Message, AssemblyData.Instance.Company, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                // The finally block runs on every early return as well, so the mutex is closed and
                // the service is stopped even when there is nothing to install.
                if (mutex != null)
                    mutex.Close();
                if (RunAsService)
                    Stop();
            }
        }

        private CultureInfo GetUserCulture()
        {
            var lang = IpcProxyHelper.ClientSettings.UI.Language;
            try
            {
                return new CultureInfo(lang);
            }
            catch (Exception e)
            {
                LogMessage(e.Message, EventLogEntryType.Warning);
                // An unknown language name falls back to a fixed culture identifier after logging
                // the exception.
                return new CultureInfo(1033);
            }
        }

        private void LogMessage(string message, EventLogEntryType entryType)
        {
            try
            {
                // Exceptions from writing the event log are swallowed, so a logging failure cannot
                // abort the update.
                EventLog.WriteEntry("SelraNia Update", message, entryType);
            }
            catch (Exception)
            {
            }
        }

        private int StartProcess(string path)
        {
            int exitCode = 0;
            using (var process = Process.Start(path))
            {
                // This blocks until the setup program exits, so the result message is shown
                // afterwards.
                process.WaitForExit();
                exitCode = process.ExitCode;
                process.Close();
            }
            return exitCode;
        }

        private string GetUpdateInfoPath()
        {
            // The service searches only the top level of the home folder, while an interactive run
            // also searches subfolders. The first entry returned is used.
            string[] files = Directory.GetFiles(ClientUpdateInfo.GetHomePath(), "Update.xml",
                RunAsService ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories);
            if (files.Length == 0)
                return null;
            return files[0];
        }

        private bool PromtForPendingUpdate(ClientUpdateInfo info, CultureInfo culture)
        {
            // Only a Yes answer returns true. Any other answer counts as declining.
            return MessageBox.Show(string.Format(ClientUpdate.ResourceManager.GetString("UpgradePrompt", culture), info.SetupDetails.Version),
                AssemblyData.Instance.Company, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private void WriteErrorToFile(ClientUpdateInfo info, Exception error)
        {
            string path = ClientUpdateInfo.GetLogPath();
            string fileName = info.SetupDetails.CodeName + ".err";
            string filePath = Path.Combine(path, fileName);
            string message = error == null ? string.Empty : error.Message;
            File.WriteAllText(filePath, message);
        }

        private void WriteErrorToRegistry(ClientUpdateInfo info, Exception error)
        {
            RegistryKey key = ClientUpdateInfo.OpenRegistryKey(info, true);
            // A missing value defaults to "0". An unparseable value leaves retries at 0, so it is
            // stored as 1. A stored 2 becomes 3.
            string value = key.GetValue("Retries", "0").ToString();
            int retries;
            int.TryParse(value, out retries);
            retries++;

            key.SetValue("Retries", retries);
            key.SetValue("Version", info.SetupDetails.Version);
            key.SetValue("Success", error == null);
            key.Close();
        }
    }
}
