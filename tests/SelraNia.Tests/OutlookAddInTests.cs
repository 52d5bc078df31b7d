using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// 011 the Outlook add-in, run through the host example (examples/OutlookHost) as the README starts
    /// it, with the client process and the server stand-in of ClientProcessFixture. The user is Alice.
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

        [Theory]
        [InlineData("About", "About (AboutDialog)")]
        [InlineData("My Views", " (SearchView)")]
        [InlineData("Reports", " (ReportListView)")]
        [InlineData("Types", "Templates (EditTemplates)")]
        public void ToolButtonsOpenTheirWindows(string control, string window)
        {
            Assert.Contains("Window: " + window, Host(control));
        }
    }
}
