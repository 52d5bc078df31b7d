/*
 * Bit flags for which group details are set; ALL is 1048575, the low 20 bits, so it also covers
 * bits that have no name.
 */
namespace SelraNia.Common.Types
{
    using System;

    /// <summary>
    /// Group details valid fields.
    /// </summary>
    [System.Flags]
    public enum GroupDetailsValidFields
    {
        NONE = 0,
        IS_WORKSPACE = 1,
        CAN_RECEIVE_DOC = 2,
        CAN_CREATE_DOC = 4,
        DEFAULT_ACCESS_RIGHT = 8,
        PRINCIPAL_DETAILS = 16,
        ALL = 1048575
    }
}
