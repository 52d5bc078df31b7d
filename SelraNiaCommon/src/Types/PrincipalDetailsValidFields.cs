/*
 * Bit flags recording which principal detail fields are valid. The enum has a long base because
 * MAIL_NICKNAME (2^31) and AUTHENTICATION (2^32) exceed the int range, and an unchecked cast to
 * int would drop those bits.
 */
namespace SelraNia.Common.Types
{
    using System;

    /// <summary>
    /// Principal details valid fields.
    /// </summary>
    [System.Flags]
    public enum PrincipalDetailsValidFields : long
    {
        NONE = 0,
        NAME = 1,
        EMAILS = 2,
        OWNER = 4,
        INHERITS_FROM = 8,
        NOTIFY_NEW = 16,
        NOTIFY_MODIFIED = 32,
        NOTIFY_CLOSED = 64,
        NOTIFY_CLOSED_BY_OTHER_RECIPIENT = 128,
        NOTIFY_AS_CC = 256,
        NOTIFY_TYPES = 512,
        CAN_INVITE_GUEST = 1024,
        ALLOW_CHANGE_INHERIT_FROM = 2048,
        ADD_ACTIVITY_ON_MAIL = 4096,
        DATE_FORMAT = 8192,
        AUTO_REFRESH = 16384,
        HIDE_FUTURE_TASKS = 32768,
        SHOW_FOLDERS = 65536,
        DAYS_IN_RECYCLE = 131072,
        COPY_FROM_PARENT = 262144,
        AM_PM = 524288,
        TIME_LEADING_ZERO = 1048576,
        PUBLIC_REMINDER_TASK_CREATED_BY_ME = 2097152,
        PRIVATE_REMINDER_TASK_CREATED_BY_ME = 4194304,
        PRIVATE_REMINDER_TASK_I_RECIEVE = 8388608,
        INTERFACE = 16777216,
        MAIL_FORMAT = 33554432,
        LDAP_ID = 67108864,
        LDAP_T_STAMP = 134217728,
        SYNCHED_AT = 268435456,
        LDAP_FAILURES = 536870912,
        EXCHANGE_ADDRESS = 1073741824,
        /// <summary>
        /// This is the first value above int.MaxValue (2147483647); from this point only a long can
        /// hold the flags.
        /// </summary>
        MAIL_NICKNAME = 2147483648,
        AUTHENTICATION = 4294967296,
        /// <summary>
        /// ALL is 2^36 - 1, the low 36 bits: all 33 named flags plus three higher bits that have no
        /// member.
        /// </summary>
        ALL = 68719476735
    }
}
