using ModelMediators = SelraNia.Common.ClientDataSets.CSearchCriteriasDataSet;

namespace SelraNia.Common.Search.OperatorInformation
{
    using System.Collections.Generic;
    using SelraNia.Common.Types;
    
    /// <summary>
    /// Operator side of a criteria; it reads the same CriteriasRow and ValuesRow that the criteria
    /// exposes.
    /// </summary>
    public interface IOperatorInformation
    {
        /// <summary>
        /// [ E = Equal, L = Less, G = Greater, s = START, I = IN, B = Between ]
        /// </summary>
        Dictionary<int, string> AvailableOperators { get; }
        /// <summary>
        /// The mediator CriteriasRow of the Criteria
        /// </summary>
        ModelMediators.CriteriasRow CriteriaRow { get; }
        /// <summary>
        /// The mediator ValuesRow of the Constant of the RT Criteria
        /// </summary>
        ModelMediators.ValuesRow ValueRow { get; }
        FieldDataTypeEnum FieldDataType { get; }
        /// <summary>
        /// The Current operator , which is selected, by FARQ Oarams
        /// Its Ex : =, &gt; , &lt; , !=
        /// </summary>
        int CurrentOperatorValue { get; set; }
        /// <summary>
        /// Text form of CurrentOperatorValue, looked up from AvailableOperators by its integer key.
        /// </summary>
        string CurrentOperatorDisplay { get; }
        /// <summary>
        /// True when the criteria value is a fixed constant held in ValueRow.
        /// </summary>
        bool IsValueConstant { get; }
    }
}
