using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using SelraNia.Client.Common.ABSettings;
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
