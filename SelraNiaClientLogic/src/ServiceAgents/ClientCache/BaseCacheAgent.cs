using System;
using System.Collections.Generic;
using System.Threading;

namespace SelraNia.Client.Logic.ServiceAgents.ClientCache
{
    /// <summary>
    /// generic cache agent. 
    /// Contains cache items of the specified type. 
    /// Cache items are being checked for expiration every 10 minutes
    /// </summary>
    internal abstract class BaseCacheAgent<TKEY, TVALUE>
    {
        #region Constants

        /// <summary>
        /// 600000 milliseconds between cleanup runs; the timer is given the same value for its
        /// first delay and for its period.
        /// </summary>
        private const long CLEANUP_INTERVAL = 600000; // every 10 minutes

        /// <summary>
        /// Only used when a new key arrives at MaxCachedItems and the expiry pass removed nothing;
        /// picks are random, so repeats make fewer than ten removals possible.
        /// </summary>
        private const int ItemsToForceClean = 10; // If cache is full and no expired items can be cleaned, we will remove this number of random items to make some room for new ones
        public delegate void BeforeCacheRemoveEventHandler(Object sender, BeforeCacheRemoveEventArgs args);
        public delegate void BeforeCachedUpdatedHandler(Object sender, BeforeCacheUpdatedEventArgs args);
        public delegate void CachedUpdated(object sender, CacheUpdatedEventArgs args);
        #endregion

        #region Fields

        private readonly Timer m_cacheClean;
        /// <summary>
        /// Static, so one flag is shared by every closed generic type with the same TKEY and
        /// TVALUE; a tick on one instance is skipped while another instance of that type is
        /// cleaning.
        /// </summary>
        private static int CleanUpRoutineExecuting;

        private Dictionary<TKEY, CachedValue> m_cachedObjects;
        private int m_validMinutes = 10;

        private const int MaxCachedItems = 100;
        private CachedUpdated m_chacheUpdated;
        private BeforeCachedUpdatedHandler m_beforeDocCacheUpdated;
        private BeforeCacheRemoveEventHandler m_beforeRemoveHandler;

        #endregion
        #region Enums

        public class CacheUpdatedEventArgs : EventArgs
        {
            private TVALUE dsUpdatedCacheObject;
            public CacheUpdatedEventArgs(TVALUE dsUpdatedObject)
            {
                UpdatedCacheObject = dsUpdatedObject;
            }
            public TVALUE UpdatedCacheObject

            {

                get { return dsUpdatedCacheObject; }

                set { dsUpdatedCacheObject = value; }

            }

        }
        public class BeforeCacheUpdatedEventArgs : System.ComponentModel.CancelEventArgs
        {
            TKEY objID;
            public BeforeCacheUpdatedEventArgs(TKEY id)
            {
                ObjID = id;
            }
            public TKEY ObjID

            {

                get { return objID; }

                set { objID = value; }

            }
           
        }

        /// <summary>
        /// Keeps its own CancelRemove flag next to the inherited Cancel; RaiseBeforeRemove reads
        /// only Cancel, so a listener setting CancelRemove alone does not keep the item.
        /// </summary>
        public class BeforeCacheRemoveEventArgs : BeforeCacheUpdatedEventArgs
        {
            private bool m_cancel;
            public BeforeCacheRemoveEventArgs(TKEY id) : base(id)
            {
                m_cancel = false;
            }
            public bool CancelRemove
            {
                get { return m_cancel; }
                set{m_cancel = value;}
            }
        }

        /// <summary>
        /// Wraps a cached value with its own expiry time; ExtendValidityTime always restarts the
        /// window from now instead of adding to the old expiry.
        /// </summary>
        private class CachedValue
        {
            private DateTime m_expirationDateTime;
            private TVALUE m_value;

            public CachedValue(TVALUE value, Int32 validMinutes)
            {
                m_value = value;
                ExtendValidityTime(validMinutes);
            }

            public TVALUE Value
            {
                get { return m_value; }
                set { m_value = value; }
            }

            public Boolean IsValid
            {
                get
                {
                    // Expired only once now is strictly past the expiry, so an item is still valid
                    // at the exact expiry instant.
                    if (DateTime.Compare(DateTime.Now, m_expirationDateTime) > 0)
                    {
                        return false;
                    }
                    return true;
                }
            }

