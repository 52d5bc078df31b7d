/*
 * Serves the local usersCache table in Users.db: lookups by search text, by ID list, by email and
 * in full, plus inserts, counts, clearing and a single stored transaction. All SQL goes through
 * the LocalUserDB singleton. The two resolve methods and Count write their SQL here, while the
 * other queries take it from the adapter chosen by the entity type. Returned entities are filled
 * only with the columns each query reads, so callers get partly populated objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;

using SelraNia.Common.Logging;
using SelraNia.Common.LocalDatabase.Adapters;

namespace SelraNia.Common.LocalDatabase
{
    using SelraNia.Common.Config;
    using SelraNia.Common.API;

    public class UsersDataBase : IUsersStorage
    {
        /// <summary>
        /// Created by the static initialiser, so one shared object exists before UsersCache is
        /// first read; its transaction field is shared by all callers.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly UsersDataBase instance = CreateInstance();
        private IDbTransaction transaction;

        private UsersDataBase()
        {
        }

        #region Public Functions

        public static IUsersStorage UsersCache
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return instance;
            }
        }

        #endregion

        private static UsersDataBase CreateInstance()
        {
            try
            {
                return new UsersDataBase();
            }
            catch
            {
                throw;
            }
        }

        #region IUsersCache Members

        /// <summary>
        /// Resolve users in the cache.
        /// </summary>
        /// <param name="resolve">User name string to be resolved.</param>
        /// <param name="regularOrAll">Regular users or all users.</param>
        /// <returns>List of resolved users.</returns>       
        public List<T> ResolveUser<T>(string resolve, bool regularOrAll) where T : ABUserEntity
        {
            // 100 is passed as the fallback value, and a setting of zero or less removes the limit
            // in the read loop below.
            int maxResolve = GlobalSettings.Logic.SettingsLogic.Read<int>(SettingsKey.MaxUsersResolve, 100);
            List<T> users = new List<T>();
            string comanndText = "SELECT UserName, Email, UserID, Type, Job, Department, IsGroup" +
                " FROM usersCache" +
                " WHERE (UserName LIKE {0} OR Email LIKE {0} OR Name1 LIKE {0} OR Name2 LIKE {0} OR Name3 LIKE {0} OR Name4 LIKE {0})";

            // Single quotes are doubled and the text is wrapped in quotes, but % and _ pass
            // through, so callers supply their own LIKE wildcards. Example: O'Br% becomes 'O''Br%'
            // and matches O'Brien in UserName, Email or Name1 to Name4; Name5 is not searched.
            resolve = "'" + resolve.Replace("'", "''") + "'";
            string commandText = string.Format(comanndText, resolve);
            // true drops rows whose Type is NotifyOnly, and false returns all types.
            if (regularOrAll)
            {
                commandText += " AND (Type <> 'NotifyOnly' )";
            }
            Log.GetLog().Debug("SQL command from local db: " + commandText);
            // Reading stops once the limit is reached; disposing the reader drops the remaining
            // rows.
            using (IDataReader sqlReader = LocalUserDB.Instance.ExecuteReader(commandText))
            while (sqlReader.Read() && (maxResolve <= 0 || users.Count < maxResolve))
            {
                string name = sqlReader.GetString(0);
                string email = sqlReader.GetString(1);
                // UserID is read as a 32-bit value and widened to long.
                long userId = sqlReader.GetInt32(2);
                string type = sqlReader.GetString(3);
                string job = sqlReader.IsDBNull(4) ? "" : sqlReader.GetString(4);
                string department = sqlReader.IsDBNull(5) ? "" : sqlReader.GetString(5);
                bool isGroup = sqlReader.GetBoolean(6);

                ABUserEntity user = new ABUserEntity(userId, name, email);
                user.Job = job;
                user.Department = department;
                user.IsGroup = isGroup;

                // The object built here is always exactly ABUserEntity, so this cast succeeds only
                // when T is ABUserEntity itself.
                T userT = (T)user;
                users.Add(userT);
            }

            return users;
        }

        public List<T> ResolveUserByIDs<T>(string CommaSeperatedIDs) where T : ABUserEntity
        {
            int maxResolve = GlobalSettings.Logic.SettingsLogic.Read<int>(SettingsKey.MaxUsersResolve, 100);
            List<T> users = new List<T>();
            string comanndText = "SELECT UserName, Email, UserID, Type, Job, Department, IsGroup" +
                " FROM usersCache" +
                " WHERE UserID IN ({0})";

            // Each comma-separated piece is parsed as an invariant-culture integer and written
            // back from the parsed value, and pieces that do not parse are dropped, so only
            // numbers reach the SQL text. Example: " 12, x,7" yields IN (12,7). Results are capped
            // by MaxUsersResolve as in ResolveUser.
            List<string> ids = new List<string>();
            if (CommaSeperatedIDs != null)
            {
                foreach (string id in CommaSeperatedIDs.Split(','))
                {
                    long parsedId;
                    if (long.TryParse(id.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedId))
                    {
                        ids.Add(parsedId.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }

            string commandText = string.Format(comanndText, string.Join(",", ids));

            Log.GetLog().Debug("SQL command from local db: " + commandText);
            using (IDataReader sqlReader = LocalUserDB.Instance.ExecuteReader(commandText))
            while (sqlReader.Read() && (maxResolve <= 0 || users.Count < maxResolve))
            {
                string name = sqlReader.GetString(0);
                string email = sqlReader.GetString(1);
                long userId = sqlReader.GetInt32(2);
                string type = sqlReader.GetString(3);
                string job = sqlReader.IsDBNull(4) ? "" : sqlReader.GetString(4);
                string department = sqlReader.IsDBNull(5) ? "" : sqlReader.GetString(5);
                bool isGroup = sqlReader.GetBoolean(6);

                ABUserEntity user = new ABUserEntity(userId, name, email);
                user.Job = job;
                user.Department = department;
                user.IsGroup = isGroup;

                T userT = (T)user;
                users.Add(userT);
            }

            return users;
        }

        /// <summary>
        /// Cleans the table or deletes the file
        /// </summary>
        public void ClearDataWithFallback(out bool fileDeleted)
        {
            // Any exception from recreating the file falls back to deleting all rows, and
            // fileDeleted tells the caller which path ran. An exception from the fallback itself
            // propagates.
            try
            {
                this.DeleteAndCreate();
                fileDeleted = true;
            }
            catch (Exception)
            {
                this.DeleteAll<ABUserEntity>();
                fileDeleted = false;
            }
        }

        /// <summary>
        /// Cleans the table
        /// </summary>
        public int DeleteAll<T>() where T : ABUserEntity
        {
            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            int count = LocalUserDB.Instance.ExecuteNonQuery(adapter.DeleteAllCommandText);
            return count;
        }

        public void DeleteAndCreate()
        {
            LocalUserDB.Instance.RecreateFile();
        }

        public long Count()
        {
            // The unboxing cast requires ExecuteScalar to return a boxed long.
            long count = (long)LocalUserDB.Instance.ExecuteScalar("Select count(*) from usersCache");
            return count;
        }

        // Create
        public int Add<T>(T data) where T : ABUserEntity
        {
            // Values go in the adapter's insert order. Name1 to Name5 are written as they stand,
            // so FillNames or FromUserInfo must have run first or they are stored as null;
            // UserName2 is not written.
            ExceptionHelper.ThrowIfArgumentNull(data, "data");

            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            int count = LocalUserDB.Instance.ExecuteNonQuery(adapter.InsertCommandText,
                data.UserID, data.UserName, data.Email, data.Role, data.Job, data.Department, data.IsGroup, data.Name1, data.Name2, data.Name3, data.Name4, data.Name5);
            return count;
        }

        // Read
        public T Get<T>(string email) where T : ABUserEntity, new()
        {
            // Returns a new T with only UserName set from the first matching row, or null when
            // none match.
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(email, "email");

            T retVal = null;

            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            using (IDataReader reader = LocalUserDB.Instance.ExecuteReader(adapter.SelectCommandText,
                email))
            if (reader.Read())
            {
                retVal = new T();
                retVal.UserName = reader.GetString(0);
            }
            else
            {
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through IUsersStorage, such as
        /// UsersCache. It fills only UserName and Email, and returns null rather than an empty list
        /// when the query yields no rows.
        /// </summary>
        List<T> IUsersStorage.GetAll<T>()
        {
            T user;
            List<T> users = new List<T>();

            IDatabaseAdapter adapter = AdapterFactory.GetAdapter(typeof(T));
            using (IDataReader reader = LocalUserDB.Instance.ExecuteReader(adapter.SelectAllCommandText))
            while (reader.Read())
            {
                user = new T();
                user.UserName = reader.GetString(0);
                user.Email = reader.GetString(1);
                users.Add(user);
            }

            if (users.Count <= 0)
            {
                return null;
            }
            else
            {
                return users;
            }
        }

        public void BeginTransaction()
        {
            // Replaces any stored transaction. Commit and Rollback act on the most recent one and
            // do nothing if none was ever begun.
            transaction = LocalUserDB.Instance.BeginTransaction();
        }

        public void RollbackTransaction()
        {
            if (transaction != null)
            {
                LocalUserDB.Instance.RollbackTransaction(transaction);
            }
        }

        public void CommitTransaction()
        {
            if (transaction != null)
            {
                LocalUserDB.Instance.CommitTransaction(transaction);
            }
        }

        #endregion
    }
}
