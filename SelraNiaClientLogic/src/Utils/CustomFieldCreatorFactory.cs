/*
 * Turns a template field into the creator that builds its custom-field row, choosing by the
 * field's data type. Synchronize calls it for each field it decides to add, then inserts the row
 * returned by the creator's CreateField into the document's custom fields.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Logic.Utils
{
	/// <summary>
	/// Picks the creator for the field's data type; an unknown data type throws
	/// NotSupportedException.
	/// </summary>
	class CustomFieldCreatorFactory
	{
		public static ICustomFieldCreator CreateCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, long templateID)
		{
			// DataType is stored as a number and cast to the enum, so any value not matched below
			// reaches the default case.
			switch ((FieldDataTypeEnum)field.DataType)
			{
				case FieldDataTypeEnum.BOOL:
					return new BooleanCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.DATE:
					return new DateCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.FLOAT:
					// FLOAT fields go to the numeric creator.
					return new NumericCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.LOOKUP:
					return new LookupCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.MULTILOOKUP:
					return new MultiLookupCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.TEXT:
					return new TextCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.USER:
					return new UserCustomFieldCreator(field, customFieldsTable, userID, templateID);

				default:
					throw new NotSupportedException("Field data type not supported.");
			}
		}
	}
}
