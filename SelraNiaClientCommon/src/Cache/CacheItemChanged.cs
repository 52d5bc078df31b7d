/*
 * Gives one entry point to per-user caches of documents, user settings, templates and searches,
 * all held as DataSets. Calls are routed by exact dataset type to one of four static cache
 * wrappers and then to that user's account cache. Datasets stored or returned pass through
 * EnsurePreview and CreateDataCopy, so callers do not hold the cached instances themselves. Each
 * cache write or removal raises the static ItemChanged event. The CacheEvents instance in the
 * static events field subscribes to it and relays it as CDocAdded, CDocUpdated or CDocDeleted.
 * DataSetChangedEventArgs carries either the dataset or the removed ids, depending on the
 * operation.
 */
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Cache;
using SelraNia.Common.Cache.Special;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

using System;
using System.Collections.Generic;
using System.Data;

namespace SelraNia.Client.Common.Cache
{
    /// <summary>
    /// Provides a mechanism for accessing the User's CDocs
    /// </summary>
    public class CacheAccessor
    {
        #region Fields

        /// <summary>
        /// Created when the type initializes; its constructor subscribes it to ItemChanged, so the
        /// relayed events work without any setup call.
        /// </summary>
        private static CacheEvents events = new CacheEvents();
        private static System.Globalization.CultureInfo userCulture = null;

        #endregion Fields

        #region Properties

        public static CacheEvents Events
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return events; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { events = value; }
        }

        #endregion Properties

        #region Public events

        /// <summary>
        /// This event is raised when a DataSetChange occurs (CDoc)
        /// </summary>
        public static event EventHandler<DataSetChangedEventArgs> ItemChanged;

        #endregion Public events

        #region Public methods

        /// <summary>
        /// Stores the specified CDoc in the memory cache and optionally to the disk cache.
        /// </summary>
        /// <param name="userID">UserID last logged in is the user to use to cache the CDoc</param>
        /// <param name="entityDS">The dataset to cache for the specified user</param>
        [Obsolete("Use 'Cache<T>'", true)]
        public static void Cache(long userID, DataSet entityDS)
        {
            // Add returns a bool; true is reported as Added and false as Updated.
            bool isUpdate = DocCache.Wrapper.GetAccountCache(userID).Add(entityDS);
            var operation = (isUpdate) ? CacheOperation.Added : CacheOperation.Updated;

            OnItemChanged(new DataSetChangedEventArgs(userID, entityDS, operation));
        }

        /// <summary>
        /// Removes an entity from the in memory cache
        /// </summary>
        /// <param name="entityID">The unique identifier of the CDoc</param>
        [Obsolete("Use 'UnCache<T>'", true)]
        public static void UnCache(long userID, long entityID)
        {
            // Wraps the single id in a one-element array so both overloads share one removal path
            // and one Deleted notification.
            UnCache(userID, new long[] { entityID });
        }

        [Obsolete("Use 'UnCache<T>'", true)]
        public static void UnCache(long userID, long[] entityIDs)
        {
            DocCache.Wrapper.GetAccountCache(userID).Remove(entityIDs);
            OnItemChanged(new DataSetChangedEventArgs(userID, entityIDs, CacheOperation.Deleted));
        }

        /// <summary>
        /// Returns the cached CDoc with the specified identifier
        /// and raises an update notification for it.
        /// </summary>
        /// <param name="userID">UserID last logged in is the user to use to cache the CDoc</param>
        /// <param name="entityID">The ID of the CDoc to retrieve</param>
        /// <param name="forceReread">True to force a reread from disk and merge missing values from the central cache</param>
        [Obsolete("Use 'GetEntity<T>'", true)]
        public static DataSet GetEntity(long userID, long entityID, bool forceReread)
        {
            // Reads through DocCache.GetDoc, passing forceReread on unchanged.
            DataSet entityDS = DocCache.GetDoc(userID, entityID, forceReread).Data;

            // Even this plain read raises an Updated notification for the dataset it returns.
            CacheOperation op = CacheOperation.Updated;
            OnItemChanged(new DataSetChangedEventArgs(userID, entityDS, op));

            return entityDS;
        }

        public static void UnCache<T>(long userID, long entityID) where T : DataSet
        {
            // Same single-id wrapping as the obsolete overload.
            UnCache<T>(userID, new long[] { entityID });
        }

        public static void UnCache<T>(long userID, long[] entityIDs) where T : DataSet
        {
            // typeof(T) is matched exactly, so T must be one of the four supported dataset
            // classes; a base type such as DataSet throws NotSupportedException.
            Type type = typeof(T);
            IEntityCache entityCache = GetEntityCacheByType(type, userID);
            // Only logs when no cache is found; it does not stop the call.
            CacheTypeValidation(entityCache, type);
            entityCache.Remove(entityIDs);
            // Deleted notifications carry the ids, with Data left null.
            OnItemChanged(new DataSetChangedEventArgs(userID, entityIDs, CacheOperation.Deleted));
        }

