using SelraNia.Common.Types;
using System;
using System.Resources;
using SelraNia.Shared.Resources.Enums;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;

namespace SelraNia.Common.Search.OperatorInformation
{
    /// <summary>
    /// Class that represents list operands
    /// </summary>
    public class ListOperatorInformation : BaseOperatorInformation<ListOperatorInformation.ListOperatorTypesEnum>
    {
        /// <summary>
        /// Enum that represents available list operator types
        /// </summary>
        public enum ListOperatorTypesEnum
        {
            In = 1
        }

        /// <summary>
        /// Display name keys must match ListOperatorTypesEnum member names.
        /// </summary>
        protected override ResourceManager ResourceManager
        {
            get { return SelraNia.Shared.Resources.Enums.ListOperatorTypesEnum.ResourceManager; }
        }

        /// <summary>
        /// Constructor that specifies initial operator details
        /// </summary>
        /// <param name="criteriaRow">Criteria data row</param>
        /// <param name="valueRow">Value data row</param>
        public ListOperatorInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                       ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow) : base(criteriaRow, valueRow)
        {
            // Both single and multiple lookups use this class, so either field type code is
            // accepted.
            if (criteriaRow.FieldType != ((int)FieldDataTypeEnum.LOOKUP).ToString() &&
                criteriaRow.FieldType != ((int)FieldDataTypeEnum.MULTILOOKUP).ToString())
            {
                throw new ArgumentException("The criteria row is not a list criteria row", "criteriaRow");
            }

            if (String.IsNullOrEmpty(CriteriaRow.Operator))
            {
                // In is the only list operator, so a new row always gets it.
                this.CurrentOperatorValue = (int)ListOperatorTypesEnum.In;
            }
        }


    }
}
