/*
 * Declares data for a web view of documents: attachments, sub-item tables with column layout, and
 * HTML previews.
 */
using System.Collections.Generic;
using SelraNia.Common.Types;

using System.Data;
using SelraNia.Common.DataSets;
using SelraNia.Common.ABQL.SimpleSearch;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.API
{
    public interface IWebLogic
    {
        DataSet GetDocAttachments(long accountID, long docID);
        /// <summary>
        /// The out values report hidden column names and widths keyed by column name.
        /// </summary>
        DataTable GetDocSubItems(long accountID, long docID, List<SelectedField> columns, out List<string> hiddenColumns, out Dictionary<string, int> columnWidths, bool flatMode);
        /// <summary>
        /// The three preview methods share one signature, each returning HTML with the subject as
        /// an out value; lastActivityID and activityCount set which activities go in.
        /// </summary>
        string GetDocHTMLPreview(long accountID, long docID, long lastActivityID, int activityCount, out string docSubject);
        string GetFullDocWebUIHTMLPreview(long accountID, long docID, long lastActivityID, int activityCount, out string docSubject);
        string GetDocWebUIHTMLPreview(long accountID, long docID, long lastActivityID, int activityCount, out string docSubject);
        List<SelectedField> GetDefaultColumns();
    }
}
