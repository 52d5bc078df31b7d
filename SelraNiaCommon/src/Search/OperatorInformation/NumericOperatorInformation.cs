/*
 * Supplies the operators for numeric criteria: six comparison codes, stored as text in the
 * criteria row's Operator column and labelled through the shared NumericOperatorTypesEnum
 * resources. Unlike the date and user operators, it leaves the value row alone whatever operator
 * is chosen.
 */
using System;
using SelraNia.Common.Types;
using System.Resources;
using SelraNia.Shared.Resources.Enums;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;

namespace SelraNia.Common.Search.OperatorInformation
{
    /// <summary>
    /// Class that represents numeric operands
    /// </summary>
    public class NumericOperatorInformation : BaseOperatorInformation<NumericOperatorInformation.NumericOperatorTypesEnum>
    {
        /// <summary>
        /// Enum that represents available numeric operator types
        /// </summary>
        public enum NumericOperatorTypesEnum
        {            
            /// <summary>
            /// These numbers are what the criteria row stores, so renumbering a member changes the
            /// meaning of rows that already hold a code; the member names are the resource keys for
            /// the display text.
            /// </summary>
            EqualsTo = 1,
            GreaterThan = 2,
            LessThan = 3,
            GreaterThanEquals = 4,
            LessThanEquals = 5,
            OtherThan = 6
        }

        protected override ResourceManager ResourceManager
        {
            get { return SelraNia.Shared.Resources.Enums.NumericOperatorTypesEnum.ResourceManager; }
        }

        /// <summary>
        /// Constructor that specifies initial operator details
        /// </summary>
        /// <param name="criteriaRow">Criteria data row</param>
        /// <param name="valueRow">Value data row</param>
        public NumericOperatorInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                       ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            if (criteriaRow.FieldType != ((int)FieldDataTypeEnum.FLOAT).ToString())
            {
                throw new ArgumentException("The criteria row is not a numeric criteria row", "criteriaRow");
            }
            
            // Only a row without an operator gets EqualsTo; an existing code is kept.
            if (String.IsNullOrEmpty(CriteriaRow.Operator))
            {
                this.CurrentOperatorValue = (int)NumericOperatorTypesEnum.EqualsTo;
            }
        }


    }
}
