/*
 * Exposes a single IStorage instance, created once in the static constructor, whose reads and
 * writes go directly to ClientDatabase.Config. The private constructor means Instance is the only
 * way to reach it.
 */
using SelraNia.Client.Process.Interfaces;
using SelraNia.Common.LocalDatabase;

namespace SelraNia.Client.Process.Managers
{
    public class StorageManager : IStorage
    {
        private static readonly IStorage storageManager;

        private StorageManager( )
        {
        }

        static StorageManager()
        {
            storageManager = new StorageManager();
        }

        public static IStorage Instance { get { return storageManager; } }

        #region Implementation of IStorage

        public T Read<T>(string key, T defaultValue)
        {
            return ClientDatabase.Config.Read(key, defaultValue);
        }

        public void Write(string key, object value)
        {
            ClientDatabase.Config.Write(key, value);
        }

        #endregion
    }
}
