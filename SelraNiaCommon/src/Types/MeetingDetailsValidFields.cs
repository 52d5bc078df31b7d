/*
 * Bit flags marking which meeting detail fields are valid, combined with bitwise OR; for example,
 * SUBJECT | DATE_START is 33. Bits 256, 131072 and 262144 have no member, and ALL (16777215, the
 * low 24 bits) sets every named flag plus the unnamed ones.
 */
namespace SelraNia.Common.Types
{
    using System;

    /// <summary>
    /// Represents the Details Field values
    /// </summary>
    [System.Flags]
    public enum MeetingDetailsValidFields
    {
        NONE = 0,
        SUBJECT = 1,
        DOC_DESCRIPTION_TEXT = 2,
        DOC_DESCRIPTION_HTML = 4,
        PARTICIPIENT_RECIPIENT = 8,
        CC_RECIPIENT = 16,
        DATE_START = 32,
        ABSENT_RECIPIENT = 64,
        DATE_END = 128,
        REFERENCE = 512,
        FOLDER_ID = 1024,
        TEMPLATE_ID = 2048,
        MINUTED_BY = 4096,
        AGENDA = 8192,
        SCRATCHPAD = 16384,
        FLAGS = 32768,
        DELEGATE_PRIVACY = 65536,
        DOC_PARENT_ID = 524288,
        MAIL_OPTIONS_KEYS = 1048576,
        FROM = 2097152,
        ALL = 16777215
    }
}
