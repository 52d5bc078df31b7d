/*
 * Builds date custom-field rows. A personal default kept in local storage is preferred over the
 * template default, which may be empty or "Today" with an optional day offset. The display string
 * is the short date, or empty when no date is set.
 */
using System;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Logic.Utils
{
	class DateCustomFieldCreator : BaseCustomFieldCreator
	{
		private const string TODAY = "Today";

		public DateCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, long templateID)
			: base(field, customFieldsTable, userID, templateID)
		{
		}

		protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
		{
			string datePersonalDefaultKey = CustomCommandsHelper.GetPersonalDefaultValueKey(newRow.FieldID, TemplateID, UserID);
			// The personal default is read under a key made from the field, template and user IDs;
			// an empty result means none is stored.
			string personalDefaultValue = ClientProxy.Instance.LocalStorageAPI.Read<string>(datePersonalDefaultKey, string.Empty);
			if (string.IsNullOrEmpty(personalDefaultValue))  //Client side personal data was not found
			{
				SetDateFieldDefaultValue(newRow);
			}

			if (!string.IsNullOrEmpty(personalDefaultValue))
			{
				DateTime date = Convert.ToDateTime(personalDefaultValue);
				newRow.DateValue = date;
			}
			// The display text is computed from the final value, in the current culture's short
			// date format.
			newRow.FieldDisplayString = newRow.IsDateValueNull() ? string.Empty : newRow.DateValue.ToShortDateString();
		}

		private void SetDateFieldDefaultValue(CDocDataSet.CustomFieldsRow newRow)
		{
			//Default value was null, and field is required, automatically insert Today's date
			if (null == FieldDefaultValueRow || FieldDefaultValueRow.IsValueNull() || string.IsNullOrEmpty(FieldDefaultValueRow.Value))
			{
				if (null != Field && Field.Required)
				{
					newRow.DateValue = DateTime.Today.Date;
				}
				else
				{
					//Default column name values will be "Today" or NULL (No default)
					newRow.SetDateValueNull();
				}
				return;
			}

			DateTime valueDate = DateTime.Today;

			double daysToOffset = 0;
			// The offset is the text after "Today". "Today+3" leaves "+3" and gives today plus 3
			// days; "Today" alone leaves nothing to parse and keeps today's date.
			if (double.TryParse(FieldDefaultValueRow.Value.Substring(TODAY.Length), out daysToOffset))
			{
				valueDate = valueDate.AddDays(daysToOffset);
			}

			newRow.DateValue = valueDate;
		}

		protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
		{
			if(!newRow.IsDateValueNull())
			{
				return newRow.DateValue.ToShortDateString();
			}

			return string.Empty;
		}

		protected override string GetDefaultValueKeyString()
		{
			return "AB_Date.AB_Date_DefaultValue";
		}
	}
}
