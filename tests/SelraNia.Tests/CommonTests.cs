using System;
using System.Collections.Generic;
using System.IO;
using SelraNia.Common.ABQL;
using SelraNia.Common.ABQL.SimpleSearch;
using SelraNia.Common.API;
using SelraNia.Common.Cache;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.LocalDatabase;
using SelraNia.Common.Logging;
using SelraNia.Common.ReportService;
using SelraNia.Common.Search;
using SelraNia.Common.Types;
using SelraNia.Common.Validation;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// Settings as the client logic would answer them; GlobalSettings reaches it through
    /// APIManager.AssemblyName/FullTypeName, as a host configures it.
    /// </summary>
    public class TestApiManager : IAPIManager, ISettingsLogic
    {
        public static readonly Dictionary<SettingsKey, object> Values = new Dictionary<SettingsKey, object>();

        public ISettingsLogic SettingsLogic { get { return this; } }

        public T Read<T>(SettingsKey key) { return Read(key, default(T)); }

        public T Read<T>(SettingsKey key, T @default) { return Values.ContainsKey(key) ? (T)Values[key] : @default; }
    }

    /// <summary>
    /// SelraNia.Common: search queries, report HTML, the local store, validation, settings and log.
    /// Files are kept under a temp folder (application data, ProgramFiles); CommonProgramFiles is the build's output,
    /// where the install-time files (SelraNia/Preview, SelraNia/Report) are.
    /// </summary>
    public class CommonTests
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "selrania-common-tests");
        private static string LogFile;

        static CommonTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "appdata"));
            Environment.SetEnvironmentVariable("CommonProgramFiles", AppDomain.CurrentDomain.BaseDirectory);
            Environment.SetEnvironmentVariable("ProgramFiles", Path.Combine(Root, "programs"));
            APIManager.AssemblyName = typeof(TestApiManager).Assembly.FullName;
            APIManager.FullTypeName = typeof(TestApiManager).FullName;
            TestApiManager.Values[SettingsKey.ReportLogo1] = "";
            TestApiManager.Values[SettingsKey.ReportLogo2] = "";
            TestApiManager.Values[SettingsKey.MaxDescriptionSize] = 1000;

            // The client log is set up once, from the log4net section of ABSettings.XML.
            string dir = Path.Combine(Root, "programs", "SelraNia");
            Directory.CreateDirectory(dir);
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\SelraNia\SelraNia").SetValue("InstallDir", dir);
            // One file per AppDomain: other tests' AppDomains and programs log through these settings too.
            string settings =
                "<ABSettings><log4net><appender name='file' type='log4net.Appender.FileAppender'>" +
                "<file type='log4net.Util.PatternString' value='" + Path.Combine(Root, "client-%appdomain-%processid.log") + "'/><appendToFile value='false'/>" +
                "<layout type='log4net.Layout.PatternLayout'><conversionPattern value='%level %message%newline'/></layout></appender>" +
                "<root><level value='INFO'/><appender-ref ref='file'/></root></log4net></ABSettings>";
            File.WriteAllText(Path.Combine(dir, "ABSettings.XML"), settings);
            Log.ClientLog.Debug("tests started");
            // A class that ran first without these settings left the log set up from another file or none:
            // it is set up again from this one.
            var root = ((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository()).Root;
            if (root.Appenders.Count == 0 || !(root.Appenders[0] is log4net.Appender.FileAppender))
            {
                var doc = new System.Xml.XmlDocument();
                doc.LoadXml(settings);
                log4net.LogManager.ResetConfiguration();
                log4net.Config.XmlConfigurator.Configure((System.Xml.XmlElement)doc.DocumentElement.FirstChild);
            }
            LogFile = Log.ClientLog.GetLogPath();
        }

        private static CDocDataSet Task(string subject, string recipient)
        {
            CDocDataSet doc = new CDocDataSet();
            CDocDataSet.UsersRow owner = doc.Users.AddUsersRow(7, 0, "Dana", 1, null, null, "dana@example.com");
            CDocDataSet.DocsRow row = doc.Docs.NewDocsRow();
            row.DocID = -1;
            row.DocType = (int)DocTypeEnum.Task;
            row.Subject = subject;
            row.Reference = "T-1";
            row.DescriptionHTML = "<p>Plan</p>";
            row.CreatedBy = 7;
            row.FromUser = 7;
            row.Status = (int)StatusEnum.Draft;
            row.StartDate = DateTime.Today;
            row.DueDate = DateTime.Today.AddDays(7);
            row.CanPublish = true;
            doc.Docs.AddDocsRow(row);
            doc.Rights.AddRightsRow(owner, (int)DocRightsEnum.ADMINISTRATOR, 0, 0, DateTime.Now, DateTime.Now);
            if (recipient != null)
            {
                doc.Rights.AddRightsRow(doc.Users.AddUsersRow(8, 0, recipient, 1, null, null, "omer@example.com"),
                    (int)DocRightsEnum.RECIPIENT, 1, 0, DateTime.Now, DateTime.Now);
            }
            return doc;
        }

        [Fact]
        public void SimpleSearchParsesToSql()
        {
            SimpleABQLSearch search = new SimpleABQLSearch(7);
            search.SearchText = true;
            search.Text = "budget";
            search.TextSystemFields = new[] { SystemTextFields.Subject };
            search.SearchStatus = true;
            search.Statuses = new[] { StatusEnum.InProgress };

            string sql = new QueryParser(search.ABQL, CrossDataSearch.None, new QueryParserOptions()).Parse();

            Assert.Contains("WHERE (T0.Subject Like '%budget%') And (T2.UserStatus In(2) Or T0.Status In(2)) And T1.PrincipalID = 7", sql);
        }

        [Fact]
        public void FolderDirectiveLimitsTheSearchToTheRequestedFolders()
        {
            Assert.Contains("F.FolderID In (500,600)",
                new QueryParser("#User(7) #Folders(500, 600)", CrossDataSearch.None, new QueryParserOptions()).Parse());
            Assert.Contains("F.FolderID != 101",
                new QueryParser("#User(7) #Folders(100)", CrossDataSearch.None, new QueryParserOptions()).Parse());
        }

        [Fact]
        public void UnbalancedQueryReportsWhereItFailed()
        {
            ABQLException error = Assert.Throws<ABQLException>(() =>
                new QueryParser("Doc.Subject = 'a')", CrossDataSearch.None, new QueryParserOptions()).Parse());

            Assert.Equal(ABQLErrors.AbqlExtraBracket, error.Error);
            Assert.Equal(18, error.Character);
        }

        [Fact]
        public void DeletedSimpleSearchCriteriaAreGoneAndTheLastTakesTheSearchAlong()
        {
            CSearchCriteriasDataSet criteria = new CSearchCriteriasDataSet();
            SearchInformation.SimpleSearchInformation info = new SearchInformation.SimpleSearchInformation(criteria);
            info.SetSearchInCriteria("budget", "3", false, false, false);
            info.DeleteSearchInCriteria();
            Assert.False(info.SearchInExists);
            Assert.Equal(0, criteria.Searches.Count);

            info.SetSearchInCriteria("plan", "3", false, false, false);
            info.SetWhereUserInCriteria("Dana", "1");
            info.DeleteSearchInCriteria();
            Assert.Equal("", info.SearchString);
            Assert.Equal(1, criteria.Searches.Count);
            info.DeleteWhereUserInCriteria();
            Assert.Equal(0, criteria.Searches.Count);
        }

        [Fact]
        public void DateCriterionKeepsOneValueForItsStartDate()
        {
            CSearchCriteriasDataSet criteria = new CSearchCriteriasDataSet();
            SearchInformation.SimpleSearchInformation info = new SearchInformation.SimpleSearchInformation(criteria);
            long after = (long)SearchDateOperatorsEnum.After;
            info.SetDateCriteria(1, after, DateTime.Today, DateTime.Today, 0, false, false, false);
            info.SetDateCriteria(1, after, new DateTime(2024, 3, 5), DateTime.Today, 0, true, false, false);
            info.SetDateCriteria(1, after, new DateTime(2024, 4, 6), DateTime.Today, 0, true, false, false);
            Assert.Equal(1, criteria.Values.Count);
            Assert.Equal(new DateTime(2024, 4, 6), info.StartDate);

            criteria.AcceptChanges();
            info.SetDateCriteria(1, after, DateTime.Today, DateTime.Today, 0, false, false, false);
            info.SetDateCriteria(1, after, new DateTime(2024, 5, 7), DateTime.Today, 0, true, false, false);
            Assert.Equal(new DateTime(2024, 5, 7), info.StartDate);
        }

        private static SearchInformation.SimpleSearchInformation Reload(CSearchCriteriasDataSet saved)
        {
            CSearchCriteriasDataSet loaded = new CSearchCriteriasDataSet();
            loaded.ReadXml(new StringReader(saved.GetXml()));
            return new SearchInformation.SimpleSearchInformation(loaded);
        }

        [Fact]
        public void SavedDateCriterionReadsBackItsIntervalAndDates()
        {
            CSearchCriteriasDataSet criteria = new CSearchCriteriasDataSet();
            SearchInformation.SimpleSearchInformation info = new SearchInformation.SimpleSearchInformation(criteria);
            info.SetDateCriteria(1, (long)SearchDateOperatorsEnum.Following, DateTime.Today, DateTime.Today, 5, false, false, true);
            SearchInformation.SimpleSearchInformation loaded = Reload(criteria);
            Assert.False(loaded.StartDateExists);
            Assert.Equal(5, loaded.DateInterval);

            info.SetDateCriteria(1, (long)SearchDateOperatorsEnum.Between, new DateTime(2024, 3, 5), new DateTime(2024, 4, 6), 5, true, true, true);
            loaded = Reload(criteria);
            Assert.Equal(new DateTime(2024, 3, 5), loaded.StartDate);
            Assert.Equal(new DateTime(2024, 4, 6), loaded.EndDate);
            Assert.Equal(5, loaded.DateInterval);
        }

        [Fact]
        public void SavedSingleFieldTextCriterionIsUpdatedWhenSetAgain()
        {
            CSearchCriteriasDataSet criteria = new CSearchCriteriasDataSet();
            new SearchInformation.SimpleSearchInformation(criteria).SetSearchSingleInCriteria("plan", "3", false, false, false);
            SearchInformation.SimpleSearchInformation loaded = Reload(criteria);
            loaded.SetSearchSingleInCriteria("budget", "3", true, false, false);
            Assert.Equal(1, loaded.DataSource.Criterias.Count);
            Assert.Equal("budget", loaded.SearchString);
        }

        [Fact]
        public void SavedSpecificDateCriterionIsUpdatedInPlace()
        {
            CSearchCriteriasDataSet criteria = new CSearchCriteriasDataSet();
            long after = (long)SearchDateOperatorsEnum.After;
            new SearchInformation.SimpleSearchInformation(criteria).SetSpecificDateCriteria(2, after, new DateTime(2024, 3, 5), DateTime.Today, 0, true, false, false);
            SearchInformation.SimpleSearchInformation loaded = Reload(criteria);
            Assert.NotNull(loaded.GetStartDateRow(2));
            loaded.SetSpecificDateCriteria(2, after, new DateTime(2024, 4, 6), DateTime.Today, 0, true, false, false);
            Assert.Equal(1, loaded.DataSource.Values.Count);
            Assert.Equal(new DateTime(2024, 4, 6), DateTime.Parse(loaded.GetStartDateRow(2).Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void SubSearchesSkipARemovedSavedCriterion()
        {
            CSearchCriteriasDataSet criteria = new CSearchCriteriasDataSet();
            SearchInformation.SimpleSearchInformation info = new SearchInformation.SimpleSearchInformation(criteria);
            info.SetStatusCriteria("1");
            info.SetTemplateCriteria(4);
            criteria.AcceptChanges();
            info.DeleteTemplateCriteria();
            Assert.Empty(new SearchInformation.AdvancedSearchInformation(criteria).GetListSubSearches());
        }

        [Fact]
        public void ASavedSearchWithoutADeletedItemsCriterionLooksForUndeletedItems()
        {
            CSearchCriteriasDataSet criteria = new CSearchCriteriasDataSet();
            new SearchInformation.SimpleSearchInformation(criteria).SetStatusCriteria("1");
            Assert.Equal(SearchDeletedDocsStateFieldEnum.Undeleted, Reload(criteria).DeletedDocsState);
        }

        [Fact]
        public void CrossOrganizationSearchWithoutConditionsStillHidesOthersDrafts()
        {
            string sql = new QueryParser("", CrossDataSearch.CrossOrganization, new QueryParserOptions()).Parse();

            Assert.Contains("T0.DocID NOT IN (SELECT DocID FROM ABDocs WHERE FromUser <> ", sql);
        }

        [Fact]
        public void WebPreviewKeepsEveryAttachmentLinkOnALine()
        {
            string html = "<p><a href=\"http://srv/ab/Attachment.aspx?accountID=1&documentID=2&attachmentID=3\">a.txt</a> and " +
                "<a href=\"http://srv/ab/Attachment.aspx?accountID=1&documentID=2&attachmentID=4\">b.txt</a></p>";

            string web = SelraNia.Common.DocPreview.CDocPreviewManipulator.ConvertToWebPreview(html, "https://web/", null, null);

            Assert.Contains("https://web/Attachment.aspx?accountID=1&documentID=2&attachmentID=3&attachmentName=a.txt\" target=\"_blank\">a.txt</a>", web);
            Assert.Contains("https://web/Attachment.aspx?accountID=1&documentID=2&attachmentID=4&attachmentName=b.txt\" target=\"_blank\">b.txt</a>", web);
        }

        [Fact]
        public void DocumentReportBuildsHtmlFromTheInstalledFieldsAndLayout()
        {
            ReportDataSet report = new ReportDataSet();
            report.ABReports.AddABReportsRow(1, null, null, DateTime.Now, null, "Open tasks", null, 0, "", (int)LayoutType.Document, true, true, true, false, false);
            report.ReportFields.AddReportFieldsRow(3, "ReportSubject", false, false, true, 0, 0);
            report.ReportFields.AddReportFieldsRow(6, "ReportTo", false, false, false, 0, 1);

            ReportDocument document = new ReportDocument(7, "Dana");
            Assert.True(document.Generate(report, new[] { Task("Budget", "Omer") }));

            Assert.Contains("<h1>Open tasks</h1>", document.Html);
            // Each field's head is its caption, looked up by the field's name.
            Assert.Contains("<th>Subject</th>", document.Html);
            Assert.Contains(">Budget</a></td>", document.Html);
            Assert.Contains("<td>Omer</td>", document.Html);
        }

        [Fact]
        public void LocalStoreKeepsUsersAndSettings()
        {
            UsersDataBase.UsersCache.DeleteAndCreate();
            ABUserEntity user = new ABUserEntity(5, "Anna Maria Lopez", "anna@example.com");
            user.FillNames();
            UsersDataBase.UsersCache.Add(user);

            Assert.Equal(1L, UsersDataBase.UsersCache.Count());
            Assert.Equal("Anna Maria Lopez", UsersDataBase.UsersCache.Get<ABUserEntity>("anna@example.com").UserName);
            Assert.Null(UsersDataBase.UsersCache.Get<ABUserEntity>("nobody@example.com"));

            ClientDatabase.Config.Write("PreviewZoom", 125);
            ClientDatabase.Config.Write("PreviewZoom", 150);
            Assert.Equal(150, ClientDatabase.Config.Read("PreviewZoom", 100));
            Assert.Equal(LayoutType.Table, ClientDatabase.Config.Read("MissingKey", LayoutType.Table));
        }

        [Fact]
        public void RemovedDocLeavesTheLocalStoreAlsoWhenNotInMemory()
        {
            TestApiManager.Values[SettingsKey.LogEntityCacheTypes] = new string[0];
            ICacheStorage store = ClientDatabase.DocCache;
            EntityCache<CDocDataSet> cache = new EntityCache<CDocDataSet>(5, 0, 0, 5,
                new SelraNia.Client.Process.Logic.DocReader(), new NullCachePerformance(), store, false);
            // As compaction leaves them: stored, but no longer in memory.
            foreach (long id in new long[] { 41, 42 })
            {
                CDocDataSet doc = Task("Budget", null);
                doc.PrimaryDoc.DocID = id;
                store.Remove<CDocDataSet>(5, id);
                store.Add(5, id, doc);
            }

            cache.Remove(41);
            Assert.Null(store.Get<CDocDataSet>(5, 41));
            cache.Clear();
            Assert.Null(store.Get<CDocDataSet>(5, 42));
        }

        [Fact]
        public void OutboxHandsEntriesBackInOrderOnce()
        {
            IQueueStorage outbox = ClientDatabase.OutboxQueue;
            outbox.EraseAll();
            outbox.Enqueue(new List<SelraNia.Common.Offline.QueueEntry>
            {
                new SelraNia.Common.Offline.QueueEntry { UserID = 5, EntityID = 11, Array = new byte[] { 1 } },
                new SelraNia.Common.Offline.QueueEntry { UserID = 6, EntityID = 12 },
                new SelraNia.Common.Offline.QueueEntry { UserID = 5, EntityID = 13 }
            });

            List<SelraNia.Common.Offline.QueueEntry> first = outbox.Dequeue(5, 10);

            Assert.Equal(new long[] { 11, 13 }, first.ConvertAll(e => e.EntityID).ToArray());
            Assert.Equal(new byte[] { 1 }, first[0].Array);
            Assert.Empty(outbox.Dequeue(5, 10));
            Assert.Equal(12, outbox.Dequeue(10)[0].EntityID);
        }

        [Fact]
        public void KnownNotifyTypesPassValidation()
        {
            PrincipalDetails details = new PrincipalDetails();
            details.Set(PrincipalDetailsValidFields.NOTIFY_TYPES, "SMTP");
            details.Validate(EmailToValidate.Primary);

            details.Set(PrincipalDetailsValidFields.NOTIFY_TYPES, "SMTP, SMS");
            details.Validate(EmailToValidate.Primary);
            Assert.Equal("SMTP,SMS", details.NotifyTypes);
        }

        [Fact]
        public void EmptinessCheckTakesALazySequence()
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(System.Linq.Enumerable.Range(1, 3), "ids");
            Assert.Throws<ArgumentException>(() => ExceptionHelper.ThrowIfArgumentNullOrEmpty(System.Linq.Enumerable.Range(1, 0), "ids"));
        }

        [Fact]
        public void NewTaskWithoutSubjectFailsValidation()
        {
            CTemplateDataset template = new CTemplateDataset();
            CTemplateDataset.TemplateRow templateRow = template.Template.NewTemplateRow();
            templateRow.TemplateID = 5;
            templateRow.Name = "Task";
            template.Template.AddTemplateRow(templateRow);

            IValidator validator = ValidatorFactory.GetValidator(7, Task("  ", "Omer"), template, false);
            ValidationException error = Assert.Throws<ValidationException>(() => validator.Validate());

            Assert.Equal(new[] { ValidationError.SubjectEmpty }, error.ValidationErrors.ToArray());
        }

        [Fact]
        public void NewTaskWithoutDueDatePassesValidation()
        {
            CTemplateDataset template = new CTemplateDataset();
            CTemplateDataset.TemplateRow templateRow = template.Template.NewTemplateRow();
            templateRow.TemplateID = 5;
            templateRow.Name = "Task";
            template.Template.AddTemplateRow(templateRow);
            CDocDataSet task = Task("Budget", "Omer");
            task.PrimaryDoc.SetDueDateNull();

            ValidatorFactory.GetValidator(7, task, template, false).Validate();
        }

        [Fact]
        public void AMissingValueEqualsZeroButNoFraction()
        {
            Assert.True(SelraNia.Common.Utilities.Validation.IsEqual(DBNull.Value, 0));
            Assert.False(SelraNia.Common.Utilities.Validation.IsEqual(DBNull.Value, 0.3));
            Assert.False(SelraNia.Common.Utilities.Validation.IsEqual(-0.4m, null));
        }

        [Fact]
        public void ClearingAMeetingFileWritesTheClearedDocumentBack()
        {
            string path = Path.Combine(Root, "meeting.xml");
            Directory.CreateDirectory(Root);
            File.WriteAllText(path, "<doc/>");
            SelraNia.Common.Meeting.MeetingCachedDataHandler handler = SelraNia.Common.Meeting.MeetingCachedDataHandler.Instance;
            handler.SaveMetaData(path, new SelraNia.Common.Meeting.MeetingMetaData { MeetingDocID = 42 });
            byte[] cleared = File.ReadAllBytes(path);
            handler.Clear(ref cleared);

            handler.Clear(path);

            Assert.Equal(cleared, File.ReadAllBytes(path));
        }

        [Fact]
        public void OldLayoutMeetingFileLoadsByPathAndIsLeftAsItIs()
        {
            string path = Path.Combine(Root, "old-meeting.xml");
            Directory.CreateDirectory(Root);
            File.WriteAllText(path, "<doc/>");
            using (var document = new Microsoft.VisualStudio.Tools.Applications.Runtime.ServerDocument(path, false, FileAccess.ReadWrite))
            {
                document.CachedData.HostItems.Add("ThisDocument").CachedData.Add("MeetingDocID", typeof(long).AssemblyQualifiedName).SerializeDataInstance(42L);
                document.Save();
            }
            byte[] stored = File.ReadAllBytes(path);

            Assert.Equal(42, SelraNia.Common.Meeting.MeetingCachedDataHandler.Instance.LoadMetaData(path).MeetingDocID);
            Assert.Equal(stored, File.ReadAllBytes(path));
        }

        [Fact]
        public void MeetingDataStaysCompressedAfterItIsDecompressed()
        {
            var compressor = SelraNia.Common.Utilities.Compressors.ABMeetingCompressor.Instance;
            byte[] stored = compressor.Compress(new byte[] { 1, 2, 3 });

            Assert.Equal(new byte[] { 1, 2, 3 }, compressor.Decompress(stored));
            Assert.True(compressor.IsCompressed(stored));
            Assert.Equal(new byte[] { 1, 2, 3 }, compressor.Decompress(stored));
        }

        [Fact]
        public void NewKeysAreNegativeAndNeverRepeat()
        {
            HashSet<long> keys = new HashSet<long>();
            for (int i = 0; i < 20000; i++)
            {
                long key = SelraNia.Common.Utilities.GeneralFactory.NextKey();
                Assert.True(key < 0 && keys.Add(key), "key " + key + " at call " + i);
            }
        }

        [Fact]
        public void SettingsComeFromTheLogicAndTheLogFromTheSettingsFile()
        {
            TestApiManager.Values[SettingsKey.MaxUsersResolve] = 3;
            Assert.Equal(3, GlobalSettings.Logic.SettingsLogic.Read(SettingsKey.MaxUsersResolve, 100));

            SettingsCollection settings = new SettingsCollection(
                "<xd:Settings xmlns:xd='http://settings.example/Settings.xsd'><Section Name='UI'><Setting Name='Zoom'> 150 </Setting></Section></xd:Settings>");
            Assert.Equal("150", settings["UI"]["Zoom"]);
            SettingsSection section = new SettingsSection();
            section["Zoom"] = "200";
            ((System.Collections.IDictionary)settings)["UI"] = section;
            Assert.Contains(">200</Setting>", settings.ToXml());

            Log.ClientLog.Info("report sent & stored");
            Log.ClientLog.Debug("not written");
            string text;
            using (StreamReader reader = new StreamReader(new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                text = reader.ReadToEnd();
            Assert.Contains("INFO report sent & stored", text);
            Assert.DoesNotContain("not written", text);
        }

        [Fact]
        public void ClientAccountCacheKeepsTheThreadSessionsUser()
        {
            CommonSessionInfo before = CommonSessionInfo.GetThreadSession();
            CommonSessionInfo.SetThreadSession(new CommonSessionInfo(5, 7));
            // As the account cache property checks the session's own account.
            new CacheWrapper<SelraNia.Common.Entities.FieldCache>().ValidateAccount(5);
            long userID = CommonSessionInfo.GetThreadSession().UserID;
            CommonSessionInfo.SetThreadSession(before);

            Assert.Equal(7, userID);
        }

        [Fact]
        public void StoredIdsAreOnlyThoseOfTheGivenUser()
        {
            ICacheStorage store = ClientDatabase.DocCache;
            foreach (long user in new long[] { 5, 6 })
            {
                store.Remove<CDocDataSet>(user, 50 + user);
                store.Add(user, 50 + user, Task("Budget", null));
            }

            long[] ids = store.GetEntitiyIds<CDocDataSet>(5);

            Assert.Contains(55, ids);
            Assert.DoesNotContain(56, ids);
        }
    }
}
