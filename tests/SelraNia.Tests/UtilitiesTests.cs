using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Utilities.Diagnostics;
using SelraNia.Client.Utilities.Library.Testers;
using SelraNia.Client.Utilities.SupportTool;
using SelraNia.Client.Utilities.SupportTool.BaseClasses;
using SelraNia.Client.Utilities.SupportTool.Tools;
using SelraNia.Client.Process.Services;
using SelraNia.Client.Web;
using SelraNia.Common.AutoUpdate;
using SelraNia.Common.LocalDatabase;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace SelraNia.Tests
{
    /// <summary>
    /// The utilities: the update agent (029), the prerequisite testers (001) and their runner (017),
    /// the launcher (012) and the support tool (010), run against Mono's registry (root writes HKLM),
    /// the SelraNia server stand-in and, for the client settings, a handler served in this process.
    /// </summary>
    public class UtilitiesTests : IDisposable
    {
        /// <summary>
        /// Serves the client settings inside this process, as the client process does.
        /// </summary>
        public class UtilitiesSettingsHandler : MarshalByRefObject, IClientSettingsHandler
        {
            // Read when first asked, after the test class has set InstallDir, which ABSettings reads.
            private static ABSettings Settings;

            public ABSettings ClientSettings
            {
                get { return Settings ?? (Settings = new ABSettings()); }
            }
        }

        private const string InstallKey = @"Software\SelraNia\SelraNia";
        private const string OutlookAddinKey = @"Software\Microsoft\Office\Outlook\Addins\SelraNia.OutlookAddIn.Connect";
        private const string WordAddinKey = @"Software\Microsoft\Office\Word\Addins\SelraNia.WordAddin.Connect";
        private const string ExcelAddinKey = @"Software\Microsoft\Office\Excel\Addins\SelraNia.Office.Excel";
        private const string WordStarterAddinKey = @"Software\Microsoft\Office\Word\Addins\SelraNiaWordStarterAddin.Connect";

        private readonly string m_installDir = Path.Combine(Path.GetTempPath(), "selrania-utilities-" + Guid.NewGuid().ToString("N"));
        private readonly object m_previousInstallDir;

        static UtilitiesTests()
        {
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(UtilitiesSettingsHandler), "utilitiessettings.rem", WellKnownObjectMode.Singleton);
            try
            {
                RemoteObjectsList.Instance.RegisterRemoteObject(typeof(IClientSettingsHandler), new UtilitiesSettingsHandler());
            }
            catch (RemotingException)
            {
                // Another test class serves the settings already.
            }

            // Windows names these folders in its environment; the tools read them from there.
            Environment.SetEnvironmentVariable("programfiles", Path.GetTempPath());
            // Alice's credentials, in the store.
            SecureString password = new SecureString();
            foreach (char c in "selrania")
                password.AppendChar(c);
            new Kerr.Credential("SelraNiaServerCredentials", Kerr.CredentialType.Generic, "alice", password, Kerr.CredentialPersistence.LocalMachine, null).Save();
        }

        public UtilitiesTests()
        {
            // The client log is configured once per process, from CommonTests' settings.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CommonTests).TypeHandle);
            Directory.CreateDirectory(m_installDir);
            File.WriteAllText(Path.Combine(m_installDir, "ABSettings.xml"), "<ABSettings><Urls><UserAPI>" + UserApiUrl(FreePort()) + "</UserAPI></Urls></ABSettings>");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                m_previousInstallDir = key.GetValue("InstallDir");
                key.SetValue("InstallDir", m_installDir);
            }
        }

        public void Dispose()
        {
            // The tools reach the client process through ClientProxy (002), whose fixed IPC client port the other
            // test classes need.
            foreach (System.Runtime.Remoting.Channels.IChannel channel in System.Runtime.Remoting.Channels.ChannelServices.RegisteredChannels)
                System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(channel);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_previousInstallDir != null)
                    key.SetValue("InstallDir", m_previousInstallDir);
                else
                    key.DeleteValue("InstallDir", false);
            }
        }

        #region Helpers

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static string UserApiUrl(int port)
        {
            return "http://127.0.0.1:" + port + "/AB/UserAPI.asmx";
        }

        /// <summary>
        /// Until disposed, clicks on this thread's message loop the first of the given buttons on
        /// every modal dialog shown (message boxes).
        /// </summary>
        private static Timer AnswerDialogs(params string[] buttonTexts)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    Button button = buttonTexts.Select(text => FindButton(form, text)).FirstOrDefault(b => b != null);
                    if (button != null)
                        button.PerformClick();
                }
            };
            timer.Start();
            return timer;
        }

        private static Button FindButton(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                Button found = c is Button && c.Visible && c.Text.Replace("&", "") == text ? (Button)c : FindButton(c, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static List<string> Run(BaseTool tool)
        {
            List<string> messages = new List<string>();
            tool.OnMessage += messages.Add;
            tool.ExecuteTool();
            return messages;
        }

        private static object LoadBehavior(string key)
        {
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key))
                return k.GetValue("LoadBehavior");
        }

        private static void SetLoadBehavior(string key, int value)
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
                k.SetValue("LoadBehavior", value);
        }

        private static string ShellScript(string dir, string name, string body)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        #endregion

        [Fact]
        public void UpdateAgentRunsThePendingSetupAndRecordsSuccess()
        {
            string marker = Path.Combine(m_installDir, "installed");
            string setup = ShellScript(m_installDir, "setup.sh", "echo done > '" + marker + "'");
            string codeName = "Test" + Guid.NewGuid().ToString("N");
            ClientUpdateInfo info = new ClientUpdateInfo(new SetupInfo { Version = "9.1.0.0", CodeName = codeName }, setup);
            string updateXml = Path.Combine(ClientUpdateInfo.GetHomePath(), "Update.xml");
            File.WriteAllText(updateXml, info.ToXml());

            // The agent installs only while a user is logged on, i.e. an explorer shell runs; until then the update waits.
            new SelraNia.Client.UpdateAgent.Program().Update(null);
            Assert.True(File.Exists(updateXml));
            File.Copy("/bin/sleep", Path.Combine(m_installDir, "explorer"));
            using (System.Diagnostics.Process explorer = System.Diagnostics.Process.Start(Path.Combine(m_installDir, "explorer"), "60"))
            using (AnswerDialogs("Yes", "OK"))
            {
                try
                {
                    // Until the started copy runs under its own name.
                    ClientProcessFixture.WaitFor(() => System.Diagnostics.Process.GetProcessesByName("explorer").Length > 0);
                    new SelraNia.Client.UpdateAgent.Program().Update(null);
                }
                finally
                {
                    explorer.Kill();
                }
            }

            Assert.True(File.Exists(marker));
            Assert.False(File.Exists(updateXml));
            Assert.Equal("", File.ReadAllText(Path.Combine(ClientUpdateInfo.GetLogPath(), codeName + ".err")));
            using (RegistryKey key = ClientUpdateInfo.OpenRegistryKey(info, false))
            {
                Assert.Equal("True", key.GetValue("Success").ToString());
                Assert.Equal("9.1.0.0", key.GetValue("Version"));
            }
        }

        [Fact]
        public void PreqTesterRunsTheTestersAndFixesWhatItCan()
        {
            const string disabledItems = @"Software\Microsoft\Office\12.0\Outlook\Resiliency\DisabledItems";
            SetLoadBehavior(OutlookAddinKey, 2);
            Registry.CurrentUser.CreateSubKey(disabledItems).Close();

            List<string> results = new List<string>();
            IPreqTester tester = PreqTester.CreateTester();
            tester.TestPass += (s, e) => results.Add(e.Tester.Name + ": pass");
            tester.TestFail += (s, e) => results.Add(e.Tester.Name + ": fail");
            tester.FixPass += (s, e) => results.Add(e.Tester.Name + ": fixed");
            tester.LoadTests(ApplicationEnum.Outlook);
            tester.RunTests();

            Assert.Contains("Addin soft-disable - outlook: fail", results);
            Assert.Contains("Addin soft-disable - outlook: fixed", results);
            Assert.Contains("Addin hard-disable: fixed", results);
            Assert.Contains("Addin file-disable: pass", results);
            Assert.Contains("Office prerequisites: fail", results);
            Assert.Contains("Server communication: fail", results);
            Assert.Equal(3, LoadBehavior(OutlookAddinKey));
            Assert.Null(Registry.CurrentUser.OpenSubKey(disabledItems));
        }

        [Fact]
        public void LauncherRunsItsTestsAndShowsEachResult()
        {
            SetLoadBehavior(ExcelAddinKey, 2);
            using (SelraNia.Client.Utilities.Launcher.Tests tests = new SelraNia.Client.Utilities.Launcher.Tests())
            using (AnswerDialogs("Yes", "OK"))
            {
                tests.SetApplicationValues("outlook");
                tests.DiagOnly = true;
                tests.Show();
                tests.Test();

                Label header = (Label)tests.Controls.Find("headerLabel", true)[0];
                DateTime deadline = DateTime.Now.AddMinutes(2);
                while (!header.Text.StartsWith("Troubleshooting is complete") && DateTime.Now < deadline)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }

                DataGridView grid = (DataGridView)tests.Controls.Find("dataGridView1", true)[0];
                ListBox messages = (ListBox)tests.Controls.Find("messagesList", true)[0];
                Assert.Equal("Troubleshooting is complete. With errors.", header.Text);
                Assert.Equal(7, grid.Rows.Count);
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), row => Assert.NotNull(row.Cells["Status"].Value));
                Assert.Contains("Office prerequisites are not met.", messages.Items.Cast<string>());
                DataGridViewRow excel = grid.Rows.Cast<DataGridViewRow>().Single(row => (string)row.Cells["TestName"].Value == "Addin soft-disable - excel");
                Assert.EndsWith(" (Fixed)", excel.Cells["Status"].ToolTipText);
            }
        }

        [Fact]
        public void SupportToolOpensWithItsTools()
        {
            using (AnswerDialogs("No"))
            using (frmMain form = new frmMain(new string[0]))
            {
                form.Show();
                Application.DoEvents();
                ToolStripButton advanced = (ToolStripButton)((ToolStrip)form.Controls.Find("toolStrip", true)[0]).Items["btnShowAdvanced"];
                advanced.PerformClick();

                TabControl tabs = (TabControl)form.Controls.Find("tabControl", true)[0];
                Assert.Equal("SelraNia Support Tool", form.Text);
                Assert.Equal(new[] { "tabWelcome", "tabStateManager", "tabSystemInformation", "tabServerTool", "tabReseterTool", "tabSendToSupport", "tabPrerequisites", "tabInstalledAddins" },
                    tabs.TabPages.Cast<TabPage>().Select(page => page.Name).ToArray());
            }
        }

        [Fact]
        public void SupportToolServerCheckReportsTheServerUpThenDown()
        {
            int port = FreePort();
            File.WriteAllText(Path.Combine(m_installDir, "ABSettings.xml"), "<ABSettings><Urls><UserAPI>" + UserApiUrl(port) + "</UserAPI></Urls></ABSettings>");

            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs/SelraNiaServer/bin/SelraNiaServer.exe")))
                root = Path.GetDirectoryName(root);
            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("mono",
                "stubs/SelraNiaServer/bin/SelraNiaServer.exe --port " + port + " --data " + Path.Combine(m_installDir, "server.xml"))
            { WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true };
            List<string> up;
            using (System.Diagnostics.Process server = System.Diagnostics.Process.Start(start))
            {
                try
                {
                    server.StandardOutput.ReadLine();
                    // Each new ABSettings resets the shared settings, so they are set just before
                    // the user connects with the stored credentials, as the client process does.
                    IpcProxyHelper.ClientSettings.Network.CustomAuth = true;
                    IpcProxyHelper.ClientSettings.Urls.UserAPI = UserApiUrl(port);
                    ServerAPI.ClearWSList();
                    ServerAvailability2.Instance.Connect(true);
                    up = Run(new ServerTool());
                }
                finally
                {
                    server.Kill();
                    server.WaitForExit();
                }
            }
            List<string> down = Run(new ServerTool());

            Assert.Equal("Succeeded: PrincipalID = 1001", up.Last());
            Assert.StartsWith("Error: ", down.Last());
        }

        [Fact]
        public void SupportToolZipsTheLogFilesForSupport()
        {
            string appData = Path.Combine(m_installDir, "appdata"), zip = Path.Combine(m_installDir, "support.zip");
            Directory.CreateDirectory(Path.Combine(appData, "SelraNia", "Logs"));
            File.WriteAllText(Path.Combine(appData, "SelraNia", "Logs", "SelraNia.log"), "client log");
            string addinExpress = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Add-in Express");
            bool madeAddinExpress = !Directory.Exists(addinExpress);
            Directory.CreateDirectory(addinExpress);
            // Outlook, started with "/a <zip>" to mail the zip, keeps a copy here.
            ShellScript(m_installDir, "outlook", "cp \"$2\" '" + zip + "'");
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", m_installDir + ":" + path);
            Environment.SetEnvironmentVariable("appdata", appData);
            Environment.SetEnvironmentVariable("temp", m_installDir);
            try
            {
                Run(new SendToSupportTool());
                for (int i = 0; i < 100 && !File.Exists(zip); i++)
                    Thread.Sleep(100);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                if (madeAddinExpress)
                    Directory.Delete(addinExpress, true);
            }

            using (ZipFile file = new ZipFile(zip))
            {
                List<string> names = file.Cast<ZipEntry>().Select(entry => entry.Name).ToList();
                Assert.Contains("AppData/Logs/SelraNia.log", names);
                Assert.Contains("ABSettings.xml", names);
                Assert.Contains("SysInfo.txt", names);
                Assert.Contains("ServerInfo.txt", names);
                Assert.Contains("InstalledAddins.txt", names);
            }
        }

        [Fact]
        public void SupportToolResetEmptiesTheTempFoldersAndKeepsTheRest()
        {
            string appData = Path.Combine(m_installDir, "appdata"), cache = Path.Combine(appData, "SelraNia", "TemplateCache");
            Directory.CreateDirectory(cache);
            File.WriteAllText(Path.Combine(cache, "Task.doc"), "cached template");
            File.WriteAllText(Path.Combine(appData, "SelraNia", "UserSettings.bin"), "settings");
            Environment.SetEnvironmentVariable("appdata", appData);
            // The reset kills a running client process by name; none may run beside the tests.
            Assert.Empty(System.Diagnostics.Process.GetProcessesByName("SelraNia.Client.Process"));
            // The reset deletes the local store: this test's own, not the one other test classes keep open in this process.
            string store = Path.Combine(appData, "SelraNia", "SelraNia.db");
            File.WriteAllText(store, "local store");
            FieldInfo storePath = typeof(LocalSelraNiaDB).GetField("defaultPath", BindingFlags.NonPublic | BindingFlags.Static);
            object sharedStore = storePath.GetValue(null);
            storePath.SetValue(null, store);
            try
            {
                Run(new ReseterTool());
            }
            finally
            {
                storePath.SetValue(null, sharedStore);
            }

            // Clearing all files is off by default: only the files of the temp folders go, and the local store.
            Assert.Empty(Directory.GetFiles(cache));
            Assert.False(File.Exists(store));
            Assert.True(File.Exists(Path.Combine(appData, "SelraNia", "UserSettings.bin")));
        }

        [Fact]
        public void SupportToolReportsEachFailedSystemPrerequisiteWithItsMinimum()
        {
            // The system tester flags its failures; the tool asks for them under its own names.
            List<string> messages = Run(new PreReqsTool());

            Assert.Contains("Operating System: V", messages);
            Assert.Contains(".NET Framework: X (Should be: Service Pack 1)", messages);
        }

        [Fact]
        public void SupportToolAddinSwitchFlipsTheLoadBehaviorValues()
        {
            SetLoadBehavior(OutlookAddinKey, 3);
            SetLoadBehavior(WordStarterAddinKey, 3);
            SetLoadBehavior(WordAddinKey, 0);
            ABAddinHealthManager manager = new ABAddinHealthManager();

            Run(manager);
            Assert.Equal(new object[] { 2, 2, 2 }, new[] { LoadBehavior(OutlookAddinKey), LoadBehavior(WordStarterAddinKey), LoadBehavior(WordAddinKey) });
            Assert.Equal(0, manager.AddinEnabled);

            Run(manager);
            Assert.Equal(new object[] { 3, 3, 0 }, new[] { LoadBehavior(OutlookAddinKey), LoadBehavior(WordStarterAddinKey), LoadBehavior(WordAddinKey) });
            Assert.Equal(1, manager.AddinEnabled);
        }

        [Fact]
        public void SupportToolTakesTheSettingsItSavedWhenItStartsAgain()
        {
            // The tools keep their settings in Config beside the working folder.
            string folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = m_installDir;
            try
            {
                Directory.CreateDirectory("Config");
                ServerTool saved = new ServerTool();
                ((ServerSettings)saved.Settings).ServerAddress = "server.selrania.test";
                saved.SaveSettings();

                Assert.Equal("server.selrania.test", ((ServerSettings)new ServerTool().Settings).ServerAddress);
            }
            finally
            {
                Environment.CurrentDirectory = folder;
            }
        }
    }
}
