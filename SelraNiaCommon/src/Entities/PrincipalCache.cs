using System.Collections.Generic;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.Entities
{
    /// <summary>
    /// Provides access to cached Principal objects
    /// </summary>
    public class PrincipalCache
    {
        /// <summary>
        /// The cached Principal objects in RAM
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static SelraNia.Common.Cache.CacheWrapper<PrincipalCache> Wrapper = new SelraNia.Common.Cache.CacheWrapper<PrincipalCache>();

        #region Get Methods
        /// <summary>
        /// Gets a specific Principal (from the current account)
        /// </summary>
        /// <param name="principalID">The id of the Principal</param>
        /// <returns>The Principal or <code>null</code> if the requested Principal could not be found</returns>
        public static Principal GetPrincipal(long principalID)
        {
            // Passes false so the cached copy is used when one exists; a read from the data store
            // happens only through the forceReread overload.
            return GetPrincipal(principalID, false);
        }
        /// <summary>
        /// Gets a specific Principal (from the current account)
        /// </summary>
        /// <param name="principalID">The id of the Principal</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Principal from the data store</param>
        /// <returns>The Principal or <code>null</code> if the requested Principal could not be found</returns>
        public static Principal GetPrincipal(long principalID, bool forceReread)
        {
            // The single id is wrapped in a one-element array so single and batch lookups share
            // the same cache path and the same casting.
            List<Principal> ret = GetPrincipals(new long[] { principalID }, forceReread);
            // An id that the cache cannot resolve yields an empty list rather than an exception,
            // which is why this branch turns it into null.
            if (ret.Count > 0)
            {
                // Only the first element is used, so a duplicate or extra entry for the same id is
                // ignored.
                return ret[0];
            }
            return null;
        }
        /// <summary>
        /// Gets specific Principals (from the current account)
        /// </summary>
        /// <param name="principalIDs">The ids of the Principals</param>
        /// <returns>A <CODE>List&lt;Principal&gt;</CODE> of the Principals or a empty <CODE>List&lt;Principal&gt;</CODE> if no Principal could be found</returns>
        public static List<Principal> GetPrincipals(long[] principalIDs)
        {
            return GetPrincipals(principalIDs, false);
        }
        /// <summary>
        /// Gets specific Principals (from the current account)
        /// </summary>
        /// <param name="principalIDs">The ids of the Principals</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Principal from the data store</param>
        /// <returns>A <CODE>List&lt;Principal&gt;</CODE> of the Principals or a empty <CODE>List&lt;Principal&gt;</CODE> if no Principal could be found</returns>
        public static List<Principal> GetPrincipals(long[] principalIDs, bool forceReread)
        {
            // Unlike the other caches here, this one always reads through the current account's
            // cache and has no accountID overload.
            List<Entity> entities = Wrapper.AccountCache.GetEntities(principalIDs, forceReread);

            // Each entity is cast directly, so an entity in this cache that is not a Principal
            // throws InvalidCastException for the whole call instead of being skipped.
            return entities.ConvertAll<Principal>(
                delegate(Entity x)
                {
                    return (Principal)x;
                }
            );
        }
        /// <summary>
        /// Gets specific Principals (from the current account)
        /// </summary>
        /// <param name="principalIDs">The ids of the Principals</param>
        /// <returns>A <CODE>List&lt;Principal&gt;</CODE> of the Principals or a empty <CODE>List&lt;Principal&gt;</CODE> if no Principal could be found</returns>
        public static List<Principal> GetPrincipals(EntityIDDataSet principalIDs)
        {
            return GetPrincipals(principalIDs, false);
        }
        /// <summary>
        /// Gets specific Principals (from the current account)
        /// </summary>
        /// <param name="principalIDs">The ids of the Principals</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Principal from the data store</param>
        /// <returns>A <CODE>List&lt;Principal&gt;</CODE> of the Principals or a empty <CODE>List&lt;Principal&gt;</CODE> if no Principal could be found</returns>
        public static List<Principal> GetPrincipals(EntityIDDataSet principalIDs, bool forceReread)
        {
            // Same lookup as the array overload, but the ids come from an EntityIDDataSet.
            List<Entity> entities = Wrapper.AccountCache.GetEntities(principalIDs, forceReread);

            return entities.ConvertAll<Principal>(
                delegate(Entity x)
                {
                    return (Principal)x;
                }
            );
        }
        #endregion
    }
}
