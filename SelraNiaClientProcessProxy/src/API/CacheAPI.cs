using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Client.Process.Proxy.Helpers;
using System.Data;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.IpcProcess.Cache;


namespace SelraNia.Client.Process.Proxy.API
{
    /// <summary>
    /// Thin cache front end; every call goes to ICacheHandler, and only RemoveObject adds local
    /// side effects.
    /// </summary>
    public class CacheAPI : Base, ICache
    {

        #region ICache Members

        /// <summary>
        /// Returns a cached objected. If the object does not exists in cache it will be downloaded from the server
        /// </summary>
        /// <remarks>
        /// The logic here is: Try to retrieve the object from the cache, if it doesn't exists, than try to get 
        /// it from local DB and if it fails to get it from the Server.
        /// 
        /// For setting the cache mechanism, refer to CEntityCache static class
        /// </remarks>
        /// <typeparam name="T"></typeparam>
        /// <param name="userID"></param>
        /// <param name="entityID"></param>
        /// <returns></returns>
        public T getObject<T>(long userID, long entityID, bool forceDownload) where T : DataSet, new()
        {
            // Non-positive IDs are treated as "no entity" and return null without contacting the
            // handler, so callers must handle null.
            if (entityID <= 0)
                return null;
            // forceDownload true asks the handler to fetch fresh data instead of serving the
            // cached copy.
            return GetRemoteObject<ICacheHandler>().GetObject<T>(userID, entityID, forceDownload);
        }

        /// <summary>
        /// Cache a provided object
        /// </summary>
        /// <remarks>
        /// This method will call the API call that will check of the object type and cache it accordingly
        /// as well as add all relevant Ticks.  This should be used when you wish to cache and object that was loaded
        /// by a none Cache Method (For example a none FireDelegat ADO.NET call)
        /// </remarks>
        /// <typeparam name="T"></typeparam>
        /// <param name="userID"></param>
        /// <param name="data"></param>
        public void AddObject<T>(long userID, T data) where T : DataSet, new()
        {
            // The handler stores the object under the given user; no ID check is made here, unlike
            // the single-object getters.
            GetRemoteObject<ICacheHandler>().CacheObject<T>(userID, data);
        }

        /// <summary>
        /// Get an object from the cache
        /// </summary>
        /// <remarks>
        /// The object must be signle, meaning it can't be a BLL type (CInternalManagerDetailsDataSet)
        /// since BLL types need to be loaded fromthe server only or we need an object protocol to serialize that object
        /// and place it in the cache.
        /// The current logic is to return the object from the cache or if it does not exist in cache to Retrieve 
        /// it from the server and Cache it
        /// </remarks>
        /// <typeparam name="T">Must be of type single and not BLL</typeparam>
        /// <param name="userID">User ID</param>
        /// <param name="entityID">Entities ID</param>
        /// <returns>Object matching the desired type if exists or null if it does not exist</returns>
        public T GetObject<T>(long userID, long entityID) where T : DataSet, new()
        {
            // Same as getObject with forceDownload false, including the null result for IDs of
            // zero or below.
            return getObject<T>(userID, entityID, false);
        }

        /// <summary>
        /// Returns an array of Types
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="userID"></param>
        /// <param name="entityIDs"></param>
        /// <returns></returns>
        public T[] GetObjects<T>(long userID, long[] entityIDs) where T : DataSet, new()
        {
            // An empty ID list yields an empty array without a remote call; a null list throws on
            // Length.
            if (entityIDs.Length == 0)
                return new T[] { };
            return GetRemoteObject<ICacheHandler>().GetObjects<T>(userID, entityIDs,false);
        }

        /// <summary>
        /// Returns an object from the cache or Forcfully Downloads it from the server
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="userID"></param>
        /// <param name="entityID"></param>
        /// <returns></returns>
        public T GetObjectForcefully<T>(long userID, long entityID) where T : System.Data.DataSet, new()
        {
            return getObject<T>(userID, entityID, true);
        }

        /// <summary>
        /// Returns an array of types from the cache or Forcfully Downloads it from the server
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="userID"></param>
        /// <param name="entityIDs"></param>
        /// <returns></returns>
        public T[] GetObjectForcefully<T>(long userID, long[] entityIDs) where T : System.Data.DataSet, new()
        {
            // Unlike GetObjects, there is no shortcut for an empty list, so the handler is called
            // even with zero IDs.
            return GetRemoteObject<ICacheHandler>().GetObjects<T>(userID, entityIDs,true);
        }


        /// <summary>
        /// Removes the Entity from cache
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entityID"></param>
        public void RemoveObject<T>(long userID, long entityID) where T : DataSet, new()
        {
            // Uncache first so that listeners reacting to the delete event cannot read the stale
            // cached copy.
            GetRemoteObject<ICacheHandler>().UnCacheObject<T>(userID, entityID);
            // Only document datasets raise the deleted event; removing other types from the cache
            // is silent.
            if(typeof(T).Equals(typeof(SelraNia.Common.ClientDataSets.CDocDataSet)))
                SelraNia.Client.Process.Proxy.Helpers.EntityEventsHelper.OnEntityDeleted(userID, entityID);
        }

        
        #endregion
    }
}
