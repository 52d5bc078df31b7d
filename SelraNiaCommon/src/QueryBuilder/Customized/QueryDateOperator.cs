/*
 * Pairs a generic QueryOperator with the SearchDateOperatorsEnum value it stands for. The shorter
 * constructors take the ID from the enum name and the label from the shared
 * SearchDateOperatorsEnum resources keyed by that same name. They then chain to the full
 * constructors, which record the enum after the base has set ID, label, type and the optional data
 * type.
 */
using SelraNia.Common.Types;

namespace SelraNia.Common.QueryBuilder.Customized
{
    [System.Serializable]
    public class QueryDateOperator : QueryOperator
    {
        #region Constructors and Destructors
        /// <summary>
        /// For Today the ID becomes "Today" and the label is the resource string named "Today".
        /// ResourceManager.GetString returns null when no such resource exists.
        /// </summary>
        public QueryDateOperator(OperatorType operatorType, SearchDateOperatorsEnum searchDateOperator)
            : this(searchDateOperator.ToString(), SelraNia.Shared.Resources.Enums.SearchDateOperatorsEnum.ResourceManager.GetString(searchDateOperator.ToString()), operatorType, searchDateOperator)
        {
        }

        public QueryDateOperator(string operatorID, string operatorLabel,
            OperatorType operatorType, SearchDateOperatorsEnum searchDateOperator)
            : base(operatorID, operatorLabel, operatorType)
        {
            this.SearchDateOperatorEnum = searchDateOperator;
        }

        public QueryDateOperator(OperatorType operatorType, FieldDataType dataType, SearchDateOperatorsEnum searchDateOperator)
            : this(searchDateOperator.ToString(), SelraNia.Shared.Resources.Enums.SearchDateOperatorsEnum.ResourceManager.GetString(searchDateOperator.ToString()), operatorType, dataType, searchDateOperator)
        {
        }

        public QueryDateOperator(string operatorID, string operatorLabel,
            OperatorType operatorType, FieldDataType dataType, SearchDateOperatorsEnum searchDateOperator)
            : base(operatorID, operatorLabel, operatorType, dataType)
        {
            this.SearchDateOperatorEnum = searchDateOperator;
        }
        #endregion
        public SearchDateOperatorsEnum SearchDateOperatorEnum { get; protected set; }
    }
}
