/*
 * Creates date field rows whose default is relative to the current day, stored in DateValue and
 * shown as a short date.
 */
using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.DocFactory
{
    internal class DateCustomFieldCreator : BaseCustomFieldCreator
    {
        public DateCustomFieldCreator(CDocDataSet sourseDoc, CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID)
            : base(field, customFieldsTable, userID, sourseDoc)
        {

        }

        protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
        {
            // An absent, null or empty default leaves DateValue null, so the display string is
            // empty.
            if (FieldDefaultValueRow == null || FieldDefaultValueRow.IsValueNull() || String.IsNullOrEmpty
                (FieldDefaultValueRow.Value))
            {
                newRow.SetDateValueNull();
                return;
            }

            DateTime currentDate = DateTime.Today;
            double daysToAdd = 0;
            // Drops the first five characters, the length of Today, and parses the rest as a day
            // offset: Today+3 gives today plus three days, Today-1 gives yesterday, and plain
            // Today or unparsable text keeps today at midnight.
            if (double.TryParse(FieldDefaultValueRow.Value.Substring("Today".Length), out daysToAdd))
            {
                currentDate = currentDate.AddDays(daysToAdd);
            }

            newRow.DateValue = currentDate;
        }

        protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
        {
            // Uses the current culture's short date pattern.
            return newRow.IsDateValueNull() ? string.Empty : newRow.DateValue.ToShortDateString();
        }

        protected override string GetDefaultValueKeyString()
        {
            return "AB_Date.AB_Date_DefaultValue";
        }

        protected override string GetExtraKeyString()
        {
            return "AB_Date.AB_Date_Locked";
        }
    }
}