        public static T[] GetEntity<T>(long userID, long[] entityIDs, bool forceReread) where T : DataSet
        {
            int countEntityIds = entityIDs.Length;
            // An empty id array returns an empty array without touching any cache.
            if (countEntityIds == 0)
            {
                return new T[0];
            }

            T[] result = new T[countEntityIds];

            EnsurePreview(result, userID, true);

            // A slot stays null for an id that is not cached, so the result keeps the length and
            // order of entityIDs: ids {5, 9} with only 9 cached give {null, copy of 9}.
            for (int i = 0; i < countEntityIds; i++)
            {
                T t = GetEntity<T>(userID, entityIDs[i], forceReread);
                if (t != null)
                {
                    result[i] = (T)(object)CreateDataCopy(userID, t);
                }
            }

            return result;
        }

        public static T GetEntity<T>(long userID, long entityID, bool forceReread) where T : DataSet
        {
            Type type = typeof(T);
            IEntityCache entityCache = GetEntityCacheByType(type, userID);
            CacheTypeValidation(entityCache, type);

            DataSet dataSet = null;
            // Exactly one id is requested, so more than one returned entity is treated as an error
            // below.
            var entities = entityCache.GetEntities(new long[] {entityID}, forceReread);

            if (entities.Count == 0)
            {
                dataSet = null;
            }
            else if (entities.Count == 1)
            {
                dataSet = entities[0].Data;
            }
            else
            {
                throw new Exception("Unexpected entities count.");
            }

            // A null dataset is allowed here: wrapped in an array, it fails the IPreviewDataSet
            // cast and ends the preview loop at once.
            EnsurePreview((T)(object)dataSet, userID, true);

            if (dataSet != null)
            {
                // DataSet.Copy copies structure and rows, so edits by the caller do not reach the
                // cached dataset.
                dataSet = CreateDataCopy(userID, dataSet);
            }

            return (T)(object)dataSet;
        }

        public static T GetEntity<T>(long userID, bool forceReread) where T : DataSet
        {
            Type type = typeof(T);
            // This overload takes no entity id and serves only CSettingsDataSet; any other T
            // throws NotSupportedException.
            if (!type.Equals(typeof(CSettingsDataSet)))
            {
                throw new NotSupportedException("Method supporting only for CSettingsDataSet");
            }

            CacheTypeValidation(GetEntityCacheByType(type, userID), type);
            // The data comes from UserSettingsCache directly; the account cache found above is
            // only checked, not read.
            DataSet dataSet = UserSettingsCache.GetUserSettings(userID, forceReread);

            if (dataSet != null)
            {
                // Copy plus AcceptChanges hands back a separate dataset with no pending row
                // changes; a null from the cache is returned as null.
                dataSet = dataSet.Copy();
                dataSet.AcceptChanges();
            }

            return (T)(object)dataSet;
        }

        public static T[] GetEntities<T>(long userID) where T : DataSet, new()
        {
            T[] result = GetWrapper<T>().GetEntities<T>(userID);

            EnsurePreview(result, userID, true);

            // Each element is replaced by its own copy, so the returned array holds no cached
            // instances.
            for (int i = 0; i <= result.Length - 1; i++)
            {
                result[i] = (T)(object)CreateDataCopy(userID, result[i]);
            }

            return result;
        }

        public static long[] GetEntityIds<T>(long userID) where T : DataSet
        {
            // Returns ids only, with no previews or copies.
            return GetWrapper<T>().GetEntitiesIds<T>(userID);
        }

