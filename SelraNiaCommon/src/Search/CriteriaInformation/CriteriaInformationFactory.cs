/*
 * Builds the criterion wrapper that matches a field type, either on fresh dataset rows or on rows
 * already present. Every path ends in createCriteriaInformation, which maps the numeric field type
 * to a wrapper class. A field type without a case there, a null dataset, a null criteria row or a
 * criteria row without value rows yields null rather than an exception.
 */
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Search.CriteriaInformation
{
    /// <summary>
    /// Factory class to create Criteria Information instances
    /// </summary>
    public class CriteriaInformationFactory
    {
        #region Public Static Methods

        /// <summary>
        /// Factory method to create criteria information instances
        /// </summary>
        /// <param name="dataSource">The dataset into which the criteria and value data should be stored</param>
        /// <param name="fieldType">The field type of the custom field that is stored in this criteria</param>
        /// <returns>Criteria information instance for the specified field type</returns>
        public static ICriteriaInformation CreateCriteriaInformation(ClientDataSets.CSearchCriteriasDataSet dataSource, FieldDataTypeEnum fieldType)
        {
            ICriteriaInformation instance = null;

            if (dataSource != null)
            {
                // The criteria row's FieldType must be written before the wrapper is built,
                // because each wrapper constructor checks it against its own type and throws on a
                // mismatch. The rows come from NewCriteriasRow and NewValuesRow, and this method
                // does not add them to their tables.
                CSearchCriteriasDataSet.CriteriasRow metaDataRow = dataSource.Criterias.NewCriteriasRow();
                metaDataRow.FieldType = ((int)fieldType).ToString();

                CSearchCriteriasDataSet.ValuesRow valueRow = dataSource.Values.NewValuesRow();
                // Copies the new criteria row's ID into the value row, linking the value to its
                // criterion.
                valueRow.CriteriaID = metaDataRow.ID;

                instance = createCriteriaInformation(fieldType, metaDataRow, valueRow);
            }

            return instance;
        }

        /// <summary>
        /// Makes an empty pair of rows carrying the old criterion's field type, then lets the old
        /// instance's Clone build a wrapper of its own class on them and copy its operator, field,
        /// custom field details and, for non-constant operators, its value.
        /// </summary>
        public static ICriteriaInformation CloneCriteriaInfomation(ClientDataSets.CSearchCriteriasDataSet dataSource, ICriteriaInformation oldCriteriaInfo)
        {
            ICriteriaInformation instance = null;

            if (dataSource != null)
            {
                CSearchCriteriasDataSet.CriteriasRow metaDataRow = dataSource.Criterias.NewCriteriasRow();                
                CSearchCriteriasDataSet.ValuesRow valueRow = dataSource.Values.NewValuesRow();

                metaDataRow.FieldType = ((int)oldCriteriaInfo.FieldDataType).ToString();
                valueRow.CriteriaID = metaDataRow.ID;

                instance = oldCriteriaInfo.Clone(metaDataRow, valueRow);
            }

            return instance;
        }

        /// <summary>
        /// Creates a criteria information instance with the existing criteria row
        /// </summary>
        public static ICriteriaInformation GetCriteriaInformation(CSearchCriteriasDataSet.CriteriasRow criRow)
        {
            ICriteriaInformation criInfo = null;

            if (criRow != null)
            {
                // Only the first related value row is used; with none, the method returns null.
                CSearchCriteriasDataSet.ValuesRow[] valRows = criRow.GetValuesRows();
                if (valRows.Length > 0)
                {
                    CSearchCriteriasDataSet.ValuesRow valRow = valRows[0];

                    criInfo = GetCriteriaInformation(criRow, valRow);
                }
            }

            return criInfo;
        }

        /// <summary>
        /// Creates a criteria information instance with the existing criteria row and value row
        /// </summary>
        public static ICriteriaInformation GetCriteriaInformation(
                                                        CSearchCriteriasDataSet.CriteriasRow criRow,
                                                        CSearchCriteriasDataSet.ValuesRow valRow)
        {
            ICriteriaInformation criInfo = null;
            long fieldType;

            // A FieldType that is not a number gives null, and a number with no case in
            // createCriteriaInformation also gives null.
            if (criRow != null && long.TryParse(criRow.FieldType, out fieldType))
            {
                criInfo = createCriteriaInformation((FieldDataTypeEnum)fieldType, criRow, valRow);
            }

            return criInfo;
        }

        private static ICriteriaInformation createCriteriaInformation(FieldDataTypeEnum fieldType,
                                                                      CSearchCriteriasDataSet.CriteriasRow criRow,
                                                                      CSearchCriteriasDataSet.ValuesRow valRow)
        {
            ICriteriaInformation instance = null;

            // LOOKUP and MULTILOOKUP both map to ListCriteriaInformation, whose constructor
            // accepts either code.
            switch (fieldType)
            {
                case FieldDataTypeEnum.BOOL:
                    instance = new BooleanCriteriaInformation(criRow, valRow);
                    break;
                case FieldDataTypeEnum.DATE:
                    instance = new DateCriteriaInformation(criRow, valRow);
                    break;
                case FieldDataTypeEnum.FLOAT:
                    instance = new NumericCriteriaInformation(criRow, valRow);
                    break;
                case FieldDataTypeEnum.TEXT:
                    instance = new StringCriteriaInformation(criRow, valRow);
                    break;
                case FieldDataTypeEnum.LOOKUP:
                case FieldDataTypeEnum.MULTILOOKUP:
                    instance = new ListCriteriaInformation(criRow, valRow);
                    break;
                case FieldDataTypeEnum.USER:
                    instance = new UserCriteriaInformation(criRow, valRow);
                    break;
                case FieldDataTypeEnum.SEARCH:
                    instance = new SearchCriteriaInformation(criRow, valRow);
                    break;
            }

            return instance;
        }

        #endregion

    }
}
