using System;
using SelraNia.Common.API;
using SelraNia.Common.Cache;
using SelraNia.Common.Cache.Special;
using SelraNia.Common.Entities;
using SelraNia.Common.LocalDatabase;
using SelraNia.Client.Common.ABSettings;

namespace SelraNia.Client.Process.Logic
{
	/// <summary>
	/// This class is used only on the client to create instance of the right cache for the right data.
	/// </summary>
	public class CacheLogic : ICacheLogic
	{
		#region Private Members

		private int defaultMaxEntries = SettingsCollection<ABSettings, ABSettingsSectionsEnum>.Instance.Data.MaxEntriesInCache;
		
		private const int defaultEntryTimeout = int.MaxValue;
		private const int defaultCompactPercent = 5;

		private const int templateEntryTimeout = 0;

		#endregion

		#region Public Functions

		public IEntityCache CreateCache(long userID, Type type)
		{
			IEntityCache result;
			if (type == typeof(DocCache))
			{
				result = new EntityCache<SelraNia.Common.ClientDataSets.CDocDataSet>(userID, defaultMaxEntries, 
					defaultEntryTimeout, defaultCompactPercent, new DocReader(), new NullCachePerformance(), 
					ClientDatabase.DocCache, false);
			}
			else if (type == typeof(TemplateCache))
			{
				result = new EntityCache<SelraNia.Common.ClientDataSets.CTemplateDataset>(userID, defaultMaxEntries, templateEntryTimeout, 
					defaultCompactPercent, new TemplateReader(), new NullCachePerformance(), 
					ClientDatabase.Cache, false);
			}
			else if (type == typeof(FieldCache))
			{
				result = new EntityCache<SelraNia.Common.DataSets.FieldDataSet>(userID, defaultMaxEntries, 
					templateEntryTimeout, defaultCompactPercent, new FieldReader(), new NullCachePerformance(), 
					new NullCacheStorage(), false);
			}
			else if (type == typeof(SearchCache))
			{
				result = new EntityCache<SelraNia.Common.ClientDataSets.CSearchDataSet>(userID, defaultMaxEntries, 
					defaultEntryTimeout, defaultCompactPercent, new SearchReader(), 
					new NullCachePerformance(), new NullCacheStorage(), false);
			}
			else if (type == typeof(ReportCache))
			{
				result = new EntityCache<SelraNia.Common.ClientDataSets.ReportDataSet>(userID, defaultMaxEntries, defaultEntryTimeout, 
					defaultCompactPercent, new ReportReader(), 
					new NullCachePerformance(), new NullCacheStorage(), false);
			}
			else if (type == typeof(UserSettingsCache))
			{
				result = new EntityCache<SelraNia.Common.ClientDataSets.CSettingsDataSet>(userID, defaultMaxEntries, 
					defaultEntryTimeout, defaultCompactPercent, 
					new UserSettingsReader(), new NullCachePerformance(), ClientDatabase.Cache, false);
			}
			else
			{
				throw new NotSupportedException(string.Format("'{0}' isn't supported.", type));
			}

			return result;
		}
		#endregion

	}
}
