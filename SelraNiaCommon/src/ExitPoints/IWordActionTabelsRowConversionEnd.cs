/*
 * Exit point called after row conversion; the added item is ref, so the module can replace it.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.ExitPoints
{
    public interface IWordActionTabelsRowConversionEnd
    {
        IExitPointResult<bool> AfterRowConversion(object convertedRow, CDocDataSet[] documentData, ref CDocDataSet addedItem);
    }
}
