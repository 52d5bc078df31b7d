using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic;
using SelraNia.Client.Logic.Controllers.Report;
using SelraNia.Client.Logic.Controllers.Search;
using SelraNia.Client.Logic.Controllers.Templates;
using SelraNia.Client.Logic.Document;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Logic;
using SelraNia.Client.Logic.Outbox;
using SelraNia.Client.Logic.Patterns;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Meeting;
using SelraNia.Common.Search;
using SelraNia.Common.Types;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// 003's logic as an add-in runs it: DocFactory, ReportExporter and
    /// PublishStatusChecker in an add-in AppDomain whose ClientProxy (002) calls the client process
    /// over IPC, stood for by one proxy in another AppDomain on this class's own port; the rules and
    /// the API manager need no process.
    /// </summary>
    public class ClientLogicTests : IClassFixture<ClientLogicTests.Channels>
    {
        private const string PortName = "SelraNiaClientLogicTests";
        private static AddIn client;

        /// <summary>The add-in, started with the process on first use (the rules and API manager tests need neither).</summary>
        private static AddIn Client
        {
            get { return client ?? (client = Start()); }
        }

        private static AddIn Start()
        {
            if (Environment.GetEnvironmentVariable("ProgramFiles") == null)
            {
                string root = Path.Combine(Path.GetTempPath(), "selrania-clientlogic-tests");
                Directory.CreateDirectory(Path.Combine(root, "SelraNia"));
                File.WriteAllText(Path.Combine(root, "SelraNia", "ABSettings.XML"), "<ABSettings/>");
                Environment.SetEnvironmentVariable("ProgramFiles", root);
            }
            ClientProcessFixture.FreeClientPort();
            ProcessHost process = InDomain<ProcessHost>("SelraNia.Client.Process, ClientLogicTests");
            process.Serve();
            AddIn addIn = InDomain<AddIn>("SelraNia add-in, ClientLogicTests");
            addIn.Attach(process);
            return addIn;
        }

        private static T InDomain<T>(string name) where T : MarshalByRefObject
        {
            AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
            return (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
        }

        /// <summary>
        /// This class's own IPC port, apart from the other test classes'. Kept out of the test class, whose
        /// initializer starts the AppDomains, so that the AppDomains can use it.
        /// </summary>
        private static class OwnPort
        {
            public static void Use()
            {
                typeof(IpcConstantsManager).GetField("processPortName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, PortName);
                typeof(IpcConstantsManager).GetField("processURL", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "ipc://" + PortName + "/");
            }
        }

        [Fact]
        public void TaskDraftFromATemplateTakesItsDefaults()
        {
            Assert.Equal(new[] { "Task", "Draft", "Purchase order", "Purchase request", "Omer", "Cost center 7" }, Client.DraftTask(null));
        }

        [Fact]
        public void AUsersRememberedValueBeatsTheTemplateDefault()
        {
            Assert.Equal("Cost center 9", Client.DraftTask("Cost center 9")[5]);
        }

        [Fact]
        public void ATaskDraftsRemindersMoveByItsTypesDurationInHours()
        {
            Assert.Equal(48, Client.DraftTaskReminderHours());
        }

        [Fact]
        public void ReportExportAsksForTheRowsNewestFirstAndSendsTheEarlierFileBack()
        {
            string[] calls = Client.ExportReport();
            Assert.Equal("GetExcelReport 42 [31,30,12] with ''", calls[0]);
            Assert.Equal("GetExcelReport 42 [31,30,12] with 'UEsDBA=='", calls[1]);
            Assert.EndsWith(Path.Combine("SelraNia", "Reports", "ExcelReport_42_2.xlsx"), calls[2]);
        }

        [Fact]
        public void AReportWithNoItemsIsReportedAsNoRecords()
        {
            Assert.Equal("NoRecordsFoundException", Client.ExportEmptyReport());
        }

        [Fact]
        public void PublishStatusIsReportedOnceTheOperationHasFinished()
        {
            Assert.Equal("op-1: finished after 3 polls, errors True", Client.WatchPublish("op-1"));
            Assert.Equal("op-lost: finished after 1 polls, errors False", Client.WatchPublish("op-lost"));
        }

        [Fact]
        public void TheWebAddressKeepsTheServersFolderName()
        {
            Assert.Equal("http://server.example.com/SelraNia", Client.WebUrl("http://server.example.com/SelraNia/GeneralAPI.asmx"));
        }

        [Fact]
        public void TheUserCacheDownloadsTheSettingsOfAUserItLacks()
        {
            Assert.True(Client.UserCacheDownloadsSettings(12));
        }

        [Fact]
        public void AnInstantRequestGrowsTheBatchToItsLargestSize()
        {
            var pattern = new DataRetrieverProcessorPattern<int>();
            pattern.Initialize(new DataRetrieverProcessorPattern<int>.PatternParams { DataRetrieverDelegate = delegate { }, ProcessBatchDelegate = delegate { } });
            Assert.True(pattern.OptimizeBatchSize(TimeSpan.Zero));
            Assert.Equal(100, pattern.CurrentBatchSize);
        }

        [Fact]
        public void RulesRefuseAttachmentsOnATaskWithNoRecipientAndAcceptACompleteOne()
        {
            CTemplateDataset template = Rule("\"Field\":\"TO\",\"Operator\":\"IsEmpty\",\"Values\":[]", "From");

            CDocDataSet task = Task(null);
            Assert.False(DocumentRuleHelper.Instance.GetIsAllowAttachments(7, "Publish", task, template));
            Assert.True(DocumentRuleHelper.Instance.GetIsAllowAttachments(7, "Publish", Task("Omer"), template));
            Assert.True(DocumentRuleHelper.Instance.GetIsAllowAttachments(7, "Save", task, template));
        }

        /// <summary>A task Dana (7) sent, to the given recipient if any.</summary>
        /// <summary>Type 5 with one rule, on publish, for the affected users: the condition gives its field, operator and values.</summary>
        private static CTemplateDataset Rule(string condition, string affectedUsers)
        {
            CTemplateDataset template = new CTemplateDataset();
            CTemplateDataset.TemplateRow type = template.Template.NewTemplateRow();
            type.TemplateID = 5;
            type.RulesJSON = "[{\"$type\":\"Rule\"," + condition + ",\"TemplateID\":null,\"Type\":null,\"ParentItem\":false,\"RuleID\":5," +
                "\"AffectedField\":null,\"AffectedUsers\":[\"" + affectedUsers + "\"],\"When\":[\"Publish\"],\"Not\":\"1\"}]";
            template.Template.AddTemplateRow(type);
            return template;
        }

        private static CDocDataSet Task(string recipient)
        {
            CDocDataSet doc = new CDocDataSet();
            CDocDataSet.UsersRow dana = doc.Users.AddUsersRow(7, 0, "Dana", 1, null, null, "dana@example.com");
            CDocDataSet.DocsRow row = doc.Docs.NewDocsRow();
            row.DocID = 40;
            row.DocType = (int)DocTypeEnum.Task;
            row.Subject = "Order chairs";
            row.CreatedBy = 7;
            row.FromUser = 7;
            doc.Docs.AddDocsRow(row);
            doc.Rights.AddRightsRow(dana, (int)DocRightsEnum.ADMINISTRATOR, 0, 0, DateTime.Now, DateTime.Now);
            if (recipient != null)
                doc.Rights.AddRightsRow(doc.Users.AddUsersRow(12, 0, recipient, 1, null, null, null), (int)DocRightsEnum.RECIPIENT, 1, 0, DateTime.Now, DateTime.Now);
            return doc;
        }

        [Fact]
        public void AFloatFieldRuleComparesWithEqualsAndNotEquals()
        {
            Assert.False(AllowsAttachmentsAtFloat("=", "2.5"));
            Assert.False(AllowsAttachmentsAtFloat("<>", "3"));
            Assert.True(AllowsAttachmentsAtFloat("<>", "2.5"));
        }

        /// <summary>Whether Dana (7) may attach to her task whose float field 101 holds 2.5, under a rule that blocks her where the field compares so.</summary>
        private static bool AllowsAttachmentsAtFloat(string oper, string value)
        {
            CTemplateDataset template = Rule("\"Field\":\"101\",\"Operator\":\"" + oper + "\",\"Values\":[\"" + value + "\"]", "7");
            CTemplateDataset.FieldsRow field = template.Fields.NewFieldsRow();
            field.FieldID = 101;
            field.Name = "Amount";
            field.DataType = (int)FieldDataTypeEnum.FLOAT;
            field.Usage = (int)FieldUsageEnum.CREATOR_ONLY;
            field.Enabled = true;
            template.Fields.AddFieldsRow(field);

            CDocDataSet task = Task(null);
            CDocDataSet.CustomFieldsRow amount = task.CustomFields.NewCustomFieldsRow();
            amount.DocID = 40;
            amount.FieldID = 101;
            amount.PrincipalID = 0;
            amount.FloatValue = 2.5;
            task.CustomFields.AddCustomFieldsRow(amount);
            return DocumentRuleHelper.Instance.GetIsAllowAttachments(7, "Publish", task, template);
        }

        [Fact]
        public void ARuleOnTheUsersInACustomFieldBlocksThemAndPassesAnItemWithoutTheField()
        {
            Assert.False(Client.AllowsAttachmentsToUsersIn("Ann; Dana"));
            Assert.True(Client.AllowsAttachmentsToUsersIn(null));
        }

        [Fact]
        public void AButtonExtensionsAttachmentArgumentIsWrittenToATempFile()
        {
            CDocDataSet task = Task(null);
            task.Attachments.AddAttachmentsRow("Dana's order.pdf", 0, null, DateTime.Now, task.Users[0], task.Users[0], new byte[] { 1, 2, 3 }, "Dana's order.pdf", true, true);
            Type type = typeof(ABClient).Assembly.GetType("SelraNia.Client.Logic.Controllers.Documents.TaskFormController");
            object controller = FormatterServices.GetUninitializedObject(type);
            typeof(SelraNia.Client.Logic.Controllers.BaseController).GetField("m_dataSource", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, task);
            var command = new System.Text.StringBuilder("open %file%");
            var files = new List<string>();
            var argument = new SelraNia.Client.Common.ABSettings.ABSections.MTDButtonExtension.AttachmentArgument { ArgumentPlaceHolder = "%file%", AttachmentName = "Dana's order.pdf" };
            type.BaseType.GetMethod("HandleAttachmentArgument", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, new object[] { argument, command, true, files });
            Assert.Equal("open \"" + files.Single() + "\"", command.ToString());
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(files[0]));
        }

        [Fact]
        public void AMeetingLeftInTheOutboxIsReadBack()
        {
            Assert.Equal("http://server.example.com/SelraNia/meeting/42", Client.KeepMeetingInOutbox(42));
        }

        [Fact]
        public void APIManagerFindsTheClientLogicsSettingsByAssemblyName()
        {
            string assemblyName = SelraNia.Common.Config.APIManager.AssemblyName, typeName = SelraNia.Common.Config.APIManager.FullTypeName;
            SelraNia.Common.Config.APIManager.AssemblyName = "SelraNia.Client.Logic";
            SelraNia.Common.Config.APIManager.FullTypeName = null;
            try
            {
                ISettingsLogic settings = new SelraNia.Common.Config.APIManager().SettingsLogic;
                Assert.IsType<SettingsLogic>(settings);
                Assert.Throws<NotImplementedException>(() => settings.Read<string>(SettingsKey.SystemName));
            }
            finally
            {
                SelraNia.Common.Config.APIManager.AssemblyName = assemblyName;
                SelraNia.Common.Config.APIManager.FullTypeName = typeName;
            }
        }

        [Fact]
        public void ADoubleClickInTheReportListOpenedAsADialogReturnsTheSelection()
        {
            Assert.Equal("OK", Client.PickReport());
        }

        [Fact]
        public void ASearchKeepsThePickedEmployeesOnSaveAndAnotherScopeDropsThem()
        {
            Assert.Equal("saved, filter rows: 1", Client.SaveSearch(CrossDataSearch.SpecificEmployees));
            Assert.Equal("saved, filter rows: 0", Client.SaveSearch(CrossDataSearch.MyDirectEmployees));
        }

        [Fact]
        public void AFindWithAnEmployeeStoredInTheSearchSendsThatEmployeesPrincipal()
        {
            Assert.Equal("Omer, filter rows: 1", Client.FindWithStoredEmployee());
        }

        [Fact]
        public void ATemplateTheServerAnswersWithNothingKeepsItsRowsAndShowsOneError()
        {
            Assert.Equal("template rows: 1, errors shown: 1", Client.SaveTemplateTheServerDrops());
        }

        /// <summary>
        /// Closes the add-in's ClientProxy once the class has run: it listens on one port name
        /// (SelraNiaIpcClientPort), which Mono lets only one channel on the machine hold at a time.
        /// </summary>
        public class Channels : IDisposable
        {
            public void Dispose()
            {
                if (client != null)
                    client.Close();
            }
        }

        public class AddIn : MarshalByRefObject
        {
            private ProcessHost process;

            public void Close()
            {
                ClientProxy.Instance.Dispose();
            }

            public AddIn()
            {
                OwnPort.Use();
                // As the add-in's configuration names it (appSettings APIManagerAssemblyName).
                SelraNia.Common.Config.APIManager.AssemblyName = "SelraNia.Client.Logic";
                ABClient.InitAPI(new Host());
            }

            public void Attach(ProcessHost host) { process = host; }

            private CDocDataSet lastDraft;

            /// <summary>The hours the draft's reminder lies past the user's default reminder, which the process gives.</summary>
            public double DraftTaskReminderHours()
            {
                DraftTask(null);
                return (lastDraft.PrimaryDoc.UserReminder - Handlers.DefaultReminder).TotalHours;
            }

            public string[] DraftTask(string remembered)
            {
                process.Remember(remembered);
                CTemplateDataset template = new CTemplateDataset();
                CTemplateDataset.TemplateRow type = template.Template.NewTemplateRow();
                type.TemplateID = 5;
                type.Name = "Purchase order";
                type.DocType = (int)DocTypeEnum.Task;
                type.Disabled = false;
                type.DefaultSubject = "Purchase request";
                type.DefaultDescription = string.Empty;
                type.HasDueDate = true;
                type.DefaultDuration = 48;
                type.Duration = (int)DurationType.HoursDuration;
                type.TaskTo = "12";
                type.TaskCC = string.Empty;
                type.AllowForward = type.AllowReject = type.AllowModifyCCList = type.AllowSkipPendingApproval = true;
                template.Template.AddTemplateRow(type);
                template.Principals.AddPrincipalsRow(12, 0, "Omer", (int)PrincipalTypeEnum.USER, null, null, "omer@example.com");
                CTemplateDataset.FieldsRow field = template.Fields.NewFieldsRow();
                field.FieldID = 101;
                field.Name = "Cost center";
                field.DataType = (int)FieldDataTypeEnum.TEXT;
                field.Usage = (int)FieldUsageEnum.CREATOR_ONLY;
                field.Enabled = true;
                template.Fields.AddFieldsRow(field);
                CTemplateDataset.FieldsDefaultsRow value = template.FieldsDefaults.NewFieldsDefaultsRow();
                value.TemplateID = 5;
                value.FieldID = -1;
                value.CustomFieldID = 101;
                value.Value = "Cost center 7";
                template.FieldsDefaults.AddFieldsDefaultsRow(value);

                CDocDataSet draft = lastDraft = DocFactory.Instance.CreateDraft(7, DocTypeEnum.Task, template);
                return new[]
                {
                    ((DocTypeEnum)draft.PrimaryDoc.DocType).ToString(), ((StatusEnum)draft.PrimaryDoc.Status).ToString(),
                    draft.PrimaryDoc.CustomTemplateName, draft.PrimaryDoc.Subject,
                    string.Join("; ", draft.GetTOUsersRows().Select(u => u.PrincipalName)),
                    draft.CustomFields.FindByDocIDFieldIDPrincipalID(draft.PrimaryDoc.DocID, 101, 0).StringValue
                };
            }

            public string[] ExportReport()
            {
                string[] calls = new string[3];
                ReportDataSet report = Report(42);
                using (ReportExporter exporter = new ReportExporter(7, report))
                {
                    File.Delete(Path.Combine(ExcelFormatter.GetReportFolder(), "ExcelReport_42_2.xlsx"));
                    long[] ids = exporter.GetEntityIDs();
                    string path;
                    string workbook = exporter.GetReportString(ids, out path);
                    calls[0] = process.Snapshot().Last();
                    File.WriteAllBytes(path, Convert.FromBase64String(workbook));
                    exporter.GetReportString(ids, out path);
                    calls[1] = process.Snapshot().Last();
                    calls[2] = path;
                }
                return calls;
            }

            public string ExportEmptyReport()
            {
                using (ReportExporter exporter = new ReportExporter(7, Report(43)))
                {
                    try
                    {
                        exporter.GetEntityIDs();
                        return "IDs";
                    }
                    catch (Exception e)
                    {
                        return e.GetType().Name;
                    }
                }
            }

            private static ReportDataSet Report(long id)
            {
                ReportDataSet report = new ReportDataSet();
                ReportDataSet.ABReportsRow row = report.ABReports.NewABReportsRow();
                row.ReportID = id;
                row.Name = "Open orders";
                report.ABReports.AddABReportsRow(row);
                report.ReportFields.AddReportFieldsRow(1, "Subject", false, false, false, 0, 0);
                report.ReportFields.AddReportFieldsRow(2, "Due date", false, false, false, 0, 1);
                return report;
            }

            public string WatchPublish(string operation)
            {
                using (var done = new ManualResetEvent(false))
                {
                    string result = "not finished";
                    PublishStatusChecker checker = new PublishStatusChecker(operation);
                    checker.PublishComplete += (s, e) =>
                    {
                        result = e.OperationInfo.OperationGuid + ": finished after " + process.Snapshot().Count(c => c == "GetDocumentPublishOperationInfo " + operation) +
                            " polls, errors " + e.OperationInfo.HasErrors();
                        done.Set();
                    };
                    checker.StartCheckingStatus();
                    done.WaitOne(10000);
                    return result;
                }
            }

            public string WebUrl(string generalAPI)
            {
                string old = ClientProxy.Instance.ABSettings.Urls.GeneralAPI;
                ClientProxy.Instance.ABSettings.Urls.GeneralAPI = generalAPI;
                try
                {
                    return new SettingsLogic().Read<string>(SettingsKey.WebURL);
                }
                finally
                {
                    ClientProxy.Instance.ABSettings.Urls.GeneralAPI = old;
                }
            }

            /// <summary>Whether the user cache agent, out of use, gives settings when it downloads the user's.</summary>
            public bool UserCacheDownloadsSettings(long userID)
            {
                Type agent = typeof(ABClient).Assembly.GetType("SelraNia.Client.Logic.ServiceAgents.ClientCache.UserCacheAgent");
                return agent.GetMethod("DownloadObject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Activator.CreateInstance(agent), new object[] { userID }) != null;
            }

            /// <summary>Whether Dana (7) may attach to her task under a rule that blocks the users named in its custom field 101, holding names if any.</summary>
            public bool AllowsAttachmentsToUsersIn(string names)
            {
                CTemplateDataset template = Rule("\"Field\":\"None\",\"Operator\":\"=\",\"Values\":[]", "CF_101");
                CDocDataSet task = Task(null);
                if (names != null)
                {
                    CDocDataSet.CustomFieldsRow users = task.CustomFields.NewCustomFieldsRow();
                    users.DocID = 40;
                    users.FieldID = 101;
                    users.PrincipalID = 0;
                    users.FieldDisplayString = names;
                    task.CustomFields.AddCustomFieldsRow(users);
                }
                return DocumentRuleHelper.Instance.GetIsAllowAttachments(7, "Publish", task, template);
            }

            /// <summary>
            /// Opens Dana's report list as a dialog and double-clicks its first row, as the grid raises Open;
            /// gives the dialog's result then, or what the double-click threw.
            /// </summary>
            public string PickReport()
            {
                ReportListViewController controller = new ReportListViewController(7);
                string seen = "not shown";
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    BaseListViewer dialog = System.Windows.Forms.Application.OpenForms.OfType<BaseListViewer>().LastOrDefault(f => f.Visible);
                    if (dialog == null)
                        return;
                    timer.Stop();
                    try
                    {
                        var open = (EventHandler<DataRowEventArgs>)typeof(BaseListViewer).GetField("Open", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        open(dialog, new DataRowEventArgs(controller.EntityListDS.List[0]));
                        seen = dialog.DialogResult.ToString();
                    }
                    catch (Exception e)
                    {
                        seen = e.GetType().Name;
                    }
                    if (dialog.DialogResult != System.Windows.Forms.DialogResult.OK)
                        dialog.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                };
                timer.Start();
                controller.OpenDialog();
                timer.Dispose();
                return seen;
            }

            /// <summary>Saves Dana's search with the given scope after Omer (12) was picked in the dialog, as a new principal and filter row.</summary>
            public string SaveSearch(CrossDataSearch scope)
            {
                CSearchDataSet search = SearchFactory.CreateSearch(7);
                search.Search[0].Name = "Orders of my team";
                search.Search[0].CrossData = (int)scope;
                SearchCriteriasDialogController controller = new SearchCriteriasDialogController(7, SearchCriteriasDialogController.CriteriaCreationOptions.None, search);
                try
                {
                    search.Principals.AddPrincipalsRow(12, 0, "Omer", (int)PrincipalTypeEnum.USER, null, null, "omer@example.com");
                    search.HierarchyFilter.AddHierarchyFilterRow(12);
                    return (controller.Save() ? "saved" : "not saved") + ", filter rows: " + search.HierarchyFilter.Select().Length;
                }
                catch (Exception e)
                {
                    return e.GetType().Name;
                }
                finally
                {
                    controller.Dispose();
                }
            }

            /// <summary>
            /// Adds Omer (12), already picked in Dana's saved search, to the fresh search that Find Now sends;
            /// gives the names its filter rows lead to.
            /// </summary>
            public string FindWithStoredEmployee()
            {
                CSearchDataSet search = SearchFactory.CreateSearch(7);
                search.Search[0].CrossData = (int)CrossDataSearch.SpecificEmployees;
                search.Principals.AddPrincipalsRow(12, 0, "Omer", (int)PrincipalTypeEnum.USER, null, null, "omer@example.com");
                search.HierarchyFilter.AddHierarchyFilterRow(12);
                SearchCriteriasDialogController controller = new SearchCriteriasDialogController(7, SearchCriteriasDialogController.CriteriaCreationOptions.None, search);
                try
                {
                    SearchInformation found = new SearchInformation(SearchFactory.CreateSearch(7));
                    typeof(SearchCriteriasDialogController).GetMethod("addNewPrincipalToDataSource", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, new object[] { found, "omer@example.com", "Omer" });
                    return found.CrossDataSpecificUsers + ", filter rows: " + found.DataSource.HierarchyFilter.Count;
                }
                finally
                {
                    controller.Dispose();
                }
            }

            /// <summary>Saves a new template that the server answers with no result, closing each error shown.</summary>
            public string SaveTemplateTheServerDrops()
            {
                CTemplateDataset template = TemplateFactory.CreateTemplate(7);
                template.Template[0].Name = "Purchase order";
                int errors = Answering("OK", () => new TemplateController(7, template).SaveTemplate(null));
                return "template rows: " + template.Template.Count + ", errors shown: " + errors;
            }

            /// <summary>The link of the meeting that went through the outbox's file.</summary>
            public string KeepMeetingInOutbox(long docID)
            {
                FileSystemOutboxHandler outbox = new FileSystemOutboxHandler(CultureInfo.InvariantCulture, CultureInfo.InvariantCulture);
                outbox.AddMeeting(docID, new PublishMeetingData { UserID = 7, Link = "http://server.example.com/SelraNia/meeting/" + docID });
                try
                {
                    return outbox.GetMeeting(docID).Link;
                }
                finally
                {
                    outbox.Remove(docID, DocTypeEnum.Meeting);
                }
            }

            /// <summary>Saves Dana's new type from its shown form; gives whether the server's copy replaced the rows on the form's thread.</summary>
            public string SaveShownTemplate()
            {
                CTemplateDataset template = TemplateFactory.CreateTemplate(7);
                template.Template[0].Name = "Travel request";
                TemplateController controller = new TemplateController(7, template);
                int thread = 0;
                template.Template.TableCleared += delegate { thread = Thread.CurrentThread.ManagedThreadId; };
                controller.Open();
                bool saved = controller.Save();
                controller.Dispose();
                return (saved ? "saved" : "not saved") + ", on the form's thread: " + (thread == Thread.CurrentThread.ManagedThreadId);
            }

            /// <summary>
            /// Duplicates or opens Dana's lookup field "Region", which has no property rows, in her type; in the field's dialog ticks
            /// Influencing, closes the dialog and answers the save prompt; gives the type's fields then, or what the action threw.
            /// </summary>
            public string AnswerFieldPrompt(string action, string answer)
            {
                CTemplateDataset template = TemplateFactory.CreateTemplate(7);
                CTemplateDataset.FieldsRow region = template.Fields.NewFieldsRow();
                region.FieldID = -2;
                region.Name = "Region";
                region.Description = string.Empty;
                region.DataType = (int)FieldDataTypeEnum.LOOKUP;
                region.Usage = (int)FieldUsageEnum.CREATOR_ONLY;
                region.SortIndex = 1;
                region.OwnerID = region.CreatedBy = 7;
                region.ListID = 0;
                region.Enabled = region.IsPrivate = region.CanEdit = region.CanUse = region.CanUpdateList = true;
                region.Required = region.IsKey = region.IsReadOnly = region.IsNumerator = region.IsInfluencing = false;
                template.Fields.AddFieldsRow(region);
                TemplateController controller = new TemplateController(7, template);
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    System.Windows.Forms.Form box = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().LastOrDefault(f => f.Visible && f.Controls.Find("btn" + answer, true).Length > 0);
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<SelraNia.Client.UI.Templates.Dialogs.ComboFieldDialog>().FirstOrDefault(f => f.Visible);
                    if (box != null)
                        box.BeginInvoke((Action)(() => ((System.Windows.Forms.Button)box.Controls.Find("btn" + answer, true)[0]).PerformClick()));
                    else if (dialog != null)
                        dialog.BeginInvoke((Action)(() => { ((System.Windows.Forms.CheckBox)dialog.Controls.Find("chkInfluencing", true)[0]).Checked = true; dialog.Close(); }));
                };
                timer.Start();
                try
                {
                    typeof(TemplateController).GetMethod("templateForm_TemplateField" + action, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, new object[] { null, new DataRowEventArgs(region) });
                    return string.Join(", ", template.Fields.Select(f => f.Name + (f.IsInfluencing ? " (influencing)" : "")));
                }
                catch (TargetInvocationException e)
                {
                    return e.InnerException.GetType().Name;
                }
                finally
                {
                    timer.Dispose();
                    controller.Dispose();
                }
            }

            /// <summary>Renames Dana's saved decision type (2003) on its shown form and saves it; gives the type of the server's copy.</summary>
            public string RenameSavedDecisionTemplate()
            {
                CTemplateDataset template = TemplateFactory.CreateTemplate(7);
                template.Template[0].TemplateID = 2003;
                template.Template[0].Name = "Board decision";
                template.Template[0].DocType = (int)DocTypeEnum.Decision;
                template.AcceptChanges();
                TemplateController controller = new TemplateController(7, template);
                controller.Open();
                var form = (System.Windows.Forms.Form)typeof(SelraNia.Client.Logic.Controllers.BaseController).GetField("m_formInstance", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
                form.Controls.Find("txtTemplateName", true)[0].Text = "Board resolution";
                bool saved = controller.Save();
                controller.Dispose();
                return (saved ? "saved " : "not saved ") + template.Template[0].Name + " as " + (DocTypeEnum)template.Template[0].DocType;
            }

            /// <summary>Dana's (7) stored document of the given type, with every right unset.</summary>
            private static CDocDataSet Stored(DocTypeEnum type, StatusEnum status)
            {
                CDocDataSet doc = Task("Omer");
                CDocDataSet.DocsRow row = doc.Docs[0];
                row.DocType = (int)type;
                row.Status = (int)status;
                row.Priority = 0;
                row.CustomTemplateID = 5;
                row.DescriptionText = row.DescriptionHTML = string.Empty;
                foreach (DataColumn column in doc.Docs.Columns)
                    if (column.DataType == typeof(bool) && row.IsNull(column))
                        row[column] = false;
                doc.AcceptChanges();
                return doc;
            }

            /// <summary>Opens Dana's meeting, which has no user status; gives what the opening threw, if anything.</summary>
            public string OpenMeetingWithoutUserStatus()
            {
                try
                {
                    new SelraNia.Client.Logic.Controllers.Documents.MeetingFormController(7, Stored(DocTypeEnum.Meeting, StatusEnum.MeetingPublished));
                    return "opened";
                }
                catch (Exception e)
                {
                    return e.GetType().Name;
                }
            }

            /// <summary>Saves Dana's unchanged task without closing, as saving before a sub-item does; gives whether its form is still open.</summary>
            public bool SaveUnchangedTaskKeepsItsForm()
            {
                CDocDataSet task = Stored(DocTypeEnum.Task, StatusEnum.Pending);
                task.Docs[0].CanEdit = true;
                task.Docs[0].Reference = string.Empty;
                task.Docs[0].StartDate = task.Docs[0].DueDate = DateTime.Today;
                task.AcceptChanges();
                var controller = new SelraNia.Client.Logic.Controllers.Documents.TaskFormController(7, task);
                controller.Save(false, false);
                bool open = !controller.IsDisposed;
                controller.Dispose();
                return open;
            }

            /// <summary>
            /// Runs the action, answering each confirmation shown with the given button and closing each error shown;
            /// gives the errors shown.
            /// </summary>
            private static int Answering(string answer, Action action)
            {
                int errors = 0;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    foreach (System.Windows.Forms.Form box in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Visible).ToList())
                    {
                        if (box is ExceptionMessageBox)
                        {
                            errors++;
                            box.Close();
                        }
                        else if (box.GetType().Name == "MessageBoxExForm")
                            ((System.Windows.Forms.Button)box.Controls.Find("btn" + answer, true)[0]).PerformClick();
                    }
                };
                timer.Start();
                action();
                timer.Dispose();
                return errors;
            }

            /// <summary>Deletes Dana's decision in the given status (no server answers), answering the confirmation; gives whether it was reported deleted.</summary>
            public bool DeleteDecision(StatusEnum status, bool canDelete, string answer)
            {
                CDocDataSet decision = Stored(DocTypeEnum.Decision, status);
                decision.Docs[0].CanDelete = canDelete;
                decision.Docs[0].Reference = string.Empty;
                decision.Docs[0].DecidedOn = decision.Docs[0].StartDate = DateTime.Today;
                bool deleted = true;
                Answering(answer, () => deleted = SelraNia.Client.Logic.Controllers.Documents.DecisionFormController.DecisionDelete(7, decision, null));
                return deleted;
            }

            /// <summary>Deletes Dana's meeting from its form, answering No; gives whether the form is still open.</summary>
            public bool RefusedMeetingDeleteKeepsItsForm()
            {
                var controller = new SelraNia.Client.Logic.Controllers.Documents.MeetingFormController(7, Stored(DocTypeEnum.Meeting, StatusEnum.MeetingPublished));
                Answering("No", () => typeof(SelraNia.Client.Logic.Controllers.Documents.BaseDocController).GetMethod("HandleDocDelete", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, null));
                bool open = !controller.IsDisposed;
                controller.Dispose();
                return open;
            }

            /// <summary>Updates Dana's meeting after its saved task 41 was deleted from it; gives the IDs of the Deleted notices and the errors shown.</summary>
            public string UpdateMeetingWithoutItsSavedTask()
            {
                CDocDataSet meeting = Stored(DocTypeEnum.Meeting, StatusEnum.MeetingPublished);
                meeting.Docs[0].IsPrimary = meeting.Docs[0].CanEdit = true;
                meeting.Docs[0].Reference = string.Empty;
                CDocDataSet.DocsRow task = meeting.Docs.NewDocsRow();
                task.ItemArray = meeting.Docs[0].ItemArray;
                task.DocID = 41;
                task.DocType = (int)DocTypeEnum.Task;
                task.Status = (int)StatusEnum.Saved;
                task.IsPrimary = false;
                meeting.Docs.AddDocsRow(task);
                meeting.AcceptChanges();
                task.Delete();
                var deleted = new List<long>();
                EventHandler<DataSetEventArgs> note = (s, e) => { if (e.Operation == DataSetEventArgs.DataSetOperation.Deleted) deleted.Add(e.ItemID); };
                ABClient.ItemChanged += note;
                int errors = Answering("Yes", () => SelraNia.Client.Logic.Controllers.Documents.BaseDocController.UpdateDocument(7, meeting, false));
                ABClient.ItemChanged -= note;
                return "deleted: " + string.Join(",", deleted) + ", errors shown: " + errors;
            }

            public override object InitializeLifetimeService() { return null; }
        }

        /// <summary>The hosting add-in's API as 006 gives it: the add-in's ClientProxy, no Outlook folders.</summary>
        public class Host : IABClientAPI
        {
            public void SendMail(CDocDataSet data, string toList) { throw new NotSupportedException(); }
            public IStorageManager HostStorage { get { return null; } }
            public IFolderManager HostFolders { get { return null; } }
            public IOutboxHandler CreateOutboxHandler(System.Globalization.CultureInfo currentCulture, System.Globalization.CultureInfo currentUICulture) { throw new NotSupportedException(); }
            public IProxy Proxy { get { return ClientProxy.Instance; } }
        }

        public class ProcessHost : MarshalByRefObject
        {
            /// <summary>The calls the process got, as text; read by the add-in side through Calls.</summary>
            internal static readonly List<string> calls = new List<string>();
            internal static string remembered;

            public List<string> Snapshot() { lock (calls) return calls.ToList(); }
            public void Remember(string value) { remembered = value; }

            public void Serve()
            {
                OwnPort.Use();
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
        /// Every handler of the client process, answering by member name and noting the calls the tests look at;
        /// any other call gets its type's default.
        /// </summary>
        public class Handlers : RealProxy, IRemotingTypeInfo
        {
            private static int polls;
            internal static readonly DateTime DefaultReminder = new DateTime(2030, 1, 7, 9, 0, 0);

            public Handlers() : base(typeof(MarshalByRefObject)) { }

            public string TypeName { get; set; }

            public bool CanCastTo(Type fromType, object o) { return true; }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Type returns = ((MethodInfo)call.MethodBase).ReturnType;
                object answer = returns.IsValueType && returns != typeof(void) && !returns.IsGenericParameter ? Activator.CreateInstance(returns) : null;
                object[] args = call.Args;
                switch (call.MethodName)
                {
                    case "get_ConnectionStatusAndError":
                        answer = new ConnectionStatusAndError(ConnectionStatus.Connected, ClientConnectionMode.Online, string.Empty);
                        break;
                    case "get_ClientSettings":
                        answer = new SelraNia.Client.Common.ABSettings.ABSettings();
                        break;
                    case "get_UserAccountId":
                        answer = 7L;
                        break;
                    case "get_UserName":
                    case "GetUserName":
                        answer = "Dana";
                        break;
                    case "GetUserEmail":
                        answer = "dana@example.com";
                        break;
                    case "GetAllAvailableReports":
                        CEntityList reports = new CEntityList();
                        reports.List.AddListRow(42, 1, "Open orders", "Dana", false, false, true, true, true, true, 0, 0, true);
                        answer = reports;
                        break;
                    case "get_DateFormat":
                        answer = "dd/MM/yyyy";
                        break;
                    case "GetFavoriteTemplatesTableFromSettings":
                        answer = new CSettingsDataSet().FavoriteTemplates;
                        break;
                    case "GetSettingsByUser":
                        if ((long)args[0] == 12)
                            answer = new CSettingsDataSet();
                        break;
                    case "GetUserSettings":
                        answer = new CSettingsDataSet();
                        break;
                    case "CreateTemplateAndFields":
                    case "UpdateTemplatesAndFields":
                        CTemplateDataset sent = (CTemplateDataset)args[1];
                        answer = sent.Template[0].Name == "Purchase order" ? new CTemplateDataset[0] : new[] { sent };
                        break;
                    case "UpdateDocs":
                        answer = args[1];
                        break;
                    case "GetDefaultReminderDate":
                        answer = DefaultReminder;
                        break;
                    case "Read":
                        answer = ProcessHost.remembered ?? args[1];
                        break;
                    case "GetEntityIDs":
                        EntityIDDataSet ids = new EntityIDDataSet();
                        if ((long)args[1] == 42)
                            foreach (long id in new long[] { 12, 31, 30 })
                                ids.IDS.AddIDSRow(id, 0);
                        answer = ids;
                        break;
                    case "GetExcelReport":
                        Note("GetExcelReport " + args[1] + " [" + string.Join(",", (long[])args[2]) + "] with '" + args[3] + "'");
                        answer = "UEsDBA==";
                        break;
                    case "GetDocumentPublishOperationInfo":
                        Note("GetDocumentPublishOperationInfo " + args[0]);
                        if ((string)args[0] == "op-lost")
                            break;
                        var info = new DocumentPublishOperationInfo((string)args[0], null);
                        info.IsRunning = Interlocked.Increment(ref polls) % 3 != 0;
                        info.Items.Add(new List<ItemDataForPublish> { new ItemDataForPublish("Order chairs", PublishedItemStatus.Error, "No recipient", 40, 0, "T-2") });
                        answer = info;
                        break;
                }
                return new ReturnMessage(answer, null, 0, call.LogicalCallContext, call);
            }

            private static void Note(string text)
            {
                lock (ProcessHost.calls) ProcessHost.calls.Add(text);
            }
        }

        [Fact]
        public void ASavedTemplateTakesTheServersRowsOnTheFormsThread()
        {
            Assert.Equal("saved, on the form's thread: True", Client.SaveShownTemplate());
        }

        [Fact]
        public void ADuplicatedDateFieldKeepsTheLookupThatLocksIt()
        {
            object controller = FormatterServices.GetUninitializedObject(typeof(TemplateController));
            typeof(SelraNia.Client.Logic.Controllers.BaseController).GetField("m_dataSource", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, new CTemplateDataset());
            typeof(TemplateController).GetField("_templateLock", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, new SelraNia.Common.Utilities.Threading.ReadWriteLock(1500, 3000));
            CTemplateDataset copy = new CTemplateDataset();
            CTemplateDataset.FieldsRow field = copy.Fields.NewFieldsRow();
            field.FieldID = -2;
            field.Name = "Due";
            field.DataType = (int)FieldDataTypeEnum.DATE;
            copy.Fields.AddFieldsRow(field);
            CTemplateDataset.FieldPropertiesRow locked = copy.FieldProperties.NewFieldPropertiesRow();
            locked.FieldID = -2;
            locked.Key = "AB_Date.AB_Date_Locked";
            locked.Value = "42";
            copy.FieldProperties.AddFieldPropertiesRow(locked);
            Assert.Equal(42L, typeof(TemplateController).GetMethod("getExtraForField", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, new object[] { field }));
        }

        [Fact]
        public void AFieldsSavePromptKeepsADuplicateOnYesAndRestoresAFieldWithoutPropertiesOnNo()
        {
            Assert.Equal("Region, Region (influencing)", Client.AnswerFieldPrompt("Duplicate", "Yes"));
            Assert.Equal("Region", Client.AnswerFieldPrompt("Open", "No"));
        }

        [Fact]
        public void ARenamedSavedDecisionTemplateStaysADecision()
        {
            Assert.Equal("saved Board resolution as Decision", Client.RenameSavedDecisionTemplate());
        }

        [Fact]
        public void AMeetingWithoutAUserStatusOpens()
        {
            Assert.Equal("opened", Client.OpenMeetingWithoutUserStatus());
        }

        [Fact]
        public void SavingAnUnchangedItemWithoutClosingKeepsItsForm()
        {
            Assert.True(Client.SaveUnchangedTaskKeepsItsForm());
        }

        [Fact]
        public void ADeleteThatIsRefusedOrFailsIsNotReportedDone()
        {
            Assert.False(Client.DeleteDecision(StatusEnum.DecisionDraft, false, "Yes"));
            Assert.False(Client.DeleteDecision(StatusEnum.DecisionDraft, true, "Yes"));
            Assert.False(Client.DeleteDecision(StatusEnum.DecisionFrozen, true, "No"));
            Assert.True(Client.RefusedMeetingDeleteKeepsItsForm());
        }

        [Fact]
        public void UpdatingAMeetingNotesEachDeletedSavedItemByItsOwnID()
        {
            Assert.Equal("deleted: 41, errors shown: 0", Client.UpdateMeetingWithoutItsSavedTask());
        }
    }
}
