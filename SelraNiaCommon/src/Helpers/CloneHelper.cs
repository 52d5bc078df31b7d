/*
 * Clones a list of document items and rebuilds the parent and child links between the clones.
 * GetClonedData first clones each kept item through CloneAllItems, recording old-to-new document
 * ids and item guids. RestoreRelations then walks the originals again, pairs each kept original
 * with its clone by position, and re-links children and parents through the id map. One
 * DuplicateDocFactory is created lazily and shared across calls. ActivateExitPoint lets loaded
 * duplicate-event modules adjust a duplicated item's dataset, then accepts or rejects its pending
 * changes according to the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

using SelraNia.Common.DocFactory;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.Helpers
{
	public static class CloneHelper
	{
		/// <summary>
		/// Created on the first CloneItem call and reused by every later call, so all clones come
		/// from one factory instance.
		/// </summary>
		private static DuplicateDocFactory _docDuplicationHelper = null;

		/// <summary>
		/// Safe brief clone of docs + dependants
		/// </summary>
		public static ClonedData GetClonedData(List<DocumentItem> oldData, long userId, bool evaluateDynamicFields)
		{
			if (oldData == null) {
				throw new ArgumentNullException("oldData");
			}

			if (oldData.Count == 0) {
				throw new ArgumentException("oldData argument must not be empty.", "oldData");
			}

			// All the clonedItems
			List<DocumentItem> clonedItems = new List<DocumentItem>();

			// Mapping of old object ids to new cloned object ids (oldID, newID)
			Dictionary<long, long> idMapping = new Dictionary<long, long>();

			// Mapping of old random guid to new cloned guid (oldGUID, newGUID)
			Dictionary<string, string> guidMapping = new Dictionary<string, string>();

			// Clone all the items, mapping all relations in the process
			CloneAllItems(oldData, userId, clonedItems, idMapping, guidMapping, evaluateDynamicFields);

			// Fix all references and relations
			RestoreRelations(oldData, clonedItems, idMapping);

			// Only the clones and the guid map leave this method; the id map is used solely for
			// relinking.
			ClonedData newClone = new ClonedData(clonedItems, guidMapping);
			return newClone;
		}

		private static void RestoreRelations(List<DocumentItem> oldItems, List<DocumentItem> clonedItems, Dictionary<long, long> idMapping)
		{
			if (oldItems == null)
				return;

			// idx points into clonedItems and advances only for items that pass the same filter
			// CloneAllItems uses, so each kept original lines up with its clone. Example:
			// originals [Meeting, deleted sub, sub] give clones [M', S']; at i=2 the sub pairs
			// with idx=1.
			int idx = 0;
			for (int i = 0; i < oldItems.Count; i++)
			{
				// remember that old items includes deleted items
				if (oldItems[i].ItemType == DocTypeEnum.Meeting || oldItems[i].Status != DocumentItemStatus.Deleted)
				{
					// Runs only after every item is cloned, because child and parent lookups need
					// the full id map and the complete clonedItems list.
					UpdateSubItemsByMapping(clonedItems, clonedItems[idx].Datasource, oldItems[i].Datasource, idMapping);
					UpdateParentItemsByMapping(clonedItems, clonedItems[idx].Datasource, oldItems[i].Datasource, idMapping);
					idx++;
				}
			}
		}

		/// <summary>
		/// Retrieves all the undelying datasets from the ducumentItems.
		/// The method assumes that the document items contains clones and not the actual datasets.
		/// </summary>
		/// <param name="DocumentItems"></param>
		/// <returns></returns>
		private static CDocDataSet[] getUnderlyingDataSets(List<DocumentItem> DocumentItems)
		{
			List<CDocDataSet> resultSet = new List<CDocDataSet>();
			// Deleted items are left out, so exit-point modules only see live datasets.
			for (int dsIndex = 0; dsIndex < DocumentItems.Count; dsIndex++)
			{
				if (DocumentItems[dsIndex].Status != DocumentItemStatus.Deleted)
				{
					resultSet.Add(DocumentItems[dsIndex].Datasource);
				}
			}

			return resultSet.ToArray();
		}

		/// <summary>
		/// Raises the exit ouint for the OnDuplicateItem purpose
		/// </summary>
		/// <param name="DocumentItems"></param>
		/// <param name="item"></param>
		/// <param name="newSubItem"></param>
		private static void ActivateExitPoint(List<DocumentItem> DocumentItems, DocumentItem item, DocumentItem newSubItem)
		{
			Stopwatch watch = new Stopwatch();
			// Modules are loaded again on every call, and each one runs against the same new item
			// in turn.
			IList<IExitPointModule<ISubItemDuplicateEvents>> exitPointModules = ExitPointsManager.Instance.LoadModules<ISubItemDuplicateEvents>();
			watch.Start();
			foreach (IExitPointModule<ISubItemDuplicateEvents> duplicateMeetingExitPointModule in exitPointModules)
			{
				IExitPointResult<DataSet> exitPointResult;
				CDocDataSet newSubItemDS = newSubItem.Datasource;
				try
				{
					// The dataset is passed by ref, so a module may replace it. If a module
					// throws, the loop moves on and that module's changes are neither accepted nor
					// rejected.
					exitPointResult = duplicateMeetingExitPointModule.Instance.OnDuplicateItem(item.Datasource, ref newSubItemDS, getUnderlyingDataSets(DocumentItems));
				}
				catch (Exception)
				{
					continue;
				}
				// Canceled and a null result roll back pending changes, while Modified and
				// Unhandled commit them. Any other status leaves the changes pending.
				if (exitPointResult != null)
				{
					if (exitPointResult.Status == ExitPointStatus.Canceled)
					{
						newSubItemDS.RejectChanges();
					}
					if (exitPointResult.Status == ExitPointStatus.Modified)
					{
						newSubItemDS.AcceptChanges();
					}
					if (exitPointResult.Status == ExitPointStatus.Unhandled)
					{
						newSubItemDS.AcceptChanges();
					}
				}
				else
				{
					newSubItemDS.RejectChanges();
				}
			}
			watch.Stop();
		}

		private static void CloneAllItems(List<DocumentItem> oldItems, long userId, List<DocumentItem> clonedItems, Dictionary<long, long> idMapping, Dictionary<string, string> gudsMapping, bool evaluateDynamicFields)
		{
			bool typeConverted = false;
			foreach (DocumentItem item in oldItems)
			{
				// Meetings are cloned even when marked deleted, but other items are cloned only
				// when not deleted. RestoreRelations depends on this exact filter.
				if (item.ItemType == DocTypeEnum.Meeting || item.Status != DocumentItemStatus.Deleted)
				{
					bool isSubItem = (item.ItemType != DocTypeEnum.Meeting);
					// typeConverted is overwritten on each iteration and never read here.
					CloneItem(userId, clonedItems, idMapping, gudsMapping, item, evaluateDynamicFields, out typeConverted, isSubItem);
				}
			}
		}

		private static void CloneItem(long userId, List<DocumentItem> clonedItems, Dictionary<long, long> idMapping, Dictionary<string, string> gudsMapping, DocumentItem item, bool evaluateDynamicFields, out bool typeConverted, bool isSubItem)
		{
			typeConverted = false;
			// Cloning the old item
			CDocDataSet dds = item.Datasource;
			
			
            if (_docDuplicationHelper == null)
            {
                _docDuplicationHelper = new DuplicateDocFactory();
            }
            // Type converted is always FALSE!
            CDocDataSet clonedDocItem = _docDuplicationHelper.Duplicate(userId, dds, true, false, false, false, isSubItem);
            


			// Checking the duplicate mapping table
			while (idMapping.ContainsValue(clonedDocItem.PrimaryDoc.DocID))
			{
				clonedDocItem.PrimaryDoc.DocID = --clonedDocItem.PrimaryDoc.DocID;
				clonedDocItem.AcceptChanges();
			}
			// Creating an item considering the ClonedDataset
			DocumentItem newSubItem = new DocumentItem(clonedDocItem);

			newSubItem.Status = DocumentItemStatus.Dirty;
			newSubItem.FormatPath = item.FormatPath;

			// Adding the item to clonedItems list
			// @[Permanent Item]
			clonedItems.Add(newSubItem);
			// Mapping relations
			gudsMapping.Add(item.ItemGuid, clonedDocItem.PrimaryDoc.Reference);
			// @[Permanent Item]
			idMapping.Add(item.ItemID, clonedDocItem.PrimaryDoc.DocID);
		}

		private static void UpdateSubItemsByMapping(List<DocumentItem> clonedItems, CDocDataSet newItem, CDocDataSet oldItem, Dictionary<long, long> idMapping)
		{
			// Child links are read from the original dataset. Only children that were cloned in
			// this batch are re-linked; others are silently dropped.
			CDocDataSet.DocsRow[] docRows = oldItem.GetChildDocRows();
			if (docRows.Length < 1)
				return;
			foreach (CDocDataSet.DocsRow childRow in docRows)
			{
				if (childRow.RowState != System.Data.DataRowState.Deleted)
				{
					CheckAndAddChildItemInDocument(clonedItems, newItem, idMapping, childRow);
				}
			}
		}

		private static void CheckAndAddChildItemInDocument(List<DocumentItem> clonedItems, CDocDataSet newItem, Dictionary<long, long> idMapping, CDocDataSet.DocsRow childRow)
		{
			if (idMapping.ContainsKey(childRow.DocID))
			{
				// Looks up the clone by its new id in the cloned list.
				CDocDataSet child = CDocHelper.FindDocInList(clonedItems, idMapping[childRow.DocID]);
				if (child == null)
					throw new ArgumentNullException("CDocDataSet appears in idMapping and not in clonedItemsList");
				newItem.AddDocChild(child);
			}
		}

		private static void UpdateParentItemsByMapping(List<DocumentItem> clonedItems, CDocDataSet newItem, CDocDataSet oldItem, Dictionary<long, long> idMapping)
		{
			if (oldItem.DocParents.Count < 1)
				return;
			// Parents outside the cloned batch have no mapping and are skipped in
			// CheckAndAddParentItemInDocument.
			foreach (CDocDataSet.DocParentsRow parentRow in oldItem.DocParents)
			{
				if (parentRow.RowState != System.Data.DataRowState.Deleted)
				{
					CheckAndAddParentItemInDocument(clonedItems, newItem, idMapping, parentRow);
				}
			}
		}

		private static void CheckAndAddParentItemInDocument(List<DocumentItem> clonedItems, CDocDataSet newItem, Dictionary<long, long> idMapping, CDocDataSet.DocParentsRow oldParentRow)
		{
			if (idMapping.ContainsKey(oldParentRow.ParentID))
			{
				CDocDataSet parent = CDocHelper.FindDocInList(clonedItems, idMapping[oldParentRow.ParentID]);
				if (parent == null)
					throw new ArgumentNullException("Parent item does not appear in document clonedItems");
				// The original row's CanView flag is carried over to the new parent link.
				newItem.AddDocParent(parent, oldParentRow.CanView);
			}
		}
	}
}
