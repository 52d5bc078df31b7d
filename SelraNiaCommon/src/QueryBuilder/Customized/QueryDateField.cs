/*
 * Defines a date query field that comes preloaded with the full set of date comparison operators.
 * Both constructors build QueryFieldOptions with DataType Date and no operator dictionary, so the
 * QueryField base creates an empty one. AddAllOperators then fills it with QueryDateOperator
 * instances keyed by their enum names.
 */
using SelraNia.Common.Types;

namespace SelraNia.Common.QueryBuilder.Customized
{
    [System.Serializable]
    public class QueryDateField : QueryField
    {
        /// <summary>
        /// The single label serves as both ID and label, so "Due" gives a field whose ID and Label
        /// are both "Due".
        /// </summary>
        public QueryDateField(string label)
            : this(label, label)
        {
        }

        #region Constructors and Destructors
        public QueryDateField(string id, string label)
            : base(new QueryFieldOptions()
            {
                ID = id,
                Label = label,
                DataType = FieldDataType.Date
            })
        {
            // Runs after the base constructor, which guarantees Operators is non-null before any
            // AddOperator call.
            AddAllOperators();
        }
        #endregion

        /// <summary>
        /// Builds the operator set from the 23 SearchDateOperatorsEnum values listed. AddOperator
        /// keys each by its enum name and keeps the first one seen for an ID.
        /// </summary>
        private void AddAllOperators()
        {
            // The RelativeTo operators are built without a DataType, so QueryOperator.DataType
            // stays null for them.
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.Today));

            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.BeforeToday));
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.AfterToday));

            // Between is the only operator here marked TwoInputs. EqualsTo, Before and After are
            // SingleInput and, like the RelativeTo ones, carry no DataType.
            AddOperator(new QueryDateOperator(OperatorType.SingleInput, SearchDateOperatorsEnum.EqualsTo));
            AddOperator(new QueryDateOperator(OperatorType.SingleInput, SearchDateOperatorsEnum.Before));
            AddOperator(new QueryDateOperator(OperatorType.SingleInput, SearchDateOperatorsEnum.After));

            AddOperator(new QueryDateOperator(OperatorType.TwoInputs, SearchDateOperatorsEnum.Between));

            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.Yesterday));
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.Tomorrow));

            // Following and Previous pass FieldDataType.Number, so their single input is typed as
            // a number instead of being left untyped like the other operators.
            AddOperator(new QueryDateOperator(OperatorType.SingleInput, FieldDataType.Number, SearchDateOperatorsEnum.Following));
            AddOperator(new QueryDateOperator(OperatorType.SingleInput, FieldDataType.Number, SearchDateOperatorsEnum.Previous));

            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.ThisWeek));
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.LastWeek));
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.NextWeek));

            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.ThisMonth));
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.LastMonth));
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.NextMonth));

            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.ThisQuarter));
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.LastQuarter));
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.NextQuarter));

            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.ThisYear));
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.LastYear));
            AddOperator(new QueryDateOperator(OperatorType.RelativeTo, SearchDateOperatorsEnum.NextYear));
        }
    }
}
