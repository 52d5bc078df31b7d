/*
 * Builds boolean custom-field rows, taking their default from the template's boolean default-value
 * property and showing them as "Yes" or "No".
 */
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Utils
{
	class BooleanCustomFieldCreator : BaseCustomFieldCreator
	{
		public BooleanCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, long templateID)
			: base(field, customFieldsTable, userID, templateID)
		{
		}

		protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
		{
			// The template default is "1" only when the property row exists, is not null and holds
			// exactly "1". Every other case, including no row at all, gives "0".
			string defaultBoolean = null != FieldDefaultValueRow && !FieldDefaultValueRow.IsValueNull() && FieldDefaultValueRow.Value == "1" ? "1" : "0";
			string boolKey = CustomCommandsHelper.GetPersonalDefaultValueKey(newRow.FieldID, TemplateID, UserID);
			CustomCommandsHelper.RestoreDefaultBool(defaultBoolean, boolKey, newRow);
		}

		protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
		{
			// Only an IntValue of 1 shows as Yes; 0 or any other number shows as No.
			if(newRow.IntValue == 1)
			{
				return "Yes";
			}

			return "No";
		}

		protected override string GetDefaultValueKeyString()
		{
			return "AB_Bool.AB_Bool_DefaultValue";
		}
	}
}
