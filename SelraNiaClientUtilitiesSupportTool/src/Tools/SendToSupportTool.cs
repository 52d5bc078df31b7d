/*
 * Builds a support package. It recreates %temp%\ABSupportCall, runs the system information, server
 * and installed add-in tools, and writes what they send into text files. It then copies
 * ABSettings.xml and two user folders, zips the folder, and either opens an Outlook message with
 * the zip attached or lets the user save it. The sub-tools report only through OnMessage, and the
 * handlers here capture that output into local strings. Any exception stops the sequence at that
 * step with one "Error:" message and leaves the temp folder in place.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using SelraNia.Client.Common.Utils;

namespace SelraNia.Client.Utilities.SupportTool.Tools
{
    public class SendToSupportTool : BaseTool
    {
        /// <summary>
        /// Extensions that CopyDirectory skips. FileInfo.Extension includes the dot and
        /// List.Contains compares case-sensitively, so "x.DB" is still copied.
        /// </summary>
        static List<string> unNeddedFiles = new List<string> { ".db" };

        /// <summary>
        /// Recursive copy that stops at any directory whose path string exactly equals an excluded
        /// entry, so exclusions must be built from the same root as sourceDir. Each subfolder's
        /// name is found by stripping its parent path, so "C:\A\B" gives "B". That subfolder is
        /// created under targetDir and recursed into. File.Copy without overwrite throws on an
        /// existing target, so targetDir must start empty.
        /// </summary>
        private void CopyDirectory(string sourceDir, string targetDir, List<string> excludedDirs)
        {
            if (excludedDirs.Contains(sourceDir))
            {
                return;
            }

            DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceDir);
            // A missing sourceDir throws here, which aborts the whole package.
            FileInfo[] files = sourceDirInfo.GetFiles();

            foreach (FileInfo fileInfo in files)
            {
                if (!unNeddedFiles.Contains(fileInfo.Extension))
                {
                    File.Copy(fileInfo.FullName, Path.Combine(targetDir, Path.GetFileName(fileInfo.FullName)));
                }
            }

            string[] subDirs = Directory.GetDirectories(sourceDir);
            string targetSubDirName = null;
            foreach (string subDir in subDirs)
            {
                targetSubDirName = Path.Combine(targetDir, subDir.Replace(Path.GetDirectoryName(subDir) + Path.DirectorySeparatorChar, ""));
                Directory.CreateDirectory(targetSubDirName);
                CopyDirectory(subDir, targetSubDirName, excludedDirs);
            }
        }

        public override void ExecuteTool()
        {
            try
            {
                SendMessage("Creating a temporary folder");
                string tempFolder = Path.Combine(Environment.GetEnvironmentVariable("temp"), "ABSupportCall");
                
                // Removing the old folder keeps stale files out of the zip and prevents File.Copy
                // collisions with files from an earlier run.
                if (Directory.Exists(tempFolder))
                {
                    Directory.Delete(tempFolder, true);
                }
                Directory.CreateDirectory(tempFolder);
                SendMessage("Done.");

                SendMessage("Fetching system information");
                string sysInfo = string.Empty;
                SystemInformationTool sysInfoTool = new SystemInformationTool();
                // The direct cast works because SendToSupportSettings derives from
                // SystemInformationSettings; any other settings type throws InvalidCastException.
                sysInfoTool.Settings = (SystemInformationSettings)this.Settings;
                // Only the last message SystemInformationTool sends is kept, unlike the server and
                // add-in captures, which append every line.
                sysInfoTool.OnMessage += message =>
                {
                    sysInfo = message;
                };
                sysInfoTool.ExecuteTool();
                SendMessage("Done.");


                SendMessage("Writing system information to a file");
                File.WriteAllText(Path.Combine(tempFolder, "SysInfo.txt"), sysInfo);
                SendMessage("Done.");


                SendMessage("Fetching server information");
                string serverInfo = string.Empty;
                ServerTool serverTool = new ServerTool();
                serverTool.OnMessage += delegate(string message)
                {
                    serverInfo += message + Environment.NewLine;
                };

                // ServerTool catches its own exceptions and sends them as messages, so a server
                // failure ends up inside ServerInfo.txt instead of stopping this run.
                serverTool.ExecuteTool();
                SendMessage("Done.");

                SendMessage("Writing server information to a file");
                File.WriteAllText(Path.Combine(tempFolder, "ServerInfo.txt"), serverInfo);
                SendMessage("Done.");

                SendMessage("Fetching installed addins");
                string installedAddins = string.Empty;
                InstalledAddins installedAddinsTool = new InstalledAddins();
                installedAddinsTool.OnMessage += delegate(string message)
                {
                    installedAddins += message + Environment.NewLine;
                };

                installedAddinsTool.ExecuteTool();
                SendMessage("Done.");

                SendMessage("Writing addins information to a file");
                File.WriteAllText(Path.Combine(tempFolder, "InstalledAddins.txt"), installedAddins);
                SendMessage("Done.");

                SendMessage("Copying ABSettings.xml");
                // copy ABSettings.xml
                string sourceXmlFile = Path.Combine(Settings.SelraNiaInstallDir, "ABSettings.xml");
                string targetXmlFile = Path.Combine(tempFolder, "ABSettings.xml");
                // Throws when ABSettings.xml is missing from the install dir, ending the package
                // before any folder is copied.
                File.Copy(sourceXmlFile, targetXmlFile);
                SendMessage("Done.");

                SendMessage("Copying App Data Settings");

                string targetAppdataFolder = Path.Combine(tempFolder, "AppData");
                string sourceAppdataFolder = Path.Combine(Environment.GetEnvironmentVariable("appdata"), "SelraNia");
                Directory.CreateDirectory(targetAppdataFolder);

                // Temp and TempMeetings are skipped. Their paths are built from the same root so
                // the exact string match in CopyDirectory finds them.
                CopyDirectory(sourceAppdataFolder, targetAppdataFolder, new List<string> { 
                    Path.Combine(sourceAppdataFolder, "Temp"),
                    Path.Combine(sourceAppdataFolder, "TempMeetings") });

                SendMessage("Done.");

                SendMessage("Copying App Data Settings");

                string targetAddInExpress = Path.Combine(tempFolder, "Add-in Express");
                string sourceAddInExpress = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Add-in Express");
                Directory.CreateDirectory(targetAddInExpress);

                // Copies this folder with no exclusions. If the folder under the Personal special
                // folder does not exist, CopyDirectory throws and no zip is made.
                CopyDirectory(sourceAddInExpress, targetAddInExpress, new List<string>());


                // Zip it
                string tempFileName = Path.GetTempFileName();
                // CreateZip recurses into tempFolder with an empty filter and writes into the file
                // that GetTempFileName already created.
                FastZip fastZip = new FastZip();
                fastZip.CreateZip(tempFileName, tempFolder, true, string.Empty);

                // Send it
                if (AddinHelper.IsInstalledForOutlook())
                {
                    // The temp file gets a .zip extension only on this path. Outlook is then
                    // started with /a and the quoted path so the file is attached to a new
                    // message.
                    string newName = Path.ChangeExtension(tempFileName, "zip");
                    File.Move(tempFileName, newName);
                    System.Diagnostics.Process.Start("outlook", @" /a """ + newName + "\"");
                }
                else
                {
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.FileName = "SystemInformation.zip";
                    dialog.DefaultExt = ".zip";
                    dialog.AddExtension = true;
                    dialog.Filter = "Zip Files (*.zip)|*.zip";

                    // If the user cancels, the zip stays at its temp path and nothing is reported.
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // An existing file at the chosen path is deleted first because File.Move
                        // will not overwrite.
                        if (File.Exists(dialog.FileName))
                        {
                            File.Delete(dialog.FileName);
                        }

                        File.Move(tempFileName, dialog.FileName);
                        System.Windows.Forms.MessageBox.Show("The system information file was saved to the location you just specified." + Environment.NewLine +
                                                             "Please use your email client to send the file to the support team.");
                    }
                }
            }
            catch (Exception ex)
            {
                SendMessage("Error: " + ex.Message);
            }
        }

        protected override BaseToolSettings InitNewSettings()
        {
            return new SendToSupportSettings();
        }
    }
}
