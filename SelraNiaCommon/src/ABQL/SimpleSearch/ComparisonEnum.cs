/*
 * Names comparisons for a simple search, from a single point to a range.
 */
namespace SelraNia.Common.ABQL.SimpleSearch
{
    public enum ComparisonEnum
    {
        On,
        NotOn,
        After,
        Before,
        OnOrAfter,
        OnOrBefore,
        Between,
        NotBetween,
    }
}
