using System;
using SelraNia.Common.Types;
using System.Resources;
using SelraNia.Shared.Resources.Enums;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;

namespace SelraNia.Common.Search.OperatorInformation
{
    /// <summary>
    /// Class that represents boolean operands
    /// </summary>
    public class BooleanOperatorInformation : BaseOperatorInformation<BooleanOperatorInformation.BooleanOperatorTypesEnum>
    {
        /// <summary>
        /// Enum that represents available boolean operator types
        /// </summary>
        public enum BooleanOperatorTypesEnum
        {
            EqualsTo = 1
        }

        /// <summary>
        /// Keys in this resource set must match BooleanOperatorTypesEnum member names for the
        /// display names to resolve.
        /// </summary>
        protected override ResourceManager ResourceManager
        {
            get { return SelraNia.Shared.Resources.Enums.BooleanOperatorTypesEnum.ResourceManager; }
        }

        /// <summary>
        /// Constructor that specifies initial operator details
        /// </summary>
        /// <param name="criteriaRow">Criteria data row</param>
        /// <param name="valueRow">Value data row</param>
        public BooleanOperatorInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                       ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            // The text must equal the integer form of BOOL exactly; any other field type is
            // refused before a default operator is written.
            if (criteriaRow.FieldType != ((int)FieldDataTypeEnum.BOOL).ToString())
            {
                throw new ArgumentException("The criteria row is not a boolean criteria row", "criteriaRow");
            }

            // EqualsTo is the only operator, so a new boolean criteria always gets it and an
            // existing value is kept.
            if (String.IsNullOrEmpty(CriteriaRow.Operator))
            {
                this.CurrentOperatorValue = (int)BooleanOperatorTypesEnum.EqualsTo;
            }
        }


    }
}
