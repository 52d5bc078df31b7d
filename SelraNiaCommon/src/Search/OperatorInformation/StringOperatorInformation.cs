/*
 * Supplies the operators for text criteria and mirrors the chosen one into two flags on the
 * criteria row, IsStartsWith and IsMatchWholeWord. Setting CurrentOperatorValue writes both flags
 * and then the operator code, and the read-only flag properties give the row's values back.
 */
using System;
using SelraNia.Common.Types;
using System.Resources;
using SelraNia.Shared.Resources.Enums;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;

namespace SelraNia.Common.Search.OperatorInformation
{
    /// <summary>
    /// Class that represents string operands
    /// </summary>
    public class StringOperatorInformation : BaseOperatorInformation<StringOperatorInformation.StringOperatorTypesEnum>
    {
        /// <summary>
        /// Enum that represents available string operator types
        /// </summary>
        public enum StringOperatorTypesEnum
        {
            /// <summary>
            /// Each code maps to one flag pair in the setter: 1 clears both, 2 sets only the
            /// whole-word flag, 3 sets only the starts-with flag.
            /// </summary>
            Contains = 1,
            ContainsWholeWord = 2,
            StartsWith = 3,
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
                // A code outside 1 to 3 throws before anything is written, so a rejected value
                // leaves the flags and the stored operator as they were.
                switch ((StringOperatorTypesEnum)value)
                {
                    case StringOperatorTypesEnum.Contains:
                        CriteriaRow.IsStartsWith = false;
                        CriteriaRow.IsMatchWholeWord = false;
                        break;
                    case StringOperatorTypesEnum.ContainsWholeWord:
                        CriteriaRow.IsStartsWith = false;
                        CriteriaRow.IsMatchWholeWord = true;
                        break;
                    case StringOperatorTypesEnum.StartsWith:
                        CriteriaRow.IsStartsWith = true;
                        CriteriaRow.IsMatchWholeWord = false;
                        break;
                    default:
                        throw new ArgumentException("Argument must be between 1 and 3", "value");


                }

                // The operator code is written last, after both flags have been brought into line
                // with it.
                base.CurrentOperatorValue = value;
            }
        }

        /// <summary>
        /// Checks whether the string search is the starts with type
        /// </summary>
        public bool IsStartsWith
        {
            get
            {
                // Reads the flag straight from the row, so it reflects whatever last wrote that
                // column, not only this class's setter.
                return CriteriaRow.IsStartsWith;
            }
        }

        /// <summary>
        /// Checks whether the search is for matching complete words
        /// </summary>
        public bool IsMatchWholeWord
        {
            get
            {
                return CriteriaRow.IsMatchWholeWord;
            }
        }

        protected override ResourceManager ResourceManager
        {
            // Display strings are looked up in the shared resource class by operator member name.
            get { return SelraNia.Shared.Resources.Enums.StringOperatorTypesEnum.ResourceManager; }
        }

        /// <summary>
        /// Constructor that specifies initial operator details
        /// </summary>
        /// <param name="criteriaRow">Criteria data row</param>
        /// <param name="valueRow">Value data row</param>
        public StringOperatorInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                       ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow) : base(criteriaRow, valueRow)
        {
            if (criteriaRow.FieldType != ((int)FieldDataTypeEnum.TEXT).ToString())
            {
                throw new ArgumentException("The criteria row is not a string criteria row", "criteriaRow");
            }

            // A new row defaults to Contains, which also clears both flags; a loaded row keeps its
            // stored operator and flags untouched.
            if (String.IsNullOrEmpty(CriteriaRow.Operator))
            {
                this.CurrentOperatorValue = (int)StringOperatorTypesEnum.Contains;
            }
        }


    }
}
