using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Interfaces.IpcProcess.ClientSettings;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Web;
using SelraNia.Common.DataSets;
using SelraNia.Common.ServerAvailability;
using Xunit;

namespace SelraNia.Tests
{
    public class ClientWebTests
    {
        /// <summary>
        /// Serves the client settings inside this process, as the client process does.
        /// </summary>
        public class SettingsHandler : MarshalByRefObject, IClientSettingsHandler
        {
            public static readonly ABSettings Settings = new ABSettings();

            public ABSettings ClientSettings
            {
                get { return Settings; }
            }
        }

        private static readonly object registerLock = new object();
        private static bool registered;

        static ClientWebTests()
        {
            // The client log is set up once per process, as CommonTests sets it up; the proxy
            // logs when the client process cannot be reached.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CommonTests).TypeHandle);
        }

        private static void RegisterSettingsHandler()
        {
            lock (registerLock)
            {
                if (!registered)
                {
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(SettingsHandler), "clientsettingshandler.rem", WellKnownObjectMode.Singleton);
                    try
                    {
                        RemoteObjectsList.Instance.RegisterRemoteObject(typeof(IClientSettingsHandler), new SettingsHandler());
                    }
                    catch (RemotingException)
                    {
                        // Another test class serves the settings already; the settings' sections are shared.
                    }
                    registered = true;
                }
            }
        }

        [Fact]
        public void ProxyFromGetWSSendsSoapRequestAndReadsTypedDataSet()
        {
            RegisterSettingsHandler();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/AB/");
            server.Start();
            string soapAction = null, version = null, request = null;
            Thread serving = new Thread(() =>
            {
                HttpListenerContext context = server.GetContext();
                soapAction = context.Request.Headers["SOAPAction"];
                version = context.Request.Headers[ClientRequest.VersionHeader];
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    request = reader.ReadToEnd();
                }

                EntityIDDataSet answer = new EntityIDDataSet();
                answer.IDS.AddIDSRow(7, 3);
                StringBuilder result = new StringBuilder();
                XmlSerializer serializer = new XmlSerializer(typeof(EntityIDDataSet), new XmlRootAttribute("GetPublicFieldsResult") { Namespace = "http://selrania.com/webservices/" });
                using (XmlWriter writer = XmlWriter.Create(result, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    serializer.Serialize(writer, answer);
                }

                byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    "<GetPublicFieldsResponse xmlns=\"http://selrania.com/webservices/\">" + result + "</GetPublicFieldsResponse></soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            serving.Start();

            EntityIDDataSet fields;
            try
            {
                SettingsHandler.Settings.Urls.FieldAPI = "http://127.0.0.1:" + port + "/AB/FieldAPI.asmx";
                ServerAPI.ClearWSList();
                fields = FieldAPI.Instance.GetPublicFields(42);
            }
            finally
            {
                serving.Join(10000);
                server.Close();
            }

            Assert.Equal("\"http://selrania.com/webservices/GetPublicFields\"", soapAction);
            Assert.Equal(ClientRequest.Instance.CurrentVersion.ToString(), version);
            Assert.Contains("<GetPublicFields xmlns=\"http://selrania.com/webservices/\"><accountID>42</accountID></GetPublicFields>", request);
            Assert.Equal(1, fields.IDS.Count);
            Assert.Equal(7, fields.IDS[0].EntityID);
            Assert.Equal(3, fields.IDS[0].TStamp);
        }

        [Fact]
        public void KeyFieldSearchSentInTheBackgroundCarriesTheTypeID()
        {
            RegisterSettingsHandler();
            HttpListener server = new HttpListener();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/AB/";
            probe.Stop();
            server.Prefixes.Add(url);
            server.Start();
            string request = null;
            Thread serving = new Thread(() =>
            {
                HttpListenerContext context = server.GetContext();
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    request = reader.ReadToEnd();
                }
                byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    "<GetDocsByKeyFieldResponse xmlns=\"http://selrania.com/webservices/\" /></soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            serving.Start();

            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                try
                {
                    SelraNia.Client.Web.WSDocAPI.DocAPI docs = new SelraNia.Client.Web.WSDocAPI.DocAPI { Url = url + "DocAPI.asmx" };
                    docs.GetDocsByKeyFieldCompleted += (sender, e) => done.Set();
                    docs.GetDocsByKeyFieldAsync(1001, 40, 2001, 101, "PO-7", 30);
                    done.WaitOne(10000);
                }
                finally
                {
                    serving.Join(10000);
                    server.Close();
                }
            }

            Assert.Contains("<docID>40</docID><typeID>2001</typeID><fieldID>101</fieldID><value>PO-7</value><lastXDays>30</lastXDays>", request);
        }
    }
}
