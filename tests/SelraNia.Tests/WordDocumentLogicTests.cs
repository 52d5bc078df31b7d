using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Web;
using SelraNia.Common.ClientDataSets;
using SelraNia.Document.Common.Interfaces.Logics;
using SelraNia.Document.Logic;
using SelraNia.Document.Office.Word.V2007;
using Xunit;
using Xunit.Abstractions;
using Word = Microsoft.Office.Interop.Word;

namespace SelraNia.Tests
{
    /// <summary>
    /// The Word add-in's jobs (028), started from its ribbon as Word would, with the client process and the server
    /// stand-in of its fixture. They begin behind the Aspose.Words licence of 008's host extender (see WordRun).
    /// Installed as an administrator would: the formats of a document's header and of an item, and an action table;
    /// Alice's favourite types are copies of the seed's task and meeting types.
    /// </summary>
    public class WordDocumentLogicTests : IClassFixture<ClientProcessFixture>
    {
        private static long s_itemType;
        private readonly ClientProcessFixture m_process;
        private readonly ITestOutputHelper m_output;

        public WordDocumentLogicTests(ClientProcessFixture process, ITestOutputHelper output)
        {
            m_process = process;
            m_output = output;
            // The add-in's proxy takes the client port the fixture's proxy holds.
            m_process.AddIn.ReleasePort();
            if (s_itemType != 0)
                return;
            s_itemType = long.Parse(ExcelAddInTests.InDomain<WordServerClient>(c => c.Types(Port)).Split(',')[0]);
            Install("HeaderTemplates", "Standard.doc", "Minutes: [Subject]");
            Install("Templates", "Standard.doc", "[Subject] ([Status])");
            Install("Templates", "None.doc", "");
            foreach (string image in new[] { "None.png", "NewItem.png" })
                using (FileStream file = File.Create(Path.Combine(m_process.InstallDir, "Templates", image)))
                    new System.Drawing.Bitmap(1, 1).Save(file, System.Drawing.Imaging.ImageFormat.Png);
            // An action table's hidden first row names its item type and columns, the second is its header.
            Word.Document actionTable = Install("ActionTables", "Action items.doc", "");
            Word.Table table = actionTable.Tables.Add(actionTable.Paragraphs[1].Range, 3, 3);
            string[] cells = { "ABTABLE " + s_itemType, "xxxSubjectxxx", "xxxToxxx", "", "Action", "Owner" };
            for (int i = 0; i < cells.Length; i++)
                table.Cell(i / 3 + 1, i % 3 + 1).Range.Text = cells[i];
            actionTable.Save();
        }

        private string Port
        {
            get { return System.Text.RegularExpressions.Regex.Match(m_process.Server.StartInfo.Arguments, @"--port (\d+)").Groups[1].Value; }
        }

        private Word.Document Install(string folder, string name, string text)
        {
            Directory.CreateDirectory(Path.Combine(m_process.InstallDir, folder));
            Word.Document document = new Word.Application().Documents.Add();
            document.Content.Text = text;
            document.SaveAs2(Path.Combine(m_process.InstallDir, folder, name), Word.WdSaveFormat.wdFormatDocument);
            return document;
        }

        private string Run(params string[] steps)
        {
            string output = ExcelAddInTests.InDomain<WordRun>(r => r.Run("Weekly meeting\r", steps));
            m_output.WriteLine(output);
            // Alice's role lets her use the add-in (CanCreateActionDoc in her settings).
            Assert.StartsWith("load: Loaded", output);
            return output;
        }

        /// <summary>The action table goes in at the cursor; a row typed into it becomes an item of the document.</summary>
        [Theory]
        [InlineData("AMFromTableCaption")]
        [InlineData("AMFromRowCaption")]
        public void RowsOfAnInsertedActionTableBecomeItems(string convert)
        {
            string output = Run("Action items", "cell:3,2=Order chairs", "select:3", convert);

            Assert.Contains("row:  | Action | Owner", output);
            string guid = System.Text.RegularExpressions.Regex.Match(output, "bookmark: AB_([0-9a-f]{32}) ").Groups[1].Value;
            Assert.Contains("variable: ABMD_" + guid + "_0", output);
            Assert.Matches(@"item: Task -\d+ Order chairs", output);
        }

        [Fact]
        public void NewItemTakesItsPlaceInTheDocumentAndOpensItsEditWindow()
        {
            string output = Run("Action item");

            Assert.Contains("window: DocumentEntityForm: ", output);
            Assert.Matches("bookmark: ABNI_[0-9a-f]{32}", output);
            Assert.Matches(@"item: Task -\d+", output);
        }