            public void ExtendValidityTime(int minutes)
            {
                // With minutes at Int32.MaxValue this TimeSpan is about 4,000 years, which is
                // still inside DateTime's range for current dates, so the Add does not throw.
                m_expirationDateTime = DateTime.Now.Add(new TimeSpan(0, minutes, 0));
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// cache constructor
        /// </summary>
        public BaseCacheAgent()
        {
            // Must be created before the timer, because the timer callback enumerates this
            // dictionary.
            m_cachedObjects = new Dictionary<TKEY, CachedValue>();
            // start the cache cleaner
            m_cacheClean = new Timer(CleanExpiredItemsHandler, null, CLEANUP_INTERVAL, CLEANUP_INTERVAL);
        }

        /// <summary>
        /// cache constructor
        /// </summary>
        /// <param name="validMinutes">specifies how many minutes a cached user is valid. when cleaning expired items those thet has been staling for more than </param>
        public BaseCacheAgent(int validMinutes)
            : this()
        {
            // Assigns the field directly, so the positive check and the timer stop done by the
            // ValidMinutes setter do not apply here.
            m_validMinutes = validMinutes;
        }

        #endregion
        #region Properties

        /// <summary>
        /// specifies how many minutes a cached user is valid.
        /// </summary>
        public int ValidMinutes
        {
            get { return m_validMinutes; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("ValidMinutes", value, "Value must be greater than 0");
                }
                // Int32.MaxValue means items never expire, so the periodic cleanup timer is
                // switched off; setting a smaller value later does not restart it.
                if (value == Int32.MaxValue)
                {
                    m_cacheClean.Change(-1, -1);
                }
                m_validMinutes = value;
            }
        }

        /// <summary>
        /// indicates amount of cached objects
        /// </summary>
        public int Count
        {
            get { return m_cachedObjects.Count; }
        }

        /// <summary>
        /// specifies indexter object that retrieves cached items from the cache. 
        /// based on the supplied username
        /// </summary>
        public TVALUE this[TKEY objectKey]
        {
            get { return GetObject(objectKey); }
            set { CacheObject(objectKey, value); }
        }

        #endregion
        #region Method

        /// <summary>
        /// Retrieves an item from its source
        /// </summary>
        /// <param name="key">Item key</param>
        /// <returns>The retrieved item</returns>
        protected abstract TVALUE DownloadObject(TKEY key);

        public bool Contains(TKEY objectKey)
        {
            bool retVal = false;
            // The dictionary never receives a null entry here, because CacheObject returns early
            // on null data.
            if (m_cachedObjects.ContainsKey(objectKey) && m_cachedObjects[objectKey] != null)
            { retVal = true; }
            return retVal;
        }

        /// <summary>
        /// checks if a cache item is available.
        /// if not fetches it from the database
        /// </summary>
        /// <param name="objID"></param>
        /// <param name="forceDownload"></param>
        /// <returns></returns>
        public TVALUE GetObject(TKEY objID, bool forceDownload)
        {
            // A forced read skips memory and alternate storage and downloads from the source.
            if (!forceDownload)
            {
                // is cached in local memory?
                if (Contains(objID))
                {
                    //make sure value is valid
                    var cachedVal = m_cachedObjects[objID];
                    // Returns from memory only when both unexpired and accepted by ValidateObject;
                    // otherwise it falls through to alternate storage.
                    if (cachedVal.IsValid && ValidateObject(cachedVal.Value))
                    { return cachedVal.Value; }
                }
                //test if we have this item in alternate storage
                if (ExistsInAlternateStorage(objID))
                {
                    var value = GetItemFromAlternateStorage(objID);
                    if (ValidateObject(value))
                    {
                        // Writing back through CacheObject goes through the update events and
                        // MergeObjects when the key is already in memory.
                        CacheObject(objID, value);
                        return value;
                    }
                }
                else
                {
                    // Only reached when alternate storage does not hold the key; an expired memory
                    // item is revived if the subclass confirms it is current, and its validity
                    // window is restarted.
                    if (Contains(objID))
                    {
                        var cachedVal = m_cachedObjects[objID];
                        if (ValidateObject(cachedVal.Value) && IsItemUptodate(objID, cachedVal.Value))
                        {
                            cachedVal.ExtendValidityTime(m_validMinutes);
                            return cachedVal.Value;
                        }
                    }
                }
            }
            // A miss in memory and alternate storage, or a forced read, downloads from the source.
            var downloaded = DownloadObject(objID);
            CacheObject(objID, downloaded);
            return downloaded;
        }

