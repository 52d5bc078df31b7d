using System.Collections.Generic;
using SelraNia.Common.DataSets;
using SelraNia.Common.Cache;

namespace SelraNia.Common.Entities
{
    /// <summary>
    /// Provides access to cached Report objects
    /// </summary>
    public class ReportCache
    {
        /// <summary>
        /// The cached Report objects in RAM
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static SelraNia.Common.Cache.CacheWrapper<ReportCache> Wrapper = new SelraNia.Common.Cache.CacheWrapper<ReportCache>();

        #region Get Methods
        /// <summary>
        /// Gets a specific Report
        /// </summary>
        /// <param name="reportID">The id of the Report</param>
        /// <returns>The Report or <code>null</code> if the requested Report could not be found</returns>
        public static Report GetReport(long reportID)
        {
            // An accountID of 0 is passed through to GetAccountCache, and every overload without
            // an account uses it the same way.
            return GetReport(0, reportID);
        }
        /// <summary>
        /// Gets a specific Report
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="reportID">The id of the Report</param>
        /// <returns>The Report or <code>null</code> if the requested Report could not be found</returns>
        public static Report GetReport(long accountID, long reportID)
        {
            // Defaults to reading from the cache; only the forceReread overloads can refresh from
            // the data store.
            return GetReport(accountID, reportID, false);
        }
        /// <summary>
        /// Gets a specific Report
        /// </summary>
        /// <param name="reportID">The id of the Report</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Report from the data store</param>
        /// <returns>The Report or <code>null</code> if the requested Report could not be found</returns>
        public static Report GetReport(long reportID, bool forceReread)
        {
            return GetReport(0, reportID, forceReread);
        }
        /// <summary>
        /// Gets a specific Report
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="reportID">The id of the Report</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Report from the data store</param>
        /// <returns>The Report or <code>null</code> if the requested Report could not be found</returns>
        public static Report GetReport(long accountID, long reportID, bool forceReread)
        {
            // The single id becomes a one-element array, so one-item and batch requests follow the
            // same path.
            List<Report> ret = GetReports(accountID, new long[] { reportID }, forceReread);
            // An unknown report gives an empty list, and this method turns that into null.
            if (ret.Count > 0)
            {
                // Only the first match is returned, so any further entries are discarded.
                return ret[0];
            }
            return null;
        }
        /// <summary>
        /// Gets specific Reports
        /// </summary>
        /// <param name="reportIDs">The ids of the Reports</param>
        /// <returns>A <CODE>List&lt;Report&gt;</CODE> of the Reports or a empty <CODE>List&lt;Report&gt;</CODE> if no Report could be found</returns>
        public static List<Report> GetReports(long[] reportIDs)
        {
            return GetReports(0, reportIDs);
        }
        /// <summary>
        /// Gets specific Reports
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="reportIDs">The ids of the Reports</param>
        /// <returns>A <CODE>List&lt;Report&gt;</CODE> of the Reports or a empty <CODE>List&lt;Report&gt;</CODE> if no Report could be found</returns>
        public static List<Report> GetReports(long accountID, long[] reportIDs)
        {
            return GetReports(accountID, reportIDs, false);
        }
        /// <summary>
        /// Gets specific Reports
        /// </summary>
        /// <param name="reportIDs">The ids of the Reports</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Report from the data store</param>
        /// <returns>A <CODE>List&lt;Report&gt;</CODE> of the Reports or a empty <CODE>List&lt;Report&gt;</CODE> if no Report could be found</returns>
        public static List<Report> GetReports(long[] reportIDs, bool forceReread)
        {
            return GetReports(0, reportIDs, forceReread);
        }
        /// <summary>
        /// Gets specific Reports
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="reportIDs">The ids of the Reports</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Report from the data store</param>
        /// <returns>A <CODE>List&lt;Report&gt;</CODE> of the Reports or a empty <CODE>List&lt;Report&gt;</CODE> if no Report could be found</returns>
        public static List<Report> GetReports(long accountID, long[] reportIDs, bool forceReread)
        {
            // Each account has its own cache instance, so the same report id can resolve to
            // different objects depending on accountID.
            IEntityCache cache = Wrapper.GetAccountCache(accountID);
            // forceReread is handed on unchanged, and any refresh happens inside the account
            // cache.
            List<Entity> entities = cache.GetEntities(reportIDs, forceReread);

            // A hard cast is used: an entity of another type in this account cache throws
            // InvalidCastException and fails the whole batch.
            return entities.ConvertAll<Report>(
                delegate(Entity x)
                {
                    return (Report)x;
                }
            );
        }
        /// <summary>
        /// Gets specific Reports
        /// </summary>
        /// <param name="reportIDs">The ids of the Reports</param>
        /// <returns>A <CODE>List&lt;Report&gt;</CODE> of the Reports or a empty <CODE>List&lt;Report&gt;</CODE> if no Report could be found</returns>
        public static List<Report> GetReports(EntityIDDataSet reportIDs)
        {
            // Uses account 0, as the long[] overloads without an account do.
            return GetReports(0, reportIDs);
        }
        /// <summary>
        /// Gets specific Reports
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="reportIDs">The ids of the Reports</param>
        /// <returns>A <CODE>List&lt;Report&gt;</CODE> of the Reports or a empty <CODE>List&lt;Report&gt;</CODE> if no Report could be found</returns>
        public static List<Report> GetReports(long accountID, EntityIDDataSet reportIDs)
        {
            return GetReports(accountID, reportIDs, false);
        }
        /// <summary>
        /// Gets specific Reports
        /// </summary>
        /// <param name="reportIDs">The ids of the Reports</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Report from the data store</param>
        /// <returns>A <CODE>List&lt;Report&gt;</CODE> of the Reports or a empty <CODE>List&lt;Report&gt;</CODE> if no Report could be found</returns>
        public static List<Report> GetReports(EntityIDDataSet reportIDs, bool forceReread)
        {
            return GetReports(0, reportIDs,forceReread);
        }
        /// <summary>
        /// Gets specific Reports
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="reportIDs">The ids of the Reports</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Report from the data store</param>
        /// <returns>A <CODE>List&lt;Report&gt;</CODE> of the Reports or a empty <CODE>List&lt;Report&gt;</CODE> if no Report could be found</returns>
        public static List<Report> GetReports(long accountID, EntityIDDataSet reportIDs, bool forceReread)
        {
            // The account cache is looked up again on every call; no reference to it is kept
            // between calls.
            IEntityCache cache = Wrapper.GetAccountCache(accountID);
            List<Entity> entities = cache.GetEntities(reportIDs, forceReread);

            // The cast rule is the same as in the long[] overload: an entity that is not a Report
            // throws.
            return entities.ConvertAll<Report>(
                delegate(Entity x)
                {
                    return (Report)x;
                }
            );
        }
        #endregion
    }
}
