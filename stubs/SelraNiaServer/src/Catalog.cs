// Stands in for the SelraNia server's user settings, favourites, folders, fields and lookup values,
// as kept in the store.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Server
{
    /// <summary>
    /// User settings (CSettingsDataSet) with the user's details, favourites and delegates; callers
    /// hold the store's lock.
    /// </summary>
    internal static class Settings
    {
        private static Store S
        {
            get { return Store.Instance; }
        }

        public static CSettingsDataSet Find(long accountID)
        {
            return S.Settings.FirstOrDefault(s => s.UserDetails.Count > 0 && s.UserDetails[0].PrincipalID == accountID);
        }

        /// <summary>
        /// The account's settings: those it saved (else the defaults), with its details, its role's
        /// permissions, its favourites, its delegates and whom it is a delegate of.
        /// </summary>
        public static CSettingsDataSet Get(long accountID)
        {
            CSettingsDataSet stored = Find(accountID);
            CSettingsDataSet settings = stored == null ? new CSettingsDataSet() : (CSettingsDataSet)stored.Copy();
            settings.EnforceConstraints = false;
            if (settings.UserDetails.Count == 0)
            {
                settings.UserDetails.Rows.Add(settings.UserDetails.NewRow());
                settings.UserDetails[0].PrincipalID = accountID;
                settings.UserDetails[0].WorkOffline = false;
                // The account works from Outlook (reports link their items for it).
                settings.UserDetails[0].ClientType = (int)ClientType.Outlook;
            }
            settings.UserDetails[0].Name = Users.Name(accountID);
            settings.UserDetails[0].PrimaryEmail = Users.Email(accountID);
            if (settings.Documents.Count == 0)
            {
                DataRow documents = settings.Documents.NewRow();
                // Options the account never set are off, and so are its reminders (0 hours).
                foreach (DataColumn column in settings.Documents.Columns)
                    if (column.DataType == typeof(bool))
                        documents[column] = false;
                documents["ReminderRecipientHours"] = documents["ReminderSelfTasksFromMeHours"] = documents["ReminderSelfTasksToMeHours"] = 0;
                documents["TaskOwnerCanClose"] = documents["TaskOwnerCanReject"] = documents["TaskOwnerCanForward"] = documents["TaskOwnerCanEditCC"] = true;
                settings.Documents.Rows.Add(documents);
            }
            if (settings.UI.Count == 0)
            {
                // The interface the client starts in: US English with its short date, plain-text editor.
                DataRow ui = settings.UI.NewRow();
                ui["Language"] = "en-US";
                ui["UseHTMLEditor"] = false;
                ui["DateFormat"] = System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat.ShortDatePattern;
                settings.UI.Rows.Add(ui);
            }
            if (settings.EmailNotification.Count == 0)
            {
                // No e-mail notifications until the account chooses some, and no address of its own.
                settings.EmailNotification.Rows.Add((int)EmailNotificationOptionsEnum.None, string.Empty);
            }
            // The permissions of the account's role, set on every answer as the server sets them.
            DataRow member = S.UserRoles.Select("PrincipalID = " + accountID).FirstOrDefault();
            DataRow role = member == null ? null : S.Roles.Rows.Cast<DataRow>().FirstOrDefault(r => Equals(r["Role"], member["Role"]));
            if (role != null)
            {
                foreach (DataColumn column in S.Roles.Columns)
                    if (column.DataType == typeof(bool) && !role.IsNull(column))
                        settings.ExtendedProperties[column.ColumnName] = role[column];
            }
            SetDefault(settings, accountID, "TaskTemplate", DocTypeEnum.Task);
            SetDefault(settings, accountID, "MeetingTemplate", DocTypeEnum.Meeting);
            SetDefault(settings, accountID, "DecisionTemplate", DocTypeEnum.Decision);

            settings.FavoriteTemplates.Clear();
            foreach (long id in Favorites.Of(accountID, "Template"))
            {
                CTemplateDataset template = Templates.Find(id);
                if (template != null)
                {
                    settings.FavoriteTemplates.AddFavoriteTemplatesRow(id, template.Template[0].TStamp, template.Template[0].Name, true, template.Template[0].DocType);
                }
            }
            settings.FavoriteSearches.Clear();
            foreach (long id in Favorites.Of(accountID, "Search"))
            {
                CSearchDataSet search = Searches.Find(id);
                if (search != null)
                {
                    settings.FavoriteSearches.AddFavoriteSearchesRow(id, search.Search[0].TStamp, search.Search[0].Name);
                }
            }
            settings.FavoriteReports.Clear();
            foreach (long id in Favorites.Of(accountID, "Report"))
            {
                ReportDataSet report = Reports.Find(id);
                if (report != null)
                {
                    settings.FavoriteReports.AddFavoriteReportsRow(id, report.ABReports[0].TStamp, report.ABReports[0].Name);
                }
            }
            settings.MyDelegates.Clear();
            foreach (long id in Users.DelegatesOf(accountID))
            {
                settings.MyDelegates.AddMyDelegatesRow(id, 1, Users.Name(id), Users.Email(id), Users.IsGroup(id));
            }
            settings.DelegateOf.Clear();
            foreach (long id in Users.DelegatorsOf(accountID))
            {
                settings.DelegateOf.Rows.Add(id, 1, Users.Name(id), Users.Email(id), Users.IsGroup(id));
            }
            settings.AcceptChanges();
            return settings;
        }

        private static void SetDefault(CSettingsDataSet settings, long accountID, string column, DocTypeEnum docType)
        {
            DataRow documents = settings.Documents[0];
            if (documents.IsNull(column) || Templates.Find((long)documents[column]) == null)
            {
                CTemplateDataset template = S.Templates.FirstOrDefault(t => t.Template[0].DocType == (int)docType && !Templates.Disabled(t));
                documents[column] = template == null ? 0L : template.Template[0].TemplateID;
            }
        }

        /// <summary>
        /// Keeps what the account changed: its signature, interface, document and notification
        /// settings, its favourites and its delegates.
        /// </summary>
        public static void Update(long accountID, CSettingsDataSet incoming)
        {
            CSettingsDataSet stored = Find(accountID);
            if (stored != null)
            {
                S.Settings.Remove(stored);
            }
            CSettingsDataSet settings = new CSettingsDataSet();
            settings.EnforceConstraints = false;
            foreach (string table in new[] { "UserDetails", "UI", "Documents", "EmailNotification" })
            {
                settings.Tables[table].Merge(incoming.Tables[table]);
            }
            if (settings.UserDetails.Count == 0)
            {
                settings.UserDetails.Rows.Add(settings.UserDetails.NewRow());
            }
            settings.UserDetails[0].PrincipalID = accountID;
            settings.AcceptChanges();
            S.Settings.Add(settings);

            Favorites.Set(accountID, "Template", incoming.FavoriteTemplates.Select(r => r.TemplateID));
            Favorites.Set(accountID, "Search", incoming.FavoriteSearches.Select(r => r.SearchID));
            Favorites.Set(accountID, "Report", incoming.FavoriteReports.Select(r => r.ReportID));
            foreach (DataRow row in S.Delegates.Select("PrincipalID = " + accountID))
            {
                S.Delegates.Rows.Remove(row);
            }
            foreach (CSettingsDataSet.MyDelegatesRow row in incoming.MyDelegates)
            {
                if (Users.Exists(row.PrincipalID) && row.PrincipalID != accountID)
                {
                    S.Delegates.Rows.Add(accountID, row.PrincipalID);
                }
            }
        }
    }

    /// <summary>
    /// A user's favourite templates, searches and reports.
    /// </summary>
    internal static class Favorites
    {
        private static Store S
        {
            get { return Store.Instance; }
        }

        public static long[] Of(long accountID, string kind)
        {
            return S.Favorites.Select("PrincipalID = " + accountID + " AND Kind = '" + kind + "'").Select(r => (long)r["EntityID"]).ToArray();
        }

        public static bool Contains(long accountID, string kind, long id)
        {
            return Of(accountID, kind).Contains(id);
        }

        public static void Add(long accountID, string kind, IEnumerable<long> ids)
        {
            foreach (long id in ids.Where(i => !Contains(accountID, kind, i)))
            {
                S.Favorites.Rows.Add(accountID, kind, id);
            }
        }

        public static void Remove(long accountID, string kind, IEnumerable<long> ids)
        {
            foreach (long id in ids)
            {
                foreach (DataRow row in S.Favorites.Select("PrincipalID = " + accountID + " AND Kind = '" + kind + "' AND EntityID = " + id))
                {
                    S.Favorites.Rows.Remove(row);
                }
            }
        }

        public static void Set(long accountID, string kind, IEnumerable<long> ids)
        {
            Remove(accountID, kind, Of(accountID, kind));
            Add(accountID, kind, ids);
        }
    }

    /// <summary>
    /// Each user's folders and the folder each user keeps an item in.
    /// </summary>
    internal static class Folders
    {
        private const char PathSeparator = '/';

        private static Store S
        {
            get { return Store.Instance; }
        }

        private static FolderDataSet.ABFoldersDataTable Table
        {
            get { return S.Folders.ABFolders; }
        }

        /// <summary>
        /// The folder's path as the client keeps it in Outlook, under ActionBox ("ActionBox\Projects\Alpha").
        /// </summary>
        public static string Name(long folderID)
        {
            DataRow row = Table.Rows.Find(folderID);
            return row == null ? SelraNia.Common.DocFactory.Constants.SelraNiaDefaultFolder : Name((long)row["ParentFolderID"]) + "\\" + Users.Text(row, "Name");
        }

        public static IEnumerable<DataRow> Of(long accountID)
        {
            return Table.Select("PrincipalID = " + accountID);
        }

        public static DataRow Get(long accountID, long folderID)
        {
            DataRow row = Table.Rows.Find(folderID);
            if (row == null || (long)row["PrincipalID"] != accountID)
            {
                throw ServiceBase.Fail(ServerErrorCodes.FOLDER_DOESNT_EXIST, "Folder #" + folderID + " does not exist.");
            }
            return row;
        }

        /// <summary>
        /// Creates the folder (or renames and moves the account's folder of that ID).
        /// </summary>
        public static long Save(long accountID, long folderID, long parentFolderID, string name)
        {
            if (parentFolderID > 0 && parentFolderID != FolderConstants.ROOT_FOLDER)
            {
                Get(accountID, parentFolderID);
            }
            DataRow row = folderID > 0 ? Table.Rows.Find(folderID) : null;
            if (row == null || (long)row["PrincipalID"] != accountID)
            {
                row = Table.NewRow();
                row["FolderID"] = S.NextID("Folder");
                row["PrincipalID"] = accountID;
                Table.Rows.Add(row);
            }
            row["Name"] = name;
            row["ParentFolderID"] = parentFolderID;
            return (long)row["FolderID"];
        }

        /// <summary>
        /// Deletes the folder with its sub-folders; their items leave them.
        /// </summary>
        public static void Delete(long accountID, long folderID)
        {
            DataRow row = Get(accountID, folderID);
            foreach (DataRow child in Table.Select("ParentFolderID = " + folderID))
            {
                Delete(accountID, (long)child["FolderID"]);
            }
            foreach (DataRow item in S.ItemFolders.Select("FolderID = " + folderID))
            {
                S.ItemFolders.Rows.Remove(item);
            }
            Table.Rows.Remove(row);
        }

        /// <summary>
        /// Puts the account's item in the folder (0 or the root: in none).
        /// </summary>
        public static void Put(long accountID, long docID, long folderID)
        {
            foreach (DataRow row in S.ItemFolders.Select("DocID = " + docID + " AND PrincipalID = " + accountID))
            {
                S.ItemFolders.Rows.Remove(row);
            }
            if (folderID > 0 && folderID != FolderConstants.ROOT_FOLDER)
            {
                S.ItemFolders.Rows.Add(docID, accountID, folderID);
            }
        }

        public static long[] ItemsIn(long accountID, long folderID)
        {
            return S.ItemFolders.Select("FolderID = " + folderID + " AND PrincipalID = " + accountID).Select(r => (long)r["DocID"]).ToArray();
        }

        /// <summary>
        /// The account's folder of a path such as "Projects/Alpha"; missing folders are created
        /// when <paramref name="create"/>, else 0 is returned for them.
        /// </summary>
        public static long ByPath(long accountID, string path, bool create)
        {
            long parent = 0;
            foreach (string name in (path ?? string.Empty).Split(new[] { PathSeparator, '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                DataRow row = Of(accountID).FirstOrDefault(r => Users.Text(r, "Name") == name && (r.IsNull("ParentFolderID") ? 0 : (long)r["ParentFolderID"]) == parent);
                if (row == null && !create)
                {
                    return 0;
                }
                parent = row != null ? (long)row["FolderID"] : Save(accountID, 0, parent, name);
            }
            return parent;
        }

        public static long[] SubFolders(long folderID)
        {
            return Table.Select("ParentFolderID = " + folderID).Select(r => (long)r["FolderID"]).ToArray();
        }

        public static FolderItem ToItem(DataRow row)
        {
            FolderItem item = new FolderItem();
            item.FolderID = (long)row["FolderID"];
            item.Name = Users.Text(row, "Name");
            item.ParentFolderID = row.IsNull("ParentFolderID") ? 0 : (long)row["ParentFolderID"];
            item.PrincipalID = (long)row["PrincipalID"];
            return item;
        }
    }

    /// <summary>
    /// The server's fields (FieldDataSet) and lookup values (LookupValueDataSet).
    /// </summary>
    internal static class Fields
    {
        private static Store S
        {
            get { return Store.Instance; }
        }

        /// <summary>
        /// Adds or updates the server's field of a template's field; a new field gets its ID,
        /// in the template too.
        /// </summary>
        public static void Save(CTemplateDataset template, CTemplateDataset.FieldsRow field, long accountID)
        {
            FieldDataSet.ABFieldsRow row = field.FieldID > 0 ? S.Fields.ABFields.FindByFieldID(field.FieldID) : null;
            if (row == null)
            {
                long oldID = field.FieldID;
                long newID = S.NextID("Field");
                foreach (DataTable table in template.Tables)
                {
                    if (table.TableName != "Fields" && table.Columns.Contains("FieldID"))
                    {
                        foreach (DataRow reference in table.Select("FieldID = " + oldID))
                        {
                            reference["FieldID"] = newID;
                        }
                    }
                }
                field.FieldID = newID;
                field.OwnerID = field.CreatedBy = accountID;
                field.CreatedOn = DateTime.Now;
                field.TStamp = 1;
                row = S.Fields.ABFields.NewABFieldsRow();
                row.FieldID = newID;
                S.Fields.ABFields.Rows.Add(row);
            }
            else
            {
                field.TStamp = row.IsNull("TStamp") ? 1 : row.TStamp + 1;
            }
            foreach (string column in new[] { "TStamp", "Name", "Description", "DataType", "OwnerID", "CreatedBy", "CreatedOn", "IsPrivate", "LookupParentID", "IsReadOnly", "IsNumerator", "Extra", "Format" })
            {
                row[column] = field[column];
            }
            S.Fields.AcceptChanges();
        }

        public static FieldDataSet Get(IEnumerable<long> ids)
        {
            FieldDataSet result = new FieldDataSet();
            foreach (long id in ids)
            {
                DataRow row = S.Fields.ABFields.FindByFieldID(id);
                if (row != null)
                {
                    result.ABFields.ImportRow(row);
                    foreach (DataRow right in S.Fields.ABFieldRights.Select("FieldID = " + id))
                    {
                        result.ABFieldRights.ImportRow(right);
                    }
                }
            }
            result.AcceptChanges();
            return result;
        }

        /// <summary>
        /// Public fields: those not private to a template.
        /// </summary>
        public static long[] Public()
        {
            return S.Fields.ABFields.Where(f => f.IsNull("IsPrivate") || !f.IsPrivate).Select(f => f.FieldID).ToArray();
        }
    }
}