        /// <summary>
        /// checks if a cache item is available.
        /// if not fetches it from the database
        /// </summary>
        /// <param name="objID"></param>
        /// <returns></returns>
        public TVALUE GetObject(TKEY objID)
        {
            return GetObject(objID, false);
        }
        /// <summary>
        /// Gets multiple objects
        /// </summary>
        /// <param name="objIDs">Array of users to return</param>
        /// <returns>Array of objects in the same order as the keys, objects that are not found will be returned as null</returns>
        public TVALUE[] GetObject(TKEY[] objIDs)
        {
            // Result order matches the input keys; misses stay default(TVALUE). A null array
            // throws on Length.
            TVALUE[] values = new TVALUE[objIDs.Length];
            for (int i = 0; i < objIDs.Length; i++)
            { values[i] = GetObject(objIDs[i]); }
            return values;
        }

        /// <summary>
        /// Determine whether the item stored in memory cache ruins the item in alt storgare
        /// </summary>
        /// <returns><code>True</code> if the item in the cache is up to date, <code>false</code> otherwise</returns>
        protected virtual bool IsItemUptodate(TKEY key, TVALUE value){ return false; }

        /// <summary>
        /// Validate the item, this is used to avoid retrieving items that were not propely cached or corrupted
        /// </summary>
        /// <param name="value">The object being validated</param>
        /// <returns><code>True</code> if the item passed validation, <code>false</code> if the object is invalid and should not be used</returns>
        protected virtual bool ValidateObject(TVALUE value) { return true; }

        /// <summary>
        /// Deletes all objects from internal cache storage
        /// </summary>
        public void ClearCacheMemory()
        {
            // Values are not disposed here and no BeforeRemoveItem event is raised, unlike expiry
            // cleanup.
            m_cachedObjects.Clear();
        }

        /// <summary>
        /// Deletes all objects from alternate cache storage
        /// </summary>
        public void ClearAlternateStorage()
        {
            clearAlternateStorage();
        }

        /// <summary>
        /// Deletes all objects from cache (internal and alternate)
        /// </summary>
        public void ClearAllCache()
        {
            ClearCacheMemory();
            ClearAlternateStorage();
        }

        /// <summary>
        /// Deletes all objects from alternate cache storage
        /// </summary>
        protected virtual void clearAlternateStorage()
        { 
        }

        /// <summary>
        /// Check weather an item is stored on alternate storage of cache
        /// </summary>
        /// <param name="key"></param>
        protected virtual bool ExistsInAlternateStorage(TKEY key) { return false; }

        /// <summary>
        /// Gets an item from alternate storage cache
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected virtual TVALUE GetItemFromAlternateStorage(TKEY key) { return default(TVALUE); }

        /// <summary>
        /// Removes an item from alternate cache storage
        /// </summary>
        /// <param name="key">Item to be removed</param>
        protected virtual void RemoveFromAlternateStorage(TKEY key) { }

        /// <summary>
        /// Checks whether an item needs to be added to alternate storage
        /// </summary>
        /// <param name="objID">Item key</param>
        /// <param name="data">Item data</param>
        /// <returns>Yes/No</returns>
        protected virtual Boolean IsNeededToAlternateCache(TKEY objID, TVALUE data) { return false; }

        /// <summary>
        /// adds an object to alternate storage implementation
        /// </summary>
        /// <param name="objID">Item key</param>
        /// <param name="data">Item data</param>
        protected virtual void AlternateCacheObject(TKEY objID, TVALUE data) { }

