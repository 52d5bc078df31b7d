using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text.RegularExpressions;
using Kerr;
using Microsoft.Win32;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Web;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// 011 the Outlook add-in, run through the host example (examples/OutlookHost) as the README starts
    /// it, with the client process and the server stand-in of ClientProcessFixture. The user is Alice.
    /// </summary>
    public class OutlookAddInTests : IClassFixture<OutlookProcessFixture>
    {
        private readonly ClientProcessFixture m_process;

        public OutlookAddInTests(OutlookProcessFixture process)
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
                Assert.Equal(0, host.ExitCode);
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

        [Fact]
        public void ServerSyncBringsAlicesServerTaskIntoActionBox()
        {
            NewServerTask("Quarterly report");
            Assert.Contains("  *Quarterly report [Task, Pending]\n", Host("--wait", "5", "Server Sync").Replace("\r", ""));
        }

        [Theory]
        [InlineData("Complete", "Completed")]
        [InlineData("Freeze", "Frozen")]
        [InlineData("Cancel", "Canceled")]
        public void ItemActionsMoveTheShadowItem(string action, string status)
        {
            NewServerTask(action + " me");
            Assert.Contains("  *" + action + " me [Task, " + status + "]\n", Host("--wait", "5", "Server Sync", "--select", action + " me", action).Replace("\r", ""));
        }

        [Fact]
        public void DeleteRemovesTheShadowItemFromActionBox()
        {
            NewServerTask("Delete me");
            Assert.DoesNotContain("Delete me [", Host("--wait", "5", "Server Sync", "--select", "Delete me", "Delete"));
        }

        private void NewServerTask(string subject)
        {
            AppDomain domain = AppDomain.CreateDomain("Server client", null, AppDomain.CurrentDomain.SetupInformation);
            ((ServerTaskMaker)domain.CreateInstanceAndUnwrap(typeof(ServerTaskMaker).Assembly.FullName, typeof(ServerTaskMaker).FullName))
                .NewTask(Regex.Match(m_process.Server.StartInfo.Arguments, @"--port (\d+)").Groups[1].Value, subject);
            AppDomain.Unload(domain);
            // The settings handler of that domain wrote the web tests' install folder.
            using (var key = Registry.LocalMachine.CreateSubKey(@"Software\SelraNia\SelraNia")) key.SetValue("InstallDir", m_process.InstallDir);
        }

        [Theory]
        [InlineData("About", "About (AboutDialog)")]
        [InlineData("Search", " (SearchCriteriasDialog)")]
        [InlineData("My Views", " (SearchView)")]
        [InlineData("Reports", " (ReportListView)")]
        [InlineData("Types", "Templates (EditTemplates)")]
        public void ToolButtonsOpenTheirWindows(string control, string window)
        {
            Assert.Contains("Window: " + window, Host(control));
        }
    }

    /// <summary>Creates a task of Alice's on the server stand-in straight through the web API.</summary>
    public class ServerTaskMaker : MarshalByRefObject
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
            foreach (char c in "selrania") password.AppendChar(c);
            new Credential("SelraNiaServerCredentials", CredentialType.Generic, "alice", password, CredentialPersistence.LocalMachine, null).Save();
            CDocDataSet ds = new CDocDataSet();
            CDocDataSet.DocsRow doc = ds.Docs.NewDocsRow();
            doc.DocID = -1; doc.DocType = (int)DocTypeEnum.Task; doc.Subject = subject;
            doc.Status = (int)StatusEnum.Published; doc.CustomTemplateID = 2001;
            ds.Docs.AddDocsRow(doc);
            ds.Rights.Rows.Add(ClientProcessFixture.Alice, (int)DocRightsEnum.ADMINISTRATOR);
            ds.Rights.Rows.Add(ClientProcessFixture.Alice, (int)DocRightsEnum.RECIPIENT);
            DocumentAPI.Instance.CreateDoc(ClientProcessFixture.Alice, ds);
        }
    }

    /// <summary>The client process with the item preview's stylesheet, which its item downloads read.</summary>
    public class OutlookProcessFixture : ClientProcessFixture
    {
        static OutlookProcessFixture()
        {
            // CommonTests sets the install folders the client process reads.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CommonTests).TypeHandle);
            string preview = Path.Combine(Environment.GetEnvironmentVariable("CommonProgramFiles"), "SelraNia", "Preview");
            Directory.CreateDirectory(preview);
            foreach (string name in new[] { "Email", "EditableEmail", "QADE" })
                if (!File.Exists(Path.Combine(preview, name + ".xslt")))
                    File.WriteAllText(Path.Combine(preview, name + ".xslt"), "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                        "<xsl:template match='/'><html><body><xsl:value-of select='//Docs/Subject'/></body></html></xsl:template></xsl:stylesheet>");
        }
    }
}
