/*
 * Wraps a search criterion on a USER field, keeping the selected users as one comma-separated
 * string in CriteriaValue. When the operator information marks the value as constant, the user
 * list is empty and cannot be set.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Search.OperatorInformation;

namespace SelraNia.Common.Search.CriteriaInformation
{
    public class UserCriteriaInformation : BaseCriteriaInformation
    {
        public List<string> Users
        {
            get
            {
                // Returns a fresh list on each read, so adding to it does not change the
                // criterion; assign the whole list instead.
                List<string> returnValue = new List<string>();
                if (!OperatorInformation.IsValueConstant)
                {
                    // Empty items are dropped but spaces are kept: "12,,34" yields "12" and "34",
                    // while "12, 34" yields "12" and " 34".
                    returnValue.AddRange(CriteriaValue.Split(new char[] { ',' },
                        StringSplitOptions.RemoveEmptyEntries));
                }

                return returnValue;
            }
            set
            {
                if (OperatorInformation.IsValueConstant)
                {
                    throw new InvalidOperationException("Cannot set users for a constant user operator");
                }

                // An empty list stores an empty string, which reads back as an empty list.
                CriteriaValue = string.Join(",", value.ToArray());
            }
        }

        public UserOperatorInformation UserOperator
        {
            get
            {
                return (UserOperatorInformation)m_opInfo;
            }
        }

        public UserCriteriaInformation(CSearchCriteriasDataSet.CriteriasRow criteriaRow, CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            if (criteriaRow.FieldType != ((int)Types.FieldDataTypeEnum.USER).ToString())
            {
                throw new ArgumentException("The criteria row is not a user criteria row", "criteriaRow");
            }

            m_opInfo = new UserOperatorInformation(criteriaRow, valueRow);
        }

        #region ICriteriaInformation Members

        public override void Clone(ICriteriaInformation targetInfo)
        {
            if (!(targetInfo is UserCriteriaInformation))
            {
                throw new InvalidCastException("targetInfo is not UserCriteriaInformation");
            }
            CloneCriteriaDetails(targetInfo as UserCriteriaInformation);
        }


        /// <summary>
        /// The given rows must be USER rows, since the copy passes through the same constructor
        /// check.
        /// </summary>
        public override ICriteriaInformation Clone(CSearchCriteriasDataSet.CriteriasRow criRow, CSearchCriteriasDataSet.ValuesRow valRow)
        {
            UserCriteriaInformation returnValue = new UserCriteriaInformation(criRow, valRow);
            CloneCriteriaDetails(returnValue);

            return returnValue;
        }
        #endregion
    }
}
