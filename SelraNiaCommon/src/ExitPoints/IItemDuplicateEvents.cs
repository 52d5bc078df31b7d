/*
 * Exit point called on duplication with the original and the clone, which is passed by ref.
 */
using SelraNia.Common.ClientDataSets;
using System.Data;

namespace SelraNia.Common.ExitPoints
{
    public interface IItemDuplicateEvents
    {
        IExitPointResult<DataSet> OnDuplicateItem(CDocDataSet original, ref CDocDataSet clonedItem);
    }
}