        private void CleanExpiredItemsHandler(object sender)
        {
            //Make sure cleanpup routine is not running already.
            if (Interlocked.Exchange(ref CleanUpRoutineExecuting, 1) != 0)
            {
                // Cache clean in progress.
                return;
            }

            try
            {
                // Takes the lock CacheObject holds, so a tick cannot enumerate the dictionary
                // while CacheObject changes it.
                lock (this)
                {
                    CleanExpiredItems();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so a failing pass does not surface from the
                // timer thread.
                SelraNia.Common.Logging.Log.ClientLog.Error("Error occured on 'CleanExpiredItemsHandler'", ex);
            }
            finally
            {
                // Reset in finally so a thrown exception cannot leave the flag at 1 and block
                // every later pass.
                Interlocked.Exchange(ref CleanUpRoutineExecuting, 0);
            }
        }

        /// <summary>
        /// removes expired items from the memory cache
        /// </summary>
        private int CleanExpiredItems()
        {
            // Keys are gathered first because removing from a Dictionary while enumerating it
            // throws InvalidOperationException.
            var keysToRemove = new List<TKEY>();

            foreach (var item in m_cachedObjects)
            {
                // Take the IsValid bool into a var so it wont be check more than once.
                bool itemIsValid = item.Value.IsValid;
                if (!itemIsValid)
                {
                    // The event can cancel removal; a cancelled item stays expired and is offered
                    // again on every later pass.
                    bool cancelClean = RaiseBeforeRemove(item.Key);
                    if (!cancelClean)
                        keysToRemove.Add(item.Key);
                }
            }

            foreach (var key in keysToRemove)
            {
                if (m_cachedObjects.ContainsKey(key) && m_cachedObjects[key] != null)
                {
                    // Expired values are disposed here; values removed by RemoveCachedItem,
                    // RemoveCachedItems or ClearCacheMemory are not.
                    if (m_cachedObjects[key].Value is IDisposable)
                    {
                        (m_cachedObjects[key].Value as IDisposable).Dispose();
                    }
                    m_cachedObjects[key] = null;

                    m_cachedObjects.Remove(key);
                }
            }

            // Counts every key collected, including any already gone, so CacheObject treats a
            // non-zero result as room made.
            return keysToRemove.Count;
        }
       
        #region ServiceAgent Additional methods
        public TVALUE RefreshItem(TKEY objID)
        {
            // Always goes to the source and never consults alternate storage first; a null
            // download is ignored by CacheObject, and the indexer then returns whatever is cached.
            var value = DownloadObject(objID);
            CacheObject(objID, value);
            return this[objID]; 
            
        }


        #endregion

        /// <summary>
        /// Default replaces the old value with the new one; overrides can keep the old instance so
        /// holders of it see the change.
        /// </summary>
        protected virtual TVALUE MergeObjects(TVALUE oldValue, TVALUE newValue)
        {
            return newValue;
        }

        public void CacheObject(TKEY objID, TVALUE data)
        {
            // Make this an atomic operation
            lock (this)
            {
                // Validate input
                if (Object.Equals(data, null))
                { return; }

                // write this value to cache
                if (!Contains(objID))
                {
                    // Create wrapper object for memory cache
                    CachedValue cachedObject = new CachedValue(data, m_validMinutes);

                    // Equality rather than >= is the size guard; IDChange adds without this check,
                    // so the count can pass 100 and then this branch no longer fires.
                    if ((m_cachedObjects.Count == MaxCachedItems) && (CleanExpiredItems() == 0))
                    {
                        RemoveCachedItems(ItemsToForceClean);
                    }

                    // cache it in memory
                    m_cachedObjects.Add(objID, cachedObject);

                    if (IsNeededToAlternateCache(objID, data))
                    {
                        AlternateCacheObject(objID, data);
                    }
                }
                else
                {
                    // Listeners can veto an update of an existing key by setting Cancel; additions
                    // of new keys raise no event.
                    BeforeCacheUpdatedEventArgs args = new BeforeCacheUpdatedEventArgs(objID);
                    OnBeforeCacheUpdate(args);
                    // Check if we are allowed to update the cache
                    if (!args.Cancel)
                    {
                        // The wrapper stays the same object; only its value and expiry change.
                        CachedValue oldCachedObject = m_cachedObjects[objID];
                        //DataSet merge resets the DataSet.AcceptChanges() call.
                        //We cant lose this information
                        oldCachedObject.Value = MergeObjects(oldCachedObject.Value, data);
                        oldCachedObject.ExtendValidityTime(m_validMinutes);
                        if (IsNeededToAlternateCache(objID,data))
                            AlternateCacheObject(objID, data);
                        // Listeners get the merged value, which may be the old instance rather
                        // than the data passed in.
                        var updatedDocs = new CacheUpdatedEventArgs(oldCachedObject.Value);
                        OnCacheUpdate(updatedDocs);
                    }
                }
            }
        }

        /// <summary>
        /// The moved item gets a fresh validity window. The cached value is moved even if the
        /// item is expired, and Add throws if newID already exists.
        /// </summary>
        public virtual void IDChange(TKEY oldID, TKEY newID)
        {
            if (Contains(oldID))
            {
                TVALUE data = m_cachedObjects[oldID].Value;
                m_cachedObjects.Remove(oldID);
                m_cachedObjects.Add(newID, new CachedValue(data, m_validMinutes));
            }
        }

        #region Remove Cache Items
        /// <summary>
        /// Remove single item from the cache
        /// </summary>
        /// <param name="objID">User Name/Doc id etc..</param>
        /// <returns></returns>
        public bool RemoveCachedItem(TKEY objID)
        {
            if (Contains(objID))
            {
                // The removed value is not disposed and no BeforeRemoveItem event is raised.
                m_cachedObjects.Remove(objID);
                RemoveFromAlternateStorage(objID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Random positions can repeat, so fewer than itemAmountToRemove items may go; e.g. picks
        /// 3, 7, 3 remove two items.
        /// </summary>
        private void RemoveCachedItems(int itemAmountToRemove)
        {
            // First get random indexes
            int i;
            // A new Random seeded from the clock on each call; calls made within the same tick
            // produce the same positions.
            var rnd = new Random();
            var indexesToRemove = new List<Int32>(); ;

            for (i = 0; i < itemAmountToRemove; i++)
            {
                indexesToRemove.Add(rnd.Next(0, m_cachedObjects.Count));
            }

            // Then delete the objects
            i = 0;
            var itemsToDelete = new List<TKEY>();
            // Positions follow the dictionary's enumeration order, which is not insertion order
            // once items have been removed.
            foreach (var item in m_cachedObjects)
            {
                if (indexesToRemove.Contains(i))
                {
                    itemsToDelete.Add(item.Key);
                }
                i++;
            }
            foreach (var key in itemsToDelete)
            {
                m_cachedObjects.Remove(key);
            }
        }
        #endregion

        public event CachedUpdated AfterDocCacheUpdated
        {
            add
            {
                m_chacheUpdated += value;
            }
            remove
            {
                m_chacheUpdated -= value;
            }
        }
        private void OnCacheUpdate(CacheUpdatedEventArgs args)
        {
            if (m_chacheUpdated != null)
            {
                m_chacheUpdated(this, args);
            }
        }

        public event BeforeCachedUpdatedHandler BeforeCacheUpdated
        {
            add
            {
                m_beforeDocCacheUpdated += value;
            }
            remove
            {
                m_beforeDocCacheUpdated -= value;
            }
        }
        private void OnBeforeCacheUpdate(BeforeCacheUpdatedEventArgs args)
        {
            if (m_beforeDocCacheUpdated != null)
            {
                m_beforeDocCacheUpdated(this, args);
            }
        }

        #endregion
        #region DataCacheRemove Events

        /// <summary>
        /// Returns true when a listener set Cancel, meaning the expired item must be kept.
        /// </summary>
        private bool RaiseBeforeRemove(TKEY id)
        {
            BeforeCacheRemoveEventArgs args = new BeforeCacheRemoveEventArgs(id);
            if(m_beforeRemoveHandler!=null)
                m_beforeRemoveHandler(this, args);
            return args.Cancel;
        }

        public event BeforeCacheRemoveEventHandler BeforeRemoveItem
        {
            add
            {
                m_beforeRemoveHandler += value;
            }
            remove
            {
                m_beforeRemoveHandler -= value;
            }
        }

        #endregion
    }
}
