using System;
using System.Data;
using System.Data.SQLite;

namespace SelraNia.Common.LocalDatabase
{
    /// <summary>
    /// Database providers GenericDal can open.
    /// </summary>
    public enum DataProvider
    {
        SQLite
    }

    /// <summary>
    /// Data access over one shared connection, opened on first use and kept open until Close.
    /// Query parameters are passed in order and named @p0, @p1, ... in the query text.
    /// </summary>
    public abstract class GenericDal : IDisposable
    {
        private readonly IDbConnection _connection;
        private IDbTransaction _transaction;

        protected GenericDal(string connectionString, DataProvider provider)
        {
            switch (provider)
            {
                case DataProvider.SQLite:
                    _connection = new SQLiteConnection(connectionString);
                    break;
                default:
                    throw new NotSupportedException(provider.ToString());
            }
        }

        protected IDbConnection Connection
        {
            get { return _connection; }
        }

        /// <summary>
        /// Opens the connection if it is not open yet and returns its state.
        /// </summary>
        protected virtual ConnectionState PrepareConnection()
        {
            if (_connection.State != ConnectionState.Open)
            {
                _connection.Open();
            }
            return _connection.State;
        }

        private IDbCommand CreateCommand(string query, object[] parameters)
        {
            PrepareConnection();
            IDbCommand command = _connection.CreateCommand();
            command.CommandText = query;
            command.Transaction = _transaction;
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Length; i++)
                {
                    IDbDataParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = parameters[i] ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
            }
            return command;
        }

        /// <summary>
        /// The reader stays open on the shared connection until the caller closes it.
        /// </summary>
        public virtual IDataReader ExecuteReader(string query)
        {
            return ExecuteReader(query, null);
        }

        public virtual IDataReader ExecuteReader(string query, params object[] parameters)
        {
            return CreateCommand(query, parameters).ExecuteReader();
        }

        public virtual int ExecuteNonQuery(string query)
        {
            return ExecuteNonQuery(query, null);
        }

        public virtual int ExecuteNonQuery(string query, params object[] parameters)
        {
            using (IDbCommand command = CreateCommand(query, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        public virtual object ExecuteScalar(string query)
        {
            return ExecuteScalar(query, null);
        }

        public virtual object ExecuteScalar(string query, params object[] parameters)
        {
            using (IDbCommand command = CreateCommand(query, parameters))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Commands run after this belong to the transaction until it is committed or rolled back.
        /// </summary>
        public IDbTransaction BeginTransaction()
        {
            PrepareConnection();
            _transaction = _connection.BeginTransaction();
            return _transaction;
        }

        public void CommitTransaction(IDbTransaction transaction)
        {
            transaction.Commit();
            EndTransaction(transaction);
        }

        public void RollbackTransaction(IDbTransaction transaction)
        {
            transaction.Rollback();
            EndTransaction(transaction);
        }

        private void EndTransaction(IDbTransaction transaction)
        {
            if (transaction == _transaction)
            {
                _transaction = null;
            }
            transaction.Dispose();
        }

        public void Close()
        {
            _connection.Close();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
