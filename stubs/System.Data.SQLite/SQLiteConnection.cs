// Stand-in for System.Data.SQLite's SQLiteConnection, SQLiteTransaction, SQLiteException and
// SQLiteErrorCode: hands every call on to Mono.Data.Sqlite (Mono's GAC, over Debian's libsqlite3).
// Debian's libsqlite3 has no encryption codec, so SetPassword/ChangePassword keep the password on
// the connection but the file stays plain (a password never makes Open fail).
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteConnection : DbConnection
    {
        internal readonly SqliteConnection Inner;
        private string _password;

        public SQLiteConnection() : this(string.Empty) { }

        public SQLiteConnection(string connectionString)
        {
            this.Inner = new SqliteConnection(connectionString);
            this.Inner.StateChange += (s, e) => this.OnStateChange(e);
        }

        public override string ConnectionString
        {
            get { return this.Inner.ConnectionString; }
            set { this.Inner.ConnectionString = value; }
        }

        public override string Database { get { return this.Inner.Database; } }
        public override string DataSource { get { return this.Inner.DataSource; } }
        public override string ServerVersion { get { return this.Inner.ServerVersion; } }
        public override ConnectionState State { get { return this.Inner.State; } }

        /// <summary>The password the file would be opened with (null for none); see the file comment.</summary>
        public void SetPassword(string databasePassword) { this._password = databasePassword; }

        public void ChangePassword(string newPassword)
        {
            if (this.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Database must be opened before changing the password.");
            }

            this._password = newPassword;
        }

        public override void Open() { SQLiteException.Run(() => { this.Inner.Open(); return 0; }); }
        public override void Close() { this.Inner.Close(); }
        public override void ChangeDatabase(string databaseName) { this.Inner.ChangeDatabase(databaseName); }

        public new SQLiteTransaction BeginTransaction() { return (SQLiteTransaction)base.BeginTransaction(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SQLiteTransaction(this, SQLiteException.Run(() => this.Inner.BeginTransaction(isolationLevel)));
        }

        public new SQLiteCommand CreateCommand() { return new SQLiteCommand(null, this); }
        protected override DbCommand CreateDbCommand() { return this.CreateCommand(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    public sealed class SQLiteTransaction : DbTransaction
    {
        internal readonly SqliteTransaction Inner;
        private readonly SQLiteConnection _connection;

        internal SQLiteTransaction(SQLiteConnection connection, SqliteTransaction inner)
        {
            this._connection = connection;
            this.Inner = inner;
        }

        public new SQLiteConnection Connection { get { return this._connection; } }
        protected override DbConnection DbConnection { get { return this._connection; } }
        public override IsolationLevel IsolationLevel { get { return this.Inner.IsolationLevel; } }
        public override void Commit() { SQLiteException.Run(() => { this.Inner.Commit(); return 0; }); }
        public override void Rollback() { SQLiteException.Run(() => { this.Inner.Rollback(); return 0; }); }
    }

    /// <summary>Result codes of sqlite3 (the same values as Mono.Data.Sqlite.SQLiteErrorCode).</summary>
    public enum SQLiteErrorCode
    {
        Ok, Error, Internal, Perm, Abort, Busy, Locked, NoMem, ReadOnly, Interrupt, IOErr, Corrupt, NotFound,
        Full, CantOpen, Protocol, Empty, Schema, TooBig, Constraint, Mismatch, Misuse, NOLFS, Auth, Format,
        Range, NotADatabase, Row, Done
    }

    [Serializable]
    public sealed class SQLiteException : DbException
    {
        private readonly SQLiteErrorCode _errorCode;

        public SQLiteException(string message) : base(message) { }

        private SQLiteException(SqliteException inner)
            : base(inner.Message, inner)
        {
            this._errorCode = (SQLiteErrorCode)(int)inner.ErrorCode;
        }

        public new SQLiteErrorCode ErrorCode { get { return this._errorCode; } }

        /// <summary>Runs a call into Mono.Data.Sqlite, turning its exceptions into SQLiteException.</summary>
        internal static T Run<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (SqliteException ex)
            {
                throw new SQLiteException(ex);
            }
        }
    }
}
