/*
 * Flags for which template info to include; Hash | Data is 3.
 */
using System;

namespace SelraNia.Common.Meeting
{
    [Flags]
    public enum DocumentTemplateInfoLevel
    {
        None = 0x00,
        Hash = 0x01,
        Data = 0x02
    }
}
