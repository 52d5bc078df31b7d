// Stand-in for System.Data.SQLite's SQLiteDataReader: reads through a Mono.Data.Sqlite reader.
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteDataReader : DbDataReader
    {
        private readonly SqliteDataReader _inner;
        private readonly SqliteCommand _command;

        internal SQLiteDataReader(SqliteDataReader inner, SqliteCommand command)
        {
            this._inner = inner;
            this._command = command;
        }

        public override int Depth { get { return this._inner.Depth; } }
        public override int FieldCount { get { return this._inner.FieldCount; } }
        public override bool HasRows { get { return this._inner.HasRows; } }
        public override bool IsClosed { get { return this._inner.IsClosed; } }
        public override int RecordsAffected { get { return this._inner.RecordsAffected; } }
        public override object this[int ordinal] { get { return this._inner[ordinal]; } }
        public override object this[string name] { get { return this._inner[name]; } }

        public override bool Read() { return SQLiteException.Run(() => this._inner.Read()); }
        public override bool NextResult() { return SQLiteException.Run(() => this._inner.NextResult()); }

        public override void Close()
        {
            this._inner.Close();
            this._command.Dispose();
        }

        public override DataTable GetSchemaTable() { return this._inner.GetSchemaTable(); }
        public override bool GetBoolean(int ordinal) { return this._inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return this._inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return this._inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return this._inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return this._inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return this._inner.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return this._inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return this._inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return this._inner.GetDouble(ordinal); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this, false); }
        public override Type GetFieldType(int ordinal) { return this._inner.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return this._inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return this._inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return this._inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return this._inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return this._inner.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return this._inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return this._inner.GetOrdinal(name); }
        public override string GetString(int ordinal) { return this._inner.GetString(ordinal); }
        public override object GetValue(int ordinal) { return this._inner.GetValue(ordinal); }
        public override int GetValues(object[] values) { return this._inner.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return this._inner.IsDBNull(ordinal); }
    }
}
