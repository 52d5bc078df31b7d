/*
 * Resets local SelraNia state in a fixed order. It closes Outlook, Word and the client process,
 * enables the add-in if it is off, and deletes temp folders or the whole app-data folder. It then
 * deletes the local database file, removes a stored generic Windows credential and re-registers
 * Redemption.dll. Progress goes out through SendMessage. Credential removal and COM registration
 * each have their own try, so their failures are reported and the run continues. Any other
 * exception ends the run with one "Error:" message.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using System.IO;
using System.Windows.Forms;
using SelraNia.Client.Utilities.SupportTool.Properties;
using sc = SelraNia.Client.Utilities.SupportTool.Properties.Settings;
using SelraNia.Client.Utilities.SupportTool.Utils;
using System.Runtime.InteropServices;
using SelraNia.Client.Utilities.SupportTool.Reseter;
using SelraNia.Common.LocalDatabase;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class ReseterTool : BaseTool
    {
        public enum CRED_TYPE : int
        {
            GENERIC = 0x1,
            DOMAIN_PASSWORD = 0x2,
            DOMAIN_CERTIFICATE = 0x3,
            DOMAIN_VISIBLE_PASSWORD = 0x4,
            MAXIMUM = 0x5      // Maximum supported cred type
        }

        /// <summary>
        /// P/Invoke to the Windows CredDelete function. SetLastError lets the private CredDelete
        /// wrapper read the failure code after a false return.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "CredDelete", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CredDelete(string target, CRED_TYPE type, int reservedFlag);

        /// <summary>
        /// Deletes only the files directly inside folder; subfolders and the folder itself remain.
        /// A missing folder does nothing.
        /// </summary>
        private void RemoveAllFilesInFolder(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }

            string[] files = Directory.GetFiles(folder);

            foreach (string file in files)
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
        }

        private void RemoveAllSubFoldersAndFolders(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }

            // The recursive delete removes the folder itself with all its content; a locked file
            // throws out to ExecuteTool.
            Directory.Delete(folder, true);
        }

        public override void ExecuteTool()
        {
            try
            {
                SendMessage("Verifying essential applications are closed");

                ProcessKiller pKiller = new ProcessKiller(
                    new List<string>() { "OUTLOOK", "WINWORD", "SelraNia.Client.Process" });

                // When IsOnlyIpcActive is true the processes are killed without asking. Otherwise
                // the user must confirm in a dialog, and any answer other than Yes aborts before
                // anything is deleted.
                if (pKiller.IsOnlyIpcActive == true)
                {
                    pKiller.KillProcesses();
                }
                else
                {
                    // The dialog is skipped when pKiller is already disposed, and the reset then
                    // goes ahead.
                    if (!pKiller.IsDisposed && pKiller.ShowDialog() != DialogResult.Yes)
                    {
                        SendMessage("User aborted operation.");
                        return;
                    }
                }

                SendMessage("Done.");

                #region addin
                SendMessage("Activates SelraNia Addin");

                ActivatorTool activator = new ActivatorTool();

                // The activator runs only when AddinEnabled is exactly 0. The handler is attached
                // just for that run so the activator's messages appear in this tool's output.
                if (activator.AddinEnabled == 0)
                {
                    activator.OnMessage += new ToolMessage(activator_OnMessage);
                    activator.ExecuteTool();
                    // Removing a newly created delegate still detaches the earlier one, because
                    // delegate equality compares target and method.
                    activator.OnMessage -= new ToolMessage(activator_OnMessage);
                }

                SendMessage("Done.");
                #endregion

                #region delete folders
                string tempFolders = (Settings as ReseterSettings).TempFoldersPath.Replace("%appdata%",
                    Environment.GetEnvironmentVariable("appdata"));
                // The database path is read before any folder is deleted. If the database lies
                // inside the deleted folder, the File.Exists check below finds nothing and skips
                // it.
                string localDB = LocalSelraNiaDB.GetFilePath();

                if ((Settings as ReseterSettings).ClearAllFiles)
                {
                    SendMessage("Deleting files from " + tempFolders);

                    // Deletes the entire SelraNia folder recursively, not just the TempFolders
                    // listed in the settings.
                    RemoveAllSubFoldersAndFolders(tempFolders);
                }
                else
                {
                    foreach (string folder in (Settings as ReseterSettings).TempFolders)
                    {
                        SendMessage("Deleting files from " + Path.Combine(tempFolders, folder));
                        RemoveAllFilesInFolder(Path.Combine(tempFolders, folder));
                    }
                }
                #endregion


                #region delete local db
                if (File.Exists(localDB))
                {
                    SendMessage("Deleting Local DB from " + localDB);
                    File.Delete(localDB);
                }
                #endregion


                SendMessage("Done");

                SendMessage("Deleting SelraNia credential store");

                try
                {
                    this.CredDelete();
                    SendMessage("Done");
                }
                catch (Exception ax)
                {
                    SendMessage("Failed: " + ax.Message);
                }

                // get Redemption.dll path and register it
                string redemptionPath = System.Environment.ExpandEnvironmentVariables
                    (Path.Combine((Wow64.Is64BitSystem() &&
                            Wow64.IsWow64Process()) ? "%CommonProgramFiles(x86)%" : "%CommonProgramFiles%",
                            @"Redemption\Redemption.dll"));

                SendMessage("Repairing Redemption registration");

                try
                {
                    // The path uses %CommonProgramFiles(x86)% only when Wow64 reports both a
                    // 64-bit system and a WOW64 process; otherwise it uses %CommonProgramFiles%.
                    // The two calls run in sequence, first with false, then with true.
                    ComRegister.Register(redemptionPath, false);
                    ComRegister.Register(redemptionPath, true);

                    SendMessage("Done");
                }
                catch (Exception ax)
                {
                    SendMessage("Failed: " + ax.Message);
                }
            }
            catch (Exception ex)
            {
                SendMessage("Error: " + ex.Message);
            }
        }

        protected override BaseToolSettings InitNewSettings()
        {
            return new ReseterSettings();
        }

        /// <summary>
        /// Treats success, a null last error, and the code named in the comment below as nothing to
        /// report. Any other Windows error is thrown so that ExecuteTool reports it as "Failed:".
        /// </summary>
        private void CredDelete()
        {
            // attempt to delete credential stored
            if (CredDelete("SelraNiaServerCredentials", CRED_TYPE.GENERIC, 0))
                return;

            // This must run right after the P/Invoke so the last Win32 error still belongs to
            // CredDelete. GetExceptionForHR returns null for a success HRESULT.
            Exception lastError = Marshal.GetExceptionForHR(Marshal.GetHRForLastWin32Error());

            if (lastError == null)
                return;

            COMException lastComEx = lastError as COMException;

            //If the element not exists (file not found) we want do not show errors
            //ElementNotFound = -2147023728;
            if (lastComEx != null && lastComEx.ErrorCode == -2147023728)
                return;

            throw lastError;
        }

        /// <summary>
        /// Forwards the activator's messages to this tool's own listeners.
        /// </summary>
        void activator_OnMessage(string message)
        {
            SendMessage(message);
        }
    }
}
