using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using SelraNia.Client.API;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.Templates;
using SelraNia.Client.UI.Templates.Dialogs;
using SelraNia.Client.UI.Templates.Forms;
using SelraNia.Client.Web;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// 011 the Outlook add-in, run through the host example (examples/OutlookHost) as the README starts
    /// it, with the client process and the server stand-in of ClientProcessFixture. The user is Alice
    /// (Carol where a test signs her in).
    /// </summary>
    public class OutlookAddInTests : IClassFixture<ClientProcessFixture>
    {
        private readonly ClientProcessFixture m_process;

        public OutlookAddInTests(ClientProcessFixture process)
        {
            m_process = process;
            // The add-in's proxy takes the client port the fixture's proxy holds.
            m_process.AddIn.ReleasePort();
            // The add-in logs apart from the client process: two processes appending to one file
            // overwrite each other's lines.
            string settings = Path.Combine(m_process.InstallDir, ABSettings.SETTINGS_FILENAME);
            File.WriteAllText(settings, File.ReadAllText(settings).Replace("process.log", "addin.log"));
        }

        /// <summary>The host example's output: the windows it saw, then the ActionBox folders and items.</summary>
        private string Host(params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OutlookHost.exe") + "\" --wait 3 \""
                + string.Join("\" \"", args) + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = m_process.AppData;
            using (Process host = Process.Start(start))
            {
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                // The add-in releases Outlook's objects at shutdown without failing.
                Assert.True(host.ExitCode == 0, output);
                return output;
            }
        }

        [Fact]
        public void LoadShowsTheActionBoxFolders()
        {
            string output = Host("--list");
            Assert.Matches(@"(?m)^ActionBox/ \(\d+ items\)\s+AB Today/", output);
            // The folder switch to ActionBox went through: the ribbon's buttons are enabled.
            Assert.Contains("Control: button __id51 \"Refresh\"\n", output.Replace("\r", ""));
        }

        [Theory]
        [InlineData("New Task")]
        [InlineData("New Meeting")]
        public void NewItemButtonsOpenTheItemForm(string control)
        {
            int before = Regex.Matches(m_process.ReadLog(), @"view\.ShowNormal\(\) finished").Count;
            Assert.Contains("Invoke: ", Host(control));
            ClientProcessFixture.WaitFor(() => Regex.Matches(m_process.ReadLog(), @"view\.ShowNormal\(\) finished").Count > before);
        }

        /// <summary>Carol's role creates tasks but no meetings: her New Meeting is disabled, and a click does nothing.</summary>
        [Fact]
        public void NewMeetingIsDisabledForAUserWhoseRoleCreatesNoMeetings()
        {
            SignIn("carol");
            try
            {
                Assert.Matches("Disabled: \\S+ \"New Meeting\"", Host("New Meeting"));
            }
            finally
            {
                SignIn("alice");
            }
        }

        /// <summary>
        /// Signs the user in to the client process (ClientProcessFixture.SignIn), which starts with
        /// its own log file again: the settings name the add-in's while it runs.
        /// </summary>
        private void SignIn(string user, bool settingsChanged = false)
        {
            string settings = Path.Combine(m_process.InstallDir, ABSettings.SETTINGS_FILENAME);
            File.WriteAllText(settings, File.ReadAllText(settings).Replace("addin.log", "process.log"));
            m_process.SignIn(user, settingsChanged);
            File.WriteAllText(settings, File.ReadAllText(settings).Replace("process.log", "addin.log"));
        }

        /// <summary>
        /// With folders support on (an administrator's setting in ABSettings.xml), Label opens LabelsDialog, and the
        /// label the user chooses there files the item: ActionBox shows it in that label's folder.
        /// </summary>
        [Fact]
        public void LabelFilesTheItemInTheChosenLabelsFolder()
        {
            FoldersSupport("true");
            try
            {
                NewServerTask("Label me");
                NewServerTask("Invoices", true);
                string output = Host("--ok", "--choose", "Invoices", "--wait", "10", "Server Sync", "--select", "Label me", "Label").Replace("\r", "");
                Assert.Contains(" (LabelsDialog)\n", output);
                Assert.Matches(@"\n  Invoices/ \(1 items\)\n    \*?Label me \[Task, New\]\n", output);
            }
            finally
            {
                FoldersSupport("false");
            }
        }

        private void FoldersSupport(string enabled)
        {
            string settings = Path.Combine(m_process.InstallDir, ABSettings.SETTINGS_FILENAME);
            File.WriteAllText(settings, Regex.Replace(File.ReadAllText(settings), "<EnableFoldersSupport>\\w+<", "<EnableFoldersSupport>" + enabled + "<"));
            SignIn("alice", true);
        }

        [Fact]
        public void RecurrentTasksOpensItsWindowInTheClientProcess()
        {
            // The window lays itself out as it loads; its controls cover it whole, so the form itself paints nothing.
            int before = Regex.Matches(m_process.ReadLog(), "Form size was restored").Count;
            Assert.Contains("Invoke: ", Host("Recurrent Tasks"));
            ClientProcessFixture.WaitFor(() => Regex.Matches(m_process.ReadLog(), "Form size was restored").Count > before);
        }

        [Fact]
        public void ServerSyncBringsAlicesServerTaskIntoActionBox()
        {
            string log = Path.Combine(m_process.InstallDir, "addin.log");
            Func<int> syncs = () => File.Exists(log) ? Regex.Matches(File.ReadAllText(log), "Processes complete: 5 out of 5").Count : 0;
            int before = syncs();
            NewServerTask("Quarterly report");
            // The add-in's own start-up poll may bring the task first (read: Alice made it); the sync then finds it there.
            Assert.Contains("Quarterly report [Task, New]\n", Host("--wait", "5", "Server Sync").Replace("\r", ""));
            Assert.True(syncs() > before);
        }

        [Theory]
        [InlineData("Refresh")]
        [InlineData("Refresh Schedules")]
        public void RefreshButtonsBringANewServerTaskIntoActionBox(string control)
        {
            Host("--wait", "5", "Server Sync");
            NewServerTask(control + " me");
            string output = Host("--wait", "5", control).Replace("\r", "");
            Assert.DoesNotContain("(ExceptionMessageBox)", output);
            Assert.Contains(control + " me [Task, New]\n", output);
        }

        [Theory]
        [InlineData("Type=ActionDoc")]
        [InlineData("Related to me=CC")]
        [InlineData("Status=Completed")]
        public void FiltersHideAPendingTaskOfAlicesFromTheView(string filter)
        {
            NewServerTask(filter);
            string output = Host("--wait", "5", "Server Sync", filter);
            Assert.Matches(@"ActionBox/ \(\d+ items shown of \d+\)", output);
            Assert.DoesNotContain(filter + " [", output);
        }

        [Theory]
        [InlineData("Complete", "Completed")]
        [InlineData("Freeze", "Frozen")]
        [InlineData("Cancel", "Canceled")]
        [InlineData("I'm on it", "Accepted")]
        [InlineData("Complete+Reopen", "New")]
        public void ItemActionsMoveTheShadowItem(string actions, string status)
        {
            string subject = actions.Split('+').Last() + " me";
            NewServerTask(subject);
            // The user confirms the dialogs an action asks in, and selects the item for each action: the ribbon
            // shows the actions of the item as it was selected.
            Assert.Contains(subject + " [Task, " + status + "]\n", Host(new[] { "--ok", "--wait", "5", "Server Sync" }
                .Concat(actions.Split('+').SelectMany(a => new[] { "--select", subject, a })).ToArray()).Replace("\r", ""));
        }

        [Theory]
        [InlineData("Delete")]
        [InlineData("Decline")]
        public void DeleteAndDeclineTakeTheShadowItemOutOfActionBox(string action)
        {
            NewServerTask(action + " me");
            Assert.DoesNotContain(action + " me [", Host("--ok", "--wait", "10", "Server Sync", "--select", action + " me", action));
        }

        [Theory]
        [InlineData("Forward", "ForwardDialog")]
        public void ItemButtonsOpenTheirDialogs(string control, string dialog)
        {
            NewServerTask(control + " me");
            Assert.Contains(" (" + dialog + ")\n", Host("--wait", "5", "Server Sync", "--select", control + " me", control).Replace("\r", ""));
        }

        [Fact]
        public void ArchiveTakesTheItemOutOfActionBoxForGood()
        {
            NewServerTask("Archive me");
            Assert.DoesNotContain("Archive me [", Host("--wait", "5", "Server Sync", "--select", "Archive me", "Archive"));
            // The server's notice of the archive does not bring the item back.
            Assert.DoesNotContain("Archive me [", Host("--wait", "10"));
        }

        /// <summary>Respond opens the selected item's form; Duplicate opens the form of a new copy.</summary>
        [Theory]
        [InlineData("Respond", @"EntityForm\.View\(\)==== create controls for view finished")]
        [InlineData("Duplicate", @"view\.ShowNormal\(\) finished")]
        public void ItemButtonsOpenTheItemForm(string control, string opened)
        {
            NewServerTask(control + " me");
            int before = Regex.Matches(m_process.ReadLog(), opened).Count;
            Host("--wait", "5", "Server Sync", "--select", control + " me", control);
            ClientProcessFixture.WaitFor(() => Regex.Matches(m_process.ReadLog(), opened).Count > before);
        }

        [Fact]
        public void PrintWritesTheItemsPrintPage()
        {
            NewServerTask("Print me");
            Host("--wait", "5", "Server Sync", "--select", "Print me", "Print");
            // The page then goes to Windows' shell "print" verb, which Mono has not (an error box).
            Assert.Contains(Directory.GetFiles(Path.GetTempPath(), "AB*.htm"), f => File.ReadAllText(f).Contains("<h2>Print me</h2>"));
        }

        /// <summary>Makes a task of Alice's on the server stand-in, or with <paramref name="label"/> a label of hers.</summary>
        private void NewServerTask(string subject, bool label = false)
        {
            m_process.NewServerTask(subject, label);
        }

        [Theory]
        [InlineData("About", "About (AboutDialog)")]
        [InlineData("Search", "Search (SearchCriteriasDialog)")]
        [InlineData("My Views", "Searches (SearchView)")]
        [InlineData("Reports", "Reports (ReportListView)")]
        [InlineData("Types", "Templates (EditTemplates)")]
        [InlineData("Settings", "Settings (SettingsForm)")]
        public void ToolButtonsOpenTheirWindows(string control, string window)
        {
            Assert.Contains("Window: " + window, Host(control));
        }

        /// <summary>
        /// Types (OpenTypeWindowCommand -> ABClientAPI.OpenTypeWindow, in an add-in AppDomain): in the type window Alice makes
        /// a new type with a Number field and saves it. The window's callback gets her ID, the list is usable after the save,
        /// the server keeps the type with its field, and New Task's type list offers it.
        /// </summary>
        [Fact]
        public void TypesMakesANewTypeWithAFieldThatNewTaskOffers()
        {
            AppDomain domain = AppDomain.CreateDomain("SelraNia add-in, Types", null, AppDomain.CurrentDomain.SetupInformation);
            TypeWindowUser user = (TypeWindowUser)domain.CreateInstanceAndUnwrap(typeof(TypeWindowUser).Assembly.FullName, typeof(TypeWindowUser).FullName);
            string made = null;
            Thread worker = new Thread(() => made = user.MakeType("Purchase request", "Amount"));
            worker.SetApartmentState(ApartmentState.STA);
            worker.Start();
            // Windows left disabled after the save keep the user from finishing.
            Assert.True(worker.Join(TimeSpan.FromMinutes(4)), "The type window was not finished.");
            Assert.Equal("1001 enabled", made);
            AppDomain.Unload(domain);

            XNamespace ns = "http://tempuri.org/CTemplateDataset.xsd";
            ClientProcessFixture.WaitFor(() => XDocument.Parse(File.ReadAllText(Path.Combine(m_process.InstallDir, "server.xml"))).Descendants(ns + "Template")
                .Where(t => (string)t.Element(ns + "Name") == "Purchase request").SelectMany(t => t.Parent.Elements(ns + "Fields"))
                .Any(f => (string)f.Element(ns + "Name") == "Amount" && (int)f.Element(ns + "DataType") == (int)FieldDataTypeEnum.FLOAT));
            // Choosing it makes a task of the type: no error box, and its form opens with no error logged.
            int opened = Regex.Matches(m_process.ReadLog(), @"CDocManager\.Open\(long,CDoc\) finished").Count, logged = m_process.ReadLog().Length;
            string chosen = Host("Task Types=Purchase request");
            Assert.Contains("Invoke: ", chosen);
            Assert.DoesNotContain("ExceptionMessageBox", chosen);
            ClientProcessFixture.WaitFor(() => Regex.Matches(m_process.ReadLog(), @"CDocManager\.Open\(long,CDoc\) finished").Count > opened);
            Thread.Sleep(5000);
            Assert.DoesNotMatch("Problem invoking form|Failed to bind control", m_process.ReadLog().Substring(logged));
            // Alice fills its Amount and publishes it to Bob: the server holds the task of the type with the Amount.
            TaskFormTests.TypeBeside("Amount :", "250", true);
            TaskFormTests.PublishToBob(m_process, "Buy chairs");
            long type = XDocument.Parse(File.ReadAllText(Path.Combine(m_process.InstallDir, "server.xml"))).Descendants(ns + "Template")
                .Where(t => (string)t.Element(ns + "Name") == "Purchase request").Select(t => (long)t.Element(ns + "TemplateID")).Single();
            XNamespace doc = "http://tempuri.org/CDocDataSet.xsd";
            ClientProcessFixture.WaitFor(() => TaskFormTests.ServerTasks(m_process, "Buy chairs").Any(d => (long)d.Element(doc + "CustomTemplateID") == type
                && d.Parent.Elements(doc + "CustomFields").Any(f => (double?)f.Element(doc + "FloatValue") == 250)));
        }
    }

    /// <summary>
    /// Alice in the type window: New, the type's name, Add Field > Number with the field's name and OK, Save and Close, then
    /// she closes the list. Error boxes are closed; after two minutes every window is.
    /// </summary>
    public class TypeWindowUser : MarshalByRefObject
    {
        public string MakeType(string name, string field)
        {
            SelraNia.Common.Config.APIManager.AssemblyName = "SelraNia.Client.Logic";
            ClientProcessFixture.WaitFor(() => ClientProxy.Connect());
            string done = "", list = "";
            int step = 0, ticks = 0;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 })
            {
                timer.Tick += (s, e) =>
                {
                    List<Form> shown = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                    FieldDialog dialog = shown.OfType<FieldDialog>().FirstOrDefault();
                    TemplateForm type = shown.OfType<TemplateForm>().FirstOrDefault();
                    EditTemplates types = shown.OfType<EditTemplates>().FirstOrDefault();
                    Form box = shown.FirstOrDefault(f => f.Modal && f.GetType() != typeof(Form) && f != dialog && f != types);
                    if (box != null || ++ticks > 240)
                        foreach (Form f in box != null ? new[] { box } : shown.ToArray())
                            f.BeginInvoke((Action)f.Close);
                    else if (dialog != null && step == 2)
                        dialog.BeginInvoke((Action)(() => { dialog.FieldName = field; ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick(); step = 3; }));
                    else if (type != null && step == 1)
                        type.BeginInvoke((Action)(() => { type.Controls.Find("txtTemplateName", true)[0].Text = name; step = 2; Click(type, "btnAddNumeric"); }));
                    else if (type != null && dialog == null && step == 3)
                        type.BeginInvoke((Action)(() => { step = 4; Click(type, "cSaveClose"); }));
                    else if (types != null && type == null && step == 0)
                        types.BeginInvoke((Action)(() => { step = 1; Click(types, "btnNew"); }));
                    else if (types != null && type == null && step == 4)
                        types.BeginInvoke((Action)(() => { list = types.Enabled ? "enabled" : "disabled"; types.Close(); }));
                };
                timer.Start();
                ABClientAPI.Instance.OpenTypeWindow(ClientProcessFixture.Alice, id => { done = id.ToString(); return true; });
            }
            ClientProxy.Instance.Dispose();
            return done + " " + list;
        }

        private static void Click(Control form, string item)
        {
            Func<ToolStripItemCollection, IEnumerable<ToolStripItem>> items = null;
            items = c => c.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? items(d.DropDownItems) : new ToolStripItem[0]));
            Func<Control, IEnumerable<Control>> all = null;
            all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
            all(form).OfType<ToolStrip>().SelectMany(t => items(t.Items)).First(i => i.Name == item).PerformClick();
        }

        public override object InitializeLifetimeService() { return null; }
    }

    /// <summary>Creates a task (or label) of Alice's on the server stand-in straight through the web API.</summary>
    public class ServerTaskMaker : MarshalByRefObject
    {
        public void NewTask(string port, string subject)
        {
            ExcelServerClient.Connect(port);
            CDocDataSet ds = new CDocDataSet();
            CDocDataSet.DocsRow doc = ds.Docs.NewDocsRow();
            doc.DocID = -1; doc.DocType = (int)DocTypeEnum.Task; doc.Subject = subject;
            // As the client's DocFactory makes a task: a reference of its own, started and due now, normal priority.
            doc.Reference = Guid.NewGuid().ToString("N"); doc.StartDate = doc.DueDate = DateTime.Now;
            doc.Priority = (int)PriorityEnum.Normal; doc.DescriptionHTML = "";
            doc.Status = (int)StatusEnum.Published; doc.CustomTemplateID = 2001;
            ds.Docs.AddDocsRow(doc);
            ds.Rights.Rows.Add(ClientProcessFixture.Alice, (int)DocRightsEnum.ADMINISTRATOR);
            ds.Rights.Rows.Add(ClientProcessFixture.Alice, (int)DocRightsEnum.RECIPIENT);
            DocumentAPI.Instance.CreateDoc(ClientProcessFixture.Alice, ds);
        }

        /// <summary>A label (a top folder) of Alice's, as LabelsDialog's Create makes it.</summary>
        public void NewLabel(string port, string name)
        {
            ExcelServerClient.Connect(port);
            IpcProxyHelper.ClientSettings.Urls.FolderAPI = "http://127.0.0.1:" + port + "/AB/FolderAPI.asmx";
            FolderAPI.Instance.CreateFolder(0, ClientProcessFixture.Alice, FolderConstants.ROOT_FOLDER, name);
        }
    }
}
