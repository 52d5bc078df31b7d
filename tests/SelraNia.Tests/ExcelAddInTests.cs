using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Extensibility;
using Interop.Redemption;
using Kerr;
using NetOffice.ExcelApi;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Web;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Office.Excel.Logic;
using SelraNia.Office.ExcelAddin;
using Xunit;
using COMAddIn = Microsoft.Office.Core.COMAddIn;

namespace SelraNia.Tests
{
    /// <summary>
    /// 007 the Excel add-in with 004 its logic, as Excel runs it (the NetOffice stand-in), in an
    /// AppDomain of its own, with the client process and the server stand-in of ClientProcessFixture.
    /// The workbook is a report's export: the server's GetExcelReport through the client process.
    /// Alice's task to Bob is made on the server, as another client would make it.
    /// </summary>
    public class ExcelAddInTests : IClassFixture<ClientProcessFixture>
    {
        private readonly ClientProcessFixture m_process;

        public ExcelAddInTests(ClientProcessFixture process)
        {
            m_process = process;
            // The add-in's proxy takes the client port the fixture's proxy holds.
            m_process.AddIn.ReleasePort();
        }

        internal static string InDomain<T>(Func<T, string> run)
        {
            AppDomain domain = AppDomain.CreateDomain(typeof(T).Name, null, AppDomain.CurrentDomain.SetupInformation);
            T instance = (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
            try
            {
                return run(instance);
            }
            finally
            {
                // The add-in's ClientProxy holds the fixed IPC client port, which unloading does not close.
                if (instance is ExcelRun)
                    (instance as ExcelRun).Release();
                AppDomain.Unload(domain);
            }
        }

        private string Port
        {
            get { return Regex.Match(m_process.Server.StartInfo.Arguments, @"--port (\d+)").Groups[1].Value; }
        }

        /// <summary>A task from Alice to Bob (or Bob to Alice) on the server, and a report that finds it (with the field given); gives the report's ID.</summary>
        private long NewReport(string subject, out long docID, long templateID = 2001, string costCenter = null, long field = 0, bool fromBob = false)
        {
            docID = long.Parse(InDomain<ExcelServerClient>(s => s.NewTask(Port, subject, templateID, costCenter, fromBob).ToString()));
            return long.Parse(InDomain<ExcelRun>(r => r.NewReport(subject, field)));
        }

        private string Subject(long docID)
        {
            return InDomain<ExcelServerClient>(s => s.Subject(Port, docID));
        }

        private static string Run(long reportID, params string[] steps)
        {
            return InDomain<ExcelRun>(r => r.Run(reportID, steps));
        }

        [Fact]
        public void StartOpensTheExportedReportButTheAddInHasNoExcelLicence()
        {
            long docID;
            long reportID = NewReport("Count the chairs", out docID);

            string output = Run(reportID, "StartSelraNia");

            Assert.Contains("started: True", output);
            Assert.Contains("row 4: " + docID + " | Count the chairs | Bob Brown |  |  | Pending | ", output);
            Assert.Contains("message: " + SelraNia.Shared.Resources.Strings.CannotStartSelraNia, output);
        }

        /// <summary>Without the Excel licence Excel greys the add-in's buttons out; the item stays as it is.</summary>
        [Theory]
        [InlineData("SyncLine")]
        [InlineData("SyncFile")]
        [InlineData("RefreshExcel")]
        public void WithoutTheExcelLicenceTheButtonsAreUnavailableAndTheItemStays(string button)
        {
            long docID;
            long reportID = NewReport("Clean the board " + button, out docID);

            string output = Run(reportID, "StartSelraNia", "C4", "C4=Paint the board", button);

            Assert.Contains(button + ": not available", output);
            Assert.Equal("Clean the board " + button, Subject(docID));
        }

        // Behind the Excel licence: the add-in has started and its check refused; the run then sets
        // the state a granted check leaves (ExcelRun.Granted) and clicks the buttons.

        [Fact]
        public void SyncLineSendsTheRowsSubjectToTheServerItem()
        {
            long docID;
            long reportID = NewReport("Sweep the hall", out docID);

            Run(reportID, "StartSelraNia", ExcelRun.Granted, "C4", "C4=Sweep the stairs", "SyncLine");

            Assert.Equal("Sweep the stairs", Subject(docID));
        }

        [Fact]
        public void SyncFileSendsEveryChangedRowToTheServer()
        {
            long first, second = long.Parse(InDomain<ExcelServerClient>(s => s.NewTask(Port, "Wash the cups again", 2001, null).ToString()));
            long reportID = NewReport("Wash the cups", out first);

            Run(reportID, "StartSelraNia", ExcelRun.Granted, "C4=Wash the plates", "C5=Wash the glasses", "SyncFile");

            Assert.Equal(new[] { "Wash the glasses", "Wash the plates" }, new[] { Subject(first), Subject(second) }.OrderBy(t => t));
        }

        [Fact]
        public void RefreshBringsTheServersChangeIntoTheRow()
        {
            long docID;
            long reportID = NewReport("Oil the door", out docID);
            InDomain<ExcelServerClient>(s => { s.SetSubject(Port, docID, "Oil the door hinges"); return null; });

            Run(reportID, "StartSelraNia", ExcelRun.Granted, "RefreshExcel");

            // The client process writes the new export for Windows to open in Excel.
            string folder = Path.Combine(m_process.AppData, "SelraNia", "Reports");
            ClientProcessFixture.WaitFor(() => Directory.Exists(folder) && Directory.GetFiles(folder, "ExcelReport_" + reportID + "_*").Length > 0);
            string file = Directory.GetFiles(folder, "ExcelReport_" + reportID + "_*")[0];
            Assert.Contains("row 4: " + docID + " | Oil the door hinges | ", InDomain<ExcelRun>(r => r.Open(file)));
        }

        [Fact]
        public void ResolveUsersMakesTheTypedNameTheServersUser()
        {
            long docID;
            long reportID = NewReport("Water the plants", out docID);

            // Typed before SelraNia starts: no change handler resolves it.
            string output = Run(reportID, "D4=carol", "StartSelraNia", ExcelRun.Granted, "D4", "ResolveUsers", "SyncLine");

            Assert.Contains("row 4: " + docID + " | Water the plants | Carol Clark | ", output);
            Assert.Equal("Carol Clark", InDomain<ExcelServerClient>(s => s.Recipients(Port, docID)));
        }

        [Fact]
        public void MultiLookupChoosesFromTheTemplatesList()
        {
            long templateID = long.Parse(InDomain<ExcelServerClient>(s => s.PurchaseTemplate(Port).ToString()));
            long docID;
            long reportID = NewReport("Order paper", out docID, templateID);

            string output = Run(reportID, "StartSelraNia", ExcelRun.Granted, "E4", ExcelRun.Pick + "Engineering", "MultiLookup");

            Assert.Contains("row 4: " + docID + " | Order paper | Bob Brown | Engineering | ", output);
        }

        [Fact]
        public void InfluencingFieldSetsTheFieldsThatFollowIt()
        {
            long templateID = long.Parse(InDomain<ExcelServerClient>(s => s.PurchaseTemplate(Port).ToString()));
            long docID;
            long reportID = NewReport("Order pens", out docID, templateID, "Engineering");

            string output = Run(reportID, "StartSelraNia", ExcelRun.Granted, "E4", "InfluencingField");

            Assert.Contains("row 4: " + docID + " | Order pens | Bob Brown | Engineering | 8 | ", output);
        }

        /// <summary>Engineering sets Approved to Yes on each row it is chosen on, not only on the first.</summary>
        [Fact]
        public void AnInfluencingYesDefaultIsYesOnEveryRowItSets()
        {
            long[] ids = InDomain<ExcelServerClient>(s => s.ApprovalTemplate(Port)).Split(' ').Select(long.Parse).ToArray();
            long first, second = long.Parse(InDomain<ExcelServerClient>(s => s.NewTask(Port, "Buy desks again", ids[0], null).ToString()));
            long reportID = NewReport("Buy desks", out first, ids[0], null, ids[1]);

            Run(reportID, "StartSelraNia", ExcelRun.Granted, "E4=Engineering", "E5=Engineering", "SyncFile");

            Assert.Equal(new[] { "1", "1" }, new[] { first, second }.Select(id => InDomain<ExcelServerClient>(s => s.IntValue(Port, id, ids[1]))));
        }

        /// <summary>Bob's task: Alice, its recipient, may not change its recipients, and is told so.</summary>
        [Fact]
        public void SyncLineOfARecipientsChangeToTheRecipientsSaysItWasIgnored()
        {
            long docID;
            long reportID = NewReport("Stack the chairs", out docID, fromBob: true);

            string output = Run(reportID, "StartSelraNia", ExcelRun.Granted, "D4", "D4=Alice Adams, Carol Clark", "SyncLine");

            Assert.Contains("row 4: " + docID + " | Stack the chairs | Alice Adams,Carol Clark | ", output);
            Assert.EndsWith(SelraNia.Shared.Resources.ExcelStrings.InvalidRight, output);
            Assert.Equal("Alice Adams", InDomain<ExcelServerClient>(s => s.Recipients(Port, docID)));
        }

        /// <summary>Alice manages template 12001, not Bob's task's 2001: she may not change its recipients either.</summary>
        [Fact]
        public void ManagingATemplateWhoseIDContainsTheItemsTemplateGivesNoRights()
        {
            long docID;
            long reportID = NewReport("Fold the chairs", out docID, fromBob: true);

            string output = Run(reportID, "StartSelraNia", ExcelRun.Granted, ExcelRun.Manages + "12001", "D4", "D4=Alice Adams, Carol Clark", "SyncLine");

            Assert.EndsWith(SelraNia.Shared.Resources.ExcelStrings.InvalidRight, output);
            Assert.Equal("Alice Adams", InDomain<ExcelServerClient>(s => s.Recipients(Port, docID)));
        }
    }

