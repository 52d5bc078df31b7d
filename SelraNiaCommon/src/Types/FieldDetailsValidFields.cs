/*
 * Bit flags naming which field details are set; ALL is 255, which covers the six named bits and
 * also bits 64 and 128, which have no member.
 */
namespace SelraNia.Common.Types
{
    using System;

    /// <summary>
    /// Field details value fields.
    /// </summary>
    [System.Flags]
    public enum FieldDetailsValidFields
    {
        NONE = 0,
        NAME = 1,
        OWNER_ID = 2,
        INHERITS_FROM = 4,
        IS_PRIVATE = 8,
        PROPERTIES = 16,
        DESCRIPTION = 32,
        ALL = 255
    }
}
