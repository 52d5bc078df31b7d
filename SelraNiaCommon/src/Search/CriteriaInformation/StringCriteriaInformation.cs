/*
 * Wraps a search criterion on a TEXT field and exposes its operator as StringOperatorInformation.
 * The constructor rejects other field types, and both Clone forms check the target's type before
 * handing it to CloneCriteriaDetails.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Search.OperatorInformation;

namespace SelraNia.Common.Search.CriteriaInformation
{
    public class StringCriteriaInformation : BaseCriteriaInformation
    {
        public StringOperatorInformation StringOperator
        {
            get
            {
                return (StringOperatorInformation)m_opInfo;
            }
        }

        public StringCriteriaInformation(CSearchCriteriasDataSet.CriteriasRow criteriaRow, CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            // The integer enum value is compared as text because FieldType is stored as a string.
            if (criteriaRow.FieldType != ((int)Types.FieldDataTypeEnum.TEXT).ToString())
            {
                throw new ArgumentException("The criteria row is not a string criteria row", "criteriaRow");
            }

            m_opInfo = new StringOperatorInformation(criteriaRow, valueRow);
        }

        #region ICriteriaInformation Members

        /// <summary>
        /// Fails with InvalidCastException for any other criteria type, including null.
        /// </summary>
        public override void Clone(ICriteriaInformation targetInfo)
        {
            if (!(targetInfo is StringCriteriaInformation))
            {
                throw new InvalidCastException("targetInfo is not StringCriteriaInformation");
            }

            CloneCriteriaDetails(targetInfo as StringCriteriaInformation);
        }

        /// <summary>
        /// Builds the copy from the given rows, so they must be TEXT rows too, then applies
        /// CloneCriteriaDetails to it.
        /// </summary>
        public override ICriteriaInformation Clone(CSearchCriteriasDataSet.CriteriasRow criRow, CSearchCriteriasDataSet.ValuesRow valRow)
        {
            StringCriteriaInformation returnValue = new StringCriteriaInformation(criRow, valRow);
            CloneCriteriaDetails(returnValue);

            return returnValue;
        }

        #endregion
    }
}
