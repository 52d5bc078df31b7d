/*
 * Same as item duplication, but also receives the allMeetingDocs array alongside the original and
 * the ref clone.
 */
using SelraNia.Common.ClientDataSets;
using System.Data;

namespace SelraNia.Common.ExitPoints
{
    public interface ISubItemDuplicateEvents
    {
        IExitPointResult<DataSet> OnDuplicateItem(CDocDataSet original, ref CDocDataSet clonedItem, CDocDataSet[] allMeetingDocs);
    }
}
