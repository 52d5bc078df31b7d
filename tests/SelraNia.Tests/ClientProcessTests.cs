using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Security;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Kerr;
using Microsoft.Win32;
using SelraNia.Client.API;
using SelraNia.Client.Common;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Logic.Controllers.Report;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Logic;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Report.Dialogs;
using SelraNia.Client.UI.Report.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Search;
using SelraNia.Common.Types;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// 021 SelraNia.Client.Process, the program, started as the README starts it (its install
    /// folder in the registry, ABSettings.xml there, Alice's login stored, the company directory in the
    /// address book), with the server stand-in; the add-in side (ClientProxy, 006 ABClientAPI) in an
    /// AppDomain of this process.
    /// </summary>
    public class ClientProcessFixture : IDisposable
    {
        public const long Alice = 1001;
        private const string InstallKey = @"Software\SelraNia\SelraNia";

        private readonly object m_previousInstallDir;
        private readonly string m_previousUser = Environment.GetEnvironmentVariable("USERNAME");
        private readonly int m_port = FreePort();
        private readonly AppDomain m_addInDomain;
        private string m_user = "alice";

        public ClientProcessFixture()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CommonTests).TypeHandle);
            FreeClientPort();
            InstallDir = Path.Combine(Path.GetTempPath(), "selrania-process-tests-" + Process.GetCurrentProcess().Id);
            ExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelraNia.Client.Process.exe");
            if (Directory.Exists(InstallDir))
            {
                Directory.Delete(InstallDir, true);
            }
            Directory.CreateDirectory(InstallDir);

            ABSettings settings = new ABSettings();
            foreach (string api in new[] { "GeneralAPI", "TaskAPI", "DecisionAPI", "TemplateAPI", "FieldAPI", "UserAPI", "MeetingAPI", "DocAPI",
                "ReportAPI", "SearchAPI", "PollingAPI", "UpdateAPI", "LookupValueAPI", "SchedulerAPI", "FolderAPI" })
            {
                settings.Urls.GetType().GetProperty(api).SetValue(settings.Urls, "http://127.0.0.1:" + m_port + "/AB/" + api + ".asmx", null);
            }
            settings.Urls.SelraNiaToday = "http://127.0.0.1:" + m_port + "/Dashboard/";
            settings.Network.CustomAuth = true;
            settings.Network.EnableStreaming = false;
            settings.Network.WsSettings.ServerAvailability.Poll = 1;
            settings.System.ABServerPort = FreePort();
            string file = Path.Combine(InstallDir, ABSettings.SETTINGS_FILENAME);
            ABSettingsUtil.SaveToFile(settings, file);
            // The program's log, read by the tests. Each line is appended at the file's end (MinimalLock): the add-in
            // domain here and each start of the program write it, and one writing at its own place overwrote another's lines.
            File.WriteAllText(file, File.ReadAllText(file).Replace("</ABSettings>",
                "<log4net><appender name='file' type='log4net.Appender.FileAppender'><file value='" + LogFile + "'/><lockingModel type='log4net.Appender.FileAppender+MinimalLock'/><layout type='log4net.Layout.PatternLayout'>" +
                "<conversionPattern value='%level %message%newline'/></layout></appender><root><level value='DEBUG'/><appender-ref ref='file'/></root></log4net></ABSettings>"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                m_previousInstallDir = key.GetValue("InstallDir");
                key.SetValue("InstallDir", InstallDir);
            }
            StoreLogin();
            // The IPC port is named after the user: this user's, apart from other tests' ports.
            Environment.SetEnvironmentVariable("USERNAME", "selrania-process-tests");

            m_addInDomain = AppDomain.CreateDomain("SelraNia add-in", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                StartServer();
                Program = Start();
                // And until the program has its user's settings: an add-in's call while it loads them clashes with the load.
                WaitFor(() => Program.HasExited || ReadLog().Contains("Invoker initialization complete") && ReadLog().Contains("to _userSettings 3"));
                AddIn = (AddInHost)m_addInDomain.CreateInstanceAndUnwrap(typeof(AddInHost).Assembly.FullName, typeof(AddInHost).FullName);
                WaitFor(() => AddIn.Connect());
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public string InstallDir { get; private set; }

        public string LogFile { get { return Path.Combine(InstallDir, "process.log"); } }

        /// <summary>
        /// The signed-in user's application data (the local store, the user's stored login).
        /// </summary>
        public string AppData { get { return Path.Combine(InstallDir, "appdata-" + m_user); } }

        public string ExePath { get; private set; }

        public Process Program { get; private set; }

        public Process Server { get; private set; }

        public AddInHost AddIn { get; private set; }

        /// <summary>
        /// Starts the program again as another user of this machine signs in, with the user's own
        /// application data, where the user's login is stored; after a change of the settings file
        /// without the settings the user's local store keeps, which win over the file.
        /// </summary>
        public void SignIn(string user, bool settingsChanged = false)
        {
            Program.Kill();
            Program.WaitForExit();
            m_user = user;
            if (settingsChanged)
            {
                File.Delete(Path.Combine(AppData, "SelraNia", "SelraNia.db"));
            }
            StoreLogin();
            int before = Regex.Matches(ReadLog(), "Invoker initialization complete").Count;
            Program = Start();
            WaitFor(() => Program.HasExited || Regex.Matches(ReadLog(), "Invoker initialization complete").Count > before);
        }

        private void StoreLogin()
        {
            // The program's application data (its local store, the user's stored login) is its own.
            string appData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
            SecureString password = new SecureString();
            foreach (char c in "selrania")
            {
                password.AppendChar(c);
            }
            new Credential("SelraNiaServerCredentials", CredentialType.Generic, m_user, password, CredentialPersistence.LocalMachine, null).Save();
            // The company directory, which the Outlook stand-ins' address book holds: the server's users.
            Directory.CreateDirectory(Path.Combine(AppData, "Interop.Redemption"));
            File.WriteAllText(Path.Combine(AppData, "Interop.Redemption", "AddressBook"),
                "Alice Adams\talice@selrania.test\nBob Brown\tbob@selrania.test\nCarol Clark\tcarol@selrania.test\n");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
        }

        /// <summary>
        /// Starts the README's command, mono with MONO_IOMAP=all.
        /// </summary>
        public Process Start()
        {
            var start = new ProcessStartInfo("mono", "\"" + ExePath + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = AppData;
            return Process.Start(start);
        }

        public void StartServer()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            while (!File.Exists(Path.Combine(root, "SelraNia.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            Server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --data \"{2}\"",
                Path.Combine(root, "stubs/SelraNiaServer/bin/SelraNiaServer.exe"), m_port, Path.Combine(InstallDir, "server.xml"))) { UseShellExecute = false });
            WaitFor(() =>
            {
                try
                {
                    WebRequest.Create("http://127.0.0.1:" + m_port + "/AB/UserAPI.asmx?disco").GetResponse().Close();
                    return true;
                }
                catch (WebException)
                {
                    return false;
                }
            });
        }

        /// <summary>Makes a task of Alice's on the server stand-in, or with <paramref name="label"/> a label of hers.</summary>
        public void NewServerTask(string subject, bool label = false)
        {
            AppDomain domain = AppDomain.CreateDomain("Server client", null, AppDomain.CurrentDomain.SetupInformation);
            ServerTaskMaker maker = (ServerTaskMaker)domain.CreateInstanceAndUnwrap(typeof(ServerTaskMaker).Assembly.FullName, typeof(ServerTaskMaker).FullName);
            string port = Regex.Match(Server.StartInfo.Arguments, @"--port (\d+)").Groups[1].Value;
            if (label)
                maker.NewLabel(port, subject);
            else
                maker.NewTask(port, subject);
            AppDomain.Unload(domain);
            // The settings handler of that domain wrote the web tests' install folder.
            using (var key = Registry.LocalMachine.CreateSubKey(@"Software\SelraNia\SelraNia")) key.SetValue("InstallDir", InstallDir);
        }

        /// <summary>
        /// The program's log so far.
        /// </summary>
        public string ReadLog()
        {
            if (!File.Exists(LogFile))
            {
                return string.Empty;
            }
            using (var reader = new StreamReader(new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Closes this AppDomain's channels: code that an earlier test class ran here (a form, a tool)
        /// may have started ClientProxy (002), whose fixed IPC client port only one channel can hold.
        /// </summary>
        public static void FreeClientPort()
        {
            foreach (IChannel channel in ChannelServices.RegisteredChannels)
                ChannelServices.UnregisterChannel(channel);
        }

        /// <summary>
        /// Waits up to two and a half minutes: the program's scheduler checks the server once a
        /// minute.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < 300, "timed out");
                Thread.Sleep(500);
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            if (AddIn != null)
            {
                AddIn.ReleasePort();
            }
            AppDomain.Unload(m_addInDomain);
            foreach (Process process in new[] { Program, Server })
            {
                if (process != null && !process.HasExited)
                {
                    process.Kill();
                }
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_previousInstallDir != null)
                    key.SetValue("InstallDir", m_previousInstallDir);
                else
                    key.DeleteValue("InstallDir", false);
            }
            Environment.SetEnvironmentVariable("USERNAME", m_previousUser);
        }

        /// <summary>
        /// An add-in: the client proxy and ABClientAPI.
        /// </summary>
        public class AddInHost : MarshalByRefObject
        {
            public AddInHost()
            {
                // As the add-in's configuration names it (appSettings APIManagerAssemblyName).
                SelraNia.Common.Config.APIManager.AssemblyName = "SelraNia.Client.Logic";
            }

            public bool Connect()
            {
                return ClientProxy.Connect();
            }

            public string SettingsAndView(long userID, long docID)
            {
                return ClientProxy.Instance.ABSettings.Urls.GeneralAPI + " " + ClientProxy.Instance.EntityAPI.isViewExist(userID, docID);
            }

            /// <summary>
            /// A draft without a type for the proxy's account (known once the process logged in).
            /// </summary>
            public void CreateDraft(DocTypeEnum docType)
            {
                ABClientAPI.Instance.CreateDraft(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, docType, 0, "Inbox");
            }

            /// <summary>
            /// The subjects of the items Alice's search for the text finds, asked as the Search window's Find Now asks it
            /// (003's SearchFactory and SearchLogic, then the program's 005 proxy).
            /// </summary>
            public string[] Search(string text)
            {
                long userID = Alice;
                CSearchCriteriasDataSet criteria = new CSearchCriteriasDataSet();
                new SearchInformation.SimpleSearchInformation(criteria).SetSearchInCriteria(text, "18,15", false, false, false);
                CDocDataSet found;
                new SearchLogic().PerformSearch(userID, SearchFactory.CreateSearch(userID, criteria), out found);
                return found.Docs.Select(d => d.Subject).ToArray();
            }

            /// <summary>
            /// Opens Settings as the Outlook add-in's Settings button does; Browse... for the default task template, where
            /// Meeting is chosen in the type list and OK clicked; unticks "Task recipients may forward the task" and clicks
            /// OK (any other dialog is put away, an error box counted); then the user's settings as the server gives them again.
            /// </summary>
            public string SettingsAfterOK()
            {
                long user = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                int step = 0, errors = 0;
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    timer.Tick += (s, e) =>
                    {
                        Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                        SettingsForm settings = form as SettingsForm;
                        DataGridView types = form is BaseListViewer ? (DataGridView)form.Controls.Find("gridItemsView", true)[0] : null;
                        DataGridViewRow meeting = types == null ? null : types.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells["Name"].Value == "Meeting");
                        // Steps: 0 Browse..., 1 Meeting and OK in the type list, then Settings' OK. Clicked after this tick: the
                        // timer does not tick in its own handler, and must put the dialogs away.
                        string button = step == 0 ? "Browse..." : "OK";
                        if (settings != null && step != 1)
                            settings.BeginInvoke(new Action(() =>
                            {
                                settings.AllowTaskRecipientsForward = false;
                                Controls(settings).OfType<Button>().First(b => b.Text == button).PerformClick();
                            }));
                        else if (meeting != null && step == 1)
                            form.BeginInvoke(new Action(() =>
                            {
                                types.CurrentCell = meeting.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                                ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                            }));
                        else if (form != null && settings == null && types == null)
                        {
                            errors += form.Text == SelraNia.Shared.Resources.Captions.Error ? 1 : 0;
                            form.Close();
                        }
                        step += settings != null && step != 1 || meeting != null && step == 1 ? 1 : 0;
                    };
                    timer.Start();
                    CSettingsDataSet before;
                    ABClientAPI.Instance.OpenSettings(out before, user);
                }
                CSettingsDataSet.DocumentsRow saved = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(user, true).Documents[0];
                return saved.TaskOwnerCanForward + " " + saved.TaskTemplate + " " + errors;
            }

            /// <summary>
            /// Alice defines a report of the tasks the text finds (Reports > New, the criteria as the criteria dialog
            /// leaves them): Add... checks Subject and Status, the name is typed, Save (enabled only then) stores it on the
            /// server. Then Produce writes its .htm and Excel its workbook (ReportsHandler.OpenReport's steps); gives the
            /// .htm's text and the workbook's path.
            /// </summary>
            public string[] Report(string text)
            {
                string[] result = null;
                Thread user = new Thread(() =>
                {
                    try
                    {
                        result = ReportHere(text);
                    }
                    catch (Exception e)
                    {
                        result = new[] { e.ToString(), null };
                    }
                });
                user.SetApartmentState(ApartmentState.STA);
                user.Start();
                return user.Join(TimeSpan.FromMinutes(3)) ? result : new[] { "The report definition stayed open.", null };
            }

            private static string[] ReportHere(string text)
            {
                // The add-in's API (ABClient.API), as the add-in starts it.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ABClientAPI).TypeHandle);
                long alice = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                ReportDataSet report = ReportFactory.CreateReport(alice, ServerTests.TextSearch(text));
                ReportDefinitionController definition = new ReportDefinitionController(alice, report);
                var saves = new List<string>();
                using (var clicks = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    clicks.Tick += (s, e) =>
                    {
                        Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && (f is ReportDefinition || f is ReportFieldsDialog));
                        if (form == null)
                            return;
                        var fields = Controls(form).OfType<CheckedListBox>().FirstOrDefault(l => l.Name == "lstFields");
                        for (int i = 0; fields != null && i < fields.Items.Count; i++)
                            fields.SetItemChecked(i, new[] { "Subject", "Status" }.Contains(fields.Items[i].ToString()));
                        var screen = form as ReportDefinition;
                        if (screen != null)
                            saves.Add(screen.GetName() + "," + screen.GetReportFields().Count + "," + Controls(form).First(c => c.Name == "btnSave").Enabled);
                        string button = fields != null ? "btnOK" : screen.GetReportFields().Count > 0 ? "btnSave" : "btnAddFields";
                        if (button == "btnSave" && screen.GetName() == "")
                            screen.SetName("Open items");
                        else // Clicked once the tick is over: Mono's timer does not tick again while a tick's handler runs (a dialog it opens).
                            form.BeginInvoke(new MethodInvoker(Controls(form).OfType<Button>().First(b => b.Name == button).PerformClick));
                    };
                    clicks.Start();
                    definition.Open();
                }
                // Save waits for the name and the fields (the criteria are the search's).
                Assert.Equal(new[] { ",0,False", ",2,False", "Open items,2,True" }, saves.Distinct());
                ReportDataSet saved = (ReportDataSet)definition.DataSource;
                string[] before = Directory.GetFiles(Path.GetTempPath(), "*.htm");
                ReportDefinitionController.OpenReportView(alice, saved, null);
                ClientProcessFixture.WaitFor(() => Directory.GetFiles(Path.GetTempPath(), "*.htm").Except(before).Any(f => File.ReadAllText(f).Contains("</html>")));
                string workbook, data;
                using (ReportExporter exporter = new ReportExporter(alice, saved))
                    data = exporter.GetReportString(exporter.GetEntityIDs(), out workbook);
                File.WriteAllBytes(workbook, Convert.FromBase64String(data));
                return new[] { File.ReadAllText(Directory.GetFiles(Path.GetTempPath(), "*.htm").Except(before).First()), workbook };
            }

            private static IEnumerable<Control> Controls(Control parent)
            {
                return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
            }

            /// <summary>
            /// The values of the field Cost center (3001) that contain "eng", and how many values it has, as the add-in asks
            /// the program for them.
            /// </summary>
            public string LookupValues()
            {
                long alice = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                LookupValueDataSet found = ClientProxy.Instance.LookupValueAPI.GetLookupValuesByString(alice, 3001, 0, "eng", LookupValueSearchEnum.CONTAINS);
                return string.Join(",", found.ABLookupValues.Select(v => v.LookupValue)) + " of " + ClientProxy.Instance.LookupValueAPI.CountLookupValues(alice, 3001, 0);
            }

            /// <summary>
            /// Asks the program to open a report the server does not have and a view whose workbook text does not decode.
            /// </summary>
            public void OpenUnknownReportAndDamagedView()
            {
                long alice = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                ReportDataSet report = new ReportDataSet();
                report.ABReports.AddABReportsRow(-1, null, null, DateTime.Now, null, "Open tasks", null, 0, "", 0, true, true, true, false, false);
                ClientProxy.Instance.ReportsAPI.OpenReport(alice, report);
                ClientProxy.Instance.ReportsAPI.OpenView(alice, 42, "%damaged%");
            }

            public ConnectionStatus Status
            {
                get { return ClientProxy.Instance.ServerAvailabilityStatusAndError.Status; }
            }

            /// <summary>
            /// Closes the proxy: its channel, whose port another ClientProxy may use after this one, and its watch on
            /// the program, which kills a program started again that does not answer yet.
            /// </summary>
            public void ReleasePort()
            {
                ClientProxy.Instance.Dispose();
            }

            public override object InitializeLifetimeService() { return null; }
        }
    }

    public class ClientProcessTests : IClassFixture<ClientProcessFixture>
    {
        private readonly ClientProcessFixture m_process;

        public ClientProcessTests(ClientProcessFixture process)
        {
            m_process = process;
        }

        [Fact]
        public void AClientProxyReachesTheHandlersAndASecondStartReturnsAtOnce()
        {
            Assert.EndsWith("/AB/GeneralAPI.asmx False", m_process.AddIn.SettingsAndView(ClientProcessFixture.Alice, 42));

            Process second = m_process.Start();
            Assert.True(second.WaitForExit(10000));
            Assert.False(m_process.Program.HasExited);
        }

        [Fact]
        public void CreateDraftOpensTheTaskInItsWindow()
        {
            m_process.AddIn.CreateDraft(DocTypeEnum.Task);

            // The program logs the item whose window it opens, at the first try (a failed try is logged
            // and retried); its entity handler knows the window.
            ClientProcessFixture.WaitFor(() => m_process.ReadLog().Contains("CDocManager.Open(long,CDoc) finished"));
            Assert.DoesNotContain("Problem invoking form", m_process.ReadLog());
            Match view = Regex.Match(m_process.ReadLog(), @"Getting view user: (\d+) Doc ID: (-\d+)");
            Assert.EndsWith(" True", m_process.AddIn.SettingsAndView(long.Parse(view.Groups[1].Value), long.Parse(view.Groups[2].Value)));
        }

        [Fact]
        public void CreateDraftOpensTheDecisionInItsWindow()
        {
            int opened = Regex.Matches(m_process.ReadLog(), @"CDocManager\.Open\(long,CDoc\) finished").Count;
            m_process.AddIn.CreateDraft(DocTypeEnum.Decision);

            ClientProcessFixture.WaitFor(() => Regex.Matches(m_process.ReadLog(), @"CDocManager\.Open\(long,CDoc\) finished").Count > opened);
        }

        [Fact]
        public void SearchFindsTheMatchingItemAndNotTheOther()
        {
            string word = "budget" + Guid.NewGuid().ToString("N");
            m_process.NewServerTask("Prepare the " + word);
            m_process.NewServerTask("Book the venue");

            Assert.Equal(new[] { "Prepare the " + word }, m_process.AddIn.Search(word));
        }

        [Fact]
        public void SettingsOKSavesTheUsersSettingsToTheServer()
        {
            // Forward unticked, Meeting (2002) the default task template, no error box.
            Assert.Equal("False 2002 0", m_process.AddIn.SettingsAfterOK());
        }

        [Fact]
        public void AReportOfSubjectAndStatusIsSavedProducedAndExportedWithTheItems()
        {
            string port = Regex.Match(m_process.Server.StartInfo.Arguments, @"--port (\d+)").Groups[1].Value;
            string word = "open" + Guid.NewGuid().ToString("N");
            string[] subjects = { "Book the venue " + word, "Prepare the budget " + word };
            foreach (string subject in subjects)
            {
                long docID = long.Parse(ExcelAddInTests.InDomain<ExcelServerClient>(s => s.NewTask(port, subject, 2001, null).ToString()));
                ExcelAddInTests.InDomain<ExcelServerClient>(s => { s.Comment(port, docID, "Checked"); return null; });
            }

            string[] report = m_process.AddIn.Report(word);

            Assert.True(report[1] != null, report[0]);
            Assert.All(subjects, subject => Assert.Contains(subject, report[0]));
            NetOffice.ExcelApi.Worksheet data = (NetOffice.ExcelApi.Worksheet)new NetOffice.ExcelApi.Application().Workbooks.Open(report[1]).Worksheets["Data"];
            int column = Enumerable.Range(2, 8).First(c => data.Cells[3, c].Text.ToString() == "Subject");
            Assert.Equal(subjects, Enumerable.Range(4, 2).Select(r => data.Cells[r, column].Text.ToString()).OrderBy(t => t));
        }

        [Fact]
        public void AFieldsLookupValuesAreFoundAndCountedOnTheServer()
        {
            // Cost center has the values Sales and Engineering on the server.
            Assert.Equal("Engineering of 2", m_process.AddIn.LookupValues());
        }

        [Fact]
        public void AReportOrViewThatFailsToOpenIsLogged()
        {
            m_process.AddIn.OpenUnknownReportAndDamagedView();

            // Both are opened half a second later, on a timer's thread.
            ClientProcessFixture.WaitFor(() => m_process.ReadLog().Contains("Excel report failed to open report") && m_process.ReadLog().Contains("Failed to open view"));
        }

        [Fact]
        public void TheConnectionStatusFollowsTheServer()
        {
            ClientProcessFixture.WaitFor(() => m_process.AddIn.Status == ConnectionStatus.Connected);
            m_process.Server.Kill();
            ClientProcessFixture.WaitFor(() => m_process.AddIn.Status == ConnectionStatus.Disconnected);
            m_process.StartServer();
            ClientProcessFixture.WaitFor(() => m_process.AddIn.Status == ConnectionStatus.Connected);
        }
    }

    /// <summary>
    /// 027's EntityForm in the client process of ClientProcessFixture, filled in as the user does it: xdotool
    /// clicks and types into the form under Xvfb.
    /// </summary>
    public class TaskFormTests : IClassFixture<ClientProcessFixture>
    {
        private readonly ClientProcessFixture m_process;

        public TaskFormTests(ClientProcessFixture process)
        {
            m_process = process;
        }

        [Fact]
        public void PublishSendsTheTaskToTheRecipientTypedByName()
        {
            m_process.AddIn.CreateDraft(DocTypeEnum.Task);
            ClientProcessFixture.WaitFor(() => m_process.ReadLog().Contains("view.ShowNormal() finished"));
            // The form finishes its start (its commands are enabled a moment after it shows) before the user types.
            Thread.Sleep(5000);
            PublishToBob(m_process, "Plan the demo");

            // The server keeps the task, with Bob (1002) as its recipient.
            XNamespace ns = "http://tempuri.org/CDocDataSet.xsd";
            ClientProcessFixture.WaitFor(() => ServerTasks(m_process, "Plan the demo")
                .Any(d => d.Parent.Elements(ns + "Rights").Any(r => (long)r.Element(ns + "PrincipalID") == 1002 && (int)r.Element(ns + "Right") == 2)));
        }

        /// <summary>
        /// The user clicks into the box right of (or <paramref name="below"/>) the client process's newest label
        /// <paramref name="label"/> and types over its text. The label is the client process's (forms of earlier tests may
        /// still show one): X gives each connection its own range of window ids, as its invoker form's, and ids in it grow.
        /// </summary>
        internal static void TypeBeside(string label, string text, bool below = false)
        {
            int client = int.Parse(Xdotool("search", "--onlyvisible", "--name", "^SelraNia Invoker Form$").Split('\n')[0]) >> 21;
            string window = Xdotool("search", "--onlyvisible", "--name", "^" + label + "$").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(w => int.Parse(w) >> 21 == client).OrderBy(int.Parse).Last();
            int[] place = Xdotool("getwindowgeometry", "--shell", window)
                .Split('\n').Skip(1).Take(4).Select(l => int.Parse(l.Split('=')[1])).ToArray();
            Xdotool("mousemove", (place[0] + (below ? place[2] / 2 : place[2] + 40)).ToString(), (place[1] + (below ? place[3] + 10 : place[3] / 2)).ToString(), "click", "1");
            Xdotool("key", "ctrl+a");
            Xdotool("type", text);
        }

        /// <summary>In the open task form: To "bob", resolved (Enter), on past Cc to the subject, and Publish (Ctrl+Enter).</summary>
        internal static void PublishToBob(ClientProcessFixture process, string subject)
        {
            int resolved = Regex.Matches(process.ReadLog(), "DisplayName: Bob Brown").Count;
            TypeBeside("To:", "bob");
            Xdotool("key", "Return");
            ClientProcessFixture.WaitFor(() => Regex.Matches(process.ReadLog(), "DisplayName: Bob Brown").Count > resolved);
            Xdotool("key", "Tab", "Tab");
            Xdotool("type", subject);
            Xdotool("key", "ctrl+Return");
        }

        /// <summary>The server's items of that subject (none while it has not written its data file yet, or is writing it).</summary>
        internal static IEnumerable<XElement> ServerTasks(ClientProcessFixture process, string subject)
        {
            XNamespace ns = "http://tempuri.org/CDocDataSet.xsd";
            try
            {
                return XDocument.Load(Path.Combine(process.InstallDir, "server.xml")).Descendants(ns + "Docs").Where(d => (string)d.Element(ns + "Subject") == subject).ToList();
            }
            catch (Exception)
            {
                return new XElement[0];
            }
        }

        private static string Xdotool(params string[] args)
        {
            var start = new ProcessStartInfo("xdotool", "\"" + string.Join("\" \"", args) + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process xdotool = Process.Start(start))
            {
                string output = xdotool.StandardOutput.ReadToEnd();
                xdotool.WaitForExit();
                Assert.Equal(0, xdotool.ExitCode);
                return output;
            }
        }
    }
}
