using System;
using System.IO;
using SelraNia.Common.LocalDatabase.Adapters;

namespace SelraNia.Common.LocalDatabase
{
    /// <summary>
    /// The cookies of the user's Firefox profile (cookies.sqlite, table moz_cookies), so that the
    /// SelraNia cookies set for Internet Explorer reach Firefox too.
    /// </summary>
    public class FirefoxCookiesDatabase : GenericDal, IFirefoxCookiesStorage
    {
        private static FirefoxCookiesDatabase _instance;
        private static readonly object _instanceLock = new object();

        private FirefoxCookiesDatabase(string path)
            : base("Data Source=" + path, DataProvider.SQLite)
        {
        }

        /// <summary>
        /// The first profile under %APPDATA%\Mozilla\Firefox\Profiles that holds cookies.sqlite,
        /// or null when Firefox has none.
        /// </summary>
        private static string DatabasePath
        {
            get
            {
                string profiles = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Mozilla\Firefox\Profiles");
                if (!Directory.Exists(profiles))
                    return null;
                foreach (string profile in Directory.GetDirectories(profiles))
                {
                    string path = Path.Combine(profile, "cookies.sqlite");
                    if (File.Exists(path))
                        return path;
                }
                return null;
            }
        }

        public static bool DatabaseExists
        {
            get { return DatabasePath != null; }
        }

        public static IFirefoxCookiesStorage FirefoxCookies
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                        _instance = new FirefoxCookiesDatabase(DatabasePath);
                    return _instance;
                }
            }
        }

        public int Add(string name, string value, string host, int expiry)
        {
            return ExecuteNonQuery("INSERT INTO moz_cookies (name, value, host, path, expiry) VALUES (@p0, @p1, @p2, '/', @p3)",
                name, value, host, expiry);
        }

        public string Get(string name, string host)
        {
            object value = ExecuteScalar("SELECT value FROM moz_cookies WHERE name = @p0 AND host = @p1", name, host);
            return value == null || value == DBNull.Value ? null : value.ToString();
        }

        public int Update(string expiry, string name, string host)
        {
            return ExecuteNonQuery("UPDATE moz_cookies SET expiry = @p0 WHERE name = @p1 AND host = @p2", expiry, name, host);
        }

        public int Remove(string name, string host)
        {
            return ExecuteNonQuery("DELETE FROM moz_cookies WHERE name = @p0 AND host = @p1", name, host);
        }

        public void Clear()
        {
            ExecuteNonQuery("DELETE FROM moz_cookies");
        }
    }
}
