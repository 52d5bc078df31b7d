using System.Linq;
using SelraNia.Common.Entities;
using SelraNia.Common.LocalDatabase;
using System.Data;
using SelraNia.Common.Logging;
using SelraNia.Common.DataSets;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.AccessControl;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Cache
{
    /// <summary>
    /// Represents the cache wrapper.
    /// </summary>
    public interface ICacheWrapper
    {
        /// <summary>
        /// Returns the entity cache.
        /// </summary>
        IEntityCache GetAccountCache(long accountID);

        /// <summary>
        /// Returns an array of entities of type TDataSet from the cache.
        /// </summary>
        TDataSet[] GetEntities<TDataSet>(long accountID) where TDataSet : DataSet, new();

        /// <summary>
        /// Returns an array of type TDataSet entity ids from the cache.
        /// </summary>
        long[] GetEntitiesIds<TDataSet>(long accountID) where TDataSet : DataSet;
    }
}
