/*
 * Caches per-user settings datasets keyed by user ID, with a local settings collection as the
 * alternate storage tier. The collection is loaded lazily by whichever member first needs it. Each
 * server download is written into the collection and saved. Because validity is set to the largest
 * int, the base cleanup timer is stopped and entries are never swept by expiry.
 */
using System;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.ServiceAgents.ClientCache.StorageManagers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.ServiceAgents.ClientCache
{
    [System.Obsolete("Use new IPC cache management", true)]
    internal class UserCacheAgent : BaseCacheAgent<Int64, CSettingsDataSet>
    {
        UserSettingsCollection m_userSettingsCollection;

        public UserCacheAgent()
        {
            // Set cached objects valid time in minutes
            // It means, that user cache will be valid for ever
            ValidMinutes = Int32.MaxValue;
        }

        protected override CSettingsDataSet DownloadObject(Int64 userID)
        {
            return DownloadUserSettings(userID);
        }
        /// <summary>
        /// Fetches from the server, stores or replaces the user's entry in the local collection,
        /// then saves it. On an exception the error is published and null is returned, and
        /// CacheObject then caches nothing.
        /// </summary>
        private CSettingsDataSet DownloadUserSettings(long userId)
        {
            CSettingsDataSet ds = null;
            try
            {
                ds = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(userId);
                if (m_userSettingsCollection == null)
                { m_userSettingsCollection = UserSettingsCollection.Load();  }

                if (m_userSettingsCollection.ContainsKey(userId))
                {
                    m_userSettingsCollection[userId] = ds;
                }
                else
                {m_userSettingsCollection.Add(userId, ds);}
                //save local storage
                SaveDelegatesSettings();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.FailedRetrievingUserSettings);
                ds = null;
            }
            return ds;
        }

        public void SaveDelegatesSettings()
        {
            m_userSettingsCollection.Save();
        }

        protected override bool ValidateObject(CSettingsDataSet cachedObject)
        {
           // A null dataset, which GetItemFromAlternateStorage returns for an unknown
           // user or a stored null entry, is not valid.
           return cachedObject != null && cachedObject.UserDetails.Rows.Count>0;
        }

        protected override bool ExistsInAlternateStorage(Int64 key)
        {
            if (m_userSettingsCollection == null)
            {m_userSettingsCollection = UserSettingsCollection.Load();}

            return m_userSettingsCollection.ContainsKey(key);
            
            }
        public CSettingsDataSet GetUserSettings(Int64 userID)
        {
            // Reads only the local collection and never memory or the server; an unknown user
            // gives null.
            return GetItemFromAlternateStorage(userID);
        }
        protected override CSettingsDataSet GetItemFromAlternateStorage(Int64 userID)
        {
            CSettingsDataSet ds = null;
            if (m_userSettingsCollection == null)
            { m_userSettingsCollection = UserSettingsCollection.Load();}

            if (m_userSettingsCollection.ContainsKey(userID))
            {
                ds = m_userSettingsCollection[userID];
            }
            return ds;
        }
        /// <summary>
        /// True when the user is in memory or in the local collection, without triggering any
        /// download.
        /// </summary>
        public Boolean ExistsForOffline(Int64 userID)
        {
            if(Contains(userID) ||ExistsInAlternateStorage(userID))
            {
                return true;
            }
            return false;
        }
    }
}
