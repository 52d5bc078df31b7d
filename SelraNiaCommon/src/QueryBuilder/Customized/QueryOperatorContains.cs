/*
 * Defines the "Contains" operator as a SingleInput operator. The parameterless constructor passes
 * null, which leaves DataType null.
 */
using SelraNia.Shared.Resources;

namespace SelraNia.Common.QueryBuilder.Customized
{
    [System.Serializable]
    public class QueryOperatorContains : QueryOperator
    {
        public QueryOperatorContains() : this(null) { }

        public QueryOperatorContains(FieldDataType? fieldDataType)
            : base(OPERATOR_ID_CONTAINS, QueryBuilderStrings.OperatorContainsLabel, OperatorType.SingleInput, fieldDataType)
        {
        }
    }
}
