using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelraNia.Common.Excel;
using SelraNia.Office.Excel.Logic.Entities;
using NetOffice.ExcelApi;

namespace SelraNia.Office.Excel.Logic
{
    /// <summary>
    /// Turns a field value as the server keeps it (lookup ids, dates, user ids) into what a cell
    /// shows.
    /// </summary>
    public static class GetValueFormater
    {
        /// <summary>
        /// The date in the value, or null when it holds none.
        /// </summary>
        public static DateTime? GetValueDate(string value, List<LookupValue> values)
        {
            DateTime date;
            if (!string.IsNullOrEmpty(value) && DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return null;
        }

        /// <summary>
        /// A lookup's ids ("3,5") become their names ("Sales, Engineering"), a date becomes a
        /// date; other values are shown as they are.
        /// </summary>
        public static object GetValue(int dataType, string value, List<LookupValue> values)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (dataType == (int)ExcelFieldType.DataTypeDate)
            {
                DateTime? date = GetValueDate(value, values);
                return date.HasValue ? (object)date.Value : value;
            }
            if ((dataType == (int)ExcelFieldType.DataTypeSingleLookup || dataType == (int)ExcelFieldType.DataTypeMultiLookup) && values != null)
            {
                List<string> names = new List<string>();
                foreach (string id in value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    long lookupID;
                    LookupValue lookup = long.TryParse(id.Trim(), out lookupID) ? values.Find(v => v.ID == lookupID) : null;
                    names.Add(lookup != null ? lookup.Value : id.Trim());
                }
                return string.Join(", ", names.ToArray());
            }
            return value;
        }

        /// <summary>
        /// Writes the users ("name|id" or ids, comma separated) as their names, each resolved user
        /// remembered so that the cell's names sync back to the same ids.
        /// </summary>
        public static void SetValueUser(SelraNiaExcelLogic excelLogic, string value, Range range, ExcelField field)
        {
            List<string> names = new List<string>();
            foreach (string user in (value ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameAndID = user.Split('|');
                long userID;
                if (nameAndID.Length > 1 && long.TryParse(nameAndID[1], out userID))
                {
                    SelraNiaExcelLogic.AddResolvedUser(userID, nameAndID[0]);
                }
                names.Add(nameAndID[0].Replace(",", "¸"));
            }
            range.Value2 = string.Join(",", names.ToArray());
        }
    }
}
