/*
 * Send-now validation exit point; both the item and the document data array are ref, so either can
 * be replaced.
 */
using System.Data;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.ExitPoints
{
    public interface IDocumentValidatorSendNowEvents
    {
        IExitPointResult<DataSet> Validate(ExitPointContext context, ref CDocDataSet item, ref CDocDataSet[] documentData);

    }
}
