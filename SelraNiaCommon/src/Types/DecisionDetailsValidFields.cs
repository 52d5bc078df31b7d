// If any field is added to this set, please add it also
// in DecisionDetailsValidFields.xml! The order is the sama as the enumeration
// is in xml (except in case of ALL fields)

namespace SelraNia.Common.Types
{

    /// <summary>
    /// The valid fields used for PublishDecision
    /// </summary>
    /// <remarks><para>Do not delete the values as they are stored in the db</para></remarks>
    [System.Flags]
    public enum DecisionDetailsValidFields
    {
        /// <summary>
        /// Bit flags; ALL is 16777215, which is 2^24 - 1, so every bit up to 8388608 is set.
        /// </summary>
        NONE = 0,
        SUBJECT = 1,
        DESCRIPTION_TEXT = 2,
        DESCRIPTION_HTML = 4,
        TO_RECIPIENTS = 8,
        CC_RECIPIENTS = 16,
        DATE_START = 32,
        DECIDED_BY = 64,
        DATE_DECISION = 128,
        PRIORITY = 256,
        REFERENCE = 512,
        FOLDER_ID = 1024,
        TEMPLATE_ID = 2048,
        /// <summary>
        /// Values 4096, 8192 and 131072 are unused; ALL still includes those bits.
        /// </summary>
        PROPERTIES = 16384,
        FLAGS = 32768,
        DELEGATE_PRIVACY = 65536,
        USER_PROPERTIES = 262144,
        DOC_PARENT_IDS = 524288,
        ALL = 16777215,
    }
}
