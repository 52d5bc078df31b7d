using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Client.Common.IPC.Updates;
using SelraNia.Client.Common.Utils.Attachments;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities.Attachments;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// 018 SelraNia.Client.Common: client settings, the IPC plumbing and the small HTTP server.
    /// The install folder is HKLM\Software\SelraNia\SelraNia\InstallDir (under Mono the registry
    /// lives in files under /etc/mono/registry, which needs root to write). Paths built with '\'
    /// need MONO_IOMAP=all, as the README's test command sets.
    /// </summary>
    public class ClientCommonTests : IDisposable
    {
        private const string InstallKey = @"Software\SelraNia\SelraNia";

        // One folder for the whole run: SetupOptions reads the install folder once per process.
        private static readonly string InstallDir = Path.Combine(Path.GetTempPath(), "SelraNiaClientCommonTests" + System.Diagnostics.Process.GetCurrentProcess().Id);

        private readonly object m_previousInstallDir;

        public ClientCommonTests()
        {
            // The client log is configured once per process; CommonTests sets it up from its own
            // install folder, so that runs first and this class's folder is put back afterwards.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CommonTests).TypeHandle);
            Directory.CreateDirectory(InstallDir);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                m_previousInstallDir = key.GetValue("InstallDir");
                key.SetValue("InstallDir", InstallDir);
            }
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_previousInstallDir != null)
                    key.SetValue("InstallDir", m_previousInstallDir);
                else
                    key.DeleteValue("InstallDir", false);
            }
        }

        [Fact]
        public void SettingsAreSavedToAndLoadedFromTheirFileInTheInstallFolder()
        {
            ABSettings settings = new ABSettings();
            string fileName = settings.GetSettingsFileName();
            File.Delete(Path.Combine(InstallDir, ABSettings.SETTINGS_FILENAME));

            settings.UI.Language = "fr-FR";
            settings.System.ABServerPort = 8123;
            ABSettingsUtil.SaveToFile(settings, fileName);
            Assert.True(File.Exists(Path.Combine(InstallDir, ABSettings.SETTINGS_FILENAME)));

            ABSettings loaded = SettingsCollection<ABSettings, ABSettingsSectionsEnum>.LoadSettings(File.ReadAllText(fileName));
            ((SettingsCollection<ABSettings, ABSettingsSectionsEnum>)loaded).GetSettingsFileName();
            Assert.Equal("fr-FR", loaded.UI.Language);
            Assert.Equal(8123, loaded.System.ABServerPort);
            // The install folder is not in the file; it comes from the registry.
            Assert.StartsWith(InstallDir, loaded.FilesAndFolders.InstallDir);
        }

        [Fact]
        public void SavingToAMissingFolderReportsThePath()
        {
            string path = Path.Combine(InstallDir, "missing", ABSettings.SETTINGS_FILENAME);
            Exception ex = Assert.Throws<Exception>(() => ABSettingsUtil.SaveToFile(new ABSettings(false), path));
            Assert.Contains(path, ex.Message);
        }

        /// <summary>
        /// The settings file read again in the same process, as a changed file is: the log4net
        /// section kept for the next save is the one read last.
        /// </summary>
        [Fact]
        public void SettingsFileIsReadAgainInTheSameProcess()
        {
            ABSettings settings = new ABSettings(false);
            XmlDocument first = new XmlDocument(), second = new XmlDocument();
            first.LoadXml("<ABSettings><log4net><root><level value=\"INFO\" /></root></log4net></ABSettings>");
            second.LoadXml("<ABSettings><log4net><root><level value=\"DEBUG\" /></root></log4net></ABSettings>");
            settings.SetNonDeserializedSettings(first);
            settings.SetNonDeserializedSettings(second);
            Assert.Contains("DEBUG", settings.GetNonDeserializedSettings(new XmlDocument())[0].InnerXml);
        }

        private class AttachmentRows : IAttachmentAppender
        {
            public readonly List<string> DisplayTexts = new List<string>();

            public string GetUniqueEmbeddedAttachmentName(string fileName) { return fileName; }

            public long GetExistingAttachmentSize() { return 0; }

            public void AddAttachmentRow(string fileName, AttachmentTypeEnum attachmentType, byte[] binaryData, string displayText)
            {
                DisplayTexts.Add(displayText);
            }
        }

        [Fact]
        public void EachLinkAttachedGetsItsOwnDisplayText()
        {
            AttachmentRows rows = new AttachmentRows();
            string error, warning;
            bool overDocSoftLimit;
            Assert.True(AttachmentHelper.Attach(new[] { @"\\server\share\budget.xlsx", @"\\server\share\plan.docx" }, new[] { "Budget", "Plan" },
                AttachmentTypeEnum.LINK, rows, 0, out error, out warning, out overDocSoftLimit), error);
            Assert.Equal(new[] { "Budget", "Plan" }, rows.DisplayTexts);
        }

        /// <summary>
        /// Stands for the client process's settings handler, served from another AppDomain.
        /// </summary>
        public class SettingsHandlerServer : MarshalByRefObject, IClientSettingsHandler
        {
            public ABSettings ClientSettings
            {
                get
                {
                    ABSettings settings = new ABSettings(false);
                    settings.UI.Language = "de-DE";
                    return settings;
                }
            }

            public void Listen(string portName, string objectUri)
            {
                ChannelServices.RegisterChannel(new IpcChannel(portName), false);
                RemotingConfiguration.RegisterWellKnownServiceType(GetType(), objectUri, WellKnownObjectMode.Singleton);
            }
        }

        /// <summary>
        /// The add-in side, in an AppDomain of its own so that no ClientProxy of another test has
        /// registered the client process's URLs there.
        /// </summary>
        public class SettingsHandlerClient : MarshalByRefObject
        {
            public string Resolve(string url)
            {
                Type type = typeof(IClientSettingsHandler);
                RemotingHelper.AddObject(type, Activator.GetObject(type, url), url);
                string language = RemotingHelper.GetObject<IClientSettingsHandler>().ClientSettings.UI.Language;

                RemotingHelper.ReleaseAllObjects();
                try
                {
                    RemotingHelper.GetObject<IClientSettingsHandler>();
                    return language;
                }
                catch (RemotingException)
                {
                    return language + ", released";
                }
            }
        }

        [Fact]
        public void RemoteObjectIsResolvedOverAnIpcChannel()
        {
            Type type = typeof(IClientSettingsHandler);
            string objectUri = ((WellKnownClientTypeAttribute)Attribute.GetCustomAttribute(type, typeof(WellKnownClientTypeAttribute))).ObjectUri;
            string url = "ipc://SelraNiaTests" + Guid.NewGuid().ToString("N") + "/" + objectUri;

            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(ClientCommonTests).Assembly.Location) };
            AppDomain server = AppDomain.CreateDomain("ClientProcess", null, setup);
            AppDomain client = AppDomain.CreateDomain("AddIn", null, setup);
            try
            {
                ((SettingsHandlerServer)server.CreateInstanceAndUnwrap(typeof(SettingsHandlerServer).Assembly.FullName, typeof(SettingsHandlerServer).FullName))
                    .Listen(url.Split('/')[2], objectUri);

                Assert.Equal("de-DE, released",
                    ((SettingsHandlerClient)client.CreateInstanceAndUnwrap(typeof(SettingsHandlerClient).Assembly.FullName, typeof(SettingsHandlerClient).FullName)).Resolve(url));
            }
            finally
            {
                AppDomain.Unload(client);
                AppDomain.Unload(server);
            }
        }

        private static string Send(int port, string request)
        {
            using (TcpClient client = new TcpClient())
            {
                for (int attempt = 0; !client.Connected; attempt++)
                {
                    try { client.Connect(IPAddress.Loopback, port); }
                    catch (SocketException) { if (attempt > 50) throw; System.Threading.Thread.Sleep(100); }
                }
                NetworkStream stream = client.GetStream();
                byte[] bytes = Encoding.ASCII.GetBytes(request);
                stream.Write(bytes, 0, bytes.Length);
                return new StreamReader(stream).ReadToEnd();
            }
        }

        [Fact]
        public void HttpServerAnswersAnUpdatePushAndServesInstallFiles()
        {
            Directory.CreateDirectory(Path.Combine(InstallDir, "HtmlEditor"));
            File.WriteAllText(Path.Combine(InstallDir, "HtmlEditor", "tinymce.htm"), "<html>editor</html>");
            File.WriteAllText(InstallDir + "-outside.txt", "secret");

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            ABHttpServer server = new ABHttpServer(port);
            server.Init();
            try
            {
                string push = Send(port, "POST /updates HTTP/1.1\r\nHost: localhost\r\nContent-Length: 11\r\n\r\n{\"id\":4711}");
                Assert.StartsWith("HTTP/1.0 200 OK", push);

                string page = Send(port, "GET /HtmlEditor/tinymce.htm HTTP/1.1\r\nHost: localhost\r\n\r\n");
                Assert.StartsWith("HTTP/1.0 200 OK", page);
                Assert.EndsWith("\r\n\r\n<html>editor</html>", page);

                string outside = Send(port, "GET /../" + Path.GetFileName(InstallDir) + "-outside.txt HTTP/1.1\r\nHost: localhost\r\n\r\n");
                Assert.DoesNotContain("secret", outside);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
