/*
 * Lets a client check whether a principal has updates and then fetch them as a data set.
 */
using SelraNia.Common.DataSets;

namespace SelraNia.Common.API
{
    public interface IPollingLogic
    {
        bool HasUpdates(long principalID);
        PollingDataSet GetUpdates(long principalID);
    }
}
