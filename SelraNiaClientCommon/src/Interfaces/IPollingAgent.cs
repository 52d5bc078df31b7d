/*
 * Fetches the polling update queue, using a checkConnectivity flag. It also fetches client docs by
 * principal, and updated MTDs given the existing items and their timestamps.
 */
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IPollingAgent
    {
        PollingDataSet.ABPollingQueueDataTable GetUpdates(bool checkConnectivity);

        CDocDataSet GetClientDoc(long principalID, long entityID);

        CDocDataSet[] GetClientDocs(long principalID, long[] docIDs);

        EntityIDDataSet GetUpdatedMTDs(long principalID, EntityIDDataSet exisitingItemsAndTimeStamps);

    }
}
