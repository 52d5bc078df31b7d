/*
 * Caches search datasets per user and search ID pair, with entries that stay valid for two hours.
 * Each miss downloads the search through SearchLogic, and a search is accepted only if its first
 * row has non-empty criteria. Updates merge into the cached dataset instance, and a single
 * instance is built by the static constructor.
 */
using System;
using System.Data;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Logic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.ServiceAgents.ClientCache
{
    [System.Obsolete("Use new IPC cache management", true)]
    internal class SearchCacheAgent : BaseCacheAgent<DoubleKey, CSearchDataSet>
    {
        private static readonly SearchCacheAgent m_Instance;

        static SearchCacheAgent()
        {
            m_Instance = new SearchCacheAgent();
        }

        /// <summary>
        /// Using the ValidMinutes setter applies its check that the value is positive; at 120, each
        /// entry expires two hours after it was last cached or extended.
        /// </summary>
        private SearchCacheAgent()
        {
            // Set cached objects valid time in minutes
            // It means, that user cache will be valid for 120 minutes
            ValidMinutes = 120;
        }

        public static SearchCacheAgent Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// An empty result or an exception is published as a download failure and returns null,
        /// which CacheObject then skips.
        /// </summary>
        private CSearchDataSet downloadObject(long userID, long objID)
        {
            CSearchDataSet retVal = null;
            try
            {
                //Check if the search needs to be retriewed from file of server
                var search = new SearchLogic();
                CSearchDataSet[] srh = search.GetSearchesByIDs(userID, new[] {objID});
                if (srh.Length != 0)
                {
                    retVal = srh[0];
                    retVal.AcceptChanges();
                }
                else
                {
                    ExceptionHandler.Instance.Publish(Messages.Errors.DocDownloadFailed);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocDownloadFailed);
            }
            return retVal;
        }

        protected override CSearchDataSet DownloadObject(DoubleKey key)
        {
            return downloadObject(key.PrimaryKey, key.SecondaryKey);
        }

        protected override bool ValidateObject(CSearchDataSet cachedObject)
        {
            bool retVal = false;
            // A dataset with no Search row, or with empty Criterias in its first row, is treated
            // as invalid, and GetObject downloads it again.
            if (cachedObject.Search.Rows.Count > 0)
            {
                retVal = !string.IsNullOrEmpty(cachedObject.Search[0].Criterias);
            }
            return retVal;
        }
        protected override CSearchDataSet MergeObjects(CSearchDataSet oldValue, CSearchDataSet newValue)
        {
            //DataSet merge resets the DataSet.AcceptChanges() call.
            //We cant lose this information
            if ((oldValue != null) && (newValue != null))
            {
                // Clearing and merging into the old dataset keeps the cached instance;
                // AcceptChanges marks the merged rows as unchanged.
                oldValue.Clear();
                oldValue.Merge(newValue);
                oldValue.AcceptChanges();
            }

            return oldValue;
        }

        public CSearchDataSet GetSearch(long userID, long searchID)
        {
            return GetObject(new DoubleKey(userID, searchID));
        }
        public void IDChange(long userID, long oldID, long newID)
        {
            base.IDChange(new DoubleKey(userID, oldID), new DoubleKey(userID, newID));
        }
    }
}
