using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SelraNia.Client.API;
using SelraNia.Client.Logic;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Client.Logic.Controllers.CommonControls;
using SelraNia.Client.Logic.Controllers.Templates;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Report.Forms;
using SelraNia.Client.UI.Search.Dialogs;
using SelraNia.Client.UI.Templates.Dialogs;
using SelraNia.Client.UI.Templates.Forms;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.View.Dialogs;
using SelraNia.Client.View.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using Xunit;
using ForwardDialog = SelraNia.Client.UI.Documents.Dialogs.ForwardDialog;
using RejectDialog = SelraNia.Client.UI.Documents.Dialogs.RejectDialog;

namespace SelraNia.Tests
{
    /// <summary>
    /// The screens the jobs open, each created as its job creates it and shown under Xvfb, laid out by its .resx: every
    /// visible control lies inside its parent's client area and overlaps none of its siblings, and every label, button,
    /// check box and tab has a caption. They run in an add-in AppDomain that calls ClientViewTests' stand-in process.
    /// </summary>
    public class ScreenTests : IClassFixture<ScreenTests.Channels>
    {
        private static ClientViewTests.ProcessHost Process;
        private static readonly Screens Client = Start();

        private static Screens Start()
        {
            ClientViewTests.Both.Install();
            ClientProcessFixture.FreeClientPort();
            Process = ClientViewTests.Both.InDomain<ClientViewTests.ProcessHost>("SelraNia.Client.Process");
            Process.Serve();
            return ClientViewTests.Both.InDomain<Screens>("SelraNia add-in, ScreenTests");
        }

        [Theory]
        [InlineData("Labels")]
        [InlineData("Settings")]
        [InlineData("Publish")]
        [InlineData("Print options")]
        [InlineData("Recurrent Tasks")]
        [InlineData("E-mail")]
        [InlineData("Search")]
        [InlineData("Reports")]
        [InlineData("Report definition")]
        [InlineData("Forward")]
        [InlineData("Decline")]
        [InlineData("Template designer")]
        [InlineData("New type")]
        [InlineData("Type options")]
        public void ScreenShowsEveryControlInItsOwnPlaceWithACaption(string screen)
        {
            Assert.Equal(new string[0], Client.Faults(screen));
        }

        public class Channels : IDisposable
        {
            public void Dispose()
            {
                Client.Close();
                Process.Close();
            }
        }

        public class Screens : MarshalByRefObject
        {
            public Screens()
            {
                ClientViewTests.Both.UseOwnPort();
                APIManager.AssemblyName = "SelraNia.Client.Logic";
            }

            /// <summary>The screen as its job creates it, before it is shown.</summary>
            private static Form Create(string screen)
            {
                CDocDataSet item = ClientViewTests.Both.Item(DocTypeEnum.Task, StatusEnum.Active, "T-1", "Budget review", "Omer", "Noa");
                switch (screen)
                {
                    case "Labels":
                        return new LabelsDialog(7, item.PrimaryDoc.FolderID, new List<long> { item.PrimaryDoc.DocID }, true);
                    case "Settings":
                        OptionsDialog options = new OptionsDialog();
                        options.DataBind(7, item, new CTemplateDataset());
                        return options;
                    case "Publish":
                        PublishDialog publish = new PublishDialog();
                        publish.WaitForRefresh = true;
                        publish.DataBind(7, new PublishMeetingData { ItemsToUpdate = new List<CDocDataSet> { item } });
                        return publish;
                    case "Print options":
                        return new PrintOptionsDialog(item);
                    case "Recurrent Tasks":
                        RecurrentTasksForm tasks = new RecurrentTasksForm(7);
                        tasks.DataBind(7);
                        return tasks;
                    case "E-mail":
                        EmailForm email = new EmailForm();
                        email.DataBind(7, item, new CTemplateDataset(), MailDistribution.Everyone);
                        return email;
                    case "Search":
                        ABClientAPI.SearchManager.OpenQuickSearch(7);
                        return Opened<SearchCriteriasDialog>();
                    case "Reports":
                        ABClientAPI.ReportManager.OpenManager(7);
                        return Opened<ReportListView>();
                    case "Report definition":
                        return Modal<ReportDefinition>(() => ((BaseManager)ABClientAPI.ReportManager).Open(7, 5001));
                    case "Forward":
                        ForwardDialog forward = new ForwardDialog();
                        new ForwardDialogController(7, forward);
                        return forward;
                    case "Decline":
                        RejectDialog reject = new RejectDialog();
                        BaseController.SetDelegateBar(reject, 7);
                        return reject;
                    case "Template designer":
                        ABClient.Open(7, Type(DocTypeEnum.Task));
                        return Opened<TemplateForm>();
                    case "New type":
                        ABClientAPI.TemplateManager.OpenManager(7);
                        New(Opened<BaseListViewer>());
                        return Opened<TemplateForm>();
                    case "Type options":
                        return Modal<TemplateOptions>(() => TemplateController.OpenDefaultUsersDialog(Type(DocTypeEnum.Task), DocTypeEnum.Task, 7));
                }
                throw new ArgumentException(screen);
            }

