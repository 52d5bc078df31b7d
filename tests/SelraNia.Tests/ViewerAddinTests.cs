using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EO.WebBrowser;
using EO.WinForm;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Web;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Viewer.Logic;
using SelraNia.Viewer.ViewerAddin;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace SelraNia.Tests
{
    /// <summary>
    /// Outlook with the viewer add-in loaded, as Add-in Express loads it; the dashboard is the server stand-in's
    /// (SelraNiaServerFixture), which takes the viewer's requests, made with Windows' integrated sign-in, as Alice's.
    /// </summary>
    public sealed class ViewerAddinHost : SelraNiaServerFixture, IDisposable
    {
        // The viewer keeps the first dashboard URL it reads for the whole process, so the class has one.
        public readonly string Dashboard;
        public readonly Outlook.Application OutlookApp = new Outlook.Application();
        public readonly Outlook.Explorer Explorer;
        private readonly AddinModule m_module = new AddinModule();
        private Array m_custom = new object[0];

        public ViewerAddinHost()
        {
            Dashboard = IpcProxyHelper.ClientSettings.Urls.SelraNiaToday.TrimEnd('/');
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

        public new void Dispose()
        {
            m_module.OnDisconnection(Extensibility.ext_DisconnectMode.ext_dm_HostShutdown, ref m_custom);
            OutlookApp.Quit();
            File.Delete(UrlHelper.BaseDir + UrlHelper.ABViewerSettingsFileName);
            UrlHelper.Url = null;
            base.Dispose();
        }
    }

    public class ViewerAddinTests : IClassFixture<ViewerAddinHost>
    {
        private const long Alice = SelraNiaServerFixture.Alice;
        private readonly ViewerAddinHost m_host;

        public ViewerAddinTests(ViewerAddinHost host)
        {
            m_host = host;
            ServerAPI.ClearWSList();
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
            CDocDataSet item = NewItemWithAttachment();
            string file = Download(m_host.OpenDashboard(), item.PrimaryDoc.DocID, item.Attachments[0].AttachID);
            try
            {
                Assert.Equal(Path.Combine(Path.GetTempPath(), "draft.txt"), file);
                Assert.Equal("first draft", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>The user edits an opened attachment, saves the item and replaces the attachment or adds the edited one.</summary>
        [Theory]
        [InlineData("Replace", "first draft, edited")]
        [InlineData("Add", "first draft", "first draft, edited")]
        public void ChangedAttachmentGoesToTheServerOnSave(string choice, params string[] attachments)
        {
            CDocDataSet item = NewItemWithAttachment();
            long docID = item.PrimaryDoc.DocID;
            WebView page = m_host.OpenDashboard();
            string file = Download(page, docID, item.Attachments[0].AttachID);
            try
            {
                Thread.Sleep(50);
                File.AppendAllText(file, ", edited");
                AnswerNextDialog(form =>
                {
                    Controls(form).OfType<RadioButton>().First(r => r.Text.StartsWith(choice) && r.Visible).Checked = true;
                    Click(form, "OK");
                });
                page.ExtInvoke("OnAfterSaveItem", docID.ToString(), "0", "en");

                CDocDataSet read = DocumentAPI.Instance.GetClientDocs(Alice, new[] { docID })[0];
                Assert.Equal(attachments, read.Attachments.Select(a => Encoding.UTF8.GetString(DocumentAPI.Instance.GetAttachmentData(Alice, a.AttachID))));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>A task of Alice's on the server with the attachment draft.txt.</summary>
        private static CDocDataSet NewItemWithAttachment()
        {
            CDocDataSet task = ServerTests.NewTask("Review the draft");
            task.Attachments.AddAttachmentsRow("draft.txt", (int)AttachmentTypeEnum.EMBEDDED, null, DateTime.Now, null, null, Encoding.UTF8.GetBytes("first draft"), "draft.txt", true, true);
            return DocumentAPI.Instance.UpdateDocs(Alice, new[] { task })[0];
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

        /// <summary>A link on the dashboard to another site's page opens outside the pane, even when its address names a dashboard.</summary>
        [Fact]
        public void AnotherSitesDashboardPageIsNotOpenedInThePane()
        {
            WebView page = m_host.OpenDashboard();
            page.Url = "http://www.example.com/dashboard-tips";
            Assert.Equal(m_host.Dashboard + "/", page.Url);
        }
    }
}
