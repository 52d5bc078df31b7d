/*
 * Declares document activity operations: fetch by ID or IDs, list for a doc, add, update, batch
 * update and delete.
 */
using SelraNia.Common.Types;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using System.Collections.Generic;

namespace SelraNia.Common.API
{
	public interface IStandAloneLogic
	{
		Activity GetActivity(long activityID);
		List<Activity> GetActivities(EntityIDDataSet idDS);
		List<Activity> GetActivities(long[] activityIDs);
		List<Activity> GetDocActivities(long docID);
		/// <summary>
		/// params object[] accepts any number of extra values after the rich description, including
		/// none.
		/// </summary>
		Activity AddDocActivity(long entityID, ActivityTypeEnum activityType, string description, string richDescription, params object[] parameters);

		Activity UpdateActivity(long activityID, string description, string richDescription);

    	List<Activity> ActivityBatchUpdate(ActivityBatchItem[] batch);
    
    	void DeleteActivity(long activityID);
	}
}
