using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.View.QADE;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.View.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.JobScheduler.Recurrences;
using SelraNia.Common.Types;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// 027's forms driven by 020's presenters, opened the way the add-in opens them (003's CDocManager over the
    /// views 006 maps) under Xvfb, in an add-in AppDomain whose ClientProxy (002) calls the client process over IPC.
    /// The process is stood for by one proxy, in another AppDomain, answering for every handler interface.
    /// </summary>
    public class ClientViewTests
    {
        private const string PortName = "SelraNiaClientViewTests";
        private static ProcessHost Process;
        private static readonly AddIn Client = Start();

        private static AddIn Start()
        {
            if (Environment.GetEnvironmentVariable("ProgramFiles") == null)
            {
                string root = Path.Combine(Path.GetTempPath(), "selrania-clientview-tests");
                Directory.CreateDirectory(Path.Combine(root, "SelraNia"));
                File.WriteAllText(Path.Combine(root, "SelraNia", "ABSettings.XML"), "<ABSettings/>");
                Environment.SetEnvironmentVariable("ProgramFiles", root);
            }
            Process = InDomain<ProcessHost>("SelraNia.Client.Process");
            Process.Serve();
            return InDomain<AddIn>("SelraNia add-in, ClientViewTests");
        }

        private static T InDomain<T>(string name) where T : MarshalByRefObject
        {
            AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
            T t = (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
            return t;
        }

        /// <summary>This test class's own IPC port, apart from the one ClientProxyTests serves.</summary>
        private static void UseOwnPort()
        {
            typeof(IpcConstantsManager).GetField("processPortName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, PortName);
            typeof(IpcConstantsManager).GetField("processURL", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "ipc://" + PortName + "/");
        }

        internal static CDocDataSet Item(DocTypeEnum type, string reference, string subject, params string[] recipients)
        {
            CDocDataSet doc = new CDocDataSet();
            CDocDataSet.UsersRow owner = doc.Users.AddUsersRow(7, 0, "Dana", 1, null, null, "dana@example.com");
            CDocDataSet.DocsRow row = doc.Docs.NewDocsRow();
            row.DocID = 40 + (int)type;
            row.DocType = (int)type;
            row.Subject = subject;
            row.Reference = reference;
            row.DescriptionHTML = "<p>Plan</p>";
            row.CreatedBy = 7;
            row.FromUser = 7;
            row.Status = (int)StatusEnum.Active;
            row.StartDate = new DateTime(2026, 3, 2, 9, 0, 0);
            row.DueDate = new DateTime(2026, 3, 9, 17, 0, 0);
            doc.Docs.AddDocsRow(row);
            doc.Rights.AddRightsRow(owner, (int)DocRightsEnum.ADMINISTRATOR, 0, 0, DateTime.Now, DateTime.Now);
            for (int i = 0; i < recipients.Length; i++)
                doc.Rights.AddRightsRow(doc.Users.AddUsersRow(8 + i, 0, recipients[i], 1, null, null, recipients[i] + "@example.com"),
                    (int)DocRightsEnum.RECIPIENT, 1, 0, DateTime.Now, DateTime.Now);
            doc.AcceptChanges();
            return doc;
        }

        [Theory]
        [InlineData(DocTypeEnum.Task)]
        [InlineData(DocTypeEnum.Meeting)]
        [InlineData(DocTypeEnum.Decision)]
        public void EntityFormShowsTheItemsSubjectDueDateAndRecipients(DocTypeEnum type)
        {
            string[] shown = Client.Open(type);
            Assert.Equal(new[] { "Budget review", new DateTime(2026, 3, 9, 17, 0, 0).ToString("g"), "Omer; Noa" }, shown);
        }

        [Fact]
        public void SubjectAndDueDateChangedInTheFormReachTheDataSet()
        {
            Client.EditTask();
            Assert.Equal("Budget review, moved " + new DateTime(2026, 3, 12, 17, 0, 0).ToString("g"), Process.Saved);
        }

        [Fact]
        public void RecurrentTasksFormListsTheScheduledItems()
        {
            Assert.Equal(new[] { "Weekly report|Omer, Noa|Dana|0|R-1", "Monthly audit||Dana|1|R-2" }, Client.ListRecurrentTasks());
        }

        public class AddIn : MarshalByRefObject
        {
            public AddIn()
            {
                UseOwnPort();
                ViewMap.AllowReplace = true;
                ViewMap.SetImplementation<IEntityView>(ViewType.Outlook, () => new EntityForm());
            }

            private static Form OpenForm(DocTypeEnum type)
            {
                IEntityView view;
                IQADEView qade;
                CDocManager.Instance.Open(7, Item(type, "T-1", "Budget review", "Omer", "Noa"), false, out view, out qade);
                return (Form)view;
            }

            public string[] Open(DocTypeEnum type)
            {
                using (Form form = OpenForm(type))
                {
                    return new[] { Find(form, "tbSubject").Text, Find(form, "lblDueDate").Text, Find(form, "tbTo").Text };
                }
            }

            public void EditTask()
            {
                using (Form form = OpenForm(DocTypeEnum.Task))
                {
                    ((IEntityView)form).Edit();
                    Find(form, "tbSubject").Text = "Budget review, moved";
                    ((DateTimePicker)Find(form, "dueDate")).Value = new DateTime(2026, 3, 12, 17, 0, 0);
                    All(form).OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripButton>()).First(b => b.Text == "Save" && b.Available).PerformClick();
                }
            }

            public string[] ListRecurrentTasks()
            {
                using (RecurrentTasksForm form = new RecurrentTasksForm(7))
                {
                    form.DataBind(7);
                    form.Show();
                    return ((DataGridView)Find(form, "grid")).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                        .Select(r => string.Join("|", new[] { "Name", "To", "From", "Active", "Ref" }.Select(c => Convert.ToString(r.Cells[c].Value))))
                        .ToArray();
                }
            }

            private static Control Find(Control parent, string name)
            {
                return All(parent).First(c => c.Name == name);
            }

            private static IEnumerable<Control> All(Control parent)
            {
                return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
            }

            public override object InitializeLifetimeService() { return null; }
        }

        public class ProcessHost : MarshalByRefObject
        {
            internal static string saved;

            /// <summary>Subject and due date of the last item the add-in saved.</summary>
            public string Saved { get { return saved; } }

            public void Serve()
            {
                UseOwnPort();
                var serverProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
                var properties = new Hashtable { { "portName", PortName }, { "exclusiveAddressUse", false } };
                ChannelServices.RegisterChannel(new IpcChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider), false);
                foreach (Type type in typeof(WellKnownClientTypeAttribute).Assembly.GetTypes())
                {
                    var uri = (WellKnownClientTypeAttribute)Attribute.GetCustomAttribute(type, typeof(WellKnownClientTypeAttribute));
                    if (uri != null)
                        RemotingServices.Marshal((MarshalByRefObject)new Handlers().GetTransparentProxy(), uri.ObjectUri, type);
                }
            }

            public override object InitializeLifetimeService() { return null; }
        }

        /// <summary>
        /// Every handler of the client process: answers the calls the forms make, by member name; any other call
        /// gets its type's default.
        /// </summary>
        public class Handlers : RealProxy, IRemotingTypeInfo
        {
            public Handlers() : base(typeof(MarshalByRefObject)) { }

            public string TypeName { get; set; }

            public bool CanCastTo(Type fromType, object o) { return true; }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Type returns = ((MethodInfo)call.MethodBase).ReturnType;
                object answer = returns.IsValueType && returns != typeof(void) ? Activator.CreateInstance(returns) : null;
                switch (call.MethodName)
                {
                    case "get_ConnectionStatusAndError":
                        answer = new ConnectionStatusAndError(ConnectionStatus.Connected, ClientConnectionMode.Online, string.Empty);
                        break;
                    case "get_UserAccountId":
                        answer = 7L;
                        break;
                    case "GetUserName":
                        answer = "Dana";
                        break;
                    case "GetUserSettings":
                    case "GetSettingsByUser":
                        answer = new CSettingsDataSet();
                        break;
                    case "GetFavoriteTemplatesTableFromSettings":
                        answer = new CSettingsDataSet().FavoriteTemplates;
                        break;
                    case "GetObject":
                        if (returns == typeof(CDocDataSet))
                            answer = Item((DocTypeEnum)((long)call.Args[1] - 40), "T-1", "Budget review", "Omer", "Noa");
                        else if (returns != typeof(object))
                            answer = Activator.CreateInstance(returns);
                        break;
                    case "UpdateDocs":
                        var doc = ((CDocDataSet[])call.Args[1])[0];
                        ProcessHost.saved = doc.PrimaryDoc.Subject + " " + doc.PrimaryDoc.DueDate.ToString("g");
                        answer = call.Args[1];
                        break;
                    case "LoadRecurrentItemJobs":
                        answer = new[]
                        {
                            new ScheduledItem { ItemData = Item(DocTypeEnum.Task, "R-1", "Weekly report", "Omer", "Noa"), Recurrence = new CWeeklyRecurrence { Enabled = true } },
                            new ScheduledItem { ItemData = Item(DocTypeEnum.Task, "R-2", "Monthly audit"), Recurrence = new CWeeklyRecurrence { Enabled = false } }
                        };
                        break;
                }
                if (answer != null && !returns.IsInstanceOfType(answer))
                    answer = null;
                return new ReturnMessage(answer, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
