using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Windows.Forms;
using Microsoft.Win32;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings;
using SelraNia.Client.Common.IPC;
using SelraNia.Common.AutoUpdate;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// The utilities: update agent, prerequisite testers and their runner, launcher and support tool.
    /// </summary>
    public class UtilitiesTests
    {
        /// <summary>
        /// Serves the client settings inside this process, as the client process does.
        /// </summary>
        public class UtilitiesSettingsHandler : MarshalByRefObject, IClientSettingsHandler
        {
            public ABSettings ClientSettings
            {
                get { return new ABSettings(); }
            }
        }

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
        }

        /// <summary>
        /// Clicks the button captioned buttonText of the message box (or form) captioned caption on
        /// this thread's message loop, once it is shown.
        /// </summary>
        private static void ClickWhenShown(string caption, params string[] buttonTexts)
        {
            int next = 0;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == caption);
                Button button = form == null ? null : form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == buttonTexts[next]);
                if (button == null)
                    return;
                if (++next == buttonTexts.Length)
                    timer.Dispose();
                button.PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void UpdateAgentRunsThePendingSetupAndRecordsSuccess()
        {
            string dir = Path.Combine(Path.GetTempPath(), "selrania-update-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string setup = Path.Combine(dir, "setup.sh"), marker = Path.Combine(dir, "installed");
            File.WriteAllText(setup, "#!/bin/sh\necho done > '" + marker + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + setup).WaitForExit();
            string codeName = "Test" + Guid.NewGuid().ToString("N");
            ClientUpdateInfo info = new ClientUpdateInfo(new SetupInfo { Version = "9.1.0.0", CodeName = codeName }, setup);
            string updateXml = Path.Combine(ClientUpdateInfo.GetHomePath(), "Update.xml");
            File.WriteAllText(updateXml, info.ToXml());

            // The agent installs only while a user is logged on, i.e. an explorer shell runs.
            File.Copy("/bin/sleep", Path.Combine(dir, "explorer"));
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "explorer")).WaitForExit();
            using (System.Diagnostics.Process explorer = System.Diagnostics.Process.Start(Path.Combine(dir, "explorer"), "60"))
            {
                try
                {
                    ClickWhenShown("SelraNia", "Yes", "OK");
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
    }
}
