/*
 * Builds numeric custom-field rows, seeding them from the template's numeric default-value
 * property and showing the float value as text.
 */
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Utils
{
	class NumericCustomFieldCreator : BaseCustomFieldCreator
	{
		public NumericCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, long templateID)
			: base(field, customFieldsTable, userID, templateID)
		{
		}

		protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
		{
			// A missing property row or a null value gives an empty default. Otherwise the raw
			// text is passed unparsed to the restore helper.
			string defaultNumeric = null != FieldDefaultValueRow && !FieldDefaultValueRow.IsValueNull() ? FieldDefaultValueRow.Value : string.Empty;
			string numericKey = CustomCommandsHelper.GetPersonalDefaultValueKey(newRow.FieldID, TemplateID, UserID);
			CustomCommandsHelper.RestoreDefaultNumeric(defaultNumeric, numericKey, newRow);
		}

		protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
		{
			if (newRow.IsFloatValueNull())
			{
				return string.Empty;
			}

			// The number is formatted in the current culture.
			return newRow.FloatValue.ToString();
		}

		protected override string GetDefaultValueKeyString()
		{
			return "AB_Numeric.AB_Numeric_DefaultValue";
		}
	}
}
