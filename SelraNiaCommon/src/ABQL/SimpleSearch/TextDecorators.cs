/*
 * Bit flags that change how a text match is made; single flags combine by bitwise OR, and the
 * named members below spell out common combinations.
 */
using System;

namespace SelraNia.Common.ABQL.SimpleSearch
{
    [Flags]
    public enum TextDecorators
    {
        /// <summary>
        /// Zero means no flag is set, so HasFlag(None) is true for any value.
        /// </summary>
        None = 0x00,
        StartsWith = 0x01,
        EndsWith = 0x02,
        MatchCase = 0x04,
        WholeWord = 0x08,

        /// <summary>
        /// Each combined member equals the OR of its parts, e.g. StartsWith_MatchCase is 0x01 |
        /// 0x04 = 0x05.
        /// </summary>
        StartsWith_MatchCase = StartsWith | MatchCase,
        EndsWith_MatchCase = EndsWith | MatchCase,
        StartsWith_WholeWord = StartsWith | WholeWord,
        EndsWith_WholeWord = EndsWith | WholeWord,
        MatchCase_WholeWord = MatchCase | WholeWord,
        StartsWith_MatchCase_WholeWord = StartsWith | MatchCase | WholeWord,
        EndsWith_MatchCase_WholeWord = EndsWith | MatchCase | WholeWord,
    }
}
