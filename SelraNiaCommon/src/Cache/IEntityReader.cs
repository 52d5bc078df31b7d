using System.Linq;
using System.Data;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.Cache
{
    /// <summary>
    /// Fills datasets from the server for one account and reports which cached entities have stale
    /// timestamps.
    /// </summary>
    public interface IEntityReader
    {
        /// <summary>
        /// Updates the global dataset from the client data sets by a given account.
        /// </summary>
        void GetEntities(long accountID, long[] ids, DataSet ds);

        /// <summary>
        /// Returns an entity id data set with all the out of date entities in the cache.
        /// </summary>
        EntityIDDataSet ValidateTimeStamps(long[] ids, DataSet ds);
    }
}