        /// <summary>
        /// Publishing reaches the client process, where DocumentPublishLogic stops at its Aspose.Words licence: the
        /// items stay drafts, so Carry Forward, which takes a published document's open items, stays unavailable.
        /// </summary>
        [Fact]
        public void PublishingStopsAtTheAsposeWordsLicenceAndCarryForwardWaitsForIt()
        {
            string output = Run("NewActionDoc=Minutes", "Action items", "cell:3,2=Order chairs", "cell:3,3=bob@selrania.test",
                "AMFromTableCaption", "save", "SendCaption", "CarryForwardCaption");

            ClientProcessFixture.WaitFor(() => m_process.ReadLog().Contains("DocumentPublishLogic"));
            Assert.Contains("Aspose.Words.License.SetLicense", m_process.ReadLog());
            Assert.Matches(@"item: Task -\d+ Order chairs", output);
            Assert.Contains("CarryForwardCaption: not available", output);
        }

        [Fact]
        public void RefreshAllItemsBringsTheServersChangeIntoTheDocument()
        {
            long docID = long.Parse(ExcelAddInTests.InDomain<WordServerClient>(c => c.NewTask(Port, "Count the chairs").ToString()));

            string output = Run("type:" + docID, SelraNia.Shared.Resources.Captions.AddExistingItem + "...",
                "rename:" + Port + "," + docID + "=Paint the chairs", "RefreshAllItemsCaption");

            Assert.Matches(@"bookmark: AB_[0-9a-f]{32} Paint the chairs \(Pending\)", output);
            Assert.Contains("item: Task " + docID + " Paint the chairs", output);
        }

        [Fact]
        public void RepairDocumentAnalyzesASelraNiaDocument()
        {
            string output = Run("AnalyzeAndRepairCaption", "Action items", "AnalyzeAndRepairCaption");

            Assert.Contains("AnalyzeAndRepairCaption: not available", output);
            Assert.Contains("window: AnalyzeAndRepairDialog: The document is fine.", output);
        }

        /// <summary>Properties makes a plain document a SelraNia one; Save a Copy As Word Document saves it plain.</summary>
        [Theory]
        [InlineData("DocumentPropertiesCaption")]
        [InlineData("DocumentPropertiesCaption", "SaveAsPlainWordDocumentCaption")]
        public void PropertiesConvertAPlainDocumentAndSaveACopyMakesItPlainAgain(params string[] steps)
        {
            string output = Run(steps);

            Assert.Contains("window: DocumentPropertiesDialog: ", output);
            Assert.Equal(steps.Length == 1, output.Contains("variable: ABDocData"));
            Assert.Equal(steps.Length == 1, output.Contains("item: Meeting"));
            string saved = System.Text.RegularExpressions.Regex.Match(output, "saved: (.*)").Groups[1].Value.Trim();
            Assert.True(steps.Length == 1 ? saved.Length == 0 : !File.ReadAllText(saved).Contains("ABDocData"));
        }

        /// <summary>
        /// Shortcuts registered again after UnregisterHooks, as when Word loads the add-in again, run their action once.
        /// Installing the hook needs Windows calls that Mono lacks: it throws there after the handlers are attached.
        /// </summary>
        [Fact]
        public void ShortcutsRegisteredAgainRunTheirActionOnce()
        {
            int runs = 0;
            SelraNia.Client.Common.Utils.KeyStroke key = new SelraNia.Client.Common.Utils.KeyStroke(Keys.N, true, false, true);
            List<SelraNia.Office.Common.CommandBar.ShortcutKeyInfo> shortcuts = new List<SelraNia.Office.Common.CommandBar.ShortcutKeyInfo>
                { new SelraNia.Office.Common.CommandBar.ShortcutKeyInfo { KeyStroke = key, KeyboardEventHandler = (s, e) => runs++ } };
            object bar = new Answer(typeof(SelraNia.Office.Common.CommandBar.ICommandBar), shortcuts).GetTransparentProxy();
            SelraNia.Document.Logic.Globals.HostApplication = (SelraNia.Document.Common.Interfaces.Host.IHostExtender)
                new Answer(typeof(SelraNia.Document.Common.Interfaces.Host.IHostExtender), bar).GetTransparentProxy();
            try
            {
                KeyboardManager keys = new KeyboardManager();
                foreach (Action step in new Action[] { keys.RegisterHooks, keys.UnregisterHooks, keys.RegisterHooks })
                {
                    try
                    {
                        step();
                    }
                    catch (TypeLoadException)
                    {
                    }
                }
                keys.RaiseKeyboardHookCatched(key);
            }
            finally
            {
                SelraNia.Document.Logic.Globals.HostApplication = null;
            }

            Assert.Equal(1, runs);
        }

