using SelraNia.Common.ClientDataSets;

namespace SelraNia.Office.OutlookAddIn.Helpers
{
    /// <summary>
    /// Decides whether an update of a SelraNia item marks its shadow mail item unread.
    /// </summary>
    internal static class MarkAsUnReadHelper
    {
        /// <summary>
        /// An item changed by someone else is marked unread, so the user notices the change; the
        /// user's own changes, and changes with no recorded author, leave it as it is.
        /// </summary>
        internal static bool markUpdatedItemAsUnread(CDocDataSet data, long userID)
        {
            if (data == null || data.Docs.Count == 0)
            {
                return false;
            }

            CDocDataSet.DocsRow doc = data.PrimaryDoc;
            return !doc.IsModifiedByNull() && doc.ModifiedBy != userID;
        }
    }
}
