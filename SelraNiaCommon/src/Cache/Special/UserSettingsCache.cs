using SelraNia.Common.API;
using SelraNia.Common.Cache;
using SelraNia.Common.ClientDataSets;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SelraNia.Common.Entities;

namespace SelraNia.Common.Cache.Special
{
    /// <summary>
    /// Holds one settings entity per account, keyed by the account ID itself.
    /// </summary>
    public class UserSettingsCache
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static CacheWrapper<UserSettingsCache> Wrapper = new CacheWrapper<UserSettingsCache>();

        /// <summary>
        /// Gets account settings object.
        /// </summary>
        public static CSettingsDataSet GetUserSettings()
        {
            // Account 0 is refused on a client and is the only account allowed on the server.
            return GetUserSettings(0);
        }

        /// <summary>
        /// Gets account settings object.
        /// </summary>
        /// <param name="accountID">Account Id of user's settings.</param>
        public static CSettingsDataSet GetUserSettings(long accountID)
        {
            return GetUserSettings(accountID, false);
        }

        /// <summary>
        /// Gets account settings object
        /// </summary>
        /// <param name="accountID">Account Id of user's settings.</param>
        /// <param name="forceReread">Indicates whether to forcibly reread the contents of entity from database</param>
        public static CSettingsDataSet GetUserSettings(long accountID, bool forceReread)
        {
            IEntityCache cache = Wrapper.GetAccountCache(accountID);
            // The account ID is used as the entity ID, so one settings dataset is read per
            // account.
            List<Entity> entities = cache.GetEntities(new long[] { accountID }, forceReread);

            // Null when neither cache, storage nor the database returned the entity.
            return entities.Count == 0 ? null : (CSettingsDataSet)entities[0].Data;
        }
    }
}
