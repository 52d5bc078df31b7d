/*
 * Turns the stored custom field values of a document into raw values paired with display strings,
 * and translates lookup and user IDs into captions and names. The dataset-level GetFieldValues
 * filters ABCustomFields rows by document, field and usage, then converts each row through the
 * per-row GetFieldValues. That method branches on the field's data type and passes the result to
 * CreateValueArray, which shapes it by usage. Recipient usages produce [principal, value] pairs
 * and other usages a single value. Multi-lookup and user values are stored as comma-separated IDs
 * that ParseCSVString splits before LookupValueCache and PrincipalCache resolve them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Shared.Resources;
using System.Threading;

namespace SelraNia.Common.Helpers
{
    public static class CustomFieldHelper
    {
        #region Public Functions

        /// <summary>
        /// Returns one raw array and one display array per matching row; no matching rows give two
        /// empty outer arrays, not null. Any failure is rethrown as ApplicationException with the
        /// original exception as its inner exception.
        /// </summary>
        public static void GetFieldValues(DocDataSet dds, long docID, long fieldID, long executingUserID, long principalID,
            FieldUsageEnum usage, out object[][] rawValues, out string[][] displayValues)
        {
            try
            {
                rawValues = null;
                displayValues = null;

                DocDataSet.ABCustomFieldsRow[] rows = FindRows(dds, docID, fieldID, usage);
                Field fld = FieldCache.GetField(fieldID);

                List<object[]> rawValuesList = new List<object[]>();
                List<string[]> displayValuesList = new List<string[]>();
                foreach (DocDataSet.ABCustomFieldsRow row in rows)
                {
                    object[] rawValue;
                    string[] displayValue;
                    GetFieldValues(fld, usage, row, out rawValue, out displayValue);

                    rawValuesList.Add(rawValue);
                    displayValuesList.Add(displayValue);
                }

                rawValues = new object[rawValuesList.Count][];
                displayValues = new string[displayValuesList.Count][];

                rawValuesList.CopyTo(rawValues);
                displayValuesList.CopyTo(displayValues);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error while getting custom field values.", ex);
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Gets the funtion by which rows can be selected 
        /// </summary>
        private static string GetRowFilter(long docId, long fieldId, FieldUsageEnum usage)
        {
            string principalIdSegment;
            // PrincipalID 0 marks the creator's value; recipient usages select only rows tied to a
            // principal, and any other usage adds no principal condition.
            switch (usage)
            {
                case FieldUsageEnum.CREATOR_ONLY:
                    principalIdSegment = " AND PrincipalID = 0";
                    break;

                case FieldUsageEnum.RECIPIENTS_PRIVATE:
                case FieldUsageEnum.RECIPIENTS_PUBLIC:
                    principalIdSegment = " AND PrincipalID <> 0";
                    break;

                default:
                    principalIdSegment = string.Empty;
                    break;
            }

            // Builds a DataTable.Select expression: for docId 5, fieldId 7 and CREATOR_ONLY it is
            // DocID = 5 AND FieldID = 7 AND PrincipalID = 0. The IDs are numbers, so they are not
            // quoted.
            string filter = string.Format("DocID = {0} AND FieldID = {1}{2}", docId, fieldId, principalIdSegment);
            return filter;
        }

        /// <summary>
        /// Finds single row instance
        /// </summary>
        private static DocDataSet.ABCustomFieldsRow[] FindRows(DocDataSet dds, long docId, long fieldId, FieldUsageEnum usage)
        {
            string filter = GetRowFilter(docId, fieldId, usage);
            // Returns every row matching the filter, or an empty array when none match.
            DocDataSet.ABCustomFieldsRow[] rows = (DocDataSet.ABCustomFieldsRow[])dds.ABCustomFields.Select(filter);

            return rows;
        }

        /// <summary>
        /// Converts one row into a raw value and display text according to the field's data type,
        /// then wraps both through CreateValueArray. A null value column gives a null raw value and
        /// an empty display string; a data type not handled below gives null for both.
        /// </summary>
        public static void GetFieldValues(Field fld, FieldUsageEnum usage, DocDataSet.ABCustomFieldsRow row, out object[] rawValues, out string[] displayValues)
        {
            rawValues = null;
            displayValues = null;

            object inputValue = null;
            string displayValue = null;

            switch (fld.DataType)
            {
                case FieldDataTypeEnum.BOOL:
                    // Any IntValue above zero counts as yes; zero and negative values count as no.
                    if (row.IsIntValueNull())
                    {
                        displayValue = string.Empty;
                    }
                    else if (row.IntValue > 0)
                    {
                        inputValue = true;
                        displayValue = Captions.Yes;
                    }
                    else
                    {
                        inputValue = false;
                        displayValue = Captions.No;
                    }
                    break;

                case FieldDataTypeEnum.DATE:
                    if (row.IsDateValueNull())
                    {
                        displayValue = string.Empty;
                    }
                    else
                    {
                        // The display text uses the short date pattern of the thread's UI culture,
                        // while the raw value stays a DateTime.
                        string shortDatePattern = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern;
                        inputValue = row.DateValue;
                        displayValue = row.DateValue.ToString(shortDatePattern);
                    }
                    break;

                case FieldDataTypeEnum.FLOAT:
                    if (row.IsFloatValueNull())
                    {
                        displayValue = string.Empty;
                    }
                    else
                    {
                        inputValue = row.FloatValue;
                        // ToString uses the current culture, so the decimal separator in the
                        // display text follows it.
                        displayValue = row.FloatValue.ToString();
                    }
                    break;

                case FieldDataTypeEnum.TEXT:
                case FieldDataTypeEnum.SEARCH:
                    if (row.IsStringValueNull())
                    {
                        displayValue = string.Empty;
                    }
                    else
                    {
                        // Both the raw value and the display text receive the string after
                        // ExcelHelper.ReplaceSpecialChars, not the stored one.
                        inputValue = displayValue = ExcelHelper.Instance.ReplaceSpecialChars(row.StringValue);
                    }
                    break;

                case FieldDataTypeEnum.LOOKUP:
                    if (row.IsIntValueNull())
                    {
                        displayValue = string.Empty;
                    }
                    else
                    {
                        inputValue = row.IntValue;
                        // An ID with no cached lookup entry shows as an empty string, while the
                        // raw value keeps the ID.
                        displayValue = TranslateLookupValue(fld, row.IntValue);
                    }
                    break;

                case FieldDataTypeEnum.MULTILOOKUP:
                    if (row.IsStringValueNull())
                    {
                        displayValue = string.Empty;
                    }
                    else
                    {
                        // Array.Copy boxes each long into the object array, so for a stored 3,5
                        // the raw value is an object[] holding 3L and 5L, and the display text
                        // joins the two lookup captions with a comma and a space.
                        long[] lookupValues = ParseCSVString(row.StringValue);

                        object[] inputValues = new object[lookupValues.Length];

                        Array.Copy(lookupValues, inputValues, lookupValues.Length);

                        inputValue = inputValues;
                        displayValue = TranslateMultiLookupValue(fld, lookupValues);
                    }
                    break;

                case FieldDataTypeEnum.USER:
                    if (row.IsStringValueNull())
                    {
                        displayValue = string.Empty;
                    }
                    else
                    {
                        long[] userIDs = ParseCSVString(row.StringValue);

                        // Unlike the multi-lookup case, the raw value here is the long[] itself,
                        // and the display text joins principal names with a semicolon.
                        inputValue = userIDs;
                        displayValue = TranslateUserValue(fld, userIDs);
                    }
                    break;

                default:
                    break;
            }

            // rawValues and displayValues are still null at this point, so CreateValueArray always
            // builds new arrays.
            CreateValueArray(row, usage, inputValue, displayValue, ref rawValues, ref displayValues);
        }

        /// <summary>
        /// Recipient usages get [principal ID, raw value] and [principal name, display text]; every
        /// other usage gets single-element arrays. Arrays that are already non-null on entry are
        /// left as they are.
        /// </summary>
        private static void CreateValueArray(DocDataSet.ABCustomFieldsRow row, FieldUsageEnum usage, object rawValue, string displayValue,
            ref object[] rawValues, ref string[] displayValues)
        {
            bool privateField = (usage == FieldUsageEnum.RECIPIENTS_PRIVATE || usage == FieldUsageEnum.RECIPIENTS_PUBLIC);

            long principalID = row.PrincipalID;
            // The unbraced else pairs with if (privateField). A zero principal with a recipient
            // usage throws LogicException with BAD_DATA; with any other usage it is replaced by
            // CreatedBy of the template that the row's parent document names.
            if (principalID == 0)
                if (privateField)
                    throw new LogicException("Principal ID of non-creator custom field can't be zero.", ServerErrorCodes.BAD_DATA);
                else
                {
                    principalID = TemplateCache.GetTemplate(row.ABDocsRow.CustomTemplateID).CreatedBy;
                }

            #region Input array
            if (rawValues == null)
                if (privateField)
                {
                    rawValues = new object[2];

                    rawValues[0] = principalID;
                    rawValues[1] = rawValue;
                }
                else
                {
                    rawValues = new object[1];

                    rawValues[0] = rawValue;
                }
            #endregion

            #region Display array
            if (displayValues == null)
                if (privateField)
                {
                    displayValues = new string[2];

                    // GetPrincipalName returns null for a principal that is not in PrincipalCache,
                    // so the name slot can be null.
                    displayValues[0] = GetPrincipalName(principalID);
                    displayValues[1] = displayValue;
                }
                else
                {
                    displayValues = new string[1];

                    displayValues[0] = displayValue;
                }
            #endregion
        }

        /// <summary>
        /// Resolves the ID through LookupValueCache; an ID with no cached entry gives an empty
        /// string rather than null.
        /// </summary>
        public static string TranslateLookupValue(Field fld, long lookupValue)
        {
            string value = string.Empty;
            LookupValue lv = LookupValueCache.GetLookupValue(lookupValue);
            if (lv != null)
                value = lv.Value;
            return value;
        }

        public static long[] ParseCSVString(string lookupValuesCSV)
        {
            // Empty items between commas are dropped, and items that do not parse as long are
            // skipped without error. long.TryParse allows surrounding spaces, so 12, 7,,x gives 12
            // and 7. A null string throws on Split.
            string[] stringValues = lookupValuesCSV.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<long> lookupValues = new List<long>();
            foreach (string val in stringValues)
            {
                long temp;
                if (long.TryParse(val, out temp)) //safety is expesive
                    lookupValues.Add(temp);
            }
            return lookupValues.ToArray();
        }

        /// <summary>
        /// Each ID adds one item even when its translation is empty, so unknown IDs show as blanks
        /// between the commas, as in A, , B.
        /// </summary>
        public static string TranslateMultiLookupValue(Field field, long[] values)
        {
            List<string> translationValues = new List<string>();
            foreach (long value in values)
                translationValues.Add(TranslateLookupValue(field, value));
            return string.Join(", ", translationValues.ToArray());
        }

        /// <summary>
        /// Works like the long[] overload after parsing the CSV; unlike TranslateUserValue, a null
        /// string is not handled here.
        /// </summary>
        public static string TranslateMultiLookupValue(Field field, string lookupValuesCSV)
        {
            long[] values = ParseCSVString(lookupValuesCSV);
            List<string> translationValues = new List<string>();
            foreach (long value in values)
                translationValues.Add(TranslateLookupValue(field, value));
            return string.Join(", ", translationValues.ToArray());
        }

        /// <summary>
        /// Translates CSV User ID string to CSV translated values
        /// </summary>
        public static string TranslateUserValue(Field fld, string idCSV)
        {
            // Null or whitespace-only input returns an empty string without parsing.
            if (idCSV == null || idCSV.Trim().Length == 0)
            {
                return string.Empty;
            }

            long[] ids = ParseCSVString(idCSV);
            return TranslateUserValue(fld, ids);
        }

        public static string TranslateUserValue(Field fld, long[] userIDs)
        {
            ExceptionHelper.ThrowIfArgumentNull(fld, "fld");
            ExceptionHelper.ThrowIfArgumentNull(userIDs, "userIDs");

            List<string> values = new List<string>();
            // Principals missing from the cache are left out entirely, unlike unknown lookup
            // values: for IDs 1 and 2 where only 1 is cached, the result is that single name with
            // no separator.
            foreach (long userID in userIDs)
            {
                string userName = GetPrincipalName(userID);
                if (userName != null)
                    values.Add(userName);
            }
            string userValue = string.Join("; ", values.ToArray());
            return userValue;
        }

        public static string GetPrincipalName(long userID)
        {
            Principal prin = PrincipalCache.GetPrincipal(userID);
            if (prin == null)
                return null;
            else
                return prin.PrincipalName;
        }

        /// <summary>
        /// Gets custom field values as strings for export purposes
        /// </summary>
        /// <param name="dds">DataSet with source rows</param>
        /// <param name="docID">Document ID</param>
        /// <param name="fieldID">Field ID</param>
        /// <param name="principalID">ID of recipient of the field value</param>
        [Obsolete]
        public static string FieldValueAsString(DocDataSet dds, long docID, long fieldID, long principalID)
        {
            // Tries the row for the given principal first and falls back to the creator's row with
            // PrincipalID 0; with neither present the result is an empty string.
            string value = string.Empty;
            DocDataSet.ABCustomFieldsRow cf = dds.ABCustomFields.FindByDocIDFieldIDPrincipalID(docID, fieldID, principalID);
            if (cf == null)
                cf = dds.ABCustomFields.FindByDocIDFieldIDPrincipalID(docID, fieldID, 0);

            if (cf != null)
            {
                Field fld = FieldCache.GetField(fieldID);
                switch (fld.DataType)
                {
                    case FieldDataTypeEnum.BOOL:
                        // Booleans export as + or - instead of the Yes/No captions, and dates use
                        // CultureHelper.CurrentDateTimePattern rather than the UI short date
                        // pattern.
                        value = cf.IsIntValueNull() ? "" : cf.IntValue > 0 ? "+" : "-";
                        break;

                    case FieldDataTypeEnum.DATE:
                        value = cf.IsDateValueNull() ? string.Empty : cf.DateValue.ToString(CultureHelper.CurrentDateTimePattern);
                        break;

                    case FieldDataTypeEnum.FLOAT:
                        value = cf.IsFloatValueNull() ? string.Empty : cf.FloatValue.ToString();
                        break;

                    case FieldDataTypeEnum.TEXT:
                    case FieldDataTypeEnum.SEARCH:
                        // Text is returned as stored, without the special-character replacement
                        // that GetFieldValues applies.
                        value = cf.IsStringValueNull() ? string.Empty : cf.StringValue;
                        break;

                    case FieldDataTypeEnum.LOOKUP:
                        value = cf.IsIntValueNull() ? string.Empty : CustomFieldHelper.TranslateLookupValue(fld, cf.IntValue);
                        break;

                    case FieldDataTypeEnum.MULTILOOKUP:
                        value = cf.IsStringValueNull() ? string.Empty : CustomFieldHelper.TranslateMultiLookupValue(fld, cf.StringValue);
                        break;

                    case FieldDataTypeEnum.USER:
                        value = cf.IsStringValueNull() ? string.Empty : CustomFieldHelper.TranslateUserValue(fld, cf.StringValue);
                        break;

                    default:
                        break;
                }
            }
            return value;
        }

        #endregion
    }
}
