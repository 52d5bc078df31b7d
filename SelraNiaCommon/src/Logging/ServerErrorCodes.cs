/*
 * Gives each error the server can report a fixed number, from UNEXPECTED at 0 to
 * ServerIdleGeneralException at 63, with every value used once and none skipped.
 */
using SelraNia.Common.Entities;

namespace SelraNia.Common.Logging
{
    /// <summary>
    /// Values are message ids for localized server errors, so existing numbers must never change.
    /// </summary>
    public enum ServerErrorCodes
    {
        /*
         * The number refers to a error message in the table [sys_Messages].[dbo].localizations column sm_localizations,
         * Which is the row [sys_Messages].[dbo].[localizations].sm_messageid.
         */
        UNEXPECTED = 0,
        /// <summary>
        /// Because each member sets its number explicitly, removing one leaves a gap instead of
        /// shifting later codes, and casting an unlisted number to this type still works and prints
        /// as the bare number.
        /// </summary>
        OPTIMISTIC_LOCKING = 1,
        RESOLVE_USER_NOT_FOUND = 2,
        RESOLVE_MULTIPLE_USERS_FOUND = 3,
        DATABASE_ERROR = 4,
        NO_PERMISSION = 5,
        INVALID_EMAIL = 6,
        MISSING_REQUIRED_FIELDS = 7,
        INVALID_DATA = 8,
        /// <summary>
        /// The name is spelled as shown; renaming it keeps the value 9 but changes what ToString
        /// and Enum.Parse use.
        /// </summary>
        FIELD_EXCEEDS_MAX_LEGTH = 9,
        ENTITY_DOESNT_EXIST = 10,
        CANCELLED_BY_LOGIC = 11,
        ENTITY_CANNOT_BE_UPDATED = 12,
        UNIQUE_LOCKING = 13,
        TOO_MANY_USERS = 14,
        INVALID_XML = 15,
        ALREADY_IN_LIST = 16,
        SOURCE_AND_TARGET_FOLDERS_SAME = 17,
        OPERATION_NOT_ALLOWED_IN_THIS_METHOD = 18,
        WRONG_STATUS = 19,
        FIELD_DISABLED = 20,
        LOOKUP_DISABLED = 21,
        CIRCULAR_DEPENDENCIES = 22,
        USER_CANNOT_UPDATE_SELF = 23,
        CANNOT_DELETE_DUE_TO_DATA_INTEGRITY = 24,
        BAD_DATA = 25,
        WRONG_ENTITY_TYPE = 26,
        FIELD_CANNOT_BE_UPDATED = 27,
        CANNOT_UPDATE_RIGHT = 28,
        PRIVATE_FIELD_CAN_BELONG_TO_A_SINGLE_TEMPLATE = 29,
        DATA_INTEGRITY = 30,
        NO_UPDATE = 31,
        ABQL_PARSE_ERROR = 32,
        ILLEGAL_ACCOUNT_DELEGATE_STATE = 33,
        CIRCULAR_DOC_REFERENCE = 34,
        ATTACHMENT_HASH_MISMATCH = 35,
        USERS_ARE_DISABLED = 36,
        USERS_LIMIT_REACHED = 37,
        LICENSE_PERIOD_EXPIRED = 38,
        LICENSE_DOMAIN_MISMATCH = 39,
        INVALID_SESSION = 40,
        MEETING_UNUPDATED_DOCS = 41,
        TEMPLATE_DISABLED = 42,
        USER_ALREADY_ASSIGNED = 43,
        CLIENT_INCOMPATIBLE = 44,
        PRINCIPAL_DOESNT_EXIST = 45,
        TEMPLATE_DOESNT_EXIST = 46,
        FIELD_DOESNT_EXIST = 47,
        FOLDER_DOESNT_EXIST = 48,
        DOC_DOESNT_EXIST = 49,
        ATTACHMENT_DOESNT_EXIST = 50,
        ACTIVITY_DOESNT_EXIST = 51,
        SEARCH_DOESNT_EXIST = 52,
        REPORT_DOESNT_EXIST = 53,
        /// <summary>
        /// These two ids are separate from UNIQUE_LOCKING at 13, so each can point to its own
        /// message text.
        /// </summary>
        UNIQUE_LOCKING_REPORT = 54,
        UNIQUE_LOCKING_SEARCH = 55,
        UNAUTHORIZED_ACCESS = 56,
        ADDIN_NOT_LICENSED = 57,
        CANCELED_BY_EXIT_POINT = 58,
        ITEM_NOT_IN_LIST = 59,
        RESPONSE_REQUIRED = 60,
        /// <summary>
        /// New codes take the next free number and need a matching message row.
        /// </summary>
        USERS_DIFFERENT_SUB_DOMAIN = 61,
        /// <summary>
        /// These two break the upper-case naming but continue the same sequence at 62 and 63, and
        /// ToString returns them in this mixed case.
        /// </summary>
        DefaultValuesParameterException = 62,
        ServerIdleGeneralException = 63
    }
}
