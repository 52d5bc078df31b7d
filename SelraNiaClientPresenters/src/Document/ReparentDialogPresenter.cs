/*
 * Builds a tree of documents for a reparent dialog and, on confirm, writes the edited tree back as
 * parent and child rows in each document's data set. The constructor indexes the given documents
 * by item ID, registers the Confirm handler and builds the tree. The Meeting-type document becomes
 * the single root, the others nest by their child rows, and only top-most ones sit directly under
 * the root. On confirm the tree is walked depth-first: for each node, unmatched parent and child
 * rows are deleted, new ones are added, and any changed document is marked Dirty. The ID
 * dictionary is shared throughout and limits edits to documents shown in the dialog.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Meeting;

using SelraNia.Client.Common.View;
using SelraNia.Client.Process.Proxy;


namespace SelraNia.Client.Presenters.Document
{
    public class ReparentDialogPresenter
    {
        private IReparentDialog m_dialog = null;

        private ReparentDialogData m_datasource = null;

        /// <summary>
        /// Keyed by ItemID. In the public constructor it is replaced by GetDocsDictionary, which
        /// throws if two documents share an ItemID.
        /// </summary>
        private Dictionary<long, DocumentItem> m_docsDictionary = new Dictionary<long, DocumentItem>();
            
        /// <summary>
        /// Only the field initializers run here: no dialog is set, no handler is registered and no
        /// tree is built.
        /// </summary>
        internal ReparentDialogPresenter()
        {
        }

        public ReparentDialogPresenter(long userID, List<DocumentItem> docs, IReparentDialog dialog)
        {
            m_docsDictionary = GetDocsDictionary(docs);
            m_dialog         = dialog;
            
            if (docs.Count > 0)
            {
                DocumentItem docItem = docs[0];
                // Disabled is set only from the first document: it must be in a LinearProgress
                // flow, have a positive ItemID, and its cached data set's primary doc must not be
                // Active. An empty list leaves Disabled false.
                Disabled = docItem.Datasource.FlowType == FlowType.LinearProgress && docItem.ItemID > 0 && !(ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID,docItem.ItemID).PrimaryDoc.Status == (int)StatusEnum.Active);
            }
            
            // The Confirm handler is wired before LoadData hands the tree to the dialog.
            RegisterEvents();
            LoadData();
            
        }

        public bool Disabled { get; set; }

        #region Dialog Methods

        private void RegisterEvents()
        {
            m_dialog.Confirm += m_dialog_Confirm;
        }

        private void LoadData()
        {                 
            List<ReparentDialogData> data = new List<ReparentDialogData>();
            Dictionary<long, ReparentDialogData> addedDocs = new Dictionary<long, ReparentDialogData>();
            DocumentItem headerDoc = null;

            foreach (DocumentItem doc in m_docsDictionary.Values)
            {
                // The Meeting-type document is kept aside as the header and is not placed in the
                // tree as a regular node. If several exist, the last one enumerated is used.
                if (doc.ItemType == DocTypeEnum.Meeting)
                {
                    headerDoc = doc;                    
                    continue;
                }
                
                // Each remaining document is offered as a top-level node. AddDocToData pulls in
                // its children and demotes documents that turn out to be someone's child.
                AddDocToData(doc, false, data, addedDocs);
            }
                        
            // The list must contain a Meeting document, because its subject and ItemID form the
            // root node that the dialog receives as a one-element list.
            string subject = GetDocumentSubject(headerDoc);
            m_datasource = new ReparentDialogData(headerDoc.ItemID, subject);
            m_datasource.Children.AddRange(data);

            m_dialog.SetDataSource(new List<ReparentDialogData>(new ReparentDialogData[] { m_datasource }));

            addedDocs.Clear();
            addedDocs = null;
        }

        /// <summary>
        /// Returns the single node for a document and creates it on first visit. Example with A
        /// having child B: if B is visited first, it enters the top list, and A's recursion into B
        /// (isChild true) removes it again. If A is visited first, B is created as a child and
        /// never enters the top list, and B's later top-level visit just returns the existing node.
        /// Either way B ends up only under A.
        /// </summary>
        private ReparentDialogData AddDocToData(DocumentItem doc, bool isChild, List<ReparentDialogData> data, Dictionary<long, ReparentDialogData> addedDocs)
        {
            //check whether the parent or child have been added and has not already been added
            //if not then create it and add it to the collection
            if (!addedDocs.ContainsKey(doc.ItemID))
            {
                string subject = GetItemSubject(doc);
                ReparentDialogData docData = new ReparentDialogData(doc.ItemID, subject);

                //get and go through all children (Docs table children!!!)
                CDocDataSet.DocsRow[] childRows = doc.Datasource.GetChildDocRows();

                if (childRows != null && childRows.Length != 0)
                {
                    foreach (CDocDataSet.DocsRow row in childRows)
                    {
                        // Child rows already marked Deleted, and children not passed to this
                        // dialog, are left out of the tree.
                        if (row.RowState != DataRowState.Deleted && m_docsDictionary.ContainsKey(row.DocID))
                        {
                            ReparentDialogData cData = AddDocToData(m_docsDictionary[row.DocID], true, data, addedDocs);
                            docData.Children.Add(cData);
                        }
                    }
                }

                //Add Document to List but only if it is a parent (top most) Document
                if(!isChild)
                {
                    data.Add(docData);
                }
                // The node is recorded only after its children are processed, then returned so
                // that a caller can attach it under its parent.
                addedDocs.Add(docData.ID, docData);
                return docData;
            }
            else
            {
                //if the document has been added, then just return existing document
                //if the document is a child then remove it from the top most list!!
                ReparentDialogData docData = addedDocs[doc.ItemID];
                if (isChild)
                {
                    data.Remove(docData);
                }
                return docData;
            }
        }

        /// <summary>
        /// return sequence header subject for the Reparent Dialog
        /// </summary>
        /// <param name="headerDoc"></param>
        /// <returns></returns>
        private static string GetDocumentSubject(DocumentItem headerDoc)
        {
            // For the header, the Meeting type caption is the fallback when no subject is set.
            return GetDocSubject(headerDoc, Shared.Resources.Enums.DocTypeEnum.Meeting );
        }

        /// <summary>
        /// return Item subject for the Reparent Dialog
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static string GetItemSubject(DocumentItem doc)
        {
            return GetDocSubject(doc, Shared.Resources.Captions.Untitled);
        }

        /// <summary>
        /// method to compose subject string which is shown on the Reparent Dialog
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="defaultSubject"></param>
        /// <returns></returns>
        private static string GetDocSubject(DocumentItem doc, string defaultSubject)
        {
            // The result is an optional "CustomTemplateName - " prefix plus the subject, or plus
            // the default when the subject is null or empty. Example: template name "Bug" with an
            // empty subject and default "Untitled" gives "Bug - Untitled".
            string subject = !doc.Datasource.PrimaryDoc.IsCustomTemplateNameNull()
                ? (doc.Datasource.PrimaryDoc.CustomTemplateName + " - ")
                : "";

            if (!doc.Datasource.PrimaryDoc.IsSubjectNull() && doc.Datasource.PrimaryDoc.Subject != String.Empty)
            {
                subject += doc.Datasource.PrimaryDoc.Subject;
            }
            else
            {
                subject += defaultSubject;
            }

            return subject;
        }

        private Dictionary<long, DocumentItem> GetDocsDictionary(List<DocumentItem> docs)
        {
            Dictionary<long, DocumentItem> data = new Dictionary<long, DocumentItem>();

            // A null list yields an empty dictionary, not an exception.
            if (docs != null)
            {
                foreach (DocumentItem doc in docs)
                {
                    data.Add(doc.ItemID, doc);
                }
            }
            return data;
        }

        private void SaveData()
        {
            List<ReparentDialogData> dataLst = m_dialog.GetDataSource();
            // Element 0 is taken as the root set in LoadData. Only the root's children are
            // processed, so the header document itself is never updated.
            UpdateItems(dataLst[0].Children);
  
            m_dialog.Close();
        }

        private void UpdateItems(List<ReparentDialogData> data)
        {
            foreach (ReparentDialogData dataItem in data)
            {
                UpdateItem(dataItem);

                // Pre-order: each node's parent and child rows are updated before its own children
                // are visited.
                UpdateItems(dataItem.Children);                         
            }
        }

        private void UpdateItem(ReparentDialogData item)
        {
            //check whether parent view changed and needs to be updated 
            UpdteItemParents(item);

            //check whether children are the same. 
            UpdateItemChildren(item);
        }

        private void UpdteItemParents(ReparentDialogData item)
        {
            DocumentItem doc = m_docsDictionary[item.ID];
            
            //clear all parents (end return whether item parent matches data parent
            bool parentChanged = ClearParents(item, doc);

            //if parent is new - then create new relation
            if (parentChanged == false && item.ParentId != 0)
            {
                doc.Datasource.AddDocParent(m_docsDictionary[item.ParentId].Datasource);
                doc.Status = DocumentItemStatus.Dirty;
            }
        }

        private bool ClearParents(ReparentDialogData item, DocumentItem doc)
        {
            bool parentChanged = false;
            
            // Rows already marked Deleted are skipped, so a repeated save does not act on them
            // again.
            for (int i = 0; i < doc.Datasource.DocParents.Rows.Count; i++)
            {
                CDocDataSet.DocParentsRow parentRow = (CDocDataSet.DocParentsRow)doc.Datasource.DocParents.Rows[i];

                if (parentRow.RowState != DataRowState.Deleted)
                {
                    //if match found check whether the parent change
                    //otherwise remove from DB
                    if (parentRow.ParentID == item.ParentId)
                    {
                        parentChanged = true;
                    }
                    //if not a header and parent is in visualizer -then delete parent
                    else if (parentRow.DocType != (int)DocTypeEnum.Meeting  && m_docsDictionary.ContainsKey(parentRow.ParentID))
                    {
                        parentRow.Delete();
                        doc.Status = DocumentItemStatus.Dirty;
                    }
                }
            }
            return parentChanged;
        }

        private void UpdateItemChildren(ReparentDialogData item)
        {
            DocumentItem doc = m_docsDictionary[item.ID];
            // Stale child rows are cleared before missing ones are added, so a child that stays is
            // neither deleted nor added twice.
            ClearChildren(item, doc);
            AddNewChildren(item, doc);
        }

        private void AddNewChildren(ReparentDialogData item, DocumentItem doc)
        {
            foreach (ReparentDialogData child in item.Children)
            {
                //if child is not added - add
                if (doc.Datasource.Docs.FindByDocID(child.ID) == null)
                {
                    doc.Datasource.AddDocChild(m_docsDictionary[child.ID].Datasource);
                    doc.Status = DocumentItemStatus.Dirty;
                }
            }
        }

        private void ClearChildren(ReparentDialogData item, DocumentItem doc)
        {
            //remove children for all item children except itself(the root item)
            if (doc.Datasource.Docs.Count > 1)
            {
                // Row 0 of Docs is the document itself, so the scan starts at 1. A row is deleted
                // only if it is live, absent from the node's new children, and one of the dialog's
                // documents.
                for (int i = 1; i < doc.Datasource.Docs.Rows.Count; i++)
                {
                    CDocDataSet.DocsRow row = (CDocDataSet.DocsRow)doc.Datasource.Docs.Rows[i];

                    if (row.RowState != DataRowState.Deleted && !FindIdInDataList(item.Children, row.DocID) && m_docsDictionary.ContainsKey(row.DocID))
                    {
                        row.Delete();
                        doc.Status = DocumentItemStatus.Dirty;
                    }
                }
            }
        }

        /// <summary>
        /// This is a linear scan of the direct children only; grandchildren are not searched.
        /// </summary>
        private bool FindIdInDataList(List<ReparentDialogData> dataList, long id)
        {
            foreach (ReparentDialogData dataItem in dataList)
            {
                if (id == dataItem.ID)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Dialog Methods

        #region Handlers

        /// <summary>
        /// Confirming saves the whole tree and then closes the dialog from inside SaveData.
        /// </summary>
        private void m_dialog_Confirm(object sender, EventArgs e)
        {
            SaveData();
        }

        #endregion Handlers
    }
}
