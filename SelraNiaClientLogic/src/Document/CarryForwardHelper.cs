/*
 * Selects documents whose primary status is in progress, frozen or pending, and builds a
 * carried-forward copy of a document. CarryForward duplicates the given document through
 * DocFactory and blanks its description. It then loads each task child from the client cache,
 * keeps only those that pass the same status test, and links them to the new copy in both
 * directions. One shared instance, created by the static constructor, is reached through Instance.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Meeting;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Document
{
    public struct CarryForwardArguments
    {
        public string templatePath { get; set; }
        public long templateID { get; set; }
        public string selectedTableFormat { get; set; }
        public object docLogic { get; set; }
    }

    public class CarryForwardHelper
    {

        #region Static

        /// <summary>
        /// Created once by the static constructor; the private constructor stops other code from
        /// creating more.
        /// </summary>
        private static CarryForwardHelper m_Instance;

        public static CarryForwardHelper Instance
        {
            get { return m_Instance; }
        }

        static CarryForwardHelper()
        {
            m_Instance = new CarryForwardHelper();
        }

        #endregion

        #region Init

        private CarryForwardHelper() { }

        #endregion

        #region Check Status

        /// <summary>
        /// Returns true only for InProgress, Frozen and Pending; any other status value, including
        /// an unknown number, is left behind. A null item throws before its status is read.
        /// </summary>
        private bool CheckItemStatus(CDocDataSet item) 
        {
            if (item == null)
                throw new ArgumentNullException("item");

            if (item.PrimaryDoc.Status == (int)SelraNia.Common.Types.StatusEnum.InProgress ||
                item.PrimaryDoc.Status == (int)SelraNia.Common.Types.StatusEnum.Frozen ||
                item.PrimaryDoc.Status == (int)SelraNia.Common.Types.StatusEnum.Pending)
                return true;

            return false;

        }

        /// <summary>
        /// Returns a new list in input order and leaves the input unchanged. An empty list gives an
        /// empty result, and a null entry throws from CheckItemStatus.
        /// </summary>
        public List<CDocDataSet> GetCarryForwardItems(List<CDocDataSet> itemList) 
        {
            List<CDocDataSet> carryForwardItems = new List<CDocDataSet>();
            foreach (CDocDataSet doc in itemList)
            {
                if (CheckItemStatus(doc))
                    carryForwardItems.Add(doc);
            }

            return carryForwardItems;
        }

        public List<DocumentItem> GetCarryForwardItems(List<DocumentItem> itemList)
        {
            List<DocumentItem> carryForwardItems = new List<DocumentItem>();
            foreach (DocumentItem docItem in itemList)
            {
                // The same filter is applied to each item's Datasource, so an item with a null
                // Datasource throws ArgumentNullException.
                if (CheckItemStatus(docItem.Datasource))
                    carryForwardItems.Add(docItem);
            }

            return carryForwardItems;
        }

        #endregion

        #region Duplicate Carry Forward

        //Get the original document as originals of items on the list would have been internally compressed.
        public CDocDataSet InternallyGetObjects(long userID, long docID)
        {
            return ClientProxy.Instance.CacheAPI.GetObjectForcefully<CDocDataSet>(userID, docID);
        }

        public CDocDataSet CarryForward(long userID, CDocDataSet doc) 
        {
            if (doc == null)
                throw new ArgumentNullException("doc");

            //duplicate the document
            CDocDataSet newDoc = DocFactory.Instance.Duplicate(userID, doc, false, false, false, false);

            // A null result from the factory is reported as a general error, so the later lines
            // never work on a null reference.
            if (newDoc == null)
                throw new ArgumentException(Messages.Errors.UnexpectedError);

            newDoc.PrimaryDoc.DescriptionHTML = newDoc.PrimaryDoc.DescriptionText = string.Empty;
            List<CDocDataSet> tempSubItemList = new List<CDocDataSet>();

            //gather subitems of this document
            for (int i = 0; i < doc.Docs.Count; i++) 
            {
                // Only child rows of Task type are loaded; children of other types are not brought
                // into the new document.
                if (doc.Docs[i].DocType == (int)SelraNia.Common.Types.DocTypeEnum.Task)
                {
                    CDocDataSet subItem = InternallyGetObjects(userID, doc.Docs[i].DocID);
                    tempSubItemList.Add(subItem);
                }
            }

            //carry forward on subitems
            tempSubItemList = GetCarryForwardItems(tempSubItemList);
            // The sub-items are linked as the cache returned them, with no Duplicate call, so the
            // new document refers to those same task datasets. Both AddDocChild and AddDocParent
            // are called so the child side and the parent side of the link agree.
            foreach (CDocDataSet subItem in tempSubItemList) 
            {
                newDoc.AddDocChild(subItem);
                subItem.AddDocParent(newDoc);
            }

            return newDoc;

        }

        #endregion

    }
}