        public static void Cache<T>(long userID, T dataSet) where T : DataSet
        {
            // Uses the runtime type instead of typeof(T), so Cache<DataSet>(id, cdoc) still
            // reaches the document cache when cdoc is a CDocDataSet.
            Type type = dataSet.GetType();

            IEntityCache entityCache = GetEntityCacheByType(type, userID);
            CacheTypeValidation(entityCache, type);

            // Missing previews are filled on writes without a warning, because warnIfMissing is
            // false.
            EnsurePreview(dataSet, userID, false);

            // The cache stores a copy, so later edits to the caller's dataset do not change the
            // cached one.
            DataSet data = CreateDataCopy(userID, dataSet);

            bool isUpdate = entityCache.Add(data);
            // Same mapping as the obsolete overload: true from Add becomes Added, false becomes
            // Updated.
            var operation = (isUpdate) ? CacheOperation.Added : CacheOperation.Updated;

            // The notification carries the caller's dataset, not the stored copy.
            OnItemChanged(new DataSetChangedEventArgs(userID, dataSet, operation));
        }
        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Call to raise the Item Changed event
        /// </summary>
        protected static void OnItemChanged(DataSetChangedEventArgs args)
        {
            // The event field is null when there are no subscribers, so it is checked before being
            // invoked.
            if (ItemChanged != null)
            {
                // The sender is null because the event is static.
                ItemChanged(null, args);
            }
        }
        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// Fills missing previews for datasets that implement IPreviewDataSet and, when
        /// warnIfMissing is set, logs a warning for each preview it had to generate. The loop ends
        /// at the first element that is null or not an IPreviewDataSet, so later elements are
        /// skipped. A null or empty array returns at once.
        /// </summary>
        private static void EnsurePreview<T>(T[] datasets, long userId, bool warnIfMissing)
        {
            if (datasets == null || datasets.Length == 0)
            {
                return;
            }

            System.Globalization.CultureInfo culture = userCulture;

            // Set by each EnsurePreview call, so the warning names only datasets whose preview was
            // missing.
            bool previewGenerated = false;
            foreach (T dataset in datasets)
            {
                var pds = dataset as IPreviewDataSet;
                if (pds == null)
                {
                    break;
                }

                pds.EnsurePreview(userId, out previewGenerated);

                if (warnIfMissing && previewGenerated)
                {
                    string additionalInfo = string.Empty;
                    // For documents the warning ends with the primary document id, e.g. " - id:
                    // 42"; other dataset types log the bare message.
                    var cds = dataset as CDocDataSet;
                    if (cds != null)
                    {
                        additionalInfo = " - id: " + cds.PrimaryDoc.DocID;
                    }

                    Log.ClientLog.Warn("Generated missing preview" + additionalInfo);
                }
            }
        }

        /// <summary>
        /// Single-dataset form; it wraps the value in a one-element array.
        /// </summary>
        private static void EnsurePreview<T>(T dataset, long userID, bool warnIfMissing)
        {
            EnsurePreview(new[] { dataset }, userID, warnIfMissing);
        }

        /// <summary>
        /// Copies a dataset across the cache boundary. The preview is read from the source before
        /// copying and set on the copy through SetPreview. For documents the copy also gets
        /// TopDisplayedActivities from the user's settings, fetched through
        /// GetEntity&lt;CSettingsDataSet&gt; without forcing a reread.
        /// </summary>
        private static DataSet CreateDataCopy(long userID, DataSet source)
        {
            string preview = null;
            if (source is IPreviewDataSet)
            {
                preview = ((IPreviewDataSet)source).GetPreview();
            }

            DataSet destination = source.Copy();
            CDocDataSet cds = destination as CDocDataSet;
            if (cds != null)
            {
                cds.SetPreview(preview);

                // copy system topic
                cds.TopDisplayedActivities = GetEntity<CSettingsDataSet>(userID, false).TopDisplayedActivities;
            }
            // Clears row states so the copy looks unchanged; for example, rows in the Added state
            // become Unchanged.
            destination.AcceptChanges();            

            return destination;
        }

        [Obsolete("Due to new users handling, there is no need to call this method", true)]
        private static void SetUserSession(long userID)
        {
            CommonSessionInfo.SetThreadSession(new CommonSessionInfo(userID));
        }

        /// <summary>
        /// Only logs an error when no cache was found; it neither throws nor returns a status.
        /// </summary>
        private static void CacheTypeValidation(IEntityCache entityCache, Type type)
        {
            if (entityCache == null)
            {
                Log.ClientLog.Error(string.Format("Cache for type '{0}' not found.", type.ToString()));
                return;
            }
        }

        /// <summary>
        /// An exact type match picks the wrapper and then that wrapper's account cache for userID;
        /// the four branches mirror GetWrapper, and any other type throws NotSupportedException.
        /// </summary>
        private static IEntityCache GetEntityCacheByType(Type type, long userID)
        {
            IEntityCache cache;
            if (type.Equals(typeof(CDocDataSet)))
            {
                cache = GetWrapper<CDocDataSet>().GetAccountCache(userID);
            }
            else if (type.Equals(typeof(CSettingsDataSet)))
            {
                cache = GetWrapper<CSettingsDataSet>().GetAccountCache(userID);
            }
            else if (type.Equals(typeof(CTemplateDataset)))
            {
                cache = GetWrapper<CTemplateDataset>().GetAccountCache(userID);
            }
            else if (type.Equals(typeof(CSearchDataSet)))
            {
                cache = GetWrapper<CSearchDataSet>().GetAccountCache(userID);
            }
            else
            {
                throw new NotSupportedException(string.Format("'{0}' isn't supported.", type));
            }

            return cache;
        }

