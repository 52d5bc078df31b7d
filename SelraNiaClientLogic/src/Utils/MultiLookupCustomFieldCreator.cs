/*
 * Builds multi-choice lookup custom-field rows. Their template default is every lookup value
 * marked as default, stored as comma-separated lookup IDs.
 */
using System.Collections.Generic;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Utils
{
	class MultiLookupCustomFieldCreator : BaseLookupFieldCreator
	{
		public MultiLookupCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, long templateID)
			: base(field, customFieldsTable, userID, templateID)
		{
		}

		protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
		{
			string defaultLookupValues = string.Empty;
			string mlKey = CustomCommandsHelper.GetPersonalDefaultValueKey(newRow.FieldID, TemplateID, UserID);

			if (DefaultLookupValuesRows.Count > 0)
			{
				// With no defaults, the empty string goes to the restore helper together with the
				// personal-default key.
				defaultLookupValues = getDefaultLookupValues();
			}

			CustomCommandsHelper.RestoreDefaultMultiLookup(defaultLookupValues, mlKey, Field, newRow);
		}

		private string getDefaultLookupValues()
		{
			string values = string.Empty;

			if (DefaultLookupValuesRows.Count > 0)
			{
				foreach (CTemplateDataset.LookupValuesRow row in DefaultLookupValuesRows)
				{
					// Each ID gets a trailing comma and the last one is trimmed off afterwards:
					// IDs 4 and 9 give "4,9," and then "4,9".
					values += row.LookupID.ToString() + ",";
				}
			}

			return values.Trim(',');
		}

		protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
		{
			List<string> displayStrings = new List<string>();

			if (DefaultLookupValuesRows.Count > 0)
			{
				foreach (CTemplateDataset.LookupValuesRow row in DefaultLookupValuesRows)
				{
					displayStrings.Add(row.Value);
				}
			}

			// Shows the default values' texts joined with commas, whatever newRow holds; with no
			// defaults the result is an empty string.
			return string.Join(",", displayStrings.ToArray());
		}

		protected override string GetDefaultValueKeyString()
		{
			return "AB_MultiLookup.AB_Text_DefaultValue";
		}
	}
}
