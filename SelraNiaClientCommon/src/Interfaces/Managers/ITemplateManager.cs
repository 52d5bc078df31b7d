using System;
using SelraNia.Common;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;

namespace SelraNia.Client.Common.Interfaces.Managers
{
    /// <summary>
    /// Progress callback; the bool return lets the caller signal whether synchronization should
    /// continue.
    /// </summary>
    public delegate bool SynchronizeFavoriteTemplatesCallback(int total, int current, string description);

	/// <summary>
	/// Templates are cached per user; ClearCache empties all entries.
	/// </summary>
	public interface ITemplateManager: IEntityManager
	{
		 CEntityList GetFavoriteTemplatesFromSettings(long userID);
        CEntityList GetFavoriteTemplatesFromSettings(long userID, DocTypeEnum docType);

        CTemplateDataset GetTemplate(long userID, long templateID);

        /// <summary>
        /// Raised with the user ID when that user's favorite templates change.
        /// </summary>
        event EventHandler<EventArgs<long>> FavoriteTemplatesUpdated;

        void CacheTemplate(long userID, CTemplateDataset templateDataSet);
        /// <summary>
        /// Returns whether a cached entry was removed.
        /// </summary>
        bool RemoveCachedTemplate(long userID, long templateID);
        void ClearCache();

        /// <summary>
        /// Synchronize the Favorites section in each user's settings with the latest 
        /// version of the template
        /// </summary>
        /// <returns>A list of favorite templates from Local CEL</returns>
        CEntityList SynchronizeFavoriteTemplates(long userID, SynchronizeFavoriteTemplatesCallback callback);

        /// <summary>
        /// Synchronize the Favorites section in each user's settings with the latest version of the template
        /// </summary>
        /// <returns>A list of favorite templates from Local CEL</returns>
        /// <remarks>
        /// A wrapper for SynchronizeFavoriteTemplates(id, null)
        /// </remarks>
        CEntityList SynchronizeFavoriteTemplates(long userID);
    }
}
