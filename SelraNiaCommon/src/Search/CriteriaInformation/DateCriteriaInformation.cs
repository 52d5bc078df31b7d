/*
 * Wraps a date criterion whose value row holds either a date written in the culture named by
 * SearchInformation.DateFormatCulture or, for relative operators, a constant that
 * DateOperatorInformation writes. DateValue converts between the stored text and a DateTime, and
 * the Clone overloads copy details through the base class's CloneCriteriaDetails.
 */
using System;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Search.OperatorInformation;
using System.Globalization;

namespace SelraNia.Common.Search.CriteriaInformation
{
    /// <summary>
    /// Class implementation for Date value type criteria
    /// </summary>
    public class DateCriteriaInformation : BaseCriteriaInformation
    {
        /// <summary>
        /// Gets/sets the date value of the criteria
        /// </summary>
        public DateTime DateValue
        {
            get
            {
                DateTime interim;

                // Reading and writing use the same culture, so a date stored by the setter parses
                // back. When the operator has stored a constant name such as "ThisWeek", the parse
                // fails and an InvalidCastException is thrown, so IsValueConstant tells whether
                // DateValue can be read.
                if (!DateTime.TryParse(this.CriteriaValue, new CultureInfo(SearchInformation.DateFormatCulture), DateTimeStyles.None, out interim))
                {
                    throw
                        new InvalidCastException("Invalid Criteria value: '" + this.CriteriaValue + "' is not a date");
                }

                return interim;
            }
            set
            {
                // Refusing the write keeps the operator name that a constant date operator stored
                // in the value row.
                if (OperatorInformation.IsValueConstant)
                {
                    throw new InvalidOperationException("Cannot set the date for a constant date operator");
                }

                this.CriteriaValue = value.ToString(new CultureInfo(SearchInformation.DateFormatCulture));
            }
        }

        /// <summary>
        /// Gets the date operator
        /// </summary>
        public SelraNia.Common.Search.OperatorInformation.DateOperatorInformation DateOperator
        {
            get { return (SelraNia.Common.Search.OperatorInformation.DateOperatorInformation)m_opInfo; }
        }

        public DateCriteriaInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                       ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            if (criteriaRow.FieldType != ((long)FieldDataTypeEnum.DATE).ToString())
            {
                throw new ArgumentException("The criteria row is not a date criteria row", "criteriaRow");
            }

            m_opInfo = new SelraNia.Common.Search.OperatorInformation.DateOperatorInformation(criteriaRow, valueRow);
        }

        public override void Clone(ICriteriaInformation targetInfo)
        {
            if (!(targetInfo is DateCriteriaInformation))
            {
                throw new InvalidCastException("targetInfo is not DateCriteriaInformation");
            }

            this.CloneCriteriaDetails(targetInfo as DateCriteriaInformation);
        }

        /// <summary>
        /// Because CloneCriteriaDetails sets the operator before copying the value, the new
        /// instance's operator setter has already filled its value row for constant operators, and
        /// the date is copied only for the others.
        /// </summary>
        public override ICriteriaInformation Clone(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criRow, ClientDataSets.CSearchCriteriasDataSet.ValuesRow valRow)
        {
            DateCriteriaInformation clonedInfo = new DateCriteriaInformation(criRow, valRow);
            CloneCriteriaDetails(clonedInfo);

            return clonedInfo;
        }
    }
}
