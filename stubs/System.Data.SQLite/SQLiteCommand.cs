// Stand-in for System.Data.SQLite's SQLiteCommand, SQLiteParameter(Collection) and SQLiteDataAdapter:
// the statement runs on a Mono.Data.Sqlite command built from these at execution time; parameters
// without a name bind to "?" placeholders in order.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteCommand : DbCommand
    {
        private readonly SQLiteParameterCollection _parameters = new SQLiteParameterCollection();
        private SQLiteConnection _connection;
        private SQLiteTransaction _transaction;

        public SQLiteCommand() { }
        public SQLiteCommand(string commandText) { this.CommandText = commandText; }
        public SQLiteCommand(SQLiteConnection connection) : this(null, connection) { }

        public SQLiteCommand(string commandText, SQLiteConnection connection)
        {
            this.CommandText = commandText;
            this._connection = connection;
        }

        public SQLiteCommand(string commandText, SQLiteConnection connection, SQLiteTransaction transaction)
            : this(commandText, connection)
        {
            this._transaction = transaction;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SQLiteConnection Connection { get { return this._connection; } set { this._connection = value; } }
        protected override DbConnection DbConnection
        {
            get { return this._connection; }
            set { this._connection = (SQLiteConnection)value; }
        }

        public new SQLiteTransaction Transaction { get { return this._transaction; } set { this._transaction = value; } }
        protected override DbTransaction DbTransaction
        {
            get { return this._transaction; }
            set { this._transaction = (SQLiteTransaction)value; }
        }

        public new SQLiteParameterCollection Parameters { get { return this._parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return this._parameters; } }

        public new SQLiteParameter CreateParameter() { return new SQLiteParameter(); }
        protected override DbParameter CreateDbParameter() { return this.CreateParameter(); }

        public override void Cancel() { }
        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = this.Build())
            {
                return SQLiteException.Run(() => cmd.ExecuteNonQuery());
            }
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand cmd = this.Build())
            {
                return SQLiteException.Run(() => cmd.ExecuteScalar());
            }
        }

        public new SQLiteDataReader ExecuteReader() { return (SQLiteDataReader)base.ExecuteReader(); }
        public new SQLiteDataReader ExecuteReader(CommandBehavior behavior) { return (SQLiteDataReader)base.ExecuteReader(behavior); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SqliteCommand cmd = this.Build();
            return new SQLiteDataReader(SQLiteException.Run(() => cmd.ExecuteReader(behavior)), cmd);
        }

        private SqliteCommand Build()
        {
            if (this._connection == null)
            {
                throw new InvalidOperationException("No connection associated with this command.");
            }

            SqliteCommand cmd = new SqliteCommand(this.CommandText, this._connection.Inner,
                this._transaction == null ? null : this._transaction.Inner);
            cmd.CommandTimeout = this.CommandTimeout;
            foreach (SQLiteParameter p in this._parameters)
            {
                SqliteParameter inner = new SqliteParameter(p.ParameterName, p.Value ?? DBNull.Value);
                if (p.DbTypeSet)
                {
                    inner.DbType = p.DbType;
                }

                cmd.Parameters.Add(inner);
            }

            return cmd;
        }
    }

    public sealed class SQLiteParameter : DbParameter
    {
        private DbType _dbType = DbType.String;
        internal bool DbTypeSet;

        public SQLiteParameter() { }
        public SQLiteParameter(string parameterName, object value) { this.ParameterName = parameterName; this.Value = value; }
        public SQLiteParameter(object value) { this.Value = value; }
        public SQLiteParameter(string parameterName, DbType dbType) { this.ParameterName = parameterName; this.DbType = dbType; }

        public SQLiteParameter(string parameterName, DbType dbType, string sourceColumn)
            : this(parameterName, dbType)
        {
            this.SourceColumn = sourceColumn;
        }

        public override DbType DbType { get { return this._dbType; } set { this._dbType = value; this.DbTypeSet = true; } }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override void ResetDbType() { this._dbType = DbType.String; this.DbTypeSet = false; }
    }

    public sealed class SQLiteParameterCollection : DbParameterCollection
    {
        private readonly List<SQLiteParameter> _items = new List<SQLiteParameter>();

        public override int Count { get { return this._items.Count; } }
        public override object SyncRoot { get { return this._items; } }

        public SQLiteParameter Add(string parameterName, DbType dbType)
        {
            SQLiteParameter p = new SQLiteParameter(parameterName, dbType);
            this._items.Add(p);
            return p;
        }

        public SQLiteParameter AddWithValue(string parameterName, object value)
        {
            SQLiteParameter p = new SQLiteParameter(parameterName, value);
            this._items.Add(p);
            return p;
        }

        public override int Add(object value) { this._items.Add((SQLiteParameter)value); return this._items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) { this.Add(v); } }
        public override void Clear() { this._items.Clear(); }
        public override bool Contains(object value) { return this._items.Contains(value as SQLiteParameter); }
        public override bool Contains(string value) { return this.IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)this._items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return this._items.GetEnumerator(); }
        public override int IndexOf(object value) { return this._items.IndexOf(value as SQLiteParameter); }
        public override int IndexOf(string parameterName) { return this._items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { this._items.Insert(index, (SQLiteParameter)value); }
        public override void Remove(object value) { this._items.Remove(value as SQLiteParameter); }
        public override void RemoveAt(int index) { this._items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { this._items.RemoveAt(this.IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return this._items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return this._items[this.IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { this._items[index] = (SQLiteParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { this._items[this.IndexOf(parameterName)] = (SQLiteParameter)value; }
    }

    /// <summary>DbDataAdapter over SQLiteCommands; Fill and Update are the framework's own.</summary>
    public sealed class SQLiteDataAdapter : DbDataAdapter
    {
        public SQLiteDataAdapter() { }
        public SQLiteDataAdapter(SQLiteCommand selectCommand) { this.SelectCommand = selectCommand; }

        public SQLiteDataAdapter(string commandText, SQLiteConnection connection)
        {
            this.SelectCommand = new SQLiteCommand(commandText, connection);
        }

        public new SQLiteCommand SelectCommand { get { return (SQLiteCommand)base.SelectCommand; } set { base.SelectCommand = value; } }
        public new SQLiteCommand InsertCommand { get { return (SQLiteCommand)base.InsertCommand; } set { base.InsertCommand = value; } }
        public new SQLiteCommand UpdateCommand { get { return (SQLiteCommand)base.UpdateCommand; } set { base.UpdateCommand = value; } }
        public new SQLiteCommand DeleteCommand { get { return (SQLiteCommand)base.DeleteCommand; } set { base.DeleteCommand = value; } }
    }
}
