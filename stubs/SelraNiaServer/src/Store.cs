// Stands in for the SelraNia server's database: every entity lives in memory, in the client's own
// typed DataSets (SelraNia.Common), and is written to the server's data file after each change. The
// first start reads the small data file the stand-in ships (data/seed.xml).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;

namespace SelraNia.Server
{
    /// <summary>
    /// The server's data. Callers lock <see cref="Sync"/> around a read or a change and call
    /// <see cref="Save"/> after a change.
    /// </summary>
    public class Store
    {
        public static Store Instance { get; private set; }

        /// <summary>The lock of every read and change.</summary>
        public static readonly object Sync = new object();

        private readonly string m_dataFile;
        private readonly string m_seedFile;

        /// <summary>Users and groups, with their e-mails.</summary>
        public PrincipalDataSet Principals = new PrincipalDataSet();
        /// <summary>The server's own tables (see <see cref="CreateServerTables"/>).</summary>
        public DataSet Server = CreateServerTables();
        public FieldDataSet Fields = new FieldDataSet();
        public LookupValueDataSet LookupValues = new LookupValueDataSet();
        public FolderDataSet Folders = new FolderDataSet();
        /// <summary>What changed, per user, until the user's client asks (PollingAPI.GetUpdates).</summary>
        public PollingDataSet Polling = new PollingDataSet();
        public List<CTemplateDataset> Templates = new List<CTemplateDataset>();
        /// <summary>Tasks, meetings and decisions, one data set per item.</summary>
        public List<CDocDataSet> Items = new List<CDocDataSet>();
        public List<CSearchDataSet> Searches = new List<CSearchDataSet>();
        public List<ReportDataSet> Reports = new List<ReportDataSet>();
        /// <summary>User settings, one data set per user who has saved any.</summary>
        public List<CSettingsDataSet> Settings = new List<CSettingsDataSet>();

        private Store(string dataFile, string seedFile)
        {
            m_dataFile = dataFile;
            m_seedFile = seedFile;
        }

        /// <summary>
        /// Opens the data file, or the shipped data file when the server has none yet.
        /// </summary>
        public static void Open(string dataFile, string seedFile)
        {
            Store store = new Store(dataFile, seedFile);
            store.Load(File.Exists(dataFile) ? dataFile : seedFile);
            Instance = store;
        }

        /// <summary>
        /// Drops what is in memory and reads the data file again (after a change that failed).
        /// </summary>
        public static void Revert()
        {
            Open(Instance.m_dataFile, Instance.m_seedFile);
        }

        #region Server tables

        /// <summary>
        /// Logins: who may call (password as the SHA-1 hash the client sends in ABPWD). Delegates:
        /// DelegateID may act for PrincipalID. StateMachines: each template's status rules.
        /// Favorites: a user's favourite templates, searches and reports. ItemFolders: the folder
        /// each user keeps an item in. Recycle: items a user moved to the recycle bin. Counters: the
        /// last ID given per kind. Jobs: recurrent items. DocProperties: properties of items.
        /// Roles: the permissions each role grants (the user settings' Can* flags). UserRoles: each
        /// user's role.
        /// </summary>
        private static DataSet CreateServerTables()
        {
            DataSet ds = new DataSet("Server");
            Table(ds, "Logins", "LoginName", typeof(string), "PrincipalID", typeof(long), "PasswordHash", typeof(string));
            Table(ds, "Delegates", "PrincipalID", typeof(long), "DelegateID", typeof(long));
            Table(ds, "GroupMembers", "GroupID", typeof(long), "MemberID", typeof(long));
            Table(ds, "StateMachines", "TemplateID", typeof(long), "Definition", typeof(string));
            Table(ds, "Favorites", "PrincipalID", typeof(long), "Kind", typeof(string), "EntityID", typeof(long));
            Table(ds, "ItemFolders", "DocID", typeof(long), "PrincipalID", typeof(long), "FolderID", typeof(long));
            Table(ds, "Recycle", "DocID", typeof(long), "PrincipalID", typeof(long));
            Table(ds, "Counters", "Name", typeof(string), "Value", typeof(long));
            Table(ds, "Jobs", "UserID", typeof(long), "JobName", typeof(string), "Enabled", typeof(bool), "Item", typeof(string), "Recurrence", typeof(string));
            Table(ds, "Roles", "Role", typeof(string), "CanCreateQuickDoc", typeof(bool), "CanCreateActionDoc", typeof(bool), "CanCreateActionMail", typeof(bool),
                "CanCreateSearch", typeof(bool), "CanCreateAdminSearch", typeof(bool), "CanCreateReport", typeof(bool), "CanCreateType", typeof(bool), "CanUpdateType", typeof(bool));
            Table(ds, "UserRoles", "PrincipalID", typeof(long), "Role", typeof(string));
            return ds;
        }

