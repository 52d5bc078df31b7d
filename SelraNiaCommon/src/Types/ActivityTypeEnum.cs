namespace SelraNia.Common.Types
{

    /// <summary>
    /// Enmeration defining the Activity Types
    /// </summary>
    /// <remarks><para>Do not change values as they are used on the server side</para></remarks>
    public enum ActivityTypeEnum
    {
        /// <summary>
        /// Values are used on the server side; keep them and add new types after the highest
        /// number.
        /// </summary>
        User = 1,
        SystemForward = 2,
        SystemStatusDone = 3,
        SystemStatusCancel = 4,
        SystemReject = 5,
        /// <summary>
        /// System types start at 2; User is the only type that is not system generated.
        /// </summary>
        SystemReopen = 6,

        /// <summary>
        /// [value:7] 
        /// </summary>
        SystemSkipped = 7,
        /// <summary>
        /// [value:8] 
        /// </summary>
        SystemValuesChanged = 8,


        /// <summary>
        /// [value:9] 
        /// </summary>
        SystemTaskChangeCreator = 9,

        /// <summary>
        /// [value:10] 
        /// </summary>
        SystemTaskAddToParentForSub = 10,

        /// <summary>
        /// [value:11] 
        /// </summary>
        SystemTaskRemovedFromParentForSub = 11,

        /// <summary>
        /// [value:12] 
        /// </summary>
        SystemMeetingPublish = 12,

        /// <summary>
        /// [value:13] 
        /// </summary>
        SystemTaskAddToParentForParent = 13,

        /// <summary>
        /// [value:14] 
        /// </summary>
        SystemTaskChangeMeeting = 14,

        /// <summary>
        /// [value:15] 
        /// </summary>
        SystemTaskRemovedFromParentForParent = 15,

        /// <summary>
        /// [value:16] 
        /// </summary>
        SystemDecisionAddToParentForParent = 16,

        /// <summary>
        /// [value:17] 
        /// </summary>
        SystemDecisionRemovedFromParentForParent = 17,


        /// <summary>
        /// [value:18] 
        /// </summary>
        SystemDecisionCancel = 18,

        /// <summary>
        /// [value:19] 
        /// </summary>
        SystemDecisionPublish = 19,

        /// <summary>
        /// [value:20] 
        /// </summary>
        SystemDecisionReopen = 20,

        /// <summary>
        /// [value:21] 
        /// </summary>
        SystemDecisionAddToParentForSub = 21,

        /// <summary>
        /// [value:22] 
        /// </summary>
        SystemDecisionRemovedFromParentForSub = 22,

        /// <summary>
        /// [value:23] 
        /// </summary>
        SystemTextAddToMeeting = 23,

        /// <summary>
        /// [value:24] 
        /// </summary>
        SystemTextDeleteFromMeeting = 24,

        /// <summary>
        /// [value:25] 
        /// </summary>
        SystemTextChanged = 25,

        /// <summary>
        /// [value:26] 
        /// </summary>
        SystemAttachAdded = 26,

        /// <summary>
        /// [value:27] 
        /// </summary>
        SystemAttachDeleted = 27,

        /// <summary>
        /// [value:28] 
        /// </summary>
        SystemB2bClash = 28,

        /// <summary>
        /// [value:29] 
        /// </summary>
        SystemTaskMail = 29,

        /// <summary>
        /// [value:30] 
        /// </summary>
        SystemTaskPublish = 30,

        /// <summary>
        /// [value:31] 
        /// </summary>
        SystemAttachUpdated = 31,

        /// <summary>
        /// [value:32] 
        /// </summary>
        SystemTaskFrozen = 32,

        /// <summary>
        /// [value:33] 
        /// </summary>
        SystemTaskUnfrozen = 33,

        /// <summary>
        /// [value:34] 
        /// </summary>
        SystemTaskCancel = 34,

        /// <summary>
        /// [value:35] 
        /// </summary>
        SystemDecisionFrozen = 35,

        /// <summary>
        /// [value:36] 
        /// </summary>
        SystemDecisionUnfrozen = 36,

        /// <summary>
        /// [value:37] 
        /// </summary>
        SystemMeetingAddToParentForParent = 37,
        
        /// <summary>
        /// [value:38] 
        /// </summary>
        SystemMeetingRemovedFromParentForParent = 38,

        /// <summary>
        /// [value:39] 
        /// </summary>
        SystemMeetingAddToParentForSub = 39,
        
        /// <summary>
        /// [value:40] 
        /// </summary>
        SystemMeetingRemovedFromParentForSub = 40,

        /// <summary>
        /// [value:41] 
        /// </summary>
        SystemTransfer = 41,

        /// <summary>
        /// [value:42] 
        /// </summary>
        SystemSubitemStatusChanged = 42,

        /// <summary>
        /// [value:43] 
        /// </summary>
        SystemItemStarted = 43,

        /// <summary>
        /// Values 44 onward carry no summary tag; they continue the same numbering without gaps.
        /// </summary>
        SystemUserActivityChanged = 44,

        SystemVacationDueDateChanged = 45,

        SystemMoveToArchive = 46,
        
        /// <summary>
        /// Highest value so far; the next new activity type should use 48.
        /// </summary>
        SystemInfluencingValueChanged = 47,
    };
}