    /// <summary>
    /// Excel with the add-in: the report exported through the client process and opened, the add-in
    /// connected, the steps run (a button id is clicked, "C4" selects a cell, "C4=text" types into it,
    /// Granted and Pick as below); the add-in's messages are answered with their first button, after
    /// choosing the picked entry in a picker's list. Gives back the messages, whether the add-in
    /// started, and the Data sheet's rows.
    /// </summary>
    public class ExcelRun : MarshalByRefObject
    {
        /// <summary>A step: the add-in's licence state is set as a granted check leaves it.</summary>
        public const string Granted = "Granted";

        /// <summary>A step "Pick:text": the next picker dialog gets the entry starting with text chosen.</summary>
        public const string Pick = "Pick:";

        /// <summary>A step "Manages:ids": the templates the user manages, as the server answers them.</summary>
        public const string Manages = "Manages:";

        public void Release()
        {
            ClientProxy.Instance.Dispose();
        }

        public string NewReport(string subject, long customField)
        {
            ClientProcessFixture.WaitFor(() => ClientProxy.Connect());
            ReportDataSet report = new ReportDataSet();
            ReportDataSet.ABReportsRow row = report.ABReports.NewABReportsRow();
            row.ReportID = -1;
            row.Name = subject;
            row.Criterias = ServerTests.TextSearch(subject).GetXml();
            row.StatusColumn = true;
            row.ResponseColumn = false;
            report.ABReports.AddABReportsRow(row);
            int sort = 0;
            foreach (string field in new[] { "DocID", "Subject", "Recipients" })
            {
                report.ReportFields.Rows.Add(0L, field, false, false, false, 0, sort++);
            }
            // The custom fields Cost center, Hours spent and the one given.
            foreach (long custom in new[] { 3001L, 3002L, customField }.Where(f => f > 0))
            {
                report.ReportFields.Rows.Add(custom, custom.ToString(), true, false, false, 0, sort++);
            }
            return ClientProxy.Instance.ReportsAPI.UpdateReports(ClientProcessFixture.Alice, new[] { report })[0].ABReports[0].ReportID.ToString();
        }

