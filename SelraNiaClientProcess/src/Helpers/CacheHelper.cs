using SelraNia.Common.DataSets;
using SelraNia.Common.Cache;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Logic;
using SelraNia.Client.Common.Cache;

namespace SelraNia.Client.Process.Helpers
{
    /// <summary>
    /// This class encapsulates functions related to the caching of entities.
    /// </summary>
    internal static class CacheHelper<T> 
        where T : System.Data.DataSet, new()
    {


        /// <summary>
        /// Cache an array of entities.
        /// </summary>
        /// <param name="updatedData">The entities to cache.</param>
        public static void CacheEntities(long accountID, T[] updatedData)
        {
            for (int i = 0; i < updatedData.Length; i++)
            {
                CacheHelper<T>.CacheEntity(accountID, updatedData[i]);
            }
        }

        /// <summary>
        /// Cache a certain entity.
        /// </summary>
        /// <param name="updatedData">The entity to be cached.</param>
        public static void CacheEntity(long accountID, T updatedData)
        {
            CacheAccessor.Cache<T>(accountID, updatedData); 
        }

        /// <summary>
        /// UnCache an array of entities.
        /// </summary>
        /// <param name="entityIDs">The IDs of the entities to be removed from cache.</param>
        public static void UnCacheEntities(long accountID, long[] entityIDs)
        {
            CacheAccessor.UnCache<T>(accountID, entityIDs);
        }

        /// <summary>
        /// UnCache a certain entity.
        /// </summary>
        /// <param name="entityID">The ID of the entity to be removed from cache</param>
        public static void UnCacheEntity(long accountID, long entityID)
        {
            CacheAccessor.UnCache<T>(accountID, entityID);
        }

        /// <summary>
        /// Get an entity according to it's ID.
        /// </summary>
        /// <param name="accountID">The account of this entity</param>
        /// <param name="entityID">The entity's ID.</param>
        /// <returns>The requested entity.</returns>
        public static T GetEntity(long accountID, long entityID)
        {
            return GetEntity(accountID, entityID, true);
        }

        /// <summary>
        /// Get an entity of an account
        /// </summary>
        /// <param name="accountID">The account associated with this entity</param>
        /// <param name="forceDownload">Whether to download from the server even if said entity is cached.</param>
        /// <returns>The requested entity</returns>
        public static T GetEntity(long accountID, bool forceDownload)
        {
            return CacheAccessor.GetEntity<T>(accountID, forceDownload);
        }

        /// <summary>
        /// Get an entity according to it's document ID
        /// </summary>
        /// <param name="accountID">The account of this entity</param>
        /// <param name="entityID">The entityID</param>
        /// <param name="forceDownload">Whether to download from the server even if said entity is cached.</param>
        /// <returns>The requested entity</returns>
        public static T GetEntity(long accountID, long entityID, bool forceDownload)
        {
            return CacheAccessor.GetEntity<T>(accountID, entityID, forceDownload);
        }

        /// <summary>
        /// Get an array of entities
        /// </summary>
        /// <param name="accountID">The account the entities</param>
        /// <param name="entityIDs">The entity IDs</param>
        /// <param name="forceDownload">Whether to download from the server even if said entity is cached.</param>
        /// <returns>The requested entities</returns>
        public static T[] GetEntities(long accountID, long[] entityIDs, bool forceDownload)
        {        
            if(entityIDs.Length == 0)
                return new T[0];
            
            return CacheAccessor.GetEntity<T>(accountID, entityIDs, forceDownload);

        }
        /// <summary>
        /// Get a all available entities
        /// </summary>
        /// <param name="userID">The account the entities</param>
        /// <returns>The requested entities</returns>
        public static T[] GetEntities(long userID)
        {
            return CacheAccessor.GetEntities<T>(userID);
        }
        public static long[] GetEntitiesIds(long userID)
        {
            return CacheAccessor.GetEntityIds<T>(userID);
        }
        /// <summary>
        /// Download an array of entities from the server again
        /// </summary>
        /// <param name="accountID">The account the entities</param>
        /// <param name="entityIDs">The entity IDs</param>
        public static void RefreshEntities(long accountID, long[] entityIDs)
        {
            CacheAccessor.GetEntity<T>(accountID, entityIDs, true);
        }
    }
}
