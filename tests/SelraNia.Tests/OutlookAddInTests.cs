using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security;
using System.Text.RegularExpressions;
using System.Threading;
using Kerr;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Web;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// 011 the Outlook add-in, each job run through the host example (examples/OutlookHost) in an
    /// AppDomain of its own, with the client process and the server stand-in of ClientProcessFixture.
    /// The user is Alice; her items are made on the server, as another client would make them.
    /// </summary>
    public class OutlookAddInTests : IClassFixture<ClientProcessFixture>
    {
        private readonly ClientProcessFixture m_process;

        public OutlookAddInTests(ClientProcessFixture process)
        {
            m_process = process;
            // The add-in's proxy takes the client port the fixture's proxy holds.
            m_process.AddIn.ReleasePort();
        }

        /// <summary>The host example's output: the windows it saw, then the ActionBox folders and items.</summary>
        private static string Host(params string[] args)
        {
            AppDomain domain = AppDomain.CreateDomain("Outlook", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var host = (OutlookHostRun)domain.CreateInstanceAndUnwrap(typeof(OutlookHostRun).Assembly.FullName, typeof(OutlookHostRun).FullName);
                return host.Run(new[] { "--wait", "3" }.Concat(args).ToArray());
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>A task from Alice to herself, made on the server.</summary>
        private string NewTask(string subject)
        {
            AppDomain domain = AppDomain.CreateDomain("Server client", null, AppDomain.CurrentDomain.SetupInformation);
            var server = (ServerItems)domain.CreateInstanceAndUnwrap(typeof(ServerItems).Assembly.FullName, typeof(ServerItems).FullName);
            server.NewTask(Regex.Match(m_process.Server.StartInfo.Arguments, @"--port (\d+)").Groups[1].Value, subject);
            return subject;
        }

        private static string ItemLine(string output, string subject)
        {
            return output.Split('\n').FirstOrDefault(l => l.Contains(subject + " ["));
        }

        /// <summary>The client process shows an item window (its log says so) after the host's run.</summary>
        private void AssertOpensItemForm(params string[] args)
        {
            int before = ShownItemWindows();
            Host(args);
            ClientProcessFixture.WaitFor(() => ShownItemWindows() > before);
        }

        private int ShownItemWindows()
        {
            using (var reader = new StreamReader(new FileStream(m_process.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return Regex.Matches(reader.ReadToEnd(), "view.ShowNormal\\(\\) finished").Count;
            }
        }

        [Fact]
        public void LoadShowsTheActionBoxFolders()
        {
            Assert.Matches(@"(?m)^ActionBox/ \(\d+ items\)", Host());
        }

        [Fact]
        public void NewTaskOpensTheItemForm() { AssertOpensItemForm("New Task"); }

        [Fact]
        public void NewMeetingOpensTheItemForm() { AssertOpensItemForm("New Meeting"); }

        [Fact]
        public void RespondOpensTheSelectedItem() { AssertOpensItemForm("--select", NewTask("Answer the survey"), "Respond"); }

        [Fact]
        public void DuplicateOpensTheCopy() { AssertOpensItemForm("--select", NewTask("Copy the plan"), "Duplicate"); }

        [Theory]
        [InlineData("Accept the offer", "I'm on it", "In Progress")]
        [InlineData("Finish the draft", "Complete", "Completed")]
        [InlineData("Call the vendor", "Decline", "Rejected")]
        [InlineData("Order the chairs", "Cancel", "Canceled")]
        [InlineData("Plan the trip", "Freeze", "Frozen")]
        public void ActionChangesTheItemAndItsMailItem(string subject, string control, string status)
        {
            string output = Host("--select", NewTask(subject), control);
            Assert.Contains(", " + status + "]", ItemLine(output, subject));
        }

        [Theory]
        [InlineData("Clear the desk", "Archive")]
        [InlineData("Water the plants", "Delete")]
        public void RemovingTakesTheMailItemAway(string subject, string control)
        {
            Assert.Null(ItemLine(Host("--select", NewTask(subject), control), subject));
        }

        [Theory]
        [InlineData("Refresh")]
        [InlineData("Server Sync")]
        [InlineData("Refresh Schedules")]
        public void RefreshingBringsTheServersItemsIn(string control)
        {
            string subject = NewTask("Read the report " + control);
            Assert.NotNull(ItemLine(Host(control), subject));
        }

        [Theory]
        [InlineData("Search")]
        [InlineData("My Views")]
        [InlineData("Reports")]
        [InlineData("Types")]
        [InlineData("Recurrent Tasks")]
        [InlineData("Settings")]
        [InlineData("Help")]
        [InlineData("About")]
        public void ManagerButtonsOpenTheirWindows(string control)
        {
            Assert.Contains("Window: ", Host(control));
        }

        [Theory]
        [InlineData("Sign the contract", "Forward")]
        [InlineData("Print the badges", "Print")]
        [InlineData("Tag the photos", "Label")]
        public void ItemDialogsOpenForTheSelectedItem(string subject, string control)
        {
            Assert.Contains("Window: ", Host("--select", NewTask(subject), control));
        }

        [Fact]
        public void AStatusFilterNarrowsTheView()
        {
            NewTask("Sort the mail");
            Assert.Matches(@"(?m)^ActionBox/ \(\d+ items shown of \d+\)", Host("Status=Completed"));
        }
    }

    /// <summary>Runs the host example in this AppDomain and gives back what it printed.</summary>
    public class OutlookHostRun : MarshalByRefObject
    {
        public string Run(string[] args)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            string host = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OutlookHost.exe");
            var main = new Thread(() => AppDomain.CurrentDomain.ExecuteAssembly(host, args));
            main.SetApartmentState(ApartmentState.STA);
            main.Start();
            main.Join();
            return output.ToString();
        }
    }

    /// <summary>A client of the server stand-in, logged on as Alice.</summary>
    public class ServerItems : MarshalByRefObject
    {
        public void NewTask(string port, string subject)
        {
            typeof(ClientWebTests).GetMethod("RegisterSettingsHandler", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            ABSettings settings = IpcProxyHelper.ClientSettings;
            settings.Urls.GeneralAPI = "http://127.0.0.1:" + port + "/AB/GeneralAPI.asmx";
            settings.Urls.DocAPI = "http://127.0.0.1:" + port + "/AB/DocAPI.asmx";
            settings.Network.CustomAuth = true;
            settings.Network.EnableStreaming = false;
            SecureString password = new SecureString();
            foreach (char c in "selrania")
            {
                password.AppendChar(c);
            }
            new Credential("SelraNiaServerCredentials", CredentialType.Generic, "alice", password, CredentialPersistence.LocalMachine, null).Save();

            CDocDataSet ds = new CDocDataSet();
            CDocDataSet.DocsRow doc = ds.Docs.NewDocsRow();
            doc.DocID = -1;
            doc.DocType = (int)DocTypeEnum.Task;
            doc.Subject = subject;
            doc.Status = (int)StatusEnum.Published;
            doc.CustomTemplateID = 2001;
            ds.Docs.AddDocsRow(doc);
            ds.Rights.Rows.Add(ClientProcessFixture.Alice, (int)DocRightsEnum.ADMINISTRATOR);
            ds.Rights.Rows.Add(ClientProcessFixture.Alice, (int)DocRightsEnum.RECIPIENT);
            DocumentAPI.Instance.CreateDoc(ClientProcessFixture.Alice, ds);
        }
    }
}
