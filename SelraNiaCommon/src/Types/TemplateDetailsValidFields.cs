namespace SelraNia.Common.Types
{

    /// <summary>
    /// The valid fields used for CreateTemplate and UpdateTemplate
    /// </summary>
    /// <remarks><para>Do not delete the values as they are stored in the db</para></remarks>
    [System.Flags]
    public enum TemplateDetailsValidFields : long
    {
        /// <summary>
        /// Bit flags; ALL is 17179869183, so every field bit is set.
        /// </summary>
        NONE = 0,
        NAME = 1,
        DESCRIPTION = 2,
        DOC_TYPE = 4,
        CREATOR_FORM = 8,
        RECIPIENT_HTML = 16,
        RIGHT_TO_LEFT = 32,
        DISABLED = 64,
        STATE_MACHINE_ID = 128,
        DEFAULT_SUBJECT = 256,
        DEFAULT_DESCRIPTION = 512,
        DEFAULT_DURATION = 1024,
        HAS_DUE_DATE = 2048,
        HAS_DESCRIPTION = 4096,
        SELF_TASK = 8192,
        IS_PARENT_ITEM = 16384,
        IS_CORRESPONDENCE = 32768,
        IS_RECURRENT = 65536,
        MEETING_TEMPLATE = 131072,
        TASK_TO = 262144,
        TASK_CC = 524288,
        DECISION_TO = 1048576,
        DECISION_CC = 2097152,
        MEETING_PARTICIPANTS = 4194304,
        MEETING_ABSENTS = 8388608,
        MEETING_DISTRIBUTION = 16777216,
        TEMPLATE_ATTACHMENTS = 33554432,
        ALLOW_REJECT = 67108864,
        ALLOW_SKIP_PENDING_APPROVAL = 134217728,
        ALLOW_FORWARD = 268435456,
        ALLOW_MODIFY_CC_LIST = 536870912,
        REQUIRE_RESPONSE_ON_COMPLETE = 1073741824,
        RECURRENCE_RUN_TIME = 2147483648,
        RECURRENCE_DURATION = 4294967296,
        RECURRENCE_SUB_TYPE_ID = 8589934592,
        ALL = 17179869183L
    }
}
