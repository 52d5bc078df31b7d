/*
 * Defines the operator with ID "CSV" as a ManyInputs operator that reuses the In operator's label.
 * The parameterless form leaves DataType null.
 */
using SelraNia.Shared.Resources;

namespace SelraNia.Common.QueryBuilder.Customized
{
    [System.Serializable]
    public class QueryOperatorCSV : QueryOperator
    {
        public QueryOperatorCSV() : this(null) { }

        public QueryOperatorCSV(FieldDataType? fieldDataType)
            : base(OPERATOR_ID_CSV, QueryBuilderStrings.OperatorInLabel, OperatorType.ManyInputs, fieldDataType)
        {
        }
    }
}
