using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.LocalDatabase.Adapters
{
    /// <summary>
    /// Gives the SQL of the local table that stores a type: ABUserEntity in usersCache of
    /// Users.db; CDocDataSet, CTemplateDataset and CSettingsDataSet as XML in DocCache,
    /// TemplateCache and SettingsCache of SelraNia.db.
    /// </summary>
    public static class AdapterFactory
    {
        private static readonly IDatabaseAdapter usersAdapter = new UsersCacheAdapter();
        private static readonly IDatabaseAdapter docAdapter = new DataSetCacheAdapter("DocCache", true);
        private static readonly IDatabaseAdapter templateAdapter = new DataSetCacheAdapter("TemplateCache", false);
        private static readonly IDatabaseAdapter settingsAdapter = new DataSetCacheAdapter("SettingsCache", false);

        public static IDatabaseAdapter GetAdapter(Type type)
        {
            if (typeof(ABUserEntity).IsAssignableFrom(type))
                return usersAdapter;
            if (type == typeof(CDocDataSet))
                return docAdapter;
            if (type == typeof(CTemplateDataset))
                return templateAdapter;
            if (type == typeof(CSettingsDataSet))
                return settingsAdapter;

            throw new NotSupportedException(string.Format("'{0}' has no local table.", type));
        }
    }

    /// <summary>
    /// Base of the adapters; GetCommandText returns the text of the given operation.
    /// </summary>
    public abstract class BaseDatabaseAdapter : IDatabaseAdapter
    {
        public abstract string InsertCommandText { get; }
        public abstract string SelectCommandText { get; }
        public abstract string SelectAllCommandText { get; }
        public abstract string SelectExactCommandText { get; }
        public abstract string SelectAllIdsCommandText { get; }
        public abstract string UpdateCommandText { get; }
        public abstract string DeleteCommandText { get; }
        public abstract string DeleteAllCommandText { get; }

        public string GetCommandText(Operation operation, params object[] parameters)
        {
            switch (operation)
            {
                case Operation.Insert: return InsertCommandText;
                case Operation.Select: return SelectCommandText;
                case Operation.SelectAll: return SelectAllCommandText;
                case Operation.SelectExact: return SelectExactCommandText;
                case Operation.Update: return UpdateCommandText;
                case Operation.Delete: return DeleteCommandText;
                case Operation.DeleteAll: return DeleteAllCommandText;
                default: throw new NotSupportedException(operation.ToString());
            }
        }
    }

    /// <summary>
    /// DataSets stored as XML per user and entity. With a preview column the insert takes
    /// (user, entity, xml, preview), the update (xml, preview, user, entity) and the selects
    /// return (xml, preview).
    /// </summary>
    public class DataSetCacheAdapter : BaseDatabaseAdapter
    {
        private readonly string _table;
        private readonly bool _hasPreview;

        public DataSetCacheAdapter(string table, bool hasPreview)
        {
            _table = table;
            _hasPreview = hasPreview;
        }

        private string DataColumns
        {
            get { return _hasPreview ? "Data, Preview" : "Data"; }
        }

        public override string InsertCommandText
        {
            get
            {
                return _hasPreview
                    ? "INSERT INTO " + _table + " (UserID, EntryID, Data, Preview) VALUES (@p0, @p1, @p2, @p3)"
                    : "INSERT INTO " + _table + " (UserID, EntryID, Data) VALUES (@p0, @p1, @p2)";
            }
        }

        public override string SelectCommandText
        {
            get { return "SELECT " + DataColumns + " FROM " + _table + " WHERE UserID = @p0 AND EntryID = @p1"; }
        }

        public override string SelectAllCommandText
        {
            get { return "SELECT " + DataColumns + " FROM " + _table + " WHERE UserID = @p0"; }
        }

        public override string SelectExactCommandText
        {
            get { return SelectCommandText; }
        }

        public override string SelectAllIdsCommandText
        {
            get { return "SELECT EntryID FROM " + _table; }
        }

        public override string UpdateCommandText
        {
            get
            {
                return _hasPreview
                    ? "UPDATE " + _table + " SET Data = @p0, Preview = @p1 WHERE UserID = @p2 AND EntryID = @p3"
                    : "UPDATE " + _table + " SET Data = @p0 WHERE UserID = @p1 AND EntryID = @p2";
            }
        }

        public override string DeleteCommandText
        {
            get { return "DELETE FROM " + _table + " WHERE UserID = @p0 AND EntryID = @p1"; }
        }

        public override string DeleteAllCommandText
        {
            get { return "DELETE FROM " + _table; }
        }
    }

    /// <summary>
    /// The local user directory. The insert takes (UserID, UserName, Email, Type, Job,
    /// Department, IsGroup, Name1..Name5); Select finds a user by email.
    /// </summary>
    public class UsersCacheAdapter : BaseDatabaseAdapter
    {
        public override string InsertCommandText
        {
            get
            {
                return "INSERT INTO usersCache (UserID, UserName, Email, Type, Job, Department, IsGroup, Name1, Name2, Name3, Name4, Name5)" +
                    " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)";
            }
        }

        public override string SelectCommandText
        {
            get { return "SELECT UserName, Email FROM usersCache WHERE Email = @p0"; }
        }

        public override string SelectAllCommandText
        {
            get { return "SELECT UserName, Email FROM usersCache"; }
        }

        public override string SelectExactCommandText
        {
            get { return "SELECT UserName, Email FROM usersCache WHERE UserName = @p0"; }
        }

        public override string SelectAllIdsCommandText
        {
            get { return "SELECT UserID FROM usersCache"; }
        }

        public override string UpdateCommandText
        {
            get { return "UPDATE usersCache SET UserName = @p0, Email = @p1 WHERE UserID = @p2"; }
        }

        public override string DeleteCommandText
        {
            get { return "DELETE FROM usersCache WHERE UserID = @p0"; }
        }

        public override string DeleteAllCommandText
        {
            get { return "DELETE FROM usersCache"; }
        }
    }
}