        /// <summary>An object of the given interface whose every call gives the same answer.</summary>
        private sealed class Answer : System.Runtime.Remoting.Proxies.RealProxy
        {
            private readonly object m_answer;

            public Answer(Type type, object answer) : base(type)
            {
                m_answer = answer;
            }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                System.Runtime.Remoting.Messaging.IMethodCallMessage call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                return new System.Runtime.Remoting.Messaging.ReturnMessage(m_answer, null, 0, call.LogicalCallContext, call);
            }
        }
    }

    /// <summary>Alice's types and items on the server stand-in, made as another client would make them.</summary>
    public class WordServerClient : MarshalByRefObject
    {
        /// <summary>
        /// Alice's favourite types for items and documents: copies of the seed's task and meeting types. The client process takes Alice's settings anew. Gives the types' IDs.
        /// </summary>
        public string Types(string port)
        {
            ExcelServerClient.Connect(port);
            SelraNia.Client.Common.Utils.IpcProxyHelper.ClientSettings.Urls.TemplateAPI = "http://127.0.0.1:" + port + "/AB/TemplateAPI.asmx";
            List<long> ids = new List<long>();
            foreach (long seed in new long[] { 2001, 2002 })
            {
                CTemplateDataset template = TemplateAPI.Instance.GetClientTemplate(ClientProcessFixture.Alice, seed)[0];
                template.Template[0].Name = seed == 2001 ? "Action item" : "Minutes";
                // The seed leaves texts a type holds unset (default recipients, description, approval process): empty here.
                foreach (System.Data.DataColumn column in template.Template.Columns)
                    if (column.DataType == typeof(string) && template.Template[0].IsNull(column))
                        template.Template[0][column] = string.Empty;
                ids.Add(TemplateAPI.Instance.CreateTemplateAndFields(ClientProcessFixture.Alice, template)[0].Template[0].TemplateID);
                TemplateAPI.Instance.AddToFavorites(ClientProcessFixture.Alice, ids[ids.Count - 1]);
            }
            ClientProcessFixture.WaitFor(() => ClientProxy.Connect());
            ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(ClientProcessFixture.Alice, true);
            ClientProxy.Instance.Dispose();
            return string.Join(",", ids);
        }

        /// <summary>Alice's task to Bob, with the reference and texts a client gives an item it makes. Gives its ID.</summary>
        public long NewTask(string port, string subject)
        {
            long docID = new ExcelServerClient().NewTask(port, subject, 2001, null);
            CDocDataSet doc = DocumentAPI.Instance.GetClientDoc(ClientProcessFixture.Alice, docID)[0];
            foreach (System.Data.DataColumn column in doc.Docs.Columns)
                if (doc.PrimaryDoc.IsNull(column) && (column.DataType == typeof(string) || column.DataType.IsValueType && column.DataType != typeof(DateTime)))
                    doc.PrimaryDoc[column] = column.DataType == typeof(string) ? string.Empty : Activator.CreateInstance(column.DataType);
            doc.PrimaryDoc.Reference = Guid.NewGuid().ToString("N");
            DocumentAPI.Instance.UpdateDocs(ClientProcessFixture.Alice, new[] { doc });
            return docID;
        }

        /// <summary>Gives an item on the server a new subject.</summary>
        public string Rename(string port, long docID, string subject)
        {
            ExcelServerClient.Connect(port);
            CDocDataSet doc = DocumentAPI.Instance.GetClientDoc(ClientProcessFixture.Alice, docID)[0];
            doc.PrimaryDoc.Subject = subject;
            return DocumentAPI.Instance.UpdateDocs(ClientProcessFixture.Alice, new[] { doc })[0].PrimaryDoc.Subject;
        }
    }

    /// <summary>
    /// Word with the add-in, a document typed in it and the steps run. 008's HostExtender registers the Aspose.Words
    /// licence in its base constructor, which can't pass: it is made without its constructors, and this does what its
    /// own constructor does after the licence line; the add-in logic is then made and loaded as 022's Connect does.
    /// A step clicks a ribbon control as Word does, only when enabled: by its label or the key of that label in the
    /// add-in's toolbar texts ("label=item" for an item of its menu); "cell:row,column=text" types into the first
    /// table, "select:row" selects a row of it, "save" saves the document under a new name, "type:text" is typed into
    /// the next window that asks, "rename:port,id=subject" renames an item on the server. Gives back what happened
    /// and the document: its text, tables, bookmarks, variables and the items in them.
    /// </summary>
    public class WordRun : MarshalByRefObject
    {
        private HostExtender m_host;
        private XDocument m_ribbon;
        private readonly List<string> m_output = new List<string>();
        private string m_typing;

        public string Run(string text, string[] steps)
        {
            // Word saves a new document under its proposed name in its default folder.
            string folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Path.GetTempPath();
            Thread main = new Thread(() =>
            {
                try
                {
                    RunHere(text, steps);
                }
                catch (Exception ex)
                {
                    m_output.Add(ex.ToString());
                }
            });
            main.SetApartmentState(ApartmentState.STA);
            main.Start();
            main.Join();
            Environment.CurrentDirectory = folder;
            return string.Join(Environment.NewLine, m_output.ToArray());
        }

        private void RunHere(string text, string[] steps)
        {
            Word.Application word = new Word.Application();
            m_host = (HostExtender)FormatterServices.GetUninitializedObject(typeof(HostExtender));
            typeof(HostExtender).GetField("_application", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m_host, word);
            SelraNia.Document.Office.Word.V2007.Globals.WordExtender = m_host;
            typeof(HostExtender).GetMethod("RegisterEvents", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_host, null);

            // The add-in's windows, on whichever thread they open, are read and answered on that thread.
            bool running = true;
            HashSet<Form> queued = new HashSet<Form>();
            Thread answer = new Thread(() =>
            {
                while (running)
                {
                    Thread.Sleep(200);
                    Form[] forms;
                    try
                    {
                        forms = Application.OpenForms.Cast<Form>().ToArray();
                    }
                    catch (InvalidOperationException)
                    {
                        continue;
                    }
                    foreach (Form form in forms)
                    {
                        lock (queued)
                            if (!queued.Add(form))
                                continue;
                        try
                        {
                            form.BeginInvoke(new MethodInvoker(() =>
                            {
                                lock (queued)
                                    queued.Remove(form);
                                Answer(form);
                            }));
                        }
                        catch (Exception)
                        {
                            // Not shown yet, or closed.
                            lock (queued)
                                queued.Remove(form);
                        }
                    }
                }
            }) { IsBackground = true };
            answer.Start();

            // As 022's Connect does.
            SelraNia.Common.Config.APIManager.AssemblyName = "SelraNia.Client.Logic";
            IAddinLogic logic = AddinLogicFactory.CreateAddinLogic(m_host);
            logic.Load();
            m_output.Add("load: " + logic.LoadStatus);

            Word.Document document = word.Documents.Add();
            document.Content.Text = text;
            // The cursor stays where the typing ended.
            document.Range(document.Content.End - 1, document.Content.End - 1).Select();
            if (m_host.UIExtension != null)
            {
                m_ribbon = XDocument.Parse(m_host.UIExtension.GetXml());
                Call("Load", new RibbonUI());
            }

            foreach (string step in steps)
            {
                try
                {
                    if (step.StartsWith("type:"))
                        m_typing = step.Substring(5);
                    else if (step == "save")
                        word.ActiveDocument.SaveAs2(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".docx"),
                            Word.WdSaveFormat.wdFormatDocument);
                    else if (step.StartsWith("select:"))
                        word.ActiveDocument.Tables[1].Rows[int.Parse(step.Substring(7))].Range.Select();
                    else if (step.StartsWith("rename:"))
                    {
                        string[] rename = step.Substring(7).Split(new[] { ',', '=' }, 3);
                        ExcelAddInTests.InDomain<WordServerClient>(c => c.Rename(rename[0], long.Parse(rename[1]), rename[2]));
                    }
                    else if (step.StartsWith("cell:"))
                    {
                        string[] cell = step.Substring(5).Split(new[] { ',', '=' }, 3);
                        word.ActiveDocument.Tables[1].Cell(int.Parse(cell[0]), int.Parse(cell[1])).Range.Text = cell[2];
                    }
                    else
                        Click(step);
                }
                catch (Exception ex)
                {
                    m_output.Add(step + ": " + ex);
                }
                // Word goes on with its messages, and the windows opened are read.
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }

            Print(word.ActiveDocument, ((AddinLogic)logic).ActiveDocument);
            logic.Unload();
            running = false;
        }

        /// <summary>
        /// As a user: OK or Yes where offered (the text a "type:" step gave typed first), else a modal window is
        /// closed; a window that waits on the add-in (progress, results) is read once for each text it shows.
        /// </summary>
        private void Answer(Form form)
        {
            if (!form.Visible || form is InvokerForm)
                return;
            string text = "window: " + form.GetType().Name + ": " +
                string.Join(" ", Controls(form).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray());
            Button ok = Controls(form).OfType<Button>().FirstOrDefault(b => b.Visible && new[] { "OK", "YES" }.Contains(b.Text.ToUpperInvariant()));
            if (ok == null && !form.Modal)
            {
                if (!m_output.Contains(text))
                    m_output.Add(text);
                return;
            }
            m_output.Add(text);
            TextBox box = Controls(form).OfType<TextBox>().FirstOrDefault(t => t.Visible && !t.ReadOnly);
            if (m_typing != null && box != null)
            {
                box.Text = m_typing;
                m_typing = null;
            }
            if (ok != null)
                ok.PerformClick();
            else
                form.Close();
        }

        private void Click(string step)
        {
            // Controls are named by the keys of their labels in the add-in's toolbar texts.
            System.Resources.ResourceManager texts =
                new System.Resources.ResourceManager("SelraNia.Document.Logic.Properties.Toolbar", typeof(AddinLogic).Assembly);
            string[] parts = step.Split(new[] { '=' }, 2).Select(p => texts.GetString(p) ?? p).ToArray();
            XElement element = m_ribbon.Descendants().FirstOrDefault(x => x.Attribute("onAction") != null && Label(x).Trim() == parts[0]);
            if (parts.Length > 1)
            {
                // An item of the control's menu; a dynamic menu gives its items when Word opens it.
                element = m_ribbon.Descendants().FirstOrDefault(x => x.Attribute("id") != null && Label(x).Trim() == parts[0]);
                XElement menu = element.Attribute("getContent") == null
                    ? element.Parent : XElement.Parse((string)Call("GetContent", Control(element)));
                element = menu.Descendants().FirstOrDefault(x => x.Attribute("onAction") != null && Label(x).Trim() == parts[1]);
            }
            if (element == null || !Enabled(element))
            {
                m_output.Add(step + ": not available");
                return;
            }
            m_output.Add("click: " + step);
            string onAction = (string)element.Attribute("onAction");
            if (element.Name.LocalName == "toggleButton")
                Call(onAction, Control(element), true);
            else
                Call(onAction, Control(element));
        }

        private string Label(XElement element)
        {
            return element.Attribute("getLabel") == null ? (string)element.Attribute("label") : Call("GetLabel", Control(element)) as string;
        }

        private bool Enabled(XElement element)
        {
            for (XElement e = element; e != null; e = e.Parent)
                if (e.Attribute("getEnabled") != null && !(bool)Call("GetEnabled", Control(e)))
                    return false;
            return true;
        }

        private object Call(string callback, params object[] args)
        {
            IReflect ribbon = m_host.ReflectionInvoker;
            return ribbon.InvokeMember(callback, BindingFlags.InvokeMethod, null, ribbon, args, null, CultureInfo.InvariantCulture, null);
        }

        private static RibbonControl Control(XElement element)
        {
            return new RibbonControl { Id = (string)element.Attribute("id") };
        }

        private void Print(Word.Document document, DocumentLogic logic)
        {
            m_output.Add("text: " + document.Content.Text.Replace("\r", "|"));
            if (document.Path.Length > 0)
                m_output.Add("saved: " + document.FullName);
            foreach (Word.Table table in document.Tables)
                for (int r = 1; r <= table.Rows.Count; r++)
                    m_output.Add("row: " + string.Join(" | ", Enumerable.Range(1, table.Rows[r].Cells.Count)
                        .Select(c => table.Cell(r, c).Range.Text.TrimEnd('\r', '\a')).ToArray()));
            foreach (Word.Bookmark bookmark in document.Bookmarks)
                m_output.Add("bookmark: " + bookmark.Name + " " + bookmark.Range.Text);
            foreach (Word.Variable variable in document.Variables)
                m_output.Add("variable: " + variable.Name);
            if (logic != null && logic.IsSelraNiaDocument)
                foreach (SelraNia.Common.Meeting.DocumentItem item in logic.DocData.DocumentItems)
                    m_output.Add("item: " + item.ItemType + " " + item.ItemID + " " + item.Datasource.PrimaryDoc.Subject);
        }

        private static IEnumerable<System.Windows.Forms.Control> Controls(System.Windows.Forms.Control parent)
        {
            return parent.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        private sealed class RibbonControl : IRibbonControl
        {
            public string Id { get; set; }

            public object Context { get { return null; } }

            public string Tag { get { return null; } }
        }

        private sealed class RibbonUI : IRibbonUI
        {
            public void InvalidateControl(string ControlID) { }

            public void ActivateTab(string ControlID) { }
        }
    }
}
