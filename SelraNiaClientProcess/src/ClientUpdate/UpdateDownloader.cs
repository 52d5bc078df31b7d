/*
 * Finds, fetches and stages client updates on a thread-pool thread. CheckUpdate uses a busy flag
 * to turn away overlapping runs and hands the work to CheckUpdateInternal. That method first
 * reports and deletes any *.err files in the update log folder, and stops for this run if any were
 * found. Otherwise it takes the highest of three versions: the last staged version (stored as XML
 * under the "UpdateInfo" config key), the highest successfully installed version in the registry,
 * and the running assembly's version. It then asks UpdateAPI for the next update above that
 * version. The chosen setup file is downloaded or copied into its own folder, its details are
 * saved back to config, UpdateScheduler writes the Update.xml trigger, and an elevated process
 * also starts the update agent.
 */
namespace SelraNia.Client.Process.ClientUpdate
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Diagnostics;
    using System.Threading;
    using System.Net;

    using Microsoft.Win32;

    using SelraNia.Common;
    using SelraNia.Common.AutoUpdate;
    using SelraNia.Common.Logging;
    using SelraNia.Common.LocalDatabase;
    using SelraNia.Common.DataSets;
    using SelraNia.Common.Helpers;
    using SelraNia.Common.Utilities;

    using SelraNia.Client.Web;
    using SelraNia.Client.Process.Services;
    using SelraNia.Client.Process.Managers;
    using SelraNia.Client.Process.RemoteObjects;

    public class UpdateDownloader
    {
        /// <summary>
        /// Not read inside this class; public for callers that refer to the download task by this
        /// name.
        /// </summary>
        public const string TimerTaskName = "UpdateDownload";
        /// <summary>
        /// Executable that StartUpdateAgent looks for in the client installation folder.
        /// </summary>
        private const string agentFileName = "SelraNia.Client.UpdateAgent.exe";

        /// <summary>
        /// CheckUpdate sets this before queuing work, and every exit path of CheckUpdateInternal
        /// clears it. A call that arrives while a check is running is ignored, not queued.
        /// </summary>
        private bool busy;
        /// <summary>
        /// Version of the running client assembly, read once. It takes part in the minimum-version
        /// comparison, so updates at or below it are never requested.
        /// </summary>
        private readonly Version assemblyVersion;

        // Singleton
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly static UpdateDownloader instance = new UpdateDownloader();

        /// <summary>
        /// Private so the static instance is the only one.
        /// </summary>
        private UpdateDownloader()
        {
            this.assemblyVersion = this.GetType().Assembly.GetName().Version;
        }

        public static UpdateDownloader Instance
        {
            [DebuggerNonUserCode]
            get { return UpdateDownloader.instance; }
        }

        /// <summary>
        /// args is ignored; the signature matches the TaskHandler delegate. The method returns at
        /// once and the check runs asynchronously on the thread pool.
        /// </summary>
        public void CheckUpdate(object[] args)
        {
            if (this.busy)
            {
                return;
            }

            this.busy = true;

            ThreadPool.QueueUserWorkItem(this.CheckUpdateInternal);
        }

        /// <summary>
        /// Returns the setup path of the last staged update from config, or null when nothing has
        /// been stored yet.
        /// </summary>
        public string ReadUpdatePath()
        {
            ClientUpdateInfo info = this.ReadUpdateInfo();

            return (info != null) ? info.ExecutablePath : null;
        }

        #region private members

        private void CheckUpdateInternal(object state)
        {
            bool containsErrors = false;

            Log.ClientLog.Info("Updates discovery started.");

            #region Log update errors

            try
            {
                // Each *.err file is named after an update version and holds that update's error
                // log. An empty file is reported as a successful update.
                string[] fileList = Directory.GetFiles(ClientUpdateInfo.GetLogPath(), "*.err", SearchOption.TopDirectoryOnly);

                // Any file present, even an empty success file, blocks the download step for this
                // run.
                containsErrors = (fileList.Length > 0);

                for (int i = 0; i < fileList.Length; i++)
                {
                    try
                    {
                        string version = Path.GetFileNameWithoutExtension(fileList[i]);
                        DateTime createTime = File.GetCreationTime(fileList[i]);
                        string logText = File.ReadAllText(fileList[i]);
                        bool success = String.IsNullOrEmpty(logText);

                        ClientUpdateHandler.LogUpdate(version, createTime, success, logText);
                        // Deleted only after it was reported, so a file whose reporting throws
                        // stays in place and is retried on the next check.
                        File.Delete(fileList[i]);
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Warn(String.Format("Failed to process error file '{0}'.", fileList[i]), ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // We may fail to log we may have a problem in the logging service/web server
                Log.ClientLog.Error("Failed to log update error.", ex);
            }

            #endregion

            // When every file was reported and deleted, the next check is not blocked again.
            if (containsErrors)
            {
                // We prevent download or install of updates.
                // This will stop update retry to failed updates

                Log.ClientLog.Info("Client was recently updated.");
                // Cleared here because this return comes before the try/finally below that
                // normally resets the flag.
                this.busy = false;
                return;
            }

            try
            {
                Version updateVersion;
                Version installedVersion;
                Version minVersion;

                updateVersion = this.ReadUpdateVersion();
                installedVersion = this.ReadInstalledVersion();
                minVersion = this.GetHighestVersion(this.assemblyVersion, updateVersion, installedVersion);

                bool forceUpdate = false;

                Log.ClientLog.InfoFormat(
                    "Last downloaded/installed versions: '{0}'/'{1}'.",
                    updateVersion,
                    installedVersion);

                // Both conditions must hold. With staged 2.3, installed 2.2 and running 2.1 this
                // branch is taken. If the running assembly is already 2.3 or newer, the staged
                // update is treated as applied.
                if (updateVersion > installedVersion && updateVersion > this.assemblyVersion)
                {
                    // An update was already downloaded, but was not applied.
                    // We chack for local data first, if it has any problem we redownload.

                    Log.ClientLog.Info("Previously downloaded update is still not installed.");

                    ClientUpdateInfo updateInfo = this.ReadUpdateInfo();

                    // The staged setup file still exists, so only the trigger and the agent are
                    // restored, with no server call.
                    if (File.Exists(updateInfo.ExecutablePath))
                    {
                        // We have the actual data, so we just re-enable the scheduler task
                        UpdateScheduler.Enable(updateInfo);
                        Log.ClientLog.Info("Update trigger created successfully.");

                        if (NtAccountHelper.IsAdministrator())
                        {
                            this.StartUpdateAgent();
                            Log.ClientLog.Info("Update agent started successfully.");
                        }

                        this.busy = false;

                        return;
                    }

                    // Data is corrupted, we need to process the file at the end of this method

                    Log.ClientLog.InfoFormat("Downloaded file '{0}' not found.", updateInfo.ExecutablePath);

                    // forceUpdate makes the query below use GetUpdates based on the staged version
                    // itself, instead of GetPending based on the highest known version.
                    minVersion = new Version(updateInfo.SetupDetails.Version);
                    forceUpdate = true;
                }

                Log.ClientLog.InfoFormat("Getting pending/deleted updates for version '{0}'.", minVersion);

                // Retrieves pending updates after the last pending update
                UpdatesDataSet pending
                    = forceUpdate ?
                        UpdateAPI.Instance.GetUpdates(minVersion.Major, minVersion.Minor, minVersion.Build, minVersion.Revision, true) :
                        UpdateAPI.Instance.GetPending(minVersion.Major, minVersion.Minor, minVersion.Build, minVersion.Revision, true);

                // Only the first returned row is used, so the server's ordering decides which
                // update is chosen. A null or empty result leaves the stored info and the trigger
                // untouched.
                if (pending != null && pending.ABUpdates.Count > 0)
                {
                    UpdateInfo info = new UpdateInfo(pending.ABUpdates[0]);
                    // Creates the update's folder as a side effect, before any transfer starts.
                    string localPath = this.CreateLocalPath(info);

                    Log.ClientLog.InfoFormat("Found {0} pending updates.", pending.ABUpdates.Count);
                    Log.ClientLog.InfoFormat("The chosen update is '{0}'.", info.CodeName);

                    // LocatedOnWeb chooses between an HTTP download with the server credentials
                    // and a plain file copy. Both overwrite an existing setup file.
                    if (info.LocatedOnWeb)
                    {
                        Log.ClientLog.InfoFormat("Started downloading '{0}'.", info.UpdateUri.OriginalString);

                        this.DownloadFile(info.UpdateUri.OriginalString, localPath);
                    }
                    else
                    {
                        Log.ClientLog.InfoFormat("Started copying '{0}'.", info.UpdateUri.OriginalString);

                        this.CopyFile(info.UpdateUri.OriginalString, localPath);
                    }

                    Log.ClientLog.InfoFormat("Update was stored locally in '{0}'.", localPath);

                    ClientUpdateInfo updateInfo = new ClientUpdateInfo(SetupInfo.FromUpdateInfo(info), localPath);

                    // Stored only after the file is in place, so a failed transfer leaves the
                    // previous staged info and its version unchanged.
                    this.WriteUpdateInfo(updateInfo);

                    UpdateScheduler.Enable(updateInfo);
                    Log.ClientLog.Info("Update trigger created successfully.");

                    // The agent is launched only from an elevated process; otherwise only the
                    // Update.xml trigger is written.
                    if (NtAccountHelper.IsAdministrator())
                    {
                        this.StartUpdateAgent();
                        Log.ClientLog.Info("Update agent started successfully.");
                    }
                }
                else
                {
                    Log.ClientLog.Info("No pending updates found.");
                }
            }
            catch (Exception ex)
            {
                // Failures while reading versions, querying, transferring or writing all end here.
                // The finally block clears busy so that the next call can try again.
                Log.ClientLog.Error("Failed to retreive update information.", ex);
            }
            finally
            {
                this.busy = false;
            }
        }

        private Version ReadUpdateVersion()
        {
            ClientUpdateInfo info = this.ReadUpdateInfo();

            // A missing record maps to EmptyVersion so the version comparisons still work.
            return (info != null) ? new Version(info.SetupDetails.Version) : ClientUpdateInfo.EmptyVersion;
        }

        /// <summary>
        /// Scans every subkey of the update registry key and collects the Version of each entry
        /// whose Success value parses as true. A missing or unparsable Success counts as false, and
        /// an unparsable Version counts as EmptyVersion. With no key or no successful entry,
        /// EmptyVersion is returned.
        /// </summary>
        private Version ReadInstalledVersion()
        {
            Version topVersion = ClientUpdateInfo.EmptyVersion;
            List<Version> versions = new List<Version>();
            RegistryKey baseKey = ClientUpdateInfo.OpenRegistryKey(false);

            if (baseKey != null)
            {
                foreach (string appName in baseKey.GetSubKeyNames())
                {
                    RegistryKey key = baseKey.OpenSubKey(appName);

                    if (key != null)
                    {
                        object data = key.GetValue("Success", false.ToString());

                        bool success;

                        Boolean.TryParse(data.ToString(), out success);

                        if (success)
                        {
                            data = key.GetValue("Version", ClientUpdateInfo.EmptyVersion.ToString());

                            Version value;

                            try
                            {
                                value = new Version(data.ToString());
                            }
                            catch
                            {
                                value = ClientUpdateInfo.EmptyVersion;
                            }

                            if (value != null)
                            {
                                versions.Add(value);
                            }
                        }

                        // Each subkey is closed whether or not its entry was successful.
                        key.Close();
                    }
                }
            }

            if (versions.Count > 0)
            {
                topVersion = this.GetHighestVersion(versions.ToArray());
            }

            return topVersion;
        }

        private Version GetHighestVersion(params Version[] versions)
        {
            Version top = ClientUpdateInfo.EmptyVersion;

            if (versions != null)
            {
                for (int i = 0; i < versions.Length; i++)
                {
                    if (versions[i] > top)
                    {
                        top = versions[i];
                    }
                }
            }

            return top;
        }

        private ClientUpdateInfo ReadUpdateInfo()
        {
            ClientUpdateInfo updateInfo = null;
            // The key holds the XML written by WriteUpdateInfo. A missing or empty value gives
            // null, which ReadUpdateVersion maps to EmptyVersion.
            string data = ClientDatabase.Config.Read<string>("UpdateInfo", null);

            if (!String.IsNullOrEmpty(data))
            {
                updateInfo = ClientUpdateInfo.FromXml(data);
            }

            return updateInfo;
        }

        private void WriteUpdateInfo(ClientUpdateInfo info)
        {
            ClientDatabase.Config.Write("UpdateInfo", info.ToXml());
        }

        /// <summary>
        /// Builds home path, then the escaped code name as a folder, then the setup file name,
        /// creating the folder when needed. A repeated code name reuses the same folder and file
        /// path.
        /// </summary>
        private string CreateLocalPath(UpdateInfo info)
        {
            ExceptionHelper.ThrowIfArgumentNull(info, "info");

            string updateName = PathEx.EscapeFileName(info.CodeName);
            string path = Path.Combine(ClientUpdateInfo.GetHomePath(), updateName);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = Path.Combine(path, info.SetupFileName);

            return path;
        }

        /// <summary>
        /// The whole response is held in memory before writing, so a failed request does not create
        /// or change the target file.
        /// </summary>
        private void DownloadFile(string source, string target)
        {
            using (WebClient client = new WebClient())
            {
                client.Credentials = ServerAvailability2.Instance.Credentials;

                byte[] bytes = client.DownloadData(source);

                File.WriteAllBytes(target, bytes);
            }
        }

        private void CopyFile(string source, string target)
        {
            File.Copy(source, target, true);
        }

        /// <summary>
        /// Starts the agent without waiting for it. If the file is missing, Process.Start throws,
        /// and CheckUpdateInternal catches and logs the error.
        /// </summary>
        private void StartUpdateAgent()
        {
            string agentFilePath = Path.Combine(
                SelraNiaIpcProcess.ClientSettings.FilesAndFolders.InstallDir, agentFileName);

            System.Diagnostics.Process.Start(agentFilePath);
        }

        #endregion
    }
}
