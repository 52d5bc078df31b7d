/*
 * Checks that existing non-document items may be added under a parent document, and loads such
 * items from the cache for a user who must own them. The four public overloads all funnel into one
 * private validator. Overloads given a parent document also require it to be a document and reject
 * items whose DocID matches a live child row. Problems surface as argument exceptions or as an
 * ExistingItemException carrying a formatted message.
 */
namespace SelraNia.Client.Logic.Document
{
    using System;
    using SelraNia.Common;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Common.Logging;
    using SelraNia.Common.Meeting;
    using SelraNia.Shared.Resources.Messages;

    public static class ExistingItemHelper
    {
        public static void ValidateAddedItem(CDocDataSet item)
        {
            ValidateAddedItems(new CDocDataSet[] { item }, null, false);
        }

        public static void ValidateAddedItem(CDocDataSet item, CDocDataSet parentDoc)
        {
            ValidateAddedItems(new CDocDataSet[] { item }, parentDoc, true);
        }

        public static void ValidateAddedItems(CDocDataSet[] items)
        {
            ValidateAddedItems(items, null, false);
        }

        public static void ValidateAddedItems(CDocDataSet[] items, CDocDataSet parentDoc)
        {
            ValidateAddedItems(items, parentDoc, true);
        }

        /// <summary>
        /// checkIfItemAlreadyExists is true only for the overloads that take parentDoc, so a null
        /// parent is an error there and is never looked at otherwise.
        /// </summary>
        private static void ValidateAddedItems(CDocDataSet[] items, CDocDataSet parentDoc, bool checkIfItemAlreadyExists)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            if (items.Length == 0)
            {
                throw new ArgumentException("Array 'items' must contain at least one item.", "items");
            }
            if (checkIfItemAlreadyExists)
            {
                if (parentDoc == null)
                {
                    throw new ArgumentNullException("parentDoc");
                }

                if (!parentDoc.IsDocument)
                {
                    throw new ArgumentException("'parentDoc' argument must be a document.", "parentDoc");
                }
            }
            // Every item is checked for null and for being a document before any duplicate check
            // runs, so a bad entry throws even if a duplicate would also be found.
            foreach (CDocDataSet item in items)
            {
                if (item == null)
                {
                    throw new ArgumentException("'items' argument must not contain nulls.", "items");
                }
                if (item.IsDocument)
                {
                    throw new ExistingItemException(string.Format(Errors.ErrorExistingItemIsDoc, item.PrimaryDoc.DocID));
                }
            }
            if (checkIfItemAlreadyExists)
            {
                foreach (CDocDataSet.DocsRow childDocRow in parentDoc.GetChildDocRows())
                {
                    foreach (CDocDataSet ds2 in items)
                    {
                        // Deleted child rows are skipped, so an item removed from the parent and
                        // added again in the same edit passes; for example, a deleted child with
                        // DocID 42 does not block adding item 42.
                        if ((childDocRow.RowState != System.Data.DataRowState.Deleted) && (ds2.PrimaryDoc.DocID == childDocRow.DocID))
                        {
                            throw new ExistingItemException(string.Format(Errors.ErrorExistingItemChild, childDocRow.DocID));
                        }
                    }
                }
            }
        }

        public static CDocDataSet[] GetExistingItems(long userId, long[] docIds)
        {
            ExceptionHelper.ThrowIfArgumentZeroOrNegative(userId, "userID");
            if (docIds == null)
            {
                throw new ArgumentNullException("docIds");
            }
            if (docIds.Length == 0)
            {
                throw new ArgumentException("'docIds' argument must contains at least one item.", "docIds");
            }
            // The loop reads docIds[i] for objects[i], pairing each cached result with its
            // requested ID by position, so a null at index 2 reports the third requested ID.
            CDocDataSet[] objects = SelraNia.Client.Process.Proxy.ClientProxy.Instance.CacheAPI.GetObjects<CDocDataSet>(userId, docIds);
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i] == null)
                {
                    throw new ExistingItemException(string.Format(Errors.ErrorExistingItemNotFoundOrNotAuthorized, docIds[i]));
                }
                // The user must be the creator or the sender; for example, userId 7 passes with
                // CreatedBy 3 and FromUser 7, but fails with CreatedBy 3 and FromUser 5.
                if ((objects[i].PrimaryDoc.CreatedBy != userId) && (objects[i].PrimaryDoc.FromUser != userId))
                {
                    throw new ExistingItemException(string.Format(Errors.ErrorExistingItemNotOwner, objects[i].PrimaryDoc.DocID));
                }
            }
            return objects;
        }
    }
}
