/*
 * Wraps a lookup or multi-lookup criterion whose value row holds a comma-separated list of numeric
 * IDs, with ListOperatorInformation as its operator. ListValues turns that text into a list of
 * longs and back, and the Clone overloads copy details through the base class's
 * CloneCriteriaDetails.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Search.CriteriaInformation
{
    /// <summary>
    /// Class implementation for List value type criteria
    /// </summary>
    public class ListCriteriaInformation : BaseCriteriaInformation
    {
        /// <summary>
        /// Gets/sets the list values of the criteria
        /// </summary>
        public List<long> ListValues
        {
            get
            {
                List<string> stringList = new List<string>();

                // A constant-value operator yields an empty list without reading the value;
                // otherwise empty entries are dropped, so "3,,7," gives [3, 7] and an empty value
                // gives an empty list.
                if (!this.OperatorInformation.IsValueConstant)
                {
                        stringList.AddRange(this.CriteriaValue.Split(new char[] { ',' }, 
                                                StringSplitOptions.RemoveEmptyEntries));
                }

                // Each piece goes through ConvertToLong, so a single piece that is not a number
                // makes the whole read throw.
                return stringList.ConvertAll<long>(ConvertToLong);
            }
            set
            {
                // Writes the IDs joined by commas with no spaces, so [3, 7] is stored as "3,7" and
                // an empty list as an empty string.
                this.CriteriaValue = String.Join(",", value.ConvertAll<string>(ConvertToString).ToArray());
            }
        }

        /// <summary>
        /// Gets the list operator
        /// </summary>
        public SelraNia.Common.Search.OperatorInformation.ListOperatorInformation ListOperator
        {
            get { return (SelraNia.Common.Search.OperatorInformation.ListOperatorInformation)m_opInfo; }
        }

        public ListCriteriaInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                       ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            // Both list field type codes are accepted, matching the factory, which sends LOOKUP
            // and MULTILOOKUP here.
            if (criteriaRow.FieldType != ((int)FieldDataTypeEnum.LOOKUP).ToString() &&
                criteriaRow.FieldType != ((int)FieldDataTypeEnum.MULTILOOKUP).ToString())
            {
                throw new ArgumentException("The criteria row is not a list criteria row", "criteriaRow");
            }

            m_opInfo = new SelraNia.Common.Search.OperatorInformation.ListOperatorInformation(criteriaRow, valueRow);
        }

        #region private Methods

        private string ConvertToString(long val)
        {
            return val.ToString();
        }

        private long ConvertToLong(string val)
        {
            long result;
            // long.TryParse with default settings also accepts surrounding white space, so " 7"
            // gives 7.
            if (!long.TryParse(val, out result))
            {
                throw new InvalidCastException("Value is not a number: '" + val + "'");
            }

            return result;
        }

        #endregion

        public override void Clone(ICriteriaInformation targetInfo)
        {
            if (!(targetInfo is ListCriteriaInformation))
            {
                throw new InvalidCastException("targetInfo is not ListCriteriaInformation");
            }

            this.CloneCriteriaDetails(targetInfo as ListCriteriaInformation);
        }

        public override ICriteriaInformation Clone(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criRow, ClientDataSets.CSearchCriteriasDataSet.ValuesRow valRow)
        {
            ListCriteriaInformation clonedInfo = new ListCriteriaInformation(criRow, valRow);
            CloneCriteriaDetails(clonedInfo);

            return clonedInfo;
        }
    }
}
