/*
 * Wraps a search criterion on a FLOAT field, exposing its stored text value as a double and its
 * operator as NumericOperatorInformation. The constructor rejects rows of any other field type and
 * builds the operator information from the same rows.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Search.OperatorInformation;
using SelraNia.Common.Utilities;

namespace SelraNia.Common.Search.CriteriaInformation
{
    public class NumericCriteriaInformation : BaseCriteriaInformation
    {
        public double NumericValue
        {
            get
            {
                double returnValue;
                // NumberStyles.Any with the CultureHelper culture accepts separators, signs,
                // currency symbols and exponents. Where that culture uses a comma as the decimal
                // separator, "1,5" reads as 1.5. Text that fails to parse throws
                // InvalidCastException.
                if (!double.TryParse(CriteriaValue, System.Globalization.NumberStyles.Any, CultureHelper.CurrentCulture, out returnValue))
                {
                    throw new InvalidCastException("Invalid Criteria value: '" + CriteriaValue + "' is not a number");
                }

                return returnValue;
            }
            set
            {
                CriteriaValue = value.ToString();
            }
        }

        public NumericOperatorInformation NumericOperator
        {
            get
            {
                return (NumericOperatorInformation)m_opInfo;
            }
        }

        public NumericCriteriaInformation(CSearchCriteriasDataSet.CriteriasRow criteriaRow, CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            // FieldType holds the enum's integer value as text, so the check compares strings
            // rather than numbers.
            if (criteriaRow.FieldType != ((int)Types.FieldDataTypeEnum.FLOAT).ToString())
            {
                throw new ArgumentException("The criteria row is not a string criteria row", "criteriaRow");
            }

            m_opInfo = new NumericOperatorInformation(criteriaRow, valueRow);
        }

        #region ICriteriaInformation Members

        public override void Clone(ICriteriaInformation targetInfo)
        {
            if (!(targetInfo is NumericCriteriaInformation))
            {
                throw new InvalidCastException("targetInfo is not NumericCriteriaInformation");
            }

            CloneCriteriaDetails(targetInfo as NumericCriteriaInformation);
        }

        /// <summary>
        /// The given rows must themselves be FLOAT rows, because the new instance goes through the
        /// same constructor check before CloneCriteriaDetails runs.
        /// </summary>
        public override ICriteriaInformation Clone(CSearchCriteriasDataSet.CriteriasRow criRow, CSearchCriteriasDataSet.ValuesRow valRow)
        {
            NumericCriteriaInformation returnValue = new NumericCriteriaInformation(criRow, valRow);
            CloneCriteriaDetails(returnValue);

            return returnValue;
        }


        #endregion
    }
}
