using SelraNia.Common.Helpers;
using System.Collections.Generic;

namespace SelraNia.Common.Types 
{
	/// <summary>
	/// List of document activity types
	/// </summary>
	public sealed class ActivityTypeList
	{
        /// <summary>
        /// Should not be logged but informed instead
        /// </summary>
        public static readonly List<ActivityTypeEnum> Exclude =
            new List<ActivityTypeEnum>
                {
                    ActivityTypeEnum.SystemB2bClash,
                    ActivityTypeEnum.SystemDecisionAddToParentForParent,
                    ActivityTypeEnum.SystemDecisionAddToParentForSub,
                    ActivityTypeEnum.SystemDecisionCancel,
                    ActivityTypeEnum.SystemDecisionFrozen,
                    ActivityTypeEnum.SystemDecisionPublish,
                    ActivityTypeEnum.SystemDecisionRemovedFromParentForParent,
                    ActivityTypeEnum.SystemDecisionRemovedFromParentForSub,
                    ActivityTypeEnum.SystemDecisionReopen,
                    ActivityTypeEnum.SystemDecisionUnfrozen,
                    ActivityTypeEnum.SystemSkipped,
                    ActivityTypeEnum.SystemTaskChangeCreator,
                    ActivityTypeEnum.SystemTaskChangeMeeting,
                    ActivityTypeEnum.SystemTaskPublish,
                    ActivityTypeEnum.SystemTextAddToMeeting,
                    ActivityTypeEnum.SystemTextDeleteFromMeeting,
                };
	}
}
