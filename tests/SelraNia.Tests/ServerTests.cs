using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Web.Services.Protocols;
using Kerr;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Services;
using SelraNia.Client.Web;
using SelraNia.Client.Web.HttpHandlers;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.ReportService;
using SelraNia.Common.Types;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// The SelraNia server stand-in (stubs/SelraNiaServer) for the server tests: the one .ci/run
    /// started on SELRANIA_SERVER_PORT, else one started here on a free port with a fresh data file. It takes
    /// a request from this machine without credentials as Alice's (--integrated-login alice, as the viewer's).
    /// The client side is set up as the client process has it: its settings (Urls.* at the server,
    /// custom login) and Alice's stored credentials.
    /// </summary>
    public class SelraNiaServerFixture : IDisposable
    {
        public const long Alice = 1001;
        public const long Bob = 1002;

        private readonly Process m_server;
        private readonly string m_data;

        public SelraNiaServerFixture()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CommonTests).TypeHandle);
            string port = Environment.GetEnvironmentVariable("SELRANIA_SERVER_PORT");
            if (string.IsNullOrEmpty(port))
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
                probe.Stop();
                string root = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
                while (!File.Exists(Path.Combine(root, "SelraNia.sln")))
                {
                    root = Path.GetDirectoryName(root);
                }
                m_data = Path.Combine(Path.GetTempPath(), "selrania-server-" + port + ".xml");
                m_server = Process.Start(new ProcessStartInfo("mono",
                    string.Format("\"{0}\" --port {1} --data \"{2}\" --integrated-login alice", Path.Combine(root, "stubs/SelraNiaServer/bin/SelraNiaServer.exe"), port, m_data))
                    { UseShellExecute = false });
            }

            // One in-process settings handler serves the client tests; ClientWebTests registers it once.
            try
            {
                typeof(ClientWebTests).GetMethod("RegisterSettingsHandler", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException error) when (error.InnerException is System.Runtime.Remoting.RemotingException)
            {
                // Another test class serves the settings already; the settings' sections are shared.
            }
            ABSettings settings = IpcProxyHelper.ClientSettings;
            string url = "http://127.0.0.1:" + port + "/AB/";
            settings.Urls.GeneralAPI = url + "GeneralAPI.asmx";
            settings.Urls.UserAPI = url + "UserAPI.asmx";
            settings.Urls.DocAPI = url + "DocAPI.asmx";
            settings.Urls.TaskAPI = url + "TaskAPI.asmx";
            settings.Urls.PollingAPI = url + "PollingAPI.asmx";
            settings.Urls.SearchAPI = url + "SearchAPI.asmx";
            settings.Urls.ReportAPI = url + "ReportAPI.asmx";
            settings.Urls.SelraNiaToday = "http://127.0.0.1:" + port + "/Dashboard/";
            settings.Network.CustomAuth = true;
            settings.Network.EnableStreaming = false;
            SecureString password = new SecureString();
            foreach (char c in "selrania")
            {
                password.AppendChar(c);
            }
            new Credential("SelraNiaServerCredentials", CredentialType.Generic, "alice", password, CredentialPersistence.LocalMachine, null).Save();

            for (int i = 0; ; i++)
            {
                try
                {
                    WebRequest.Create(url + "UserAPI.asmx?disco").GetResponse().Close();
                    break;
                }
                catch (WebException) when (i < 60)
                {
                    Thread.Sleep(500);
                }
            }
            // Connecting reads the stored credentials again: Alice's.
            ServerAvailability2.Instance.Connect(true);
            Assert.Equal("alice", ServerAvailability2.Instance.Credentials.UserName);
        }

        public void Dispose()
        {
            if (m_server != null)
            {
                m_server.Kill();
                m_server.WaitForExit();
                File.Delete(m_data);
            }
        }
    }

    public class ServerTests : IClassFixture<SelraNiaServerFixture>
    {
        private const long Alice = SelraNiaServerFixture.Alice;
        private const long Bob = SelraNiaServerFixture.Bob;

        public ServerTests(SelraNiaServerFixture server)
        {
            ServerAPI.ClearWSList();
        }

        /// <summary>
        /// A new task as the client builds it: negative ID, published status, Alice its
        /// administrator and the given recipients.
        /// </summary>
        internal static CDocDataSet NewTask(string subject, params long[] recipients)
        {
            CDocDataSet ds = new CDocDataSet();
            CDocDataSet.DocsRow doc = ds.Docs.NewDocsRow();
            doc.DocID = -1;
            doc.DocType = (int)DocTypeEnum.Task;
            doc.Subject = subject;
            doc.Status = (int)StatusEnum.Published;
            doc.CustomTemplateID = 2001;
            ds.Docs.AddDocsRow(doc);
            ds.Rights.Rows.Add(Alice, (int)DocRightsEnum.ADMINISTRATOR);
            foreach (long recipient in recipients)
            {
                ds.Rights.Rows.Add(recipient, (int)DocRightsEnum.RECIPIENT);
            }
            return DocumentAPI.Instance.CreateDoc(Alice, ds)[0];
        }

        internal static CSearchDataSet TextSearch(string text)
        {
            CSearchCriteriasDataSet criterias = new CSearchCriteriasDataSet();
            CSearchCriteriasDataSet.SearchesRow search = criterias.Searches.AddSearchesRow((int)DocTypeEnum.Task);
            CSearchCriteriasDataSet.CriteriasRow criteria = criterias.Criterias.AddCriteriasRow(search, string.Empty,
                typeof(SimpleSearchFieldsEnum).ToString(), false, false, false, false, -1, "=", false);
            criterias.Values.AddValuesRow(criteria, text, false, string.Empty, false);
            CSearchDataSet ds = new CSearchDataSet();
            CSearchDataSet.SearchRow row = ds.Search.NewSearchRow();
            row.SearchID = -1;
            row.Name = text;
            row.SearchType = (int)DocTypeEnum.Task;
            row.Criterias = criterias.GetXml();
            ds.Search.AddSearchRow(row);
            return ds;
        }

        [Fact]
        public void CreatedTaskIsReadBack()
        {
            CDocDataSet created = NewTask("Write the minutes", Bob);

            CDocDataSet read = DocumentAPI.Instance.GetClientDocs(Alice, new[] { created.PrimaryDoc.DocID })[0];
            Assert.True(read.PrimaryDoc.DocID > 0);
            Assert.Equal("Write the minutes", read.PrimaryDoc.Subject);
            Assert.Equal((int)StatusEnum.Pending, read.PrimaryDoc.Status);
            Assert.Equal("Bob Brown", read.Users.FindByPrincipalID(Bob).PrincipalName);
        }

        [Fact]
        public void CompletedTaskShowsInPolling()
        {
            CDocDataSet task = NewTask("Book the room", Alice);
            PollingAPI.Instance.GetUpdates(Alice);

            CDocDataSet done = TaskAPI.Instance.CompleteTasks(Alice, new[] { task },
                new[] { new TaskComplete { Comment = "Booked", CompleteAction = CompleteActionEnum.COMPLETE, DateComplete = DateTime.Now } })[0];

            Assert.Equal((int)StatusEnum.Completed, done.PrimaryDoc.Status);
            PollingDataSet updates = PollingAPI.Instance.GetUpdates(Alice);
            Assert.Contains(updates.ABPollingQueue, r => r.EntityID == task.PrimaryDoc.DocID && r.EventType == (int)DistributionEventTypeEnum.COMPLETE);
        }

        [Fact]
        public void CompletingTwiceIsRefusedByTheTaskRules()
        {
            CDocDataSet task = NewTask("Send the invoice", Alice);
            TaskComplete[] complete = { new TaskComplete { CompleteAction = CompleteActionEnum.COMPLETE, DateComplete = DateTime.Now } };
            CDocDataSet done = TaskAPI.Instance.CompleteTasks(Alice, new[] { task }, complete)[0];

            SoapException error = Assert.Throws<SoapException>(() => TaskAPI.Instance.CompleteTasks(Alice, new[] { done }, complete));
            Assert.Equal(ServerErrorCodes.WRONG_STATUS, LogicException.BuildFromSoapException(error).ErrorCode);
        }

        [Fact]
        public void ReportDataReadsTheItems()
        {
            string word = "agenda" + Guid.NewGuid().ToString("N");
            NewTask("Prepare the " + word, Bob);
            ReportDataSet report = new ReportDataSet();
            ReportDataSet.ABReportsRow row = report.ABReports.NewABReportsRow();
            row.ReportID = -1;
            row.Name = "Agenda tasks";
            row.Criterias = TextSearch(word).GetXml();
            report.ABReports.AddABReportsRow(row);
            report.ReportFields.Rows.Add(0L, "Subject", false, false, false, 0, 1);
            long reportID = ReportAPI.Instance.UpdateReports(Alice, new[] { report })[0].ABReports[0].ReportID;

            long[] ids = ReportAPI.Instance.GetEntityIDs(Alice, reportID).IDS.Select(r => r.EntityID).ToArray();
            ReportCell[][] rows = ReportAPI.Instance.GetReportData(Alice, reportID, ids, true);

            Assert.Equal("Subject", rows[0][0].DisplayValue);
            Assert.Equal("Prepare the " + word, rows.Single(r => r != rows[0])[0].DisplayValue);
        }

        [Fact]
        public void DashboardAnswersUserNamesAndEmails()
        {
            Func<string, string, string, string> ask = (key, name, value) => DashboardHandler.GetResponse(
                new List<KeyValue> { new KeyValue { Key = "Key", Value = key }, new KeyValue { Key = name, Value = value } });

            Assert.Equal("Bob Brown", ask("GetUserName", "UserID", Bob.ToString()));
            Assert.Equal("bob@selrania.test", ask("GetUserEmail", "UserID", Bob.ToString()));
            Assert.Equal("1002|Bob Brown|bob@selrania.test,1003|Carol Clark|carol@selrania.test",
                ask("GetUsersString", "Emails", "bob@selrania.test; nobody@selrania.test;CAROL@selrania.test"));
        }

        [Fact]
        public void AnotherUsersAccountIsRefused()
        {
            SoapException error = Assert.Throws<SoapException>(() => PollingAPI.Instance.GetUpdates(Bob));
            Assert.Equal(ServerErrorCodes.UNAUTHORIZED_ACCESS, LogicException.BuildFromSoapException(error).ErrorCode);
        }
    }
}
