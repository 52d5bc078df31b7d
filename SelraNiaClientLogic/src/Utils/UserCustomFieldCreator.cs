/*
 * Builds user custom-field rows, which take their default only from the personal-default key and
 * have no template default.
 */
using System;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Utils
{
	class UserCustomFieldCreator : BaseCustomFieldCreator
	{
		public UserCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, long templateID)
			: base(field, customFieldsTable, userID, templateID)
		{
		}

		protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
		{
			// The key is built from the field, template and user IDs.
			string userfieldKey = CustomCommandsHelper.GetPersonalDefaultValueKey(newRow.FieldID, TemplateID, UserID);
			CustomCommandsHelper.RestoreDefaultUser(userfieldKey, newRow);
		}

		protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
		{
			if(newRow.IsStringValueNull())
			{
				return string.Empty;
			}

			return newRow.FieldDisplayString;
		}

		protected override string GetDefaultValueKeyString()
		{
			// This throws, so FieldDefaultValueRow must not be read for user fields;
			// SetDefaultValue here does not touch it.
			throw new NotSupportedException( "User field does not support default values");
		}
	}
}