        public string Run(long reportID, string[] steps)
        {
            string output = null;
            Thread main = new Thread(() => output = RunHere(reportID, steps));
            main.SetApartmentState(ApartmentState.STA);
            main.Start();
            main.Join();
            return output;
        }

        private string RunHere(long reportID, string[] steps)
        {
            ClientProcessFixture.WaitFor(() => ClientProxy.Connect());
            long[] ids = ClientProxy.Instance.ReportsAPI.GetEntityIDs(ClientProcessFixture.Alice, reportID).IDS.Select(r => r.EntityID).ToArray();
            string path = Path.Combine(Path.GetTempPath(), "ExcelAddInTests-" + reportID + ".xlsx");
            File.WriteAllBytes(path, Convert.FromBase64String(ClientProxy.Instance.ReportsAPI.GetExcelReport(ClientProcessFixture.Alice, reportID, ids, string.Empty)));

            // The user's address book (Outlook's, read through Redemption) holds the server's users.
            RDOSessionClass outlook = new RDOSessionClass();
            outlook.Logon();
            foreach (string name in new[] { "Alice Adams", "Bob Brown", "Carol Clark" })
                outlook.AddressBook.GAL.AddressEntries.Add("EX", name, name.Split(' ')[0].ToLowerInvariant() + "@selrania.test");

            NetOffice.ExcelApi.Application excel = new NetOffice.ExcelApi.Application();
            Workbook workbook = excel.Workbooks.Open(path);
            Addin addin = new Addin();
            Array custom = new object[0];
            ((IDTExtensibility2)addin).OnConnection(excel, ext_ConnectMode.ext_cm_Startup, new COMAddIn("SelraNia.Office.Excel"), ref custom);
            ((IDTExtensibility2)addin).OnStartupComplete(ref custom);

            List<string> output = new List<string>();
            string pick = null;
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    output.Add("message: " + string.Join(" ", Texts(form).Where(t => !string.IsNullOrEmpty(t)).ToArray()));
                    foreach (ListBox list in Controls(form).OfType<ListBox>())
                    {
                        int index = list.Items.Cast<object>().ToList().FindIndex(i => pick != null && list.GetItemText(i).StartsWith(pick));
                        if (index >= 0 && list is CheckedListBox)
                            ((CheckedListBox)list).SetItemChecked(index, true);
                        else if (index >= 0)
                            list.SelectedIndex = index;
                    }
                    Button first = Controls(form).OfType<Button>().FirstOrDefault(b => b.Visible);
                    if (first != null)
                        first.PerformClick();
                    else
                        form.Close();
                }
            };
            answer.Start();
            foreach (string step in steps)
            {
                Worksheet data = (Worksheet)workbook.Worksheets["Data"];
                if (step.Contains("="))
                    data.get_Range(step.Substring(0, step.IndexOf('='))).Value = step.Substring(step.IndexOf('=') + 1);
                else if (Regex.IsMatch(step, "^[A-Z]+[0-9]+$"))
                    data.get_Range(step).Select();
                else if (step == Granted)
                    Grant(addin);
                else if (step.StartsWith(Pick))
                    pick = step.Substring(Pick.Length);
                else if (step.StartsWith(Manages))
                    ((Dictionary<long, string>)typeof(SelraNiaLogic).GetField("ProcessManagers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Logic(addin)))[ClientProcessFixture.Alice] = step.Substring(Manages.Length);
                else if (step == "StartSelraNia" || addin.GetEnabled(new Control(step)))
                    addin.OnAction(new Control(step));
                else
                    output.Add(step + ": not available");
            }
            answer.Dispose();
            output.Add("started: " + addin.IsStarted());
            output.Add(Rows(workbook));
            ((IDTExtensibility2)addin).OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            return string.Join(Environment.NewLine, output.ToArray());
        }

        /// <summary>
        /// Behind the licence check: the state a granted check leaves, the user's CanExcel and the
        /// cached licence answer (the server grants no Excel licence).
        /// </summary>
        private static void Grant(Addin addin)
        {
            SelraNiaLogic logic = Logic(addin);
            logic.CanExcel = true;
            typeof(SelraNiaLogic).GetField("bIsExcelAddinLicenseExists", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(logic, true);
        }

        private static SelraNiaLogic Logic(Addin addin)
        {
            return ((SelraNiaExcelLogic)typeof(Addin).GetField("_SelraNiaExcelLogic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(addin)).selraNiaLogic;
        }

        /// <summary>A workbook opened in Excel, its Data sheet's rows.</summary>
        public string Open(string path)
        {
            return Rows(new NetOffice.ExcelApi.Application().Workbooks.Open(path));
        }

        private static string Rows(Workbook workbook)
        {
            Worksheet data = (Worksheet)workbook.Worksheets["Data"];
            List<string> rows = new List<string>();
            for (int r = 4; data.Cells[r, 1].Text.ToString().Length > 0; r++)
            {
                rows.Add("row " + r + ": " + string.Join(" | ", Enumerable.Range(2, 7).Select(c => data.Cells[r, c].Text.ToString()).ToArray()));
            }
            return string.Join(Environment.NewLine, rows.ToArray());
        }

        private static IEnumerable<System.Windows.Forms.Control> Controls(System.Windows.Forms.Control parent)
        {
            return parent.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        private static IEnumerable<string> Texts(Form form)
        {
            return Controls(form).Where(c => !(c is Button)).Select(c => c.Text);
        }

        private sealed class Control : NetOffice.OfficeApi.IRibbonControl
        {
            public Control(string id)
            {
                Id = id;
            }

            public string Id { get; private set; }

            public object Context { get { return null; } }

            public string Tag { get { return null; } }
        }
    }

    /// <summary>A client of the server stand-in, logged on as Alice (005's services).</summary>
    public class ExcelServerClient : MarshalByRefObject
    {
        internal static void Connect(string port, string user = "alice")
        {
            typeof(ClientWebTests).GetMethod("RegisterSettingsHandler", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            ABSettings settings = IpcProxyHelper.ClientSettings;
            settings.Urls.GeneralAPI = "http://127.0.0.1:" + port + "/AB/GeneralAPI.asmx";
            settings.Urls.DocAPI = "http://127.0.0.1:" + port + "/AB/DocAPI.asmx";
            settings.Urls.TemplateAPI = "http://127.0.0.1:" + port + "/AB/TemplateAPI.asmx";
            settings.Network.CustomAuth = true;
            settings.Network.EnableStreaming = false;
            SecureString password = new SecureString();
            foreach (char c in "selrania")
            {
                password.AppendChar(c);
            }
            new Credential("SelraNiaServerCredentials", CredentialType.Generic, user, password, CredentialPersistence.LocalMachine, null).Save();
        }

        /// <summary>Alice's task to Bob, or Bob's task to Alice, with a priority and without a due date.</summary>
        public long NewTask(string port, string subject, long templateID, string costCenter, bool fromBob = false)
        {
            long from = fromBob ? 1002L : ClientProcessFixture.Alice;
            Connect(port, fromBob ? "bob" : "alice");
            CDocDataSet ds = new CDocDataSet();
            CDocDataSet.DocsRow doc = ds.Docs.NewDocsRow();
            doc.DocID = -1;
            doc.DocType = (int)DocTypeEnum.Task;
            doc.Subject = subject;
            // As the client's drafts start (DocFactory): an empty description, which the report's item XML reads.
            doc.DescriptionHTML = string.Empty;
            doc.Status = (int)StatusEnum.Published;
            doc.Reference = "T-1";
            doc.StartDate = DateTime.Today;
            if (fromBob)
                doc.Priority = (int)PriorityEnum.Normal;
            else
                doc.DueDate = DateTime.Today.AddDays(7);
            doc.CustomTemplateID = templateID;
            ds.Docs.AddDocsRow(doc);
            if (costCenter != null)
            {
                CDocDataSet.CustomFieldsRow field = ds.CustomFields.NewCustomFieldsRow();
                field.DocID = -1;
                field.FieldID = 3001;
                field.PrincipalID = 0;
                field.StringValue = TemplateAPI.Instance.GetClientTemplate(ClientProcessFixture.Alice, templateID)[0].LookupValues.First(v => v.Value == costCenter).LookupID.ToString();
                field.FieldDisplayString = costCenter;
                ds.CustomFields.AddCustomFieldsRow(field);
            }
            ds.Rights.Rows.Add(from, (int)DocRightsEnum.ADMINISTRATOR);
            ds.Rights.Rows.Add(fromBob ? ClientProcessFixture.Alice : 1002L, (int)DocRightsEnum.RECIPIENT);
            long docID = DocumentAPI.Instance.CreateDoc(from, ds)[0].PrimaryDoc.DocID;
            // Alice's credentials again, kept in the store the program reads.
            Connect(port);
            return docID;
        }

        /// <summary>Alice's comment on the item, as the program sends it: the server writes the activity.</summary>
        public void Comment(string port, long docID, string text)
        {
            Connect(port);
            DocumentAPI.Instance.AddDocActivity(ClientProcessFixture.Alice, docID, ActivityTypeEnum.User, text, null, null);
        }

        public string Subject(string port, long docID)
        {
            Connect(port);
            return DocumentAPI.Instance.GetClientDoc(ClientProcessFixture.Alice, docID)[0].PrimaryDoc.Subject;
        }

        /// <summary>Another client changes the item's subject.</summary>
        public void SetSubject(string port, long docID, string subject)
        {
            Connect(port);
            CDocDataSet doc = DocumentAPI.Instance.GetClientDoc(ClientProcessFixture.Alice, docID)[0];
            doc.PrimaryDoc.Subject = subject;
            DocumentAPI.Instance.UpdateDocs(ClientProcessFixture.Alice, new[] { doc });
        }

        public string IntValue(string port, long docID, long fieldID)
        {
            Connect(port);
            return string.Join(",", DocumentAPI.Instance.GetClientDoc(ClientProcessFixture.Alice, docID)[0].CustomFields.Where(f => f.FieldID == fieldID).Select(f => f.IsIntValueNull() ? "" : f.IntValue.ToString()).ToArray());
        }

        public string Recipients(string port, long docID)
        {
            Connect(port);
            CDocDataSet doc = DocumentAPI.Instance.GetClientDoc(ClientProcessFixture.Alice, docID)[0];
            return string.Join(", ", doc.Rights.Where(r => r.Right == (int)DocRightsEnum.RECIPIENT).Select(r => doc.Users.FindByPrincipalID(r.PrincipalID).PrincipalName).ToArray());
        }

        /// <summary>A new template named so, made from the seed's Task with Cost center an influencing multi-lookup field.</summary>
        private CTemplateDataset InfluencingTemplate(string port, string name)
        {
            Connect(port);
            CTemplateDataset template = TemplateAPI.Instance.GetClientTemplate(ClientProcessFixture.Alice, 2001)[0];
            template.Template[0].TemplateID = -1;
            template.Template[0].Name = name;
            template.Fields.FindByFieldID(3001).DataType = (int)FieldDataTypeEnum.MULTILOOKUP;
            template.Fields.FindByFieldID(3001).IsInfluencing = true;
            return template;
        }

        /// <summary>
        /// A template as an administrator makes it from the seed's Task: Cost center a multi-lookup
        /// field that sets Hours spent to 8 for Engineering.
        /// </summary>
        public long PurchaseTemplate(string port)
        {
            CTemplateDataset template = InfluencingTemplate(port, "Purchase");
            template.FieldsDefaults.Rows.Add(-1L, 3001L, 3002L, "Hours spent", "8", 4002L, null);
            return TemplateAPI.Instance.CreateTemplateAndFields(ClientProcessFixture.Alice, template)[0].Template[0].TemplateID;
        }

        /// <summary>
        /// As PurchaseTemplate, but Engineering sets a new Yes/No field Approved to Yes (1); gives "templateID fieldID".
        /// </summary>
        public string ApprovalTemplate(string port)
        {
            CTemplateDataset template = InfluencingTemplate(port, "Approval");
            CTemplateDataset.FieldsRow approved = template.Fields.NewFieldsRow();
            approved.ItemArray = template.Fields.FindByFieldID(3002).ItemArray;
            approved.FieldID = -2;
            approved.Name = "Approved";
            approved.DataType = (int)FieldDataTypeEnum.BOOL;
            template.Fields.AddFieldsRow(approved);
            // The new field's ID is known once the template is stored.
            template = TemplateAPI.Instance.CreateTemplateAndFields(ClientProcessFixture.Alice, template)[0];
            long fieldID = template.Fields.Single(f => f.Name == "Approved").FieldID;
            template.FieldsDefaults.Rows.Add(template.Template[0].TemplateID, 3001L, fieldID, "Approved", "1", 4002L, null);
            TemplateAPI.Instance.UpdateTemplatesAndFields(ClientProcessFixture.Alice, new[] { template });
            return template.Template[0].TemplateID + " " + fieldID;
        }
    }
}
