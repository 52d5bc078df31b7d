/*
 * Value type that ties one activity's description, rich description and batch action to its
 * document and to the activity ID assigned to it; as a struct it is copied on assignment, so
 * changing a copy leaves the original unchanged.
 */
using System;

namespace SelraNia.Common.Types
{
	/// <summary>
    /// We need to match a batch of activities with the resulting ActivityID
	/// </summary>
	public struct ActivityBatchItem
	{
        public long ActivityID;
        public long DocID;
        public string Description;
        public string RichDescription;
        public ActivityBatchAction Action;

        public ActivityBatchItem(long activityID, long docID, string description, string richDescription, ActivityBatchAction action)
        {
            ActivityID = activityID;
            DocID = docID;
            Description = description;
            RichDescription = richDescription;
            Action = action;
        }
    }
}
