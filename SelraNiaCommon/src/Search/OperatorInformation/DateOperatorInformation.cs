/*
 * Supplies the operators for date criteria and keeps the value row consistent with the chosen
 * operator. Setting CurrentOperatorValue writes the operator code to the criteria row, then either
 * marks the value as a user-entered date or replaces it with a constant naming the relative
 * period. DateCriteriaInformation relies on that constant flag when it reads DateValue or refuses
 * to write it.
 */
using System.Collections.Generic;
using SelraNia.Common.Types;
using System;
using System.Text;
using System.Resources;

namespace SelraNia.Common.Search.OperatorInformation
{
    /// <summary>
    /// Class that represents date operands
    /// </summary>
    public class DateOperatorInformation : BaseOperatorInformation<SearchDateOperatorsEnum>
    {
        /// <summary>
        /// Gets all the operator values and operator display names that are available. The key to the dictionary
        /// is the operator value and value of the dictionary is the operator display value.
        /// </summary>
        public override Dictionary<int, string> AvailableOperators
        {
            get
            {
                if (m_AvailableOperators == null)
                {
                    m_AvailableOperators = new Dictionary<int, string>();

                    // Between, Following and Previous are skipped, so they have no display entry;
                    // every other member is labelled with the resource string named after it.
                    foreach (SearchDateOperatorsEnum operatorValue in Enum.GetValues(typeof(SearchDateOperatorsEnum)))
                    {
                        switch (operatorValue)
                        {
                            case SearchDateOperatorsEnum.Between:
                            case SearchDateOperatorsEnum.Following:
                            case SearchDateOperatorsEnum.Previous:
                                break;
                            default:
                                m_AvailableOperators.Add((int)operatorValue, ResourceManager.GetString(operatorValue.ToString()));
                                break;
                        }
                    }
                }

                return m_AvailableOperators;
            }
        }

        /// <summary>
        /// Gets/sets the current operator value
        /// </summary>
        public override int CurrentOperatorValue
        {
            get
            {
                return base.CurrentOperatorValue;
            }
            set
            {
                // The code is stored before the value row is adjusted, and it is stored even for
                // members no case below handles, which leave the value row unchanged.
                base.CurrentOperatorValue = value;

                SearchDateOperatorsEnum op = (SearchDateOperatorsEnum)value;

                switch (op)
                {
                    case SearchDateOperatorsEnum.EqualsTo:
                    case SearchDateOperatorsEnum.Before:
                    case SearchDateOperatorsEnum.After:
                    case SearchDateOperatorsEnum.Between:
                        // Only a row that currently holds a constant is reset: switching from
                        // ThisWeek to Before clears the constant flag and seeds today's date in
                        // the date culture, while switching from EqualsTo to Before keeps the date
                        // already entered.
                        if (ValueRow.IsConstant)
                        {
                            ValueRow.IsConstant = false;
                            ValueRow.Value = DateTime.Today.ToString(new System.Globalization.CultureInfo(SearchInformation.DateFormatCulture));
                        }
                        break;

                    case SearchDateOperatorsEnum.Today:
                    case SearchDateOperatorsEnum.BeforeToday:
                    case SearchDateOperatorsEnum.AfterToday:
                        // These three are measured against the current day, so they all store the
                        // same constant text "Today" and differ only in the operator code.
                        ValueRow.IsConstant = true;
                        ValueRow.Value = SearchDateOperatorsEnum.Today.ToString();
                        break;
                        
                    case SearchDateOperatorsEnum.Yesterday:
                    case SearchDateOperatorsEnum.Tomorrow:
                    case SearchDateOperatorsEnum.ThisWeek:                    
                    case SearchDateOperatorsEnum.LastWeek:
                    case SearchDateOperatorsEnum.NextWeek:
                    case SearchDateOperatorsEnum.ThisMonth:
                    case SearchDateOperatorsEnum.LastMonth:
                    case SearchDateOperatorsEnum.NextMonth:
                    case SearchDateOperatorsEnum.ThisQuarter:
                    case SearchDateOperatorsEnum.LastQuarter:
                    case SearchDateOperatorsEnum.NextQuarter:
                    case SearchDateOperatorsEnum.ThisYear:
                    case SearchDateOperatorsEnum.LastYear:
                    case SearchDateOperatorsEnum.NextYear:
                        // Each relative period stores its own member name, such as "LastQuarter",
                        // as the constant value.
                        ValueRow.IsConstant = true;
                        ValueRow.Value = ((SearchDateOperatorsEnum)value).ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Constructor that specifies initial operator details
        /// </summary>
        /// <param name="criteriaRow">Criteria data row</param>
        /// <param name="valueRow">Value data row</param>
        public DateOperatorInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                       ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            if (criteriaRow.FieldType != ((int)FieldDataTypeEnum.DATE).ToString())
            {
                throw new ArgumentException("The criteria row is not a date criteria row", "criteriaRow");
            }

            // A new row gets EqualsTo through the overriding setter, so a value row marked
            // constant is turned into one holding today's date; a loaded row keeps its stored
            // operator.
            if (String.IsNullOrEmpty(CriteriaRow.Operator))
            {
                this.CurrentOperatorValue = (int)SearchDateOperatorsEnum.EqualsTo;
            }
        }

        protected override ResourceManager ResourceManager
        {
            // Display strings come from the shared resource class of the same name, keyed by
            // operator member name.
            get { return SelraNia.Shared.Resources.Enums.SearchDateOperatorsEnum.ResourceManager; }
        }
    }
}
