/*
 * Exit point validating document data, which it can replace through ref, returning an array of
 * data sets.
 */
using SelraNia.Common.ClientDataSets;
using System.Data;

namespace SelraNia.Common.ExitPoints
{
    public interface IDocumentValidatorEvents
    {
        IExitPointResult<DataSet[]> Validate(ExitPointContext context, ref CDocDataSet[] documentData);
    }
}
