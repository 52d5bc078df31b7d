/*
 * Builds text custom-field rows, seeding them from the template's text default-value property.
 */
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Utils
{
	class TextCustomFieldCreator : BaseCustomFieldCreator
	{
		public TextCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, long templateID)
			: base(field, customFieldsTable, userID, templateID)
		{
		}

		protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
		{
			// A missing property row or a null value gives an empty default. The personal-default
			// key is built from the field, template and user IDs.
			string defaultText = null != FieldDefaultValueRow && !FieldDefaultValueRow.IsValueNull() ? FieldDefaultValueRow.Value : string.Empty;
			string textKey = CustomCommandsHelper.GetPersonalDefaultValueKey(newRow.FieldID, TemplateID, UserID);
			CustomCommandsHelper.RestoreDefaultText(defaultText, textKey, newRow);
		}

		protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
		{
			// When a string value is present, the existing display string is returned rather than
			// the value itself.
			if (newRow.IsStringValueNull())
			{
				return string.Empty;
			}

			return newRow.FieldDisplayString;
		}

		protected override string GetDefaultValueKeyString()
		{
			return "AB_Text.AB_Text_DefaultValue";
		}
	}
}