            private static T Opened<T>() where T : Form
            {
                return Application.OpenForms.OfType<T>().Last();
            }

            /// <summary>The modal dialog the job opens, taken once it shows and closed, to be looked at on its own.</summary>
            private static T Modal<T>(Action open) where T : Form
            {
                T dialog = null;
                using (Timer shown = new Timer { Interval = 50 })
                {
                    shown.Tick += (s, e) =>
                    {
                        dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible) ?? dialog;
                        dialog?.Hide();
                    };
                    shown.Start();
                    open();
                }
                return dialog;
            }

            /// <summary>Clicks a list window's New button.</summary>
            private static void New(Form list)
            {
                All(list).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Name == "btnNew").PerformClick();
            }

            /// <summary>A type as the server sends it, every column with a value but the dates, with the field Cost center.</summary>
            private static CTemplateDataset Type(DocTypeEnum docType)
            {
                CTemplateDataset type = new CTemplateDataset();
                foreach (DataTable table in new DataTable[] { type.Template, type.Fields })
                {
                    DataRow row = table.NewRow();
                    foreach (DataColumn column in table.Columns)
                        if (column.DataType != typeof(DateTime) && column.DataType != typeof(byte[]))
                            row[column] = column.DataType == typeof(string) ? (object)"Cost center" : Activator.CreateInstance(column.DataType);
                    table.Rows.Add(row);
                }
                type.Template[0].TemplateID = 2001;
                type.Template[0].DocType = (int)docType;
                type.Template[0].CanEdit = type.Template[0].CanUse = true;
                type.Fields[0].FieldID = 3001;
                type.Fields[0].DataType = (int)FieldDataTypeEnum.TEXT;
                type.Fields[0].Usage = (int)FieldUsageEnum.CREATOR_ONLY;
                type.AcceptChanges();
                return type;
            }

            public string[] Faults(string screen)
            {
                using (Form form = Create(screen))
                {
                    form.Show();
                    return All(form).Where(Shown).SelectMany(Faults).ToArray();
                }
            }

            private static IEnumerable<string> Faults(Control c)
            {
                if (!c.Parent.ClientRectangle.Contains(c.Bounds))
                    yield return c.Name + " " + c.Bounds + " outside " + c.Parent.Name + " " + c.Parent.ClientRectangle;
                foreach (Control other in c.Parent.Controls.Cast<Control>().TakeWhile(other => other != c))
                    if (Shown(other) && other.Bounds.IntersectsWith(c.Bounds))
                        yield return c.Name + " " + c.Bounds + " overlaps " + other.Name + " " + other.Bounds;
                if ((c is Label || c is ButtonBase || c is TabPage) && string.IsNullOrWhiteSpace(c.Text))
                    yield return c.Name + " (" + c.GetType().Name + ") has no caption";
            }

            /// <summary>A visible control of the screen's own, named as its designer code names it (not a part of a framework control).</summary>
            private static bool Shown(Control c)
            {
                return c.Visible && c.Name.Length > 0;
            }

            private static IEnumerable<Control> All(Control parent)
            {
                return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
            }

            public void Close()
            {
                SelraNia.Client.Process.Proxy.ClientProxy.Instance.Dispose();
            }

            public override object InitializeLifetimeService() { return null; }
        }
    }
}
