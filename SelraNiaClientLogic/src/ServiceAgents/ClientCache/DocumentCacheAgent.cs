/*
 * Caches document datasets per user and document ID pair on top of the generic cache, with host
 * storage as the alternate storage tier. Reads go through GetObject: a valid memory entry first,
 * then a host-stored copy, then DownloadObject, which tries host storage again before the server
 * path unless a download is forced. Updates merge into the dataset already cached, so the cached
 * instance stays the same object. Batch helpers load several documents from the search service and
 * cache each one. A single shared instance is built by the static constructor and exposed through
 * Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;

using SelraNia.Client.Common;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Logic;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.ServiceAgents.ClientCache
{
    /// <summary>
    /// The obsolete attribute has its error flag set, so any reference to this type from outside
    /// its own declaration fails to compile.
    /// </summary>
    [System.Obsolete("Use new IPC cache management", true)]
    internal class DocumentCacheAgent : BaseCacheAgent<DoubleKey, CDocDataSet>
    {
        static DocumentCacheAgent m_Instance;

        static DocumentCacheAgent()
        {
            // Building the instance runs the base constructor, which starts the ten-minute cleanup
            // timer for this cache.
            m_Instance = new DocumentCacheAgent();
        }

        private DocumentCacheAgent()
        {
        }

        /// <summary>
        /// Document arrived from Host Storage - clear it from cache if needed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void HostStorageMgr_DocumentArrived(object sender, DocumentArrivedEventArgs args)
        {
            // Only documents already in the memory cache are refreshed; an arrival for an uncached
            // document is ignored.
            var key = new DoubleKey(args.UserID, args.DocID);
            if (Contains(key))
            {
                // Reading through the indexer goes through GetObject, so an expired entry may be
                // replaced before its timestamp is compared. For example, a cached TStamp of 10
                // and an arrival of 12 trigger a new download, while 12 against 12 leaves the
                // entry alone.
                if (this[key].Docs[0].TStamp < args.TimeStamp)
                {
                    // DownloadObject without forcing looks in host storage before falling back to
                    // the server path.
                    var ds = DownloadObject(key);
                    CacheObject(new DoubleKey(args.UserID, args.DocID), ds);
                }
                
            }
        }

        public static DocumentCacheAgent Instance
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get { return m_Instance; }
        }

        /// <summary>
        /// Returns null when no host storage is available, which makes DownloadObject fall through
        /// to downloadObject.
        /// </summary>
        private CDocDataSet getDocumentFromHost(long userID, long docID)
        {
            CDocDataSet retVal = null;
            if (ABClient.API.HostStorage != null)
            {
                // retrieve document from host storage if its stored there
                retVal = ABClient.API.HostStorage.GetDocumentStoredLocally(userID, docID);
            }
            return retVal;
        }

        /// <summary>
        /// Any exception is published through ExceptionHandler and null is returned; CacheObject
        /// ignores null, so a failed download caches nothing.
        /// </summary>
        private CDocDataSet downloadObject(long userID, long objID)
        {
            CDocDataSet[] ds = null;
            CDocDataSet retVal = null;
            try
            {
                //if we got here - the document wasn't found on host.
                if (ds != null && ds.Length != 0)
                {
                    retVal = ds[0];
                    retVal.AcceptChanges();
                    //Notify mail clients that a document that they viewed is downloaded
                    TaskManager.Instance.RaiseClosed(userID, retVal);
                }
                else
                {
                    Log.ClientLog.Error(String.Format(
                                                  "Failed to download document ID={0}  for user ID={1}. DocumentAPI.Instance.GetClientDoc returned NULL or Empty DS",
                                                  objID.ToString(), userID.ToString()));
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.DocDownloadFailed);
            }
            return retVal;
        }

        protected override CDocDataSet DownloadObject(DoubleKey key)
        {
            return DownloadObject(key, false);
        }
        /// <summary>
        /// With forceDownload set, host storage is skipped and the document comes only from
        /// downloadObject; otherwise a null from host storage also falls back to it.
        /// </summary>
        protected CDocDataSet DownloadObject(DoubleKey key, bool forceDownload)
        {
            CDocDataSet ds = null;
            //First try to get from host. downloadObject(..) will be called if false is returned.
            if (!forceDownload)
            {
                ds = getDocumentFromHost(key.PrimaryKey, key.SecondaryKey);
            }
            
            if (ds == null)
            {    ds = downloadObject(key.PrimaryKey, key.SecondaryKey); }
            
            return ds;
        }

        protected override bool ValidateObject(CDocDataSet cachedObject)
        {
            // Rejects empty datasets as well as null ones, so an empty host copy makes GetObject
            // move on to a download instead of returning it.
            return ( cachedObject!=null && cachedObject.Docs.Rows.Count > 0);
        }

        protected override CDocDataSet MergeObjects(CDocDataSet oldValue, CDocDataSet newValue)
        {
            //DataSet merge resets the DataSet.AcceptChanges() call.
            //We cant lose this information
            if ((oldValue != null) && (newValue != null) && (oldValue != newValue))
            {
                oldValue.Clear();
                oldValue.Merge(newValue);
                oldValue.AcceptChanges();
                newValue = null;
            }
            return oldValue;
        }
        
        public void CacheDocument(Int64 userID, CDocDataSet doc)
        {
            // The cache key comes from the first Docs row, so the dataset must hold at least one
            // document row.
            CacheObject(new DoubleKey(userID, doc.Docs[0].DocID), doc);
        }

        public CDocDataSet GetDocument(Int64 userID, Int64 docID)
        {
            return GetDocument(userID, docID, false);
        }

        public CDocDataSet GetDocument(Int64 userID, Int64 docID, bool forceDownload)
        {
            return GetObject(new DoubleKey(userID, docID), forceDownload);
        }

        /// <summary>
        /// Returns null if the service call throws, returns null, or returns a different number of
        /// documents than IDs requested. For example, three IDs with two results logs an error and
        /// returns null.
        /// </summary>
        public List<CDocDataSet> UpdateDocCollection(Int64 userID, List<long> docIDs)
        {
            CDocDataSet[] retVal = null;
            var ds = new EntityIDDataSet();
            foreach (var i in docIDs)
            {
                ds.IDS.AddIDSRow(i, 0);
            }

            try
            {
                retVal = ClientProxy.Instance.SearchesAPI.SearchResultsToArray(userID, 0, ds);
                if (retVal == null || (retVal.Length != docIDs.Count))
                {
                    throw new Exception("Failed to download document collection. server returned null or wrong number of documents then requested");
                }
            }
            catch (Exception el)
            {
                Log.ClientLog.Error("Failed to download documents", el);
                return null;
            }
            try
            {
                foreach (var doc in retVal)
                {
                    // Each result is cached under the DocID of its own first row, so the order of
                    // the returned array does not matter for caching. A caching failure is only
                    // logged, and the downloaded list is still returned.
                    CacheDocument(userID, doc);
                }
            }
            catch (Exception em)
            {
                Log.ClientLog.Error("Error occurres while updating a document collection with Updated data", em);
            }

            var retobj = new List<CDocDataSet>();
            retobj.AddRange(retVal);
            return retobj;
        }

        public void IDChange(Int64 userID, Int64 oldID, Int64 newID)
        {
            // The base IDChange moves the memory entry only if the old key is cached. If it is
            // not, the indexer below sends the new key through GetObject, which may download it.
            IDChange(new DoubleKey(userID, oldID), new DoubleKey(userID, newID));
            var cacheItem = this[new DoubleKey(userID, newID)];
            if (cacheItem != null)
            {
                //Refresh all of item's parents
                foreach (CDocDataSet.DocParentsRow pr in cacheItem.DocParents)
                {
                    // Each parent is re-fetched with a forced download, bypassing host storage.
                    RefreshItem(new DoubleKey(userID, pr.ParentID));
                }
            }
        }

        /// <summary>
        /// Returns all sub-documents (all but the first) of a dataset
        /// </summary>
        public CDocDataSet[] GetSubDocuments(Int64 userID, CDocDataSet parentDS)
        {
            // The first Docs row is the parent itself, so null comes back when there is no dataset
            // or no second row. With three rows the result has two entries, taken from rows 1 and
            // 2.
            if (parentDS == null || parentDS.Docs.Count <= 1)
                return null;

            var retVal = new CDocDataSet[parentDS.Docs.Count - 1];

            for (var i = 1; i < parentDS.Docs.Count; i++)
            {
                retVal[i - 1] = GetObject(new DoubleKey(userID, parentDS.Docs[i].DocID));
            }

            return retVal;
        }
        public bool Contains(long userID, long docID)
        {
            return Contains(new DoubleKey(userID, docID));
        }

        protected override bool ExistsInAlternateStorage(DoubleKey key)
        {
            //test if we have this document in HostStorage
            if (ABClient.API.HostStorage != null)
            {
                var hasNewerVersion = false;
                // Only the stored-or-not result is returned; when HostStorage is null the method
                // answers false, so GetObject never reads host storage.
                return ABClient.API.HostStorage.IsDocumentStoredLocally(key.PrimaryKey, key.SecondaryKey, ref hasNewerVersion);
            }
            return false;
        }
        protected override CDocDataSet GetItemFromAlternateStorage(DoubleKey key)
        {
            CDocDataSet ret = null;
            if (ABClient.API.HostStorage != null)
            {
                ret = ABClient.API.HostStorage.GetDocumentStoredLocally(key.PrimaryKey, key.SecondaryKey);
            }
            return ret;
        }

        #region ServiceAgent Additional methods
        /// <summary>
        /// Re-downloads with host storage bypassed, then reads the result back through the indexer,
        /// so the returned value follows GetObject's lookup order. A null download leaves any
        /// existing entry unchanged.
        /// </summary>
        public CDocDataSet RefreshItem(DoubleKey objID)
        {
            var value = DownloadObject(objID,true);
            CacheObject(objID, value);
            return this[objID];

        }
        public CDocDataSet GetSingleCDoc(long userID, Int64[] docs)
        {
            var retVal = new CDocDataSet();
            var docsNeedToLoad = new EntityIDDataSet();
            var docsToAggregate = new List<CDocDataSet>();

            //loop docs
            foreach(var i in docs)
            {
                // Cached IDs are taken from memory through the indexer, and the rest are collected
                // so they can be fetched in one aggregate server call.
                if (Contains(userID, i))
                {
                    docsToAggregate.Add(this[new DoubleKey(userID,i)]);
                } else
                {
                    docsNeedToLoad.IDS.AddIDSRow(i, 0);
                }
            }
            //wvery each is cached. join docs
            if (docsNeedToLoad.IDS.Count > 0)
            {
                try
                {

                    //join client- server operation
                    retVal = ClientProxy.Instance.SearchesAPI.AggregateSearchResults(userID, docsNeedToLoad);
                } catch(Exception exc)
                {
                    // A failed aggregate call is published and replaced by an empty dataset below,
                    // so the cached documents are still returned.
                    retVal = null;
                    ExceptionHandler.Instance.Publish(exc, Messages.Errors.DocDownloadFailed);
                }
            }
            if(retVal == null)
            {
                retVal = new CDocDataSet();
            }
            foreach(CDocDataSet ds in docsToAggregate)
            {
                var user = ds.Docs[0].UsersRowByUsersDocs;
                // A user row is loaded only if its PrincipalID is not present yet, so documents
                // sharing an owner add one Users row. Each cached dataset needs a first Docs row
                // with a related Users row.
                if (retVal.Users.FindByPrincipalID(user.PrincipalID)== null)
                {
                    retVal.Users.LoadDataRow(user.ItemArray, true);
                }
                // Only the first Docs row of each cached dataset is copied, loaded as unchanged
                // through LoadDataRow.
                retVal.Docs.LoadDataRow(ds.Docs[0].ItemArray, true);
            }
            return retVal;
        }

        public void RemoveItem(long userID, long docID)
        {
            RemoveCachedItem(new DoubleKey(userID, docID));
        }

        /// <summary>
        /// Each ID row's TStamp is raised to the newest timestamp seen in memory or host storage,
        /// and the newer dataset is returned under its ID. Host storage is checked second, so it
        /// wins when newer. For example, a row at 5 with memory at 7 and host at 9 ends at 9 and
        /// returns the host copy. Rows found in neither place get TStamp 0.
        /// </summary>
        public Dictionary<long, CDocDataSet> GetUpdatedDocuments(Int64 userID, EntityIDDataSet currentDocs)
        {
            var retVal = new Dictionary<long, CDocDataSet>(); 
            foreach (EntityIDDataSet.IDSRow idr in currentDocs.IDS.Rows)
            {
                bool found = false;
                var entityID = idr.EntityID;
                if(Contains(userID, entityID))
                {
                    // GetDocument goes through GetObject, so an expired memory entry may be
                    // replaced from host storage or a download before its timestamp is read.
                    var serviceDoc =  GetDocument(userID,entityID);
                    var cacheTimeStamp = serviceDoc.Docs[0].TStamp;

                    if (cacheTimeStamp > idr.TStamp)
                    {
                        idr.TStamp = cacheTimeStamp;
                        retVal[entityID] = serviceDoc;
                    }
                    found = true;
                }
                //test if we have this document in HostStorage
                var key = new DoubleKey(userID, entityID);
                if (ExistsInAlternateStorage(key))
                {
                    var hostDoc = this.GetItemFromAlternateStorage(key);
                    if (hostDoc != null)
                    {
                        var hostTimeStamp = hostDoc.Docs[0].TStamp;
                        if (hostTimeStamp > idr.TStamp)
                        {
                            idr.TStamp = hostTimeStamp;
                            retVal[entityID] = hostDoc;
                        }
                    }
                    found = true;
                } 
                if (!found)
                {
                    idr.TStamp = 0;
                }
            }
            return retVal;
        }
        #endregion

    }
}
