using System.Collections.Generic;
using SelraNia.Common.DataSets;
using SelraNia.Common.Cache;

namespace SelraNia.Common.Entities
{
    /// <summary>
    /// Provides access to cached Search objects
    /// </summary>
    public class SearchCache
    {
        /// <summary>
        /// The cached Search objects in RAM
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static SelraNia.Common.Cache.CacheWrapper<SearchCache> Wrapper = new SelraNia.Common.Cache.CacheWrapper<SearchCache>();

        #region Get Methods
        /// <summary>
        /// Gets a specific Search
        /// </summary>
        /// <param name="searchID">The id of the Search</param>
        /// <returns>The Search or <code>null</code> if the requested Search could not be found</returns>
        public static Search GetSearch(long searchID)
        {
            // Account 0 is passed down unchanged, so this call follows whatever GetAccountCache
            // does with 0.
            return GetSearch(0, searchID);
        }
        /// <summary>
        /// Gets a specific Search
        /// </summary>
        /// <param name="accountID">The id of the account</param>
        /// <param name="searchID">The id of the Search</param>
        /// <returns>The Search or <code>null</code> if the requested Search could not be found</returns>
        public static Search GetSearch(long accountID, long searchID)
        {
            // Uses the cache without a refresh; call the forceReread overload to read from the
            // data store.
            return GetSearch(accountID, searchID, false);
        }
        /// <summary>
        /// Gets a specific Search
        /// </summary>
        /// <param name="searchID">The id of the Search</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Search from the data store</param>
        /// <returns>The Search or <code>null</code> if the requested Search could not be found</returns>
        public static Search GetSearch(long searchID, bool forceReread)
        {
            return GetSearch(0, searchID, forceReread);
        }
        /// <summary>
        /// Gets a specific Search
        /// </summary>
        /// <param name="accountID">The id of the account</param>
        /// <param name="searchID">The id of the Search</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Search from the data store</param>
        /// <returns>The Search or <code>null</code> if the requested Search could not be found</returns>
        public static Search GetSearch(long accountID, long searchID, bool forceReread)
        {
            // A one-element array lets single lookups reuse the batch path.
            List<Search> ret = GetSearches(accountID, new long[] { searchID }, forceReread);
            // A search that cannot be found comes back as an empty list, which is turned into null
            // here.
            if (ret.Count > 0)
            {
                // Only the first result is used; any duplicates are ignored.
                return ret[0];
            }
            return null;
        }
        /// <summary>
        /// Gets specific Searchs
        /// </summary>
        /// <param name="searchIDs">The ids of the Searches</param>
        /// <returns>A <CODE>List&lt;Search&gt;</CODE> of the Searches or a empty <CODE>List&lt;Search&gt;</CODE> if no Search could be found</returns>
        public static List<Search> GetSearches(long[] searchIDs)
        {
            // Uses account 0, like every overload in this class that takes no account.
            return GetSearches(0,searchIDs);
        }
        /// <summary>
        /// Gets specific Searchs
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="searchIDs">The ids of the Searches</param>
        /// <returns>A <CODE>List&lt;Search&gt;</CODE> of the Searches or a empty <CODE>List&lt;Search&gt;</CODE> if no Search could be found</returns>
        public static List<Search> GetSearches(long accountID, long[] searchIDs)
        {
            return GetSearches(accountID, searchIDs, false);
        }
        /// <summary>
        /// Gets specific Searchs
        /// </summary>
        /// <param name="searchIDs">The ids of the Searches</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Search from the data store</param>
        /// <returns>A <CODE>List&lt;Search&gt;</CODE> of the Searches or a empty <CODE>List&lt;Search&gt;</CODE> if no Search could be found</returns>
        public static List<Search> GetSearches(long[] searchIDs, bool forceReread)
        {
            return GetSearches(0, searchIDs, forceReread);
        }
        /// <summary>
        /// Gets specific Searchs
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="searchIDs">The ids of the Searches</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Search from the data store</param>
        /// <returns>A <CODE>List&lt;Search&gt;</CODE> of the Searches or a empty <CODE>List&lt;Search&gt;</CODE> if no Search could be found</returns>
        public static List<Search> GetSearches(long accountID, long[] searchIDs, bool forceReread)
        {
            // Searches are kept per account, so accountID decides which cache instance answers.
            IEntityCache cache = Wrapper.GetAccountCache(accountID);
            // forceReread is passed on unchanged, and a refresh, if asked for, is done by the
            // account cache.
            List<Entity> entities = cache.GetEntities(searchIDs, forceReread);

            // The cast is unchecked, so a cached entity that is not a Search throws
            // InvalidCastException and the whole result is lost.
            return entities.ConvertAll<Search>(
                delegate(Entity x)
                {
                    return (Search)x;
                }
            );
        }
        /// <summary>
        /// Gets specific Searchs
        /// </summary>
        /// <param name="searchIDs">The ids of the Searches</param>
        /// <returns>A <CODE>List&lt;Search&gt;</CODE> of the Searches or a empty <CODE>List&lt;Search&gt;</CODE> if no Search could be found</returns>
        public static List<Search> GetSearches(EntityIDDataSet searchIDs)
        {
            // Uses account 0, the same default as the long[] overloads.
            return GetSearches(0, searchIDs);
        }
        /// <summary>
        /// Gets specific Searchs
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="searchIDs">The ids of the Searches</param>
        /// <returns>A <CODE>List&lt;Search&gt;</CODE> of the Searches or a empty <CODE>List&lt;Search&gt;</CODE> if no Search could be found</returns>
        public static List<Search> GetSearches(long accountID, EntityIDDataSet searchIDs)
        {
            return GetSearches(accountID, searchIDs, false);
        }
        /// <summary>
        /// Gets specific Searchs
        /// </summary>
        /// <param name="searchIDs">The ids of the Searches</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Search from the data store</param>
        /// <returns>A <CODE>List&lt;Search&gt;</CODE> of the Searches or a empty <CODE>List&lt;Search&gt;</CODE> if no Search could be found</returns>
        public static List<Search> GetSearches(EntityIDDataSet searchIDs, bool forceReread)
        {
            return GetSearches(0, searchIDs, forceReread);
        }
        /// <summary>
        /// Gets specific Searchs
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="searchIDs">The ids of the Searches</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Search from the data store</param>
        /// <returns>A <CODE>List&lt;Search&gt;</CODE> of the Searches or a empty <CODE>List&lt;Search&gt;</CODE> if no Search could be found</returns>
        public static List<Search> GetSearches(long accountID, EntityIDDataSet searchIDs, bool forceReread)
        {
            // The account cache is looked up on each call, the same as in the long[] variant.
            IEntityCache cache = Wrapper.GetAccountCache(accountID);
            List<Entity> entities = cache.GetEntities(searchIDs, forceReread);

            // The same hard cast applies here: an entity that is not a Search throws and aborts
            // the batch.
            return entities.ConvertAll<Search>(
                delegate(Entity x)
                {
                    return (Search)x;
                }
            );
        }
        #endregion
    }
}
