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
			switch ((FieldDataTypeEnum)field.DataType)
			{
				case FieldDataTypeEnum.Boolean:
					return new BooleanCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.Date:
					return new DateCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.Numeric:
					return new NumericCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.Lookup:
					return new LookupCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.MultiLookup:
					return new MultiLookupCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.Text:
					return new TextCustomFieldCreator(field, customFieldsTable, userID, templateID);

				case FieldDataTypeEnum.User:
					return new UserCustomFieldCreator(field, customFieldsTable, userID, templateID);

				default:
					throw new NotSupportedException("Field data type not supported.");
			}
		}
	}
}
