/*
 * Clones a list of document items and rebuilds the links between the clones. GetClonedData runs in
 * two passes. First, CloneAllItems duplicates each kept item through the duplication helper and
 * records old-to-new IDs and pairs each item GUID with the clone's reference. Then
 * RestoreRelations walks the old items again and, for each child or parent row whose target was
 * also cloned, adds the matching link between the clones. When a duplicate reports a type
 * conversion, the sub-item exit-point plug-ins can adjust the new copy, and a single information
 * box is shown at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Helpers;
using SelraNia.Common.Meeting;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using System.Linq;
using Messages = SelraNia.Shared.Resources.Messages;


namespace SelraNia.Client.Logic.Document
{
    public static class CloneHelper
    {

        #region Attributes
        /// <summary>
        /// Filled with DocDuplicationHelper.Instance on the first CloneItem call and reused for
        /// every later call.
        /// </summary>
        private static IDocDuplcationHelper _docDuplicationHelper = null;
        #endregion

        #region Public Methods

        public static ClonedData GetClonedData(List<DocumentItem> oldData, long userId, bool evaluateDynamicFields)
        {
            return GetClonedData(oldData, userId, evaluateDynamicFields, new DuplicateResult());
        }


        /// <summary>
        /// Null or empty input throws. Every item must be cloned before RestoreRelations runs,
        /// because a link can be added only when both ends exist in clonedItems and in idMapping.
        /// </summary>
        public static ClonedData GetClonedData(List<DocumentItem> oldData, long userId, bool evaluateDynamicFields, DuplicateResult duplicateResult)
        {
            if (oldData == null)
                throw new ArgumentNullException("oldData");
            if (oldData.Count == 0)
                throw new ArgumentException("oldData argument must not be empty.", "oldData");

            List<DocumentItem> clonedItem = new List<DocumentItem>();
            Dictionary<long, long> idMapping = new Dictionary<long, long>();
            Dictionary<string, string> guidMapping = new Dictionary<string, string>();
            CloneAllItems(oldData, userId, clonedItem, idMapping, guidMapping, evaluateDynamicFields, duplicateResult);
            RestoreRelations(oldData, clonedItem, idMapping, duplicateResult);
            return new ClonedData(clonedItem, guidMapping);
        }

        #endregion

        #region Restore Relations
        private static void RestoreRelations(List<DocumentItem> oldItems, List<DocumentItem> clonedItems, Dictionary<long, long> idMapping, DuplicateResult duplicateResult)
        {
            if (oldItems == null)
                return;

            // x walks all old items while i walks clonedItems. i advances only for old items that
            // pass the same open-task and not-deleted checks, so the pairing assumes clonedItems
            // holds their clones in the same order. For example, with old items A (deleted task),
            // B and C, B pairs with clonedItems[0] and C with clonedItems[1].
            int i = 0;
            for (int x = 0; x < oldItems.Count; x++)
            {
                // When an active DuplicateResult asks for open sub-items only, closed tasks were
                // never cloned, so they are skipped here without advancing i.
                if (duplicateResult.IsActive && duplicateResult.SubItems == SubItemsEnum.Open && !CDocManager.TaskIsOpen(oldItems[x].Datasource))
                {
                    continue;
                }

                if (oldItems[x].Status != DocumentItemStatus.Deleted)
                {
                    UpdateSubItemsByMapping(clonedItems, clonedItems[i].Datasource, oldItems[x].Datasource, idMapping);
                    UpdateParentItemsByMapping(clonedItems, clonedItems[i].Datasource, oldItems[x].Datasource, idMapping);
                    ++i;
                }
            }
        }
        #endregion



        #region Activate Post_Xx_SubItem_Duplicate

        /// <summary>
        /// Returns the datasets of the old items that are not marked deleted; it is rebuilt for
        /// each plug-in call.
        /// </summary>
        private static CDocDataSet[] getUnderlyingDataSets(List<DocumentItem> DocumentItems) 
        {
            List<CDocDataSet> items = new List<CDocDataSet>();
            for (int i = 0; i < DocumentItems.Count; i++) 
            {
                if (DocumentItems[i].Status != DocumentItemStatus.Deleted)
                {
                    items.Add(DocumentItems[i].Datasource);
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// Loads every ISubItemDuplicateEvents module and passes each one the source item, the new
        /// copy by reference and the surviving old datasets. A module that throws is reported
        /// through ExitPointsAssistant and skipped, so one failing plug-in does not stop the rest.
        /// The stopwatch starts after loading, so the traced timing covers only the calls.
        /// </summary>
        private static void ActivateExitPoint(List<DocumentItem> DocumentItems,DocumentItem item, DocumentItem newSubItem) 
        {
            Stopwatch timer = new Stopwatch();
            var exitPointModulesInstanceList = ExitPointsManager.Instance.LoadModules<ISubItemDuplicateEvents>();
            timer.Start();

            foreach (var module in exitPointModulesInstanceList)
            {
                // doc starts as the new sub-item's dataset for each module; a module may replace
                // it through ref, and the accept or reject below applies to whatever doc then
                // holds.
                IExitPointResult<DataSet> result; CDocDataSet doc = newSubItem.Datasource;
                try{ result = module.Instance.OnDuplicateItem(item.Datasource, ref doc, getUnderlyingDataSets(DocumentItems));}
                catch (Exception exception){ExitPointsAssistant.HadleExitPointError(module, exception);continue;}

                ExitPointsAssistant.TraceExitPointResult(module, result);

                // Cancel or a null result rolls back that plug-in's changes to the copy; Accepted and
                // Modified keep them.
                if (result != null && result.Status == ExitPointStatus.Canceled) { doc.RejectChanges() ;}
                if (result != null && result.Status == ExitPointStatus.Modified) { doc.AcceptChanges();} 
                if (result != null && result.Status == ExitPointStatus.Accepted) { doc.AcceptChanges();} 
                if (result == null) { doc.RejectChanges(); }
            }
            timer.Stop();
            ExitPointsAssistant.TraceExitPointTiming(exitPointModulesInstanceList, timer.ElapsedMilliseconds);
        }
        #endregion
        #region Clones Items

        private static void CloneAllItems(List<DocumentItem> oldItems, long userId,
            List<DocumentItem> clonedItems, Dictionary<long, long> idMapping,
            Dictionary<string, string> gudsMapping, bool evaluateDynamicFields, DuplicateResult duplicateResult)
        {
            // Records whether any clone reported a converted type, so the information box appears
            // once after the loop instead of once per item.
            bool typeConverted = false;
            foreach (DocumentItem item in oldItems)
            {
                // Meeting documents are always cloned, even when marked for deletion; other items are
                // cloned only when not marked for deletion.
                if (item.ItemType == DocTypeEnum.Meeting || item.Status != DocumentItemStatus.Deleted)
                {
                    // Every non-meeting item is passed to the duplicator as a sub-item.
                    bool isSubItem = (item.ItemType != DocTypeEnum.Meeting);
                    bool returnSubItem;
                    CloneItem(userId, clonedItems, idMapping, gudsMapping, item, evaluateDynamicFields, out returnSubItem, isSubItem, duplicateResult);
                    if (returnSubItem)
                    {
                        typeConverted = true;
                        // CloneItem adds a clone whenever it reports a conversion, so the last
                        // entry is the clone of this item.
                        if (clonedItems.Count > 0)
                        {
                            ActivateExitPoint(oldItems, item, clonedItems[clonedItems.Count - 1]);
                        }
                    }
                }
            }
            if (typeConverted)
            {
                LocalizedMessageBox.Show(Messages.Information.DuplicateDocumentTypesConverted,
                    Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Clones only when duplication settings are inactive, all sub-items are wanted, or the
        /// task is open; otherwise nothing is added and typeConverted is false. Both maps use Add,
        /// so an old item ID or GUID that appears twice throws ArgumentException.
        /// </summary>
        private static void CloneItem(long userId, List<DocumentItem> clonedItems, Dictionary<long, long> idMapping,
            Dictionary<string, string> gudsMapping, DocumentItem item, bool evaluateDynamicFields, out bool typeConverted, bool isSubItem, DuplicateResult duplicateResult)
        {
            if (_docDuplicationHelper == null)
            {
                _docDuplicationHelper = Helpers.DocDuplicationHelper.Instance;
            }

            if (!duplicateResult.IsActive || duplicateResult.SubItems == SubItemsEnum.All || CDocManager.TaskIsOpen(item))
            {
                CDocDataSet newDoc = _docDuplicationHelper.Duplicate(
                                                                    userId, item.Datasource, true, false, false, 
                                                                    evaluateDynamicFields, out typeConverted, 
                                                                    false, isSubItem);

                DocumentItem prop = new DocumentItem(newDoc);
                prop.Status = DocumentItemStatus.Dirty;
                prop.FormatPath = item.FormatPath;

                clonedItems.Add(prop);
                gudsMapping.Add(item.ItemGuid, newDoc.PrimaryDoc.Reference);
                idMapping.Add(item.ItemID, newDoc.PrimaryDoc.DocID);
            }
            else
            {
                typeConverted = false;
            }
        }

        #endregion

        #region Update Item's Subitems

        /// <summary>
        /// For each live child row of the old item, links the new item to the clone of that child,
        /// when a clone exists.
        /// </summary>
        private static void UpdateSubItemsByMapping(List<DocumentItem> clonedItems, CDocDataSet newItem,
                                                CDocDataSet oldItem, Dictionary<long, long> idMapping)
        {
            //get subitems
            CDocDataSet.DocsRow[] rows = oldItem.GetChildDocRows();

            //if no subitems exist, return
            if (rows.Length < 1)
                return;

            foreach (CDocDataSet.DocsRow docsRow in rows)
            {
                if (docsRow.RowState != DataRowState.Deleted)
                {
                    CheckAndAddChildItemInDocument(clonedItems, newItem, idMapping, docsRow);
                }
            }
        }

        /// <summary>
        /// Children that were not cloned are left out without notice. A child found in idMapping
        /// but missing from clonedItems throws, because CloneItem fills the two together.
        /// </summary>
        private static void CheckAndAddChildItemInDocument(List<DocumentItem> clonedItems, CDocDataSet newItem, Dictionary<long, long> idMapping, CDocDataSet.DocsRow childRow)
        {
            if (idMapping.ContainsKey(childRow.DocID))
            {
                CDocDataSet subItemDataset = CDocHelper.FindDocInList(clonedItems, idMapping[childRow.DocID]);
                if (subItemDataset == null)
                    throw new ArgumentNullException("CDocDataSet appears in idMapping and not in clonedItemsList");

                newItem.AddDocChild(subItemDataset);
            }
        }
        #endregion

        #region Update Item's Parent Items

        /// <summary>
        /// Mirrors the child pass for parent rows, so the parent side is restored from each item's
        /// own parent rows. Rows marked deleted are ignored, and parents that were not cloned are
        /// not linked.
        /// </summary>
        private static void UpdateParentItemsByMapping(List<DocumentItem> clonedItems, CDocDataSet newItem, CDocDataSet oldItem, Dictionary<long, long> idMapping)
        {
            if (oldItem.DocParents.Count < 1)
                return;

            foreach (CDocDataSet.DocParentsRow row in oldItem.DocParents)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    CheckAndAddParentItemInDocument(clonedItems, newItem, idMapping, row);
                }
            }
        }

        private static void CheckAndAddParentItemInDocument(List<DocumentItem> clonedItems, CDocDataSet newItem, Dictionary<long, long> idMapping, CDocDataSet.DocParentsRow oldParentRow)
        {
            if (idMapping.ContainsKey(oldParentRow.ParentID))
            {
                CDocDataSet documentInClonedItems = CDocHelper.FindDocInList(clonedItems, idMapping[oldParentRow.ParentID]);
                if (documentInClonedItems == null)
                    throw new ArgumentNullException("Parent item does not appear in document clonedItems");

                // The old row's CanView value is passed on, so the clone's parent link keeps the
                // same view setting.
                newItem.AddDocParent(documentInClonedItems, oldParentRow.CanView);
            }
        }
        #endregion
    }


    /// <summary>
    /// Holds the result of GetClonedData: the cloned items in cloning order, and a map from each
    /// source item's GUID to the clone's Reference value.
    /// </summary>
    public class ClonedData
    {
        #region Members
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<DocumentItem> _docItemList;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, string> _guidMapping;
        #endregion

        #region Properties
        public List<DocumentItem> DocItemList
        { 
            [DebuggerNonUserCode] get{ return _docItemList; } 
            [DebuggerNonUserCode] set { _docItemList = value; }
        }
        
        public Dictionary<string, string> GuidMapping
        { 
            [DebuggerNonUserCode] get{ return _guidMapping; } 
            [DebuggerNonUserCode] set{ _guidMapping = value; }
        }
        #endregion      

        #region Public methods
        public ClonedData(List<DocumentItem> docData,Dictionary<string,string> guids)
        {
            _docItemList = docData;
            _guidMapping = guids; 
        }
        #endregion
    }
}
