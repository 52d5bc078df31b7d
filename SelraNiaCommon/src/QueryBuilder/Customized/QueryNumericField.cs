/*
 * Defines a Number search field whose constructor registers six single-input comparison operators,
 * each keyed by a public string constant and labelled from resource strings. The one-argument
 * constructor reuses the label as the ID. QueryField.AddOperator keys operators by ID and keeps
 * the first, so a repeated ID would be dropped silently.
 */
using SelraNia.Shared.Resources;

namespace SelraNia.Common.QueryBuilder.Customized
{
    /// <summary>
    /// Number field offering six single-input comparisons.
    /// </summary>
    [System.Serializable]
    public class QueryNumericField : QueryField
    {
        /// <summary>
        /// A label such as "Amount" also becomes the ID; if the field is later flagged custom, its
        /// ID reads "customFieldAmount".
        /// </summary>
        public QueryNumericField(string label)
            : this(label, label)
        {
        }
        #region Constructors and Destructors
        public QueryNumericField(string id, string label)
            : base(new QueryFieldOptions() { ID = id, Label = label, DataType = FieldDataType.Number })
        {
            // The base constructor has already ensured Operators is non-null, which AddOperator
            // needs.
            AddAllOperators();
        }
        #endregion

        /// <summary>
        /// These IDs are the persisted operator keys, spelling included, so renaming them breaks
        /// stored criteria.
        /// </summary>
        public const string SMALLER_THEN = "SmallerThen";
        public const string SMALLER_EQUALS_THEN = "SmallerEqualsThen";
        public const string LARGER_THEN = "LargerThen";
        public const string LARGER_EQUAL_THEN = "LargerEqualThen";
        public const string EQUALS = "Equals";
        public const string NOT_EQUALS = "NotEquals";

        private void AddAllOperators()
        {
            AddOperator(new QueryOperator(SMALLER_THEN, QueryBuilderStrings.OperatorSmallerThenLabel, OperatorType.SingleInput));
            AddOperator(new QueryOperator(SMALLER_EQUALS_THEN, QueryBuilderStrings.OperatorSmallerEqualThenLabel, OperatorType.SingleInput));
            AddOperator(new QueryOperator(LARGER_THEN, QueryBuilderStrings.OperatorLargerThenLabel, OperatorType.SingleInput));
            AddOperator(new QueryOperator(LARGER_EQUAL_THEN, QueryBuilderStrings.OperatorLargerEqualThenLabel, OperatorType.SingleInput));
            AddOperator(new QueryOperator(EQUALS, QueryBuilderStrings.OperatorEqualsLabel, OperatorType.SingleInput));
            AddOperator(new QueryOperator(NOT_EQUALS, QueryBuilderStrings.OperatorNotEqualsLabel, OperatorType.SingleInput));
        }
    }
}
