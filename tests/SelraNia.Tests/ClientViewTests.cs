using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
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
using Interop.Redemption;
using SelraNia.Client.Common;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.View.QADE;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.View.CommonControls.Users;
using SelraNia.Client.View.Controls;
using SelraNia.Client.View.Dialogs;
using SelraNia.Client.View.CustomFieldsControls;
using SelraNia.Client.View.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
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
    public class ClientViewTests : IClassFixture<ClientViewTests.Channels>
    {
        private const string PortName = "SelraNiaClientViewTests";
        private static ProcessHost Process;
        private static readonly AddIn Client = Start();

        private static AddIn Start()
        {
            Both.Install();
            ClientProcessFixture.FreeClientPort();
            Process = Both.InDomain<ProcessHost>("SelraNia.Client.Process");
            Process.Serve();
            return Both.InDomain<AddIn>("SelraNia add-in, ClientViewTests");
        }

        [Theory]
        [InlineData(DocTypeEnum.Task)]
        [InlineData(DocTypeEnum.Meeting)]
        [InlineData(DocTypeEnum.Decision)]
        public void EntityFormShowsTheItemsSubjectDueDateAndRecipients(DocTypeEnum type)
        {
            string[] shown = Client.Open(type);
            Assert.Equal(new[] { "Budget review", Both.Due.ToString("g"), "Omer; Noa; " }, shown);
        }

        [Fact]
        public void SubjectAndDueDateChangedInTheFormReachTheDataSet()
        {
            Client.EditTask();
            // The user works in dates only, so the day picked is stored at noon.
            Assert.Equal("Budget review, moved " + Both.Due.Date.AddDays(3).AddHours(12).ToString("g"), Process.Saved);
        }

        [Fact]
        public void ListFieldOfTheItemsTypeListsItsLookupValues()
        {
            Assert.Equal(new[] { "", "North", "South" }, Client.ListFieldValues());
        }

        [Fact]
        public void RemoveIsOfferedOnlyForAnAttachmentTheServerLetsTheUserDelete()
        {
            // Dana, a recipient of Omer's task, may delete her attachment and not his.
            Assert.Equal(new[] { "notes.txt False", "plan.txt True" }, Client.CanRemoveAttachments());
        }

        [Fact]
        public void RecurrentTasksFormListsTheScheduledItems()
        {
            Assert.Equal(new[] { "Weekly report|Omer, Noa|Dana|0|R-1", "Stock audit||Dana|1|R-2" }, Client.ListRecurrentTasks());
        }

        [Fact]
        public void AttachmentWithoutAnIconIsListed()
        {
            // Mono has no shell icons, so the lookup of every file's icon fails.
            Assert.Equal(new[] { "notes.txt" }, Client.ListAttachments());
        }

        [Fact]
        public void CheckedListFieldWithoutAValueBoundAgainListsItsLookupValuesOnce()
        {
            Assert.Equal(new[] { "North", "South" }, Client.CheckedListFieldValues());
        }

        [Fact]
        public void LabelsOkWithNoLabelPickedLeavesTheItemInItsFolder()
        {
            // The item is in the top folder (100), which is not one of the user's labels.
            Assert.Equal(100, Client.LabelAfterOk(100));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void UsersBoxKeepsANameWhoseLookupIsCanceledOrFails(bool canceled)
        {
            Assert.Equal(new[] { "Zed; Noa; ", canceled ? "UserCanceledException" : "InvalidOperationException" }, Client.ResolveZedAndNoa(canceled));
        }

        /// <summary>
        /// Closes both sides' channels once the class has run: an add-in's ClientProxy listens on one port name
        /// (SelraNiaIpcClientPort), which Mono lets only one channel of the process hold at a time.
        /// </summary>
        public class Channels : IDisposable
        {
            public void Dispose()
            {
                Client.Close();
                Process.Close();
            }
        }

        /// <summary>What both AppDomains and the test classes use; apart from the test class, whose static fields start the domains.</summary>
        internal static class Both
        {
            internal static readonly DateTime Due = DateTime.Today.AddDays(8).AddHours(17);

            /// <summary>The type (template) whose creator picks the task's region from a list.</summary>
            internal const long TypeID = 3001;

            /// <summary>The install folders: the log's settings (ProgramFiles) and the item preview's stylesheet (CommonProgramFiles).</summary>
            internal static void Install()
            {
                // The install folders: the log's settings (ProgramFiles) and the item preview's stylesheet (CommonProgramFiles,
                // the build's output).
                if (Environment.GetEnvironmentVariable("ProgramFiles") == null)
                    Environment.SetEnvironmentVariable("ProgramFiles", Path.Combine(Path.GetTempPath(), "selrania-clientview-tests", "ProgramFiles"));
                if (Environment.GetEnvironmentVariable("CommonProgramFiles") == null)
                    Environment.SetEnvironmentVariable("CommonProgramFiles", AppDomain.CurrentDomain.BaseDirectory);
                string install = Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles"), "SelraNia");
                Directory.CreateDirectory(install);
                if (!File.Exists(Path.Combine(install, "ABSettings.XML")))
                    File.WriteAllText(Path.Combine(install, "ABSettings.XML"), "<ABSettings/>");
            }

            internal static T InDomain<T>(string name) where T : MarshalByRefObject
            {
                AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
                return (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
            }

            /// <summary>This test class's own IPC port, apart from the one ClientProxyTests serves.</summary>
            internal static void UseOwnPort()
            {
                typeof(IpcConstantsManager).GetField("processPortName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, PortName);
                typeof(IpcConstantsManager).GetField("processURL", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "ipc://" + PortName + "/");
            }

            /// <summary>An item as the server sends it; its DocID tells its type and whether it is a draft (5x) or sent (4x).</summary>
            internal static CDocDataSet Item(DocTypeEnum type, StatusEnum status, string reference, string subject, params string[] recipients)
            {
                CDocDataSet doc = new CDocDataSet();
                CDocDataSet.UsersRow owner = doc.Users.AddUsersRow(7, 0, "Dana", 1, null, null, "dana@example.com");
                CDocDataSet.DocsRow row = doc.Docs.NewDocsRow();
                row.DocID = (status == StatusEnum.Draft ? 50 : 40) + (int)type;
                row.DocType = (int)type;
                row.Subject = subject;
                row.Reference = reference;
                row.DescriptionHTML = "<p>Plan</p>";
                row.CreatedBy = 7;
                row.FromUser = 7;
                row.CanEdit = row.CanPublish = true;
                row.Status = (int)status;
                row.CreatedOn = row.StartDate = DateTime.Today.AddDays(1).AddHours(9);
                row.DueDate = Due;
                Defaults(row, doc.Docs.CreateByDelegateColumn);
                doc.Docs.AddDocsRow(row);
                doc.Rights.AddRightsRow(owner, (int)DocRightsEnum.ADMINISTRATOR, 0, 0, DateTime.Now, DateTime.Now);
                for (int i = 0; i < recipients.Length; i++)
                    doc.Rights.AddRightsRow(doc.Users.AddUsersRow(8 + i, 0, recipients[i], 1, null, null, recipients[i].ToLowerInvariant() + "@example.com"),
                        (int)DocRightsEnum.RECIPIENT, 1, 0, DateTime.Now, DateTime.Now);
                doc.AcceptChanges();
                return doc;
            }

            /// <summary>A draft task of type <see cref="TypeID"/> (DocID 61) whose creator has not picked its region yet.</summary>
            internal static CDocDataSet TypedItem()
            {
                CDocDataSet doc = Item(DocTypeEnum.Task, StatusEnum.Draft, "T-2", "Budget review", "Omer", "Noa");
                doc.PrimaryDoc.DocID = 61;
                doc.PrimaryDoc.CustomTemplateID = TypeID;
                doc.CustomFields.AddCustomFieldsRow(doc.PrimaryDoc, 11, doc.Users[0], string.Empty, 0, 0, DateTime.Now, "Region", string.Empty,
                    (int)FieldUsageEnum.CREATOR_ONLY, (int)FieldDataTypeEnum.LOOKUP);
                doc.AcceptChanges();
                return doc;
            }

            /// <summary>Type <see cref="TypeID"/> as the server sends it: its list field Region (11) has the values North and South.</summary>
            internal static CTemplateDataset Type()
            {
                CTemplateDataset type = new CTemplateDataset();
                CTemplateDataset.TemplateRow row = type.Template.NewTemplateRow();
                row.TemplateID = TypeID;
                row.DocType = (int)DocTypeEnum.Task;
                Defaults(row);
                type.Template.AddTemplateRow(row);
                CTemplateDataset.FieldsRow field = type.Fields.NewFieldsRow();
                field.FieldID = 11;
                field.Name = "Region";
                field.DataType = (int)FieldDataTypeEnum.LOOKUP;
                field.Usage = (int)FieldUsageEnum.CREATOR_ONLY;
                field.Enabled = true;
                Defaults(field, type.Fields.LookupParentIDColumn);
                type.Fields.AddFieldsRow(field);
                string[] regions = { "North", "South" };
                for (int i = 0; i < regions.Length; i++)
                {
                    CTemplateDataset.LookupValuesRow value = type.LookupValues.NewLookupValuesRow();
                    value.LookupID = 21 + i;
                    value.FieldID = 11;
                    value.Value = regions[i];
                    value.SortOrder = i;
                    type.LookupValues.AddLookupValuesRow(value);
                }
                return type;
            }

            /// <summary>The server gives every column a value but the dates and those it has none for.</summary>
            private static void Defaults(DataRow row, params DataColumn[] none)
            {
                foreach (DataColumn column in row.Table.Columns)
                    if (row.IsNull(column) && column.DataType != typeof(DateTime) && column.DataType != typeof(byte[]) && !none.Contains(column))
                        row[column] = column.DataType == typeof(string) ? (object)string.Empty : Activator.CreateInstance(column.DataType);
            }
        }

        public class AddIn : MarshalByRefObject
        {
            public AddIn()
            {
                Both.UseOwnPort();
                APIManager.AssemblyName = "SelraNia.Client.Logic";
                // The recipients are in the user's address book (Outlook's, read through Redemption).
                RDOSessionClass outlook = new RDOSessionClass();
                outlook.Logon();
                foreach (string name in new[] { "Omer", "Noa" })
                    outlook.AddressBook.GAL.AddressEntries.Add("EX", name, name.ToLowerInvariant() + "@example.com");
                ViewMap.AllowReplace = true;
                ViewMap.SetImplementation<IEntityView>(ViewType.Outlook, () => new EntityForm());
            }

            private static Form OpenForm(DocTypeEnum type, StatusEnum status)
            {
                return OpenForm(Both.Item(type, status, "T-1", "Budget review", "Omer", "Noa"));
            }

            private static Form OpenForm(CDocDataSet item)
            {
                IEntityView view;
                IQADEView qade;
                CDocManager.Instance.Open(7, item, false, out view, out qade);
                return (Form)view;
            }

            /// <summary>The form is closed as a user closes it, which takes it off the open views.</summary>
            public string[] Open(DocTypeEnum type)
            {
                Form form = OpenForm(type, StatusEnum.Active);
                try
                {
                    return new[] { Find(form, "tbSubject").Text, Find(form, "lblDueDate").Text, Find(form, "tbTo").Text };
                }
                finally
                {
                    form.Close();
                }
            }

            public void EditTask()
            {
                Form form = OpenForm(DocTypeEnum.Task, StatusEnum.Draft);
                try
                {
                    Find(form, "tbSubject").Text = "Budget review, moved";
                    All(Find(form, "dueDateField")).OfType<DateTimePicker>().First().Value = Both.Due.AddDays(3);
                    All(form).OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripButton>()).First(b => b.Text == "Save" && b.Available).PerformClick();
                }
                finally
                {
                    form.Close();
                }
            }

            /// <summary>The values offered by the list field of a draft of type <see cref="Both.TypeID"/>, which its creator fills.</summary>
            public string[] ListFieldValues()
            {
                Form form = OpenForm(Both.TypedItem());
                try
                {
                    ComboBox list = (ComboBox)Find(All(form).OfType<ListTypeFieldControl>().Single(), "uiComboBox1");
                    return list.Items.Cast<object>().Select(list.GetItemText).ToArray();
                }
                finally
                {
                    form.Close();
                }
            }

            /// <summary>
            /// Omer's task with an attachment of Omer's and one of Dana's, which the server marks as hers to delete, in the
            /// attachments view of Dana (user 7), a recipient; each attachment selected alone: whether Remove is offered.
            /// </summary>
            public string[] CanRemoveAttachments()
            {
                CDocDataSet item = Both.Item(DocTypeEnum.Task, StatusEnum.Active, "T-3", "Budget review", "Omer", "Noa");
                item.PrimaryDoc.CreatedBy = item.PrimaryDoc.FromUser = 8;
                item.Rights.FindByPrincipalIDRight(7, (int)DocRightsEnum.ADMINISTRATOR).Right = (int)DocRightsEnum.RECIPIENT;
                item.Rights.FindByPrincipalIDRight(8, (int)DocRightsEnum.RECIPIENT).Right = (int)DocRightsEnum.ADMINISTRATOR;
                item.Attachments.AddAttachmentsRow("notes.txt", (int)AttachmentTypeEnum.EMBEDDED, "", DateTime.Now, item.Users.FindByPrincipalID(8), null, null, "", false, false);
                item.Attachments.AddAttachmentsRow("plan.txt", (int)AttachmentTypeEnum.EMBEDDED, "", DateTime.Now, item.Users.FindByPrincipalID(7), null, null, "", true, true);
                item.AcceptChanges();
                using (SelectingAttachmentsView view = new SelectingAttachmentsView())
                {
                    view.DataBind(7, item, null);
                    return item.Attachments.Select(row =>
                    {
                        view.Selected = row;
                        view.RefreshData();
                        return row.Name + " " + view.CanRemove;
                    }).ToArray();
                }
            }

            /// <summary>
            /// The attachments view with the attachment that the user selected in its list.
            /// </summary>
            private class SelectingAttachmentsView : AttachmentsView
            {
                public CDocDataSet.AttachmentsRow Selected;

                public override List<CDocDataSet.AttachmentsRow> SelectedAttachments
                {
                    get { return new List<CDocDataSet.AttachmentsRow> { Selected }; }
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

            /// <summary>The names listed by the attachments view of Dana's task with one attachment of hers.</summary>
            public string[] ListAttachments()
            {
                CDocDataSet item = Both.Item(DocTypeEnum.Task, StatusEnum.Active, "T-4", "Budget review");
                item.Attachments.AddAttachmentsRow("notes.txt", (int)AttachmentTypeEnum.EMBEDDED, "", DateTime.Now, item.Users[0], null, null, "", true, true);
                using (AttachmentsView view = new AttachmentsView())
                {
                    view.DataBind(7, item, null);
                    return ((ListView)Find(view, "listView1")).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                }
            }

            /// <summary>
            /// The values offered by a multi-choice field of type <see cref="Both.TypeID"/> given no custom field row, once
            /// it is unbound and bound again.
            /// </summary>
            public string[] CheckedListFieldValues()
            {
                using (CheckedListTypeFieldControl field = new CheckedListTypeFieldControl { FieldId = 11 })
                {
                    field.DataBind(7, Both.TypedItem(), Both.Type());
                    field.UndoDataBind();
                    field.DataBind(7, Both.TypedItem(), Both.Type());
                    return ((Janus.Windows.GridEX.EditControls.CheckedComboBox)Find(field, "checkedComboBox")).DropDownList.GetRows()
                        .Select(r => ((KeyValuePair<long, string>)r.DataRow).Value).ToArray();
                }
            }

            /// <summary>The label LabelsDialog gives the item after OK, when the user picked none.</summary>
            public long LabelAfterOk(long folderID)
            {
                using (LabelsDialog dialog = new LabelsDialog(7, folderID, new List<long> { 41 }, true))
                {
                    dialog.Show();
                    ((Button)Find(dialog, "btnOK")).PerformClick();
                    return dialog.GetLabel();
                }
            }

            /// <summary>A users box's text once "Zed; Noa" is resolved, and the failure of Zed's lookup that it throws.</summary>
            public string[] ResolveZedAndNoa(bool canceled)
            {
                Exception failure = canceled ? new UserCanceledException() : (Exception)new InvalidOperationException("The address book is not available.");
                using (UsersTextBox box = new UsersTextBox())
                {
                    typeof(UsersTextBox).GetField("m_resolver", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(box, new NoaOnlyResolver(failure).GetTransparentProxy());
                    box.Text = "Zed; Noa";
                    try
                    {
                        box.ResolveAll(null, true, false);
                        return new[] { box.Text };
                    }
                    catch (Exception thrown)
                    {
                        return new[] { box.Text, thrown.GetType().Name };
                    }
                }
            }

            /// <summary>An address book that finds Noa; the lookup of any other name ends in the given failure.</summary>
            private class NoaOnlyResolver : RealProxy
            {
                private readonly Exception failure;

                public NoaOnlyResolver(Exception failure) : base(typeof(IResolver)) { this.failure = failure; }

                public override IMessage Invoke(IMessage msg)
                {
                    var call = (IMethodCallMessage)msg;
                    if ((string)call.Args[0] != "Noa")
                        return new ReturnMessage(failure, call);
                    return new ReturnMessage(new ResolvedGALEntry("Noa", "noa@example.com", "", true, false), null, 0, call.LogicalCallContext, call);
                }
            }

            public void Close()
            {
                ClientProxy.Instance.Dispose();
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
                Both.UseOwnPort();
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

            public void Close()
            {
                foreach (IChannel channel in ChannelServices.RegisteredChannels)
                    ChannelServices.UnregisterChannel(channel);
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
                    case "get_ClientSettings":
                        answer = new SelraNia.Client.Common.ABSettings.ABSettings();
                        break;
                    case "get_GetCurrentCulture":
                        answer = new System.Globalization.CultureInfo("en-US");
                        break;
                    case "get_DateFormat":
                        answer = "dd/MM/yyyy HH:mm";
                        break;
                    case "GetUserSetting":
                    case "GetUserSettings":
                    case "GetUserSettingsByDlegateID":
                    case "GetSettingsByUser":
                        answer = new CSettingsDataSet();
                        break;
                    case "GetUserFolders":
                        answer = new List<SelraNia.Common.Entities.FolderItem> { new SelraNia.Common.Entities.FolderItem { FolderID = 101, Name = "Budget", ParentFolderID = 100, PrincipalID = 7 } };
                        break;
                    case "GetAllAvailableReports":
                    case "GetAllAvailableTemplates":
                        answer = new CEntityList();
                        break;
                    case "GetReportsByIDs":
                        ReportDataSet report = new ReportDataSet();
                        ReportDataSet.PrincipalsRow dana = report.Principals.AddPrincipalsRow(7, 0, "Dana", 1, "", "", "dana@example.com");
                        report.ABReports.AddABReportsRow(5001, dana, dana, DateTime.Now, dana, "Open tasks", "", 0, new CSearchDataSet().GetXml(), 0, true, true, true, false, false);
                        answer = new[] { report };
                        break;
                    case "GetFavoriteTemplatesTableFromSettings":
                        answer = new CSettingsDataSet().FavoriteTemplates;
                        break;
                    case "GetObject":
                        if (returns == typeof(CDocDataSet) && (long)call.Args[1] == 61)
                            answer = Both.TypedItem();
                        else if (returns == typeof(CDocDataSet))
                            answer = Both.Item((DocTypeEnum)((long)call.Args[1] % 10), (long)call.Args[1] >= 50 ? StatusEnum.Draft : StatusEnum.Active, "T-1", "Budget review", "Omer", "Noa");
                        else if (returns == typeof(CTemplateDataset) && (long)call.Args[1] == Both.TypeID)
                            answer = Both.Type();
                        else if (returns != typeof(object))
                            answer = Activator.CreateInstance(returns);
                        break;
                    case "UpdateDocsAsync":
                        var doc = ((CDocDataSet[])call.Args[1])[0];
                        ProcessHost.saved = doc.PrimaryDoc.Subject + " " + doc.PrimaryDoc.DueDate.ToString("g");
                        answer = call.Args[1];
                        break;
                    case "LoadRecurrentItemJobs":
                        answer = new[]
                        {
                            new ScheduledItem { ItemData = Both.Item(DocTypeEnum.Task, StatusEnum.Active, "R-1", "Weekly report", "Omer", "Noa"), Recurrence = new CWeeklyRecurrence { Enabled = true } },
                            new ScheduledItem { ItemData = Both.Item(DocTypeEnum.Task, StatusEnum.Active, "R-2", "Stock audit"), Recurrence = new CWeeklyRecurrence { Enabled = false } }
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
