using System;
using SelraNia.Common.Types;
using System.Resources;
using SelraNia.Shared.Resources.Enums;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;

namespace SelraNia.Common.Search.OperatorInformation
{
    /// <summary>
    /// Class that represents search operands
    /// </summary>
    public class SearchOperatorInformation : BaseOperatorInformation<SearchOperatorInformation.SearchOperatorTypesEnum>
    {
        /// <summary>
        /// Enum that represents available search operator types
        /// </summary>
        public enum SearchOperatorTypesEnum
        {
            Match = 1
        }

        /// <summary>
        /// Display names are looked up by enum member name, so each member of the nested enum needs
        /// a string with the same key in this resource set.
        /// </summary>
        protected override ResourceManager ResourceManager
        {
            get { return SelraNia.Shared.Resources.Enums.SearchOperatorTypesEnum.ResourceManager; }
        }

        /// <summary>
        /// Constructor that specifies initial operator details
        /// </summary>
        /// <param name="criteriaRow">Criteria data row</param>
        /// <param name="valueRow">Value data row</param>
        public SearchOperatorInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                       ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            // The type check compares the stored text with the enum's integer written as decimal,
            // so a row whose field type has leading zeros or spaces is rejected even if it parses
            // to the same value.
            if (criteriaRow.FieldType != ((int)FieldDataTypeEnum.SEARCH).ToString())
            {
                throw new ArgumentException("The criteria row is not a string criteria row", "criteriaRow");
            }
            
            // Only an empty operator gets the default, so a row loaded with an existing operator
            // keeps it and its value row is left untouched.
            if (String.IsNullOrEmpty(CriteriaRow.Operator))
            {
                this.CurrentOperatorValue = (int)SearchOperatorTypesEnum.Match;
            }
        }
    }
}
