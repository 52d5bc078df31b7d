/*
 * Finds which of a document's items have changed on the server and fetches fresh CDocDataSet
 * copies of them. GetUpdates builds a list of the document's item IDs and timestamps in
 * GetItemsForDocumentRefresh, sends it to the server's UpdateTimestamps call, and splits the rows
 * that come back into positive IDs and GUIDs. Those two arrays go to GetUpdatedCDocsFromServer,
 * which uses the entity API when any GUID is present and the cache otherwise.
 * GetUpdatedCDocsFromCache reads cached objects by ID only.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;

namespace SelraNia.Document.Logic.Helpers
{
    /// <summary>
    /// Provides access to the server to get updates for objects
    /// that are represented as <see cref="CDocDataSet"/>s.
    /// </summary>
    public class UpdateFetcher
    {
        /// <summary>
        /// Gets the updated Client Docs from the server.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns></returns>
        public List<CDocDataSet> GetUpdates(DocumentLogic document, bool useDetailsTimeStamp)
        {
            // This also refreshes the document's item statuses, so the deleted-item filter below
            // sees current values.
            EntityNameDataSet dataSetOfNotLoadedObjects = GetItemsForDocumentRefresh(document, useDetailsTimeStamp);
            EntityNameDataSet itemsThatNeedToBeUpdated = null;
            if (dataSetOfNotLoadedObjects.List.Count > 0)
            {
                // The server is called only when at least one item was collected; with an empty
                // document the method returns an empty list.
                itemsThatNeedToBeUpdated = ABClientAPI.IpcProxy.EntityAPI.UpdateTimestamps(document.UserID, dataSetOfNotLoadedObjects, useDetailsTimeStamp);
            }
            if (itemsThatNeedToBeUpdated != null && itemsThatNeedToBeUpdated.List.Count > 0)
            {
                List<long> ids = new List<long>();
                List<string> guids = new List<string>();
                foreach (EntityNameDataSet.ListRow resultRow in itemsThatNeedToBeUpdated.List)
                {
                    try
                    {
                        string filterString = dataSetOfNotLoadedObjects.List.EntityIDColumn.ColumnName + " = " + resultRow.EntityID;
                        // Select throws if the server returns an ID that is not in the local list;
                        // the catch below logs it and skips that row.
                        Int32 currentTimeStamp = ((EntityNameDataSet.ListRow[])dataSetOfNotLoadedObjects.List.Select(filterString))[0].TStamp;
                        // A positive EntityID marks an item the server already knows by ID.
                        // Otherwise the row's Name is used as its GUID. For example, rows with IDs
                        // 12 and 0 put 12 into ids and the second row's Name into guids.
                        if (resultRow.EntityID > 0)
                            ids.Add(resultRow.EntityID);
                        else
                        {
                            guids.Add(resultRow.Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("Couldn't get timestamp for id " + resultRow.EntityID, ex);
                        continue;
                    }
                }
                Log.ClientLog.DebugFormat("{0} out of {1} items need to be updated", ids.Count + guids.Count, itemsThatNeedToBeUpdated.List.Count);
                // If every row failed or none came back, no fetch is made and an empty list is
                // returned.
                if (ids.Count + guids.Count > 0)
                {
                    CDocDataSet[] updatedCdocs = GetUpdatedCDocsFromServer(document.UserID, guids.ToArray(), ids.ToArray());
                    if (updatedCdocs != null)
                        return new List<CDocDataSet>(updatedCdocs);
                }
            }
            return new List<CDocDataSet>();
        }

        /// <summary>
        /// Gets all items (through their IDs) that needs to be refreshed.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns></returns>
        private static EntityNameDataSet GetItemsForDocumentRefresh(DocumentLogic document, bool useDetailsTimestamp)
        {
            EntityNameDataSet dataSetOfNotLoadedObjects = new EntityNameDataSet();
            document.UpdateItemStatuses();

            foreach (var currentItem in document.DocExtender.DocVariableFacade.DocData.DocumentItems)
            {
                // Items of type Document are kept even when deleted; other items are kept only if
                // their status is not Deleted.
                if (currentItem.ItemType == DocTypeEnum.Document || currentItem.Status != DocumentItemStatus.Deleted)
                {
                    int timeStamp = 0;
                    // The timestamp stays 0 unless details timestamps were requested and the
                    // primary doc has one.
                    if (useDetailsTimestamp && !currentItem.Datasource.PrimaryDoc.IsDetailsTStampNull())
                    {
                        timeStamp = currentItem.Datasource.PrimaryDoc.DetailsTStamp;
                    }
                    dataSetOfNotLoadedObjects.List.AddListRow(currentItem.ItemID, timeStamp, currentItem.ItemGuid);
                }
            }

            return dataSetOfNotLoadedObjects;
        }

        /// <summary>
        /// Gets the updated c docs from server in case the object on the server is newer than the locally cached object.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="guids">The guids.</param>
        /// <param name="ids">The ids.</param>
        /// <returns></returns>
        public static CDocDataSet[] GetUpdatedCDocsFromServer(long userID, string[] guids, long[] ids)
        {
            // A userID of zero or less is rejected before any empty-input shortcut.
            if (userID <= 0)
            {
                throw new ArgumentOutOfRangeException("userID", userID, "UserID must be a positive number");
            }
            if (guids == null || guids.Length == 0)
            {
                if (ids == null || ids.Length == 0)
                {
                    return new CDocDataSet[0];
                }
            }

            // Any GUID sends the whole request, IDs included, to the entity API. With no GUIDs and
            // IDs such as [5, 7], the objects are loaded through the cache's forced-load call
            // instead.
            if (guids != null && guids.Length > 0)
            {
                return ABClientAPI.IpcProxy.EntityAPI.GetClientDocsEx(userID, guids, ids);
            }
            return ABClientAPI.IpcProxy.CacheAPI.GetObjectForcefully<CDocDataSet>(userID, ids);
        }

        /// <summary>
        /// Gets the updated c docs from cache.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="ids">The ids.</param>
        /// <returns></returns>
        public static CDocDataSet[] GetUpdatedCDocsFromCache(long userID, long[] ids)
        {
            if (userID <= 0)
            {
                throw new ArgumentOutOfRangeException("userID", userID, "UserID must be a positive number");
            }
            // A null or empty ID array returns an empty array without calling the cache.
            if (ids == null || ids.Length == 0)
            {
                return new CDocDataSet[0];
            }

            return ABClientAPI.IpcProxy.CacheAPI.GetObjects<CDocDataSet>(userID, ids);
        }


    }
}
