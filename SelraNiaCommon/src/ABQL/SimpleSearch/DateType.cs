/*
 * Names three ways a simple-search date value can be given.
 */
namespace SelraNia.Common.ABQL.SimpleSearch
{
    public enum DateType
    {
        Constant,
        Relative,
        Exact,
    }
}