        /// <summary>
        /// Maps T to the static wrapper of its cache class; an unsupported T throws
        /// NotSupportedException.
        /// </summary>
        private static ICacheWrapper GetWrapper<T>()
        {
            ICacheWrapper wrapper = null;
            if (typeof(T).Equals(typeof(CDocDataSet)))
            {
                wrapper = DocCache.Wrapper;
            }
            else if (typeof(T).Equals(typeof(CSettingsDataSet)))
            {
                wrapper = UserSettingsCache.Wrapper;
            }
            else if (typeof(T).Equals(typeof(CTemplateDataset)))
            {
                wrapper = TemplateCache.Wrapper;
            }
            else if (typeof(T).Equals(typeof(CSearchDataSet)))
            {
                wrapper = SearchCache.Wrapper;
            }
            else
            {
                throw new NotSupportedException(string.Format("'{0}' isn't supported.", typeof(T)));
            }

            return wrapper;
        }

        #endregion Private methods

        #region Nested Types

        /// <summary>
        /// Relays the static ItemChanged stream as three per-operation events, with this instance
        /// as the sender.
        /// </summary>
        public class CacheEvents
        {
            public CacheEvents()
            {
                CacheAccessor.ItemChanged += new EventHandler<DataSetChangedEventArgs>(CacheAccessor_ItemChanged);
            }

            private void CacheAccessor_ItemChanged(object sender, DataSetChangedEventArgs e)
            {
                // Routes by Operation and ignores any other value; Added and Updated pass e.Data,
                // Deleted passes e.EntityIDs.
                switch (e.Operation)
                {
                    case CacheOperation.Added:
                        OnCDocAdded(e.UserID, e.Data);
                        break;
                    case CacheOperation.Updated:
                        OnCDocUpdated(e.UserID, e.Data);
                        break;
                    case CacheOperation.Deleted:
                        OnCDocDeleted(e.UserID, e.EntityIDs);
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// This event is fired when a doc is added to the cache for a specific user
            /// </summary>
            public event EventHandler<DataSetChangedEventArgs> CDocAdded;

            /// <summary>
            /// This event is fired when a doc is deleted for a specific user
            /// </summary>
            public event EventHandler<DataSetChangedEventArgs> CDocDeleted;

            /// <summary>
            /// This event is fired when a doc is updated in the cache for a specific user
            /// </summary>
            public event EventHandler<DataSetChangedEventArgs> CDocUpdated;

            /// <summary>
            /// Each relay builds fresh args instead of passing on the incoming ones.
            /// </summary>
            private void OnCDocAdded(long userID, DataSet cDoc)
            {
                if (CDocAdded != null)
                    CDocAdded(this, new DataSetChangedEventArgs(userID, cDoc, CacheOperation.Added));
            }

            private void OnCDocDeleted(long userID, long[] docIDs)
            {
                if (CDocDeleted != null)
                    CDocDeleted(this, new DataSetChangedEventArgs(userID, docIDs, CacheOperation.Deleted));
            }

            private void OnCDocUpdated(long userID, DataSet cDoc)
            {
                if (CDocUpdated != null)
                    CDocUpdated(this, new DataSetChangedEventArgs(userID, cDoc, CacheOperation.Updated));
            }
        }
        #endregion Nested Types
    }

    [Serializable]
    public class DataSetChangedEventArgs : EventArgs
    {
        #region Fields

        private long userID;
        private CacheOperation operation;
        private DataSet data;
        private long[] entityIDs;

        #endregion Fields

        #region Properties

        public long UserID
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return userID; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { userID = value; }
        }

        public CacheOperation Operation
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return operation; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { operation = value; }
        }

        public DataSet Data
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return data; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { data = value; }
        }

        public long[] EntityIDs
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get	{ return entityIDs; }
            [System.Diagnostics.DebuggerNonUserCode]
            set { entityIDs = value; }
        }

        #endregion Properties

        #region Construction

        /// <summary>
        /// Used for Added and Updated: Data is set and EntityIDs stays null.
        /// </summary>
        public DataSetChangedEventArgs(long userID, DataSet data, CacheOperation operation) : this(userID, null, data, operation)
        {}

        /// <summary>
        /// Used for Deleted: EntityIDs is set and Data stays null.
        /// </summary>
        public DataSetChangedEventArgs(long userID, long[] entityIDs, CacheOperation operation) : this(userID, entityIDs, null, operation)
        {}

        /// <summary>
        /// Shared by both public constructors; because it is private, callers cannot set both data
        /// and ids.
        /// </summary>
        private DataSetChangedEventArgs(long userID, long[] entityIDs, DataSet data, CacheOperation operation)
        {
            this.userID = userID;
            this.entityIDs = entityIDs;
            this.data = data;
            this.operation = operation;
        }
        #endregion Construction
    }
}
