using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.DocFactory
{
    /// <summary>
    /// Factory class to create field creators
    /// </summary>
    internal class CustomFieldCreatorFactory
    {
        /// <summary>
        /// Factory method to create the correct ICustomFieldCreator according to the field data type. 
        /// </summary>
        /// <param name="field">Source template's row with the field</param>
        /// <param name="customFieldsTable">The table (in dataset) to which the field will be added</param>
        /// <param name="userID">The context user id</param>
        /// <param name="sourceDoc">the source document</param>
        /// <returns>The created creator</returns>
        public static ICustomFieldCreator CreateCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, CDocDataSet sourceDoc)
        {
            ICustomFieldCreator newCreator = null;
            // Each data type maps to one creator, and TEXT and SEARCH share the text creator.
            switch ((FieldDataTypeEnum)field.DataType)
            {
                case FieldDataTypeEnum.BOOL:
                    newCreator = new BooleanCustomFieldCreator(sourceDoc, field, customFieldsTable, userID);
                    break;
                case FieldDataTypeEnum.DATE:
                    newCreator = new DateCustomFieldCreator(sourceDoc, field, customFieldsTable, userID);
                    break;
                case FieldDataTypeEnum.FLOAT:
                    newCreator = new NumericCustomFieldCreator(sourceDoc, field, customFieldsTable, userID);
                    break;
                case FieldDataTypeEnum.LOOKUP:
                    newCreator = new LookupCustomFieldCreator(field, customFieldsTable, userID, sourceDoc);
                    break;
                case FieldDataTypeEnum.MULTILOOKUP:
                    newCreator = new MultiLookupCustomFieldCreator(field, customFieldsTable, userID, sourceDoc);
                    break;
                case FieldDataTypeEnum.TEXT:
                case FieldDataTypeEnum.SEARCH:
                    newCreator = new TextCustomFieldCreator(sourceDoc, field, customFieldsTable, userID);
                    break;
                case FieldDataTypeEnum.USER:
                    newCreator = new UserCustomFieldCreator(sourceDoc, field, customFieldsTable, userID);
                    break;
            }

            // This stays null for any data type not listed above.
            return newCreator;
        }
    }
}
