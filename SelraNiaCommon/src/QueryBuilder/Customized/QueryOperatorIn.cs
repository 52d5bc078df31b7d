/*
 * Defines the "In" operator as a ManyInputs operator with the In label. The parameterless
 * constructor leaves DataType null.
 */
using SelraNia.Shared.Resources;

namespace SelraNia.Common.QueryBuilder.Customized
{
    [System.Serializable]
    public class QueryOperatorIn : QueryOperator
    {
        public QueryOperatorIn() : this(null) { }
        
        public QueryOperatorIn(FieldDataType? fieldDataType)
            : base(OPERATOR_ID_IN, QueryBuilderStrings.OperatorInLabel, OperatorType.ManyInputs, fieldDataType)
        {
        }
    }
}
