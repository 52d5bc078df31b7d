/*
 * Describes one operator offered for a query field: its ID, display label, OperatorType and an
 * optional data type for its input.
 */
using System;

namespace SelraNia.Common.QueryBuilder
{
    [System.Serializable]
    public class QueryOperator
    {
        /// <summary>
        /// Fixed operator IDs. QueryField stores operators by ID, so these strings become the
        /// dictionary keys.
        /// </summary>
        public const string OPERATOR_ID_IS = "Is";
        public const string OPERATOR_ID_IN = "In";
        public const string OPERATOR_ID_CONTAINS = "Contains";
        public const string OPERATOR_ID_IS_CURRENT_USER = "IsCurrentUser";
        public const string OPERATOR_ID_HAS_ALL_VALUES = "HasAllValues";
        public const string OPERATOR_ID_HAS_NO_VALUES = "HasNoValues";
        public const string OPERATOR_ID_HAS_ANY_VALUE = "HasAnyValue";
        public const string OPERATOR_ID_CSV = "CSV";

        public string ID { get; set; }
        public string Label { get; set; }
        public FieldDataType? DataType { get; set; }
        public OperatorType Type { get; set; }

        public QueryOperator(string operatorID, string operatorLabel, OperatorType operatorType)
        {
            this.ID = operatorID;
            this.Label = operatorLabel;
            this.Type = operatorType;
        }

        /// <summary>
        /// A null or omitted DataType leaves the operator untyped. QueryDateField passes Number
        /// here for its Following and Previous operators.
        /// </summary>
        public QueryOperator(string operatorID, string operatorLabel, OperatorType operatorType, FieldDataType? dataType)
            : this(operatorID, operatorLabel, operatorType)
        {
            this.DataType = dataType;
        }
    }
}
