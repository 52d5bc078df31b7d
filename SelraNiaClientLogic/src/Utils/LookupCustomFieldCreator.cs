/*
 * Builds single-choice lookup custom-field rows whose template default is the first lookup value
 * marked as default.
 */
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Utils
{
	class LookupCustomFieldCreator : BaseLookupFieldCreator
	{
		private const long NO_DEFAULT_VALUE = -1;

		public LookupCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, long templateID)
			: base(field, customFieldsTable, userID, templateID)
		{
		}

		protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
		{
			string defaultLookupValue = string.Empty;

			string integerKey = CustomCommandsHelper.GetPersonalDefaultValueKey(newRow.FieldID, TemplateID, UserID);

			if (DefaultLookupValuesRows.Count > 0)
			{
				// With several defaults only the first is used. With none, an empty string goes to
				// the restore helper together with the personal-default key.
				defaultLookupValue = DefaultLookupValuesRows[0].LookupID.ToString();
			}

			CustomCommandsHelper.RestoreDefaultLookup(defaultLookupValue, integerKey, Field, newRow);
		}

		protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
		{
			// The display text comes from the template's default value, not from the value held in
			// newRow.
			if (DefaultLookupValuesRows.Count > 0)
			{
				//Doesn't supoort multiple defaults
				return DefaultLookupValuesRows[0].Value;
			}

			return string.Empty;
		}

		protected override string GetDefaultValueKeyString()
		{
			return "AB_Lookup.AB_Numeric_DefaultValue";
		}
	}
}
