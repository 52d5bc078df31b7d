/*
 * Exit point called before row conversion; the type ID is ref, so the module can change it.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.ExitPoints
{
    public interface IWordActionTabelsRowConversionStart
    {
        IExitPointResult<bool> BeforeRowConversion(object convertedRow, CDocDataSet[] documentData, ref long typeId);
    }
}