        private static void Table(DataSet ds, string name, params object[] columns)
        {
            DataTable table = ds.Tables.Add(name);
            for (int i = 0; i < columns.Length; i += 2)
            {
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            }
        }

        public DataTable Logins { get { return Server.Tables["Logins"]; } }
        public DataTable Delegates { get { return Server.Tables["Delegates"]; } }
        public DataTable GroupMembers { get { return Server.Tables["GroupMembers"]; } }
        public DataTable StateMachines { get { return Server.Tables["StateMachines"]; } }
        public DataTable Favorites { get { return Server.Tables["Favorites"]; } }
        public DataTable ItemFolders { get { return Server.Tables["ItemFolders"]; } }
        public DataTable Recycle { get { return Server.Tables["Recycle"]; } }
        public DataTable Jobs { get { return Server.Tables["Jobs"]; } }
        public DataTable Roles { get { return Server.Tables["Roles"]; } }
        public DataTable UserRoles { get { return Server.Tables["UserRoles"]; } }

        /// <summary>
        /// The next ID of a kind (Doc, Attachment, Activity, Template, Field, Lookup, Search,
        /// Report, Folder, Principal).
        /// </summary>
        public long NextID(string kind)
        {
            DataTable counters = Server.Tables["Counters"];
            DataRow[] rows = counters.Select("Name = '" + kind + "'");
            DataRow row = rows.Length > 0 ? rows[0] : counters.Rows.Add(kind, 1000L);
            row["Value"] = (long)row["Value"] + 1;
            return (long)row["Value"];
        }

        #endregion

        #region Data file

        private void Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlElement section in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                switch (section.Name)
                {
                    case "Principals": ReadInto(section, Principals); break;
                    case "Server": ReadInto(section, Server); break;
                    case "Fields": ReadInto(section, Fields); break;
                    case "LookupValues": ReadInto(section, LookupValues); break;
                    case "Folders": ReadInto(section, Folders); break;
                    case "Polling": ReadInto(section, Polling); break;
                    case "Templates": ReadAll(section, Templates); break;
                    case "Items": ReadAll(section, Items); break;
                    case "Searches": ReadAll(section, Searches); break;
                    case "Reports": ReadAll(section, Reports); break;
                    case "Settings": ReadAll(section, Settings); break;
                }
            }
        }

        private static void ReadInto(XmlElement section, DataSet ds)
        {
            XmlElement element = section.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (element != null)
            {
                Read(element, ds);
            }
        }

        private static void ReadAll<T>(XmlElement section, List<T> list) where T : DataSet, new()
        {
            foreach (XmlElement element in section.ChildNodes.OfType<XmlElement>())
            {
                T ds = new T();
                Read(element, ds);
                list.Add(ds);
            }
        }

        private static void Read(XmlElement element, DataSet ds)
        {
            ds.EnforceConstraints = false;
            using (XmlReader reader = new XmlNodeReader(element))
            {
                ds.ReadXml(reader, XmlReadMode.IgnoreSchema);
            }
            ds.EnforceConstraints = true;
            ds.AcceptChanges();
        }

        /// <summary>
        /// Writes everything to the data file (through a temporary file, so a failed write leaves
        /// the last good file).
        /// </summary>
        public void Save()
        {
            string directory = Path.GetDirectoryName(m_dataFile);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            string temp = m_dataFile + ".tmp";
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(temp, settings))
            {
                writer.WriteStartElement("SelraNiaServerData");
                Write(writer, "Principals", Principals);
                Write(writer, "Server", Server);
                Write(writer, "Fields", Fields);
                Write(writer, "LookupValues", LookupValues);
                Write(writer, "Folders", Folders);
                Write(writer, "Polling", Polling);
                Write(writer, "Templates", Templates.ToArray());
                Write(writer, "Items", Items.ToArray());
                Write(writer, "Searches", Searches.ToArray());
                Write(writer, "Reports", Reports.ToArray());
                Write(writer, "Settings", Settings.ToArray());
                writer.WriteEndElement();
            }
            if (File.Exists(m_dataFile))
            {
                File.Delete(m_dataFile);
            }
            File.Move(temp, m_dataFile);
        }

        private static void Write(XmlWriter writer, string section, params DataSet[] sets)
        {
            writer.WriteStartElement(section);
            foreach (DataSet ds in sets)
            {
                ds.WriteXml(writer, XmlWriteMode.IgnoreSchema);
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
