/*
 * Cookie store keyed by name and host: add with a value and expiry, read a value, update expiry,
 * remove one, or clear all.
 */
using System.Data.SQLite;
using SelraNia.Common.Logging;

namespace SelraNia.Common.LocalDatabase.Adapters
{
    public interface IFirefoxCookiesStorage
    {
        int Add(string name, string value, string host, int expiry);

        string Get(string name, string host);

        int Update(string expiry, string name, string host);

        int Remove(string name, string host);

        void Clear();
    }
}
