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
    }
}
