using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EO.WebBrowser;
using EO.WinForm;
using SelraNia.Viewer.Logic;
using SelraNia.Viewer.ViewerAddin;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace SelraNia.Tests
{
    /// <summary>Outlook with the viewer add-in loaded, as Add-in Express loads it; the dashboard is on 127.0.0.1.</summary>
    public sealed class ViewerAddinHost : IDisposable
    {
        // The viewer keeps the first dashboard URL it reads for the whole process, so the class has one.
        public readonly string Dashboard;
        public readonly Outlook.Application OutlookApp = new Outlook.Application();
        public readonly Outlook.Explorer Explorer;
        private readonly AddinModule m_module = new AddinModule();
        private Array m_custom = new object[0];

        public ViewerAddinHost()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Dashboard = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/SelraNia/Dashboard";
            probe.Stop();
            File.WriteAllText(UrlHelper.BaseDir + UrlHelper.ABViewerSettingsFileName, "<ABSettings><SelraNiaToday>" + Dashboard + "</SelraNiaToday></ABSettings>");
            UrlHelper.Url = null;

            Explorer = OutlookApp.Explorers.Add(OutlookApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox));
            Explorer.Display();
            m_module.OnConnection(OutlookApp, Extensibility.ext_ConnectMode.ext_cm_Startup, null, ref m_custom);
            m_module.OnStartupComplete(ref m_custom);
        }

        /// <summary>The user opens ActionBox\AB Today: the dashboard pane's page.</summary>
        public WebView OpenDashboard()
        {
            Explorer.SelectFolder(OutlookApp.Session.DefaultStore.GetRootFolder().Folders["ActionBox"].Folders["AB Today"]);
            return Pane == null ? null : Pane.Controls.OfType<WebControl>().Single(c => c.WebView != null).WebView;
        }

        public ADXOlForm1 Pane
        {
            get { return Application.OpenForms.OfType<ADXOlForm1>().FirstOrDefault(f => f.Visible); }
        }

        public void Dispose()
        {
            m_module.OnDisconnection(Extensibility.ext_DisconnectMode.ext_dm_HostShutdown, ref m_custom);
            OutlookApp.Quit();
            File.Delete(UrlHelper.BaseDir + UrlHelper.ABViewerSettingsFileName);
            UrlHelper.Url = null;
        }
    }

    public class ViewerAddinTests : IClassFixture<ViewerAddinHost>
    {
        private readonly ViewerAddinHost m_host;
        private readonly List<Tuple<string, byte[]>> m_received = new List<Tuple<string, byte[]>>();

        public ViewerAddinTests(ViewerAddinHost host)
        {
            m_host = host;
        }

        [Fact]
        public void PaneShowsTheDashboardOnABTodayOnly()
        {
            m_host.Explorer.SelectFolder(m_host.OutlookApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox));
            Assert.Null(m_host.Pane);
            // The settings give the dashboard without its closing slash.
            Assert.Equal(m_host.Dashboard + "/", m_host.OpenDashboard().Url);
        }

        [Fact]
        public void OpeningAnAttachmentSavesItUnderItsServerNameInTheTempFolder()
        {
            using (Serve())
            {
                string file = Download(m_host.OpenDashboard(), 12, 7);
                try
                {
                    Assert.Equal(Path.Combine(Path.GetTempPath(), "attach7.txt"), file);
                    Assert.Equal("attachment 7", File.ReadAllText(file));
                    Assert.Equal("Key=GetAttachment&AttachID=7", Encoding.UTF8.GetString(m_received[0].Item2));
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void ChangedAttachmentReplacesTheServersOnSave()
        {
            using (Serve())
            {
                WebView page = m_host.OpenDashboard();
                string file = Download(page, 12, 8);
                try
                {
                    // Saving the item with the attachment unchanged uploads nothing.
                    page.ExtInvoke("OnAfterSaveItem", "12", "34", "en");
                    Assert.Single(m_received);

                    Thread.Sleep(50);
                    File.AppendAllText(file, ", edited");
                    AnswerNextDialog(form => Click(form, "OK"));
                    page.ExtInvoke("OnAfterSaveItem", "12", "34", "en");

                    Assert.Equal(2, m_received.Count);
                    Assert.StartsWith("?Key=ReplaceAttachment&DocID=12&DelegateID=34&AttachID=8&Name=", m_received[1].Item1);
                    Assert.Equal("attachment 8, edited", Encoding.UTF8.GetString(m_received[1].Item2));
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>The page opens an attachment; the user saves it under the suggested name in the temp folder.</summary>
        private static string Download(WebView page, long docID, long attachID)
        {
            string saved = null;
            AnswerNextDialog(form =>
            {
                ComboBox name = Controls(form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text.Length > 0);
                name.Text = saved = Path.Combine(Path.GetTempPath(), name.Text);
                File.Delete(saved);
                Click(form, "Save");
            });
            page.ExtInvoke("DownloadForViewer", "DataHandler/DataHandler.ashx?Key=GetAttachment&AttachID=" + attachID, docID.ToString(), attachID.ToString(), "");
            return saved;
        }

        /// <summary>The dashboard's DataHandler.ashx: an attachment's data is "attachment N"; an upload is answered with no error.</summary>
        private HttpListener Serve()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(m_host.Dashboard + "/DataHandler/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch (Exception) { return; }
                    var body = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(body);
                    string attachID = ctx.Request.QueryString["AttachID"];
                    bool get = ctx.Request.QueryString["Key"] == "GetAttachment";
                    byte[] reply = Encoding.UTF8.GetBytes(get ? "attachment " + attachID : "{\"ErrorMsg\":\"\"}");
                    if (get)
                        ctx.Response.AddHeader("Content-Disposition", "attachment; filename=attach" + attachID + ".txt");
                    lock (m_received)
                        m_received.Add(Tuple.Create(ctx.Request.Url.Query, body.ToArray()));
                    ctx.Response.ContentLength64 = reply.Length;
                    ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                    ctx.Response.Close();
                }
            });
            return listener;
        }

        private static void AnswerNextDialog(Action<Form> answer)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (form == null)
                    return;
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        private static void Click(Form form, string text)
        {
            Controls(form).OfType<Button>().First(b => b.Text == text && b.Visible).PerformClick();
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in Controls(control))
                    yield return child;
            }
        }
    }
}
