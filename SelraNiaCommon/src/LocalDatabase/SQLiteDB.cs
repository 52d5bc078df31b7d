/*
 * Opens and guards the local SQLite database files. LocalSQLiteDB wraps a GenericDal connection to
 * an existing file, can copy a template into the first workable path, encrypts an unencrypted file
 * when it is opened with encryption on, and puts every ExecuteReader, ExecuteNonQuery and
 * ExecuteScalar call behind one lock. LocalSelraNiaDB is a lazily created singleton for the
 * encrypted main database, whose folder may be moved by a setting and is then marked by a shortcut
 * in the AppData folder. LocalUserDB is a lazily created singleton for the unencrypted users
 * database, which can be deleted and rebuilt from its template.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Data;
using System.Reflection;

namespace SelraNia.Common.LocalDatabase
{
    using SelraNia.Common.Logging;
    using SelraNia.Common.Utilities;
    using SelraNia.Common.Config;
    using SelraNia.Common.API;

    public abstract class LocalSQLiteDB : GenericDal
    {
        protected const string PRODUCT_NAME = "SelraNia";

        private const string CONNECTION_STRING_FORMAT = "Data Source={0};Version=3;Compress=True;";

        private string _filePath;
        private bool _encryptDatabase;
        /// <summary>
        /// Shared by all six query overrides, so only one query call runs on this object at a time.
        /// </summary>
        private object _syncRoot;

        /// <summary>
        /// The file must already exist, and the static EnsureDBFile creates it from a template
        /// beforehand. When encryptDatabase is true, the encryption check happens later, on
        /// opening, in PrepareConnection.
        /// </summary>
        public LocalSQLiteDB(string path, bool encryptDatabase)
            : base(string.Format(CONNECTION_STRING_FORMAT, path), DataProvider.SQLite)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(path, "path");
            if (!File.Exists(path))
            {
                throw new ArgumentException(string.Format("File '{0}' does not exist. Must be a path to an existing SQLite database file.", path));
            }

            this._filePath = path;
            this._encryptDatabase = encryptDatabase;
            this._syncRoot = new object();
        }

        public string FilePath
        {
            get { return this._filePath; }
        }

        /// <summary>
        /// Tries the paths in order and returns the first one that exists or can be created by
        /// writing fileTemplate. Null or empty entries are skipped, and a failure to create a
        /// folder or write the file is logged before the next path is tried. Example: paths {alt,
        /// default}, where alt's folder cannot be made and default exists, sets anyFail, logs
        /// default as found and returns it. Throws when no path works, including for an empty
        /// array.
        /// </summary>
        public static string EnsureDBFile(string[] paths, byte[] fileTemplate, bool enableCreateDirectory)
        {
            bool anyFail = false;
            foreach (string path in paths)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    if (enableCreateDirectory)
                    {
                        // create directory if needed
                        string dir = Path.GetDirectoryName(path);
                        if (!Directory.Exists(dir))
                        {
                            try
                            {
                                Directory.CreateDirectory(dir);
                                Log.GetLog().Info(string.Format("Created directory '{0}' for DB file.", dir));
                            }
                            catch (Exception ex)
                            {
                                anyFail = true;
                                Log.GetLog().Error(ex.Message, ex);
                                continue;
                            }
                        }
                    }

                    // creating db file if needed
                    if (File.Exists(path))
                    {
                        if (anyFail)
                        {
                            Log.GetLog().Info(string.Format("Found DB file '{0}'", path));
                        }

                        return path;
                    }
                    else
                    {
                        try
                        {
                            File.WriteAllBytes(path, fileTemplate);
                            Log.GetLog().Info(string.Format("Created DB file '{0}'.", path));
                            return path;
                        }
                        catch (Exception ex)
                        {
                            anyFail = true;
                            Log.GetLog().Error(ex.Message, ex);
                            continue;
                        }
                    }
                }
            }

            throw new Exception(string.Format("Could not find or create the DB file in any of the {0} specified locations.", paths.Length));
        }

        /// <summary>
        /// Closes the connection first so the file is not held open while it is deleted; the object
        /// keeps its path and can open a new file placed there.
        /// </summary>
        public void DeleteFile()
        {
            this.Close();
            DeleteFile(this._filePath);
        }

        #region PrepareConnection, Encrypting and Decrypting, and DeleteFile

        /// <summary>
        /// Builds the key from the public key token of the assembly that defines the runtime type,
        /// as lowercase hex without dashes, so every assembly with that token derives the same key.
        /// </summary>
        private string CreatePassword()
        {
            byte[] publicKeyToken = this.GetType().Assembly.GetName().GetPublicKeyToken();
            string publicKeyTokenString = BitConverter.ToString(publicKeyToken);
            return publicKeyTokenString.Replace("-", string.Empty).ToLower();
        }

        private void DeleteFile(string path)
        {
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(path, "path");

            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        #endregion

        /// <summary>
        /// With encryption on, a closed connection first tries to open with the derived key. If
        /// SQLite answers NotADatabase, the file is taken to be unencrypted: it is reopened with no
        /// password, and ChangePassword then encrypts it in place with the key. Other SQLite errors
        /// propagate, while an open connection or encryption off goes straight to the base.
        /// </summary>
        protected override ConnectionState PrepareConnection()
        {
            ConnectionState retVal;

            if (this._encryptDatabase && this.Connection.State == ConnectionState.Closed)
            {
                // we need to determine if the database is encrypted or not, and if it's not encrypted we need to encrypt it.
                bool encrypted = true;
                string realPassword = this.CreatePassword();
                SQLiteConnection con = (SQLiteConnection)this.Connection;

                con.SetPassword(realPassword);

                try
                {
                    retVal = base.PrepareConnection();
                }
                catch (SQLiteException ex)
                {
                    if (ex.ErrorCode == SQLiteErrorCode.NotADatabase)
                    {
                        // decrypting failed because the database is not encrypted - we will encrypt it
                        Log.GetLog().Info("Local database isn't encrypted.");
                        // Placeholder only, since the unencrypted branch below always replaces it.
                        retVal = ConnectionState.Broken;
                        encrypted = false;
                    }
                    else
                    {
                        // some other error
                        throw;
                    }
                }

                if (!encrypted)
                {
                    // encrypt the database
                    Log.GetLog().Info("Encrypting local database...");
                    // The key set above must be cleared first, otherwise the reopen would fail the
                    // same way.
                    con.SetPassword((string)null);
                    retVal = base.PrepareConnection();
                    con.ChangePassword(realPassword);
                }
            }
            else
            {
                retVal = base.PrepareConnection();
            }

            return retVal;
        }

        #region IDbDataAdapter Members

        /// <summary>
        /// The lock covers only the creation of the reader; its rows are read by the caller after
        /// the lock is released.
        /// </summary>
        public override IDataReader ExecuteReader(string query)
        {
            IDataReader retVal;
            lock (this._syncRoot)
            {
                retVal = base.ExecuteReader(query);
            }

            return retVal;
        }

        public override IDataReader ExecuteReader(string query, params object[] parameters)
        {
            IDataReader retVal;
            lock (this._syncRoot)
            {
                retVal = base.ExecuteReader(query, parameters);
            }

            return retVal;
        }

        public override int ExecuteNonQuery(string query)
        {
            int retVal;
            lock (this._syncRoot)
            {
                retVal = base.ExecuteNonQuery(query);
            }

            return retVal;
        }

        public override int ExecuteNonQuery(string query, params object[] parameters)
        {
            int retVal;
            lock (this._syncRoot)
            {
                retVal = base.ExecuteNonQuery(query, parameters);
            }

            return retVal;
        }

        public override object ExecuteScalar(string query)
        {
            object retVal;
            lock (this._syncRoot)
            {
                retVal = base.ExecuteScalar(query);
            }

            return retVal;
        }

        public override object ExecuteScalar(string query, params object[] parameters)
        {
            object retVal;
            lock (this._syncRoot)
            {
                retVal = base.ExecuteScalar(query, parameters);
            }

            return retVal;
        }

        #endregion
    }

    /// <summary>
    /// Singleton for SelraNia.db, always opened with encryption. Its location is settled once, on
    /// the first Instance access.
    /// </summary>
    public class LocalSelraNiaDB : LocalSQLiteDB
    {
        /// <summary>
        /// Static initialisers run in textual order, so defaultPath must stay above shortcutPath,
        /// which is derived from it; if they were swapped, shortcutPath would be built from null.
        /// </summary>
        private static readonly string defaultPath = GetDefaultPath();
        private static readonly string shortcutPath = GetShortcutPath();

        private const string FILE_NAME = "SelraNia.db";
        private static LocalSelraNiaDB _instance;
        private static object _instanceLock = new object();
        /// <summary>
        /// Override for the LocalDatabaseHome setting: string.Empty means read the setting, and any
        /// other value replaces it. It is read only while the instance is being created, so it must
        /// be set before the first Instance access.
        /// </summary>
        public static string _alternateLock = string.Empty;

        private LocalSelraNiaDB(string path)
            : base(path, true)
        {
        }

        /// <summary>
        /// Double-checked locking: the lock is taken only while no instance exists, and the second
        /// check stops two waiting threads from each creating one.
        /// </summary>
        public static LocalSelraNiaDB Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = CreateInstance();
                        }
                    }
                }
                return _instance;
            }
        }

        public static string AlternateLock
        {
            set
            {
                _alternateLock = value;
            }
        }

        private static LocalSelraNiaDB CreateInstance()
        {
            string path = EnsureDBFile();
            LocalSelraNiaDB instance = new LocalSelraNiaDB(path);
            return instance;
        }

        #region File system Initialisation
        /// <summary>
        /// Example: an ApplicationData folder of D:\AppData gives D:\AppData\SelraNia\SelraNia.db.
        /// </summary>
        private static string GetDefaultPath()
        {
            string appDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), PRODUCT_NAME);
            string defaultPath = Path.Combine(appDataDir, FILE_NAME);
            return defaultPath;
        }

        private static string GetShortcutPath()
        {
            // The same folder and name with a .url extension, e.g.
            // D:\AppData\SelraNia\SelraNia.url.
            return Path.ChangeExtension(defaultPath, ".url");
        }

        /// <summary>
        /// Picks and prepares the file location. After resolving, a default path removes any
        /// shortcut, while an alternate path gets a shortcut at the default location and the
        /// default database file is deleted. The next start with the same setting therefore
        /// resolves to the alternate file.
        /// </summary>
        private static string EnsureDBFile()
        {
            // get the alternate location from the server
            string alternateLocation = GetAlternateLocation();

            // determine the array of paths to check
            string[] paths;
            if (alternateLocation != null)
            {
                // if the server specified an alternate location then that is the most important place to look for the database
                // but if we don't find it there then we want to look in the other places too (maybe the user already exists there)
                string path1 = System.IO.Path.Combine(alternateLocation, FILE_NAME);
                // Cases: when the alternate file exists, or neither file exists, the list is
                // {alternate, default}, so a missing file is created in the alternate folder. When
                // only the default file exists, the list is {default} and that file is kept.
                paths = File.Exists(path1) || !File.Exists(defaultPath) ? new string[2] { path1, defaultPath } : new string[] { defaultPath };
            }
            else
            {
                paths = new string[] { defaultPath };
            }

            // find the db and create it if it doesn't exist
            string dbPath = EnsureDBFile(paths, Common.Properties.Resources.DatabaseTemlate, true);

            // update the shortcut and cleanup
            if (dbPath.Equals(defaultPath, StringComparison.OrdinalIgnoreCase))
            {
                // no alternate location - delete the shortcut if it exists
                DeleteShortcut();
            }
            else
            {
                // create a shortcut in the default location for discoverability
                ShortcutHelper.CreateShortcut(dbPath, shortcutPath);

                // delete the app data db file, if it exists
                TryDeleteFile(defaultPath);
            }

            return dbPath;
        }

        private static void DeleteShortcut()
        {
            DeleteFile(shortcutPath);
        }

        private static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        private static void TryDeleteFile(string path)
        {
            try
            {
                DeleteFile(path);
            }
            catch (Exception ex)
            {
                Log.GetLog().Error(string.Format("Error while trying to delete file '{0}'.", path), ex);
            }
        }

        /// <summary>
        /// Returns null when neither the override nor the setting gives a folder, and also when
        /// reading the setting throws, which is logged. Environment variables are expanded and
        /// spaces trimmed, and a path that is not rooted only logs a warning and is still used.
        /// Setting AlternateLock to null also yields null, because null is not string.Empty and the
        /// setting is skipped.
        /// </summary>
        private static string GetAlternateLocation()
        {
            try
            {
                string alternateLocation = _alternateLock == string.Empty ? GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.LocalDatabaseHome) : _alternateLock;
                if (string.IsNullOrEmpty(alternateLocation) == false)
                {
                    alternateLocation = Environment.ExpandEnvironmentVariables(alternateLocation);
                }

                if (alternateLocation != null)
                {
                    alternateLocation = alternateLocation.Trim();
                    if (alternateLocation == string.Empty)
                    {
                        alternateLocation = null;
                    }
                    else if (Path.IsPathRooted(alternateLocation) == false)
                    {
                        Log.GetLog().Warn(string.Format("[LocalDataBaseHome] setting '{0}' might be invalid. Should be a rooted path (i.e. 'C:\\MyDirectory\\').", alternateLocation));
                    }
                }

                return alternateLocation;
            }
            catch (Exception ex)
            {
                Log.GetLog().Error("Failed to read local database home.", ex);
            }

            return null;
        }
        #endregion

        #region External references

        /// <summary>
        /// Works from the file system alone, without creating the instance: a shortcut exists only
        /// while the database sits in an alternate folder, and it was written by EnsureDBFile with
        /// that file's path.
        /// </summary>
        public static string GetFilePath()
        {
            // Read shortcut if there is one or return default path otherwise
            if (File.Exists(shortcutPath))
            {
                return ShortcutHelper.GetLocalPathFromShortcut(shortcutPath);
            }
            else
            {
                return defaultPath;
            }
        }

        #endregion

    }

    /// <summary>
    /// Singleton for Users.db in the AppData SelraNia folder, opened without encryption and created
    /// from the Users template when missing.
    /// </summary>
    public class LocalUserDB : LocalSQLiteDB
    {
        private const string FILE_NAME = "Users.db";
        private static LocalUserDB _instance;
        private static object _instanceLock = new object();

        private LocalUserDB(string path)
            : base(path, false)
        {
        }

        public static LocalUserDB Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = CreateInstance();
                        }
                    }
                }
                return _instance;
            }
        }

        private static LocalUserDB CreateInstance()
        {
            string path = EnsureDBFile();
            LocalUserDB instance = new LocalUserDB(path);
            return instance;
        }

        #region File system Initialisation

        /// <summary>
        /// Only one location is tried, so any failure there makes EnsureDBFile throw.
        /// </summary>
        private static string EnsureDBFile()
        {
            string appDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), PRODUCT_NAME);
            string path = Path.Combine(appDataDir, FILE_NAME);
            string[] locations = (new string[] { path });
            string dbPath = EnsureDBFile(locations, Common.Properties.Resources.Users, true);
            return dbPath;
        }

        #endregion

        /// <summary>
        /// Closes and deletes the file, then writes a fresh copy of the template at the same path.
        /// The instance keeps that path, so it goes on serving the new file.
        /// </summary>
        public void RecreateFile()
        {
            DeleteFile();
            EnsureDBFile();
        }
    }
}
