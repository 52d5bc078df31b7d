/*
 * Wraps a criterion that refers to a search, paired with SearchOperatorInformation, whose only
 * operator is Match. The referenced search's ID is kept in the criteria row's custom field ID
 * column, and the Clone overloads copy details through the base class's CloneCriteriaDetails.
 */
using System;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Search.CriteriaInformation
{
    /// <summary>
    /// Class implementaion of Search Operand
    /// </summary>
    public class SearchCriteriaInformation : BaseCriteriaInformation
    {
        /// <summary>
        /// Gets the search operator
        /// </summary>
        public SelraNia.Common.Search.OperatorInformation.SearchOperatorInformation SearchOperator
        {
            get { return (SelraNia.Common.Search.OperatorInformation.SearchOperatorInformation)m_opInfo; }
        }

        /// <summary>
        /// Gets the Search ID
        /// </summary>
        public long SearchID
        {
            // Reads the same column as CustomFieldID, so setting CustomFieldID changes SearchID
            // too.
            get { return CriteriaRow.CustomFieldID; }
        }

        public SearchCriteriaInformation(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criteriaRow,
                                       ClientDataSets.CSearchCriteriasDataSet.ValuesRow valueRow)
            : base(criteriaRow, valueRow)
        {
            // Only the search field type code is accepted; the base constructor has already
            // rejected null rows.
            if (criteriaRow.FieldType != ((long)FieldDataTypeEnum.SEARCH).ToString())
            {
                throw new ArgumentException("The criteria row is not a string criteria row", "criteriaRow");
            }

            m_opInfo = new SelraNia.Common.Search.OperatorInformation.SearchOperatorInformation(criteriaRow, valueRow);
        }

        public override void Clone(ICriteriaInformation targetInfo)
        {
            if (!(targetInfo is SearchCriteriaInformation))
            {
                throw new InvalidCastException("targetInfo is not SearchCriteriaInformation");
            }

            this.CloneCriteriaDetails(targetInfo as SearchCriteriaInformation);
        }

        /// <summary>
        /// The rows must already carry the search field type, and the copy includes CustomFieldID,
        /// so the clone points at the same search.
        /// </summary>
        public override ICriteriaInformation Clone(ClientDataSets.CSearchCriteriasDataSet.CriteriasRow criRow, ClientDataSets.CSearchCriteriasDataSet.ValuesRow valRow)
        {
            SearchCriteriaInformation clonedInfo = new SearchCriteriaInformation(criRow, valRow);
            CloneCriteriaDetails(clonedInfo);

            return clonedInfo;
        }
    }
}
