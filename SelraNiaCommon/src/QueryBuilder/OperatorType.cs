/*
 * Flags for how many inputs an operator takes, plus RelativeTo.
 */
using System;

namespace SelraNia.Common.QueryBuilder
{
    [Flags]
    [Serializable]
    public enum OperatorType
    {
        SingleInput = 1,
        TwoInputs = 2,
        ManyInputs = 4,
        RelativeTo = 8
    }
}
