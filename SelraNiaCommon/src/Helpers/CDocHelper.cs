using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Meeting;

namespace SelraNia.Common.Helpers
{
    /// <summary>
    /// Lookups over the items of a document.
    /// </summary>
    public static partial class CDocHelper
    {
        /// <summary>
        /// Returns the data of the item whose primary doc has the given ID, or null when no item
        /// has it.
        /// </summary>
        public static CDocDataSet FindDocInList(List<DocumentItem> items, long docID)
        {
            foreach (DocumentItem item in items)
            {
                if (item.Datasource != null && item.Datasource.PrimaryDoc.DocID == docID)
                {
                    return item.Datasource;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the data of the item whose primary doc has the given reference (GUID, case
        /// ignored), or null.
        /// </summary>
        public static CDocDataSet FindDocInList(List<DocumentItem> items, string reference)
        {
            DocumentItem item = FindItemInList(items, reference);
            return item != null ? item.Datasource : null;
        }

        /// <summary>
        /// Returns the dataset whose primary doc has the given reference (GUID, case ignored), or null.
        /// </summary>
        public static CDocDataSet FindDocInList(List<CDocDataSet> docs, string reference)
        {
            return docs.Find(doc => string.Equals(doc.PrimaryDoc.Reference, reference, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Returns the dataset whose primary doc has the given ID, or null.
        /// </summary>
        public static CDocDataSet FindDocInList(List<CDocDataSet> docs, long docID)
        {
            return docs.Find(doc => doc.PrimaryDoc.DocID == docID);
        }

        /// <summary>
        /// Returns the item whose primary doc has the given reference (GUID, case ignored), or null.
        /// </summary>
        public static DocumentItem FindItemInList(List<DocumentItem> items, string reference)
        {
            return items.Find(item => item.Datasource != null
                && string.Equals(item.Datasource.PrimaryDoc.Reference, reference, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Returns the item whose primary doc has the given ID, or null.
        /// </summary>
        public static DocumentItem FindItemInList(List<DocumentItem> items, long docID)
        {
            return items.Find(item => item.Datasource != null && item.Datasource.PrimaryDoc.DocID == docID);
        }

        /// <summary>
        /// Puts the item in place of the list's item with the same reference; the list is left as
        /// it is when it holds no such item.
        /// </summary>
        public static void ReplaceDocInList(List<DocumentItem> items, DocumentItem item)
        {
            int index = items.IndexOf(FindItemInList(items, item.ItemGuid));
            if (index >= 0)
            {
                items[index] = item;
            }
        }

        /// <summary>
        /// Gives the list's item with the same reference this data.
        /// </summary>
        public static void ReplaceDocInList(List<DocumentItem> items, CDocDataSet doc)
        {
            DocumentItem item = FindItemInList(items, doc.PrimaryDoc.Reference);
            if (item != null)
            {
                item.Datasource = doc;
            }
        }

        /// <summary>
        /// Takes the item's type (custom template) off it, with the type's custom fields.
        /// </summary>
        public static void RemoveTypeFromCDoc(CDocDataSet doc)
        {
            doc.PrimaryDoc.CustomTemplateID = 0;
            doc.PrimaryDoc.CustomTemplateName = string.Empty;
            doc.CustomFields.Clear();
        }
    }
}
