using System;
using System.Linq;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Logic.Resolve;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.Logic.Helpers
{
    class CustomCommandsHelper
    {
        /// <summary>
        /// Gets display string for lookupfield default values
        /// </summary>
        /// <param name="field">Custom field row</param>
        /// <param name="personalValues">The personal values</param>
        /// <param name="validValues">Valid values after removing deleted references</param>
        /// <returns>Display string for lookupfield default values</returns>
        public static string getPersonalLookUpDefaultValueDisplayString(SelraNia.Common.ClientDataSets.CTemplateDataset.FieldsRow field, string personalValues, out string validValues)
        {
            string validVals = string.Empty;
            // The stored value is a comma-separated list of lookup IDs, compared as strings
            // against each row's LookupID.
            string[] values  = personalValues.Split(',');
            string displayString = "";
            SelraNia.Common.ClientDataSets.CTemplateDataset.LookupValuesRow[] lookupRows = field.GetLookupValuesRows();
            foreach (string val in values)
            {
                foreach (SelraNia.Common.ClientDataSets.CTemplateDataset.LookupValuesRow r in lookupRows)
                {
                    // Disabled lookup values are skipped, so IDs that point to them drop out of
                    // both the display string and validValues.
                    if (r.Enabled)
                    {
                        if (r.LookupID.ToString() == val)
                        {
                            displayString += r.Value;
                            // For a list-box lookup the loop stops after the first matching row,
                            // leaving that value without a trailing comma and keeping its ID out
                            // of validValues.
                            if (field.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP)
                                break;
                            validVals = validVals + val + ",";
                            displayString += ",";
                        }
                    }
                }
            }

            // Trimming strips the trailing separator, so "3,7," becomes "3,7"; when nothing
            // matches, both results come back empty.
            validValues = validVals.Trim(',');
            return displayString.Trim(',');
        }

        public static string GetPersonalDefaultValueKey(long fieldID, long typeID, long userId)
        {
            // The key combines user, type and field, so each user keeps a separate default per
            // field of each type, e.g. user 5, type 12, field 40 gives "PrivateDefault-5-12-40".
            return $"PrivateDefault-{userId}-{typeID}-{fieldID}";
        }

        /// <summary>
        /// Restores default for the Boolean field 
        /// </summary>
        /// <param name="typeDefault">Default value from type field settings</param>
        /// <param name="personalDefaultValueKey">Personal default value key in local storage</param>
        public static void RestoreDefaultBool(string typeDefault, string personalDefaultValueKey, SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow customFieldRow)
        {
            // An empty stored value also falls back to the type default, not only a missing key.
            string personalDefaultValue = SelraNia.Client.Process.Proxy.ClientProxy.Instance.LocalStorageAPI.Read<string>(personalDefaultValueKey, typeDefault);
            if (string.IsNullOrEmpty(personalDefaultValue))
                personalDefaultValue = typeDefault;

            // Only the exact string "1" counts as yes; any other value, including an empty type
            // default, becomes 0.
            customFieldRow.IntValue = (personalDefaultValue == "1" ? 1 : 0);
            customFieldRow.FieldDisplayString = customFieldRow.IntValue == 1 ? Captions.Yes : Captions.No;
        }

        /// <summary>
        /// Restores default for the LookUp field 
        /// </summary>
        /// <param name="typeDefault">Default value from type field settings</param>
        /// <param name="personalDefaultValueKey">Personal default value key in local storage</param>
        /// <param name="fieldRow">Field definition row</param>
        /// <param name="customFieldRow">Custom field row</param>
        public static void RestoreDefaultLookup(string typeDefault, string personalDefaultValueKey, SelraNia.Common.ClientDataSets.CTemplateDataset.FieldsRow fieldRow, SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow customFieldRow)
        {
            string personalDefaultValue = SelraNia.Client.Process.Proxy.ClientProxy.Instance.LocalStorageAPI.Read<string>(personalDefaultValueKey, string.Empty);

            if (!string.IsNullOrEmpty(personalDefaultValue))
            {
                // Convert.ToInt64 throws if the stored value is not a single number, so a
                // comma-separated list here raises an exception before any display string is
                // built.
                customFieldRow.IntValue = Convert.ToInt64(personalDefaultValue);
                // The out parameter overwrites personalDefaultValue with the valid IDs, and the
                // next line replaces it with the display text, so it is empty when no enabled
                // lookup matched.
                customFieldRow.FieldDisplayString = getPersonalLookUpDefaultValueDisplayString(fieldRow, personalDefaultValue, out personalDefaultValue);
                personalDefaultValue = customFieldRow.FieldDisplayString;
            }

            // Falls back to the type default both when nothing is stored and when every stored ID
            // is disabled or unknown.
            if (string.IsNullOrEmpty(personalDefaultValue))
            {
                personalDefaultValue = typeDefault;
                if (!string.IsNullOrEmpty(personalDefaultValue))
                {
                    customFieldRow.IntValue = Convert.ToInt64(personalDefaultValue);
                    customFieldRow.FieldDisplayString = getPersonalLookUpDefaultValueDisplayString(fieldRow, personalDefaultValue, out personalDefaultValue);
                    personalDefaultValue = customFieldRow.FieldDisplayString;
                }
            }

            // When neither source yields a displayable value, the field is cleared rather than
            // keeping an ID with no text.
            if (string.IsNullOrEmpty(personalDefaultValue))
            {
                customFieldRow.SetIntValueNull();
                customFieldRow.FieldDisplayString = string.Empty;
            }
        }

        /// <summary>
        /// Restores default for the Multiple LookUp field 
        /// </summary>
        /// <param name="typeDefault">Default value from type field settings</param>
        /// <param name="personalDefaultValueKey">Personal default value key in local storage</param>
        /// <param name="customFieldRow">Custom field row</param>
        public static void RestoreDefaultMultiLookup(string typeDefault, string personalDefaultValueKey, SelraNia.Common.ClientDataSets.CTemplateDataset.FieldsRow fieldRow, SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow customFieldRow)
        {
            string personalDefaultValue = SelraNia.Client.Process.Proxy.ClientProxy.Instance.LocalStorageAPI.Read<string>(personalDefaultValueKey, string.Empty);

            if (!string.IsNullOrEmpty(personalDefaultValue))
            {
                // StringValue receives only the IDs that still match enabled lookup values, so
                // stale references are dropped from the saved field.
                customFieldRow.FieldDisplayString = getPersonalLookUpDefaultValueDisplayString(fieldRow, personalDefaultValue, out personalDefaultValue);
                customFieldRow.StringValue = personalDefaultValue;
                personalDefaultValue = customFieldRow.FieldDisplayString;
            }

            if (string.IsNullOrEmpty(personalDefaultValue))
            {
                personalDefaultValue = typeDefault;
                if (!string.IsNullOrEmpty(personalDefaultValue))
                {
                    customFieldRow.FieldDisplayString = getPersonalLookUpDefaultValueDisplayString(fieldRow, personalDefaultValue, out personalDefaultValue);
                    customFieldRow.StringValue = personalDefaultValue;
                }
            }

            // Reached when neither the personal nor the type default leaves any valid ID, so the
            // field is cleared.
            if (string.IsNullOrEmpty(personalDefaultValue))
            {
                customFieldRow.SetStringValueNull();
                customFieldRow.FieldDisplayString = string.Empty;
            }
        }

        /// <summary>
        /// Restores default for the Text field 
        /// </summary>
        /// <param name="typeDefault">Default value from type field settings</param>
        /// <param name="personalDefaultValueKey">Personal default value key in local storage</param>
        /// <param name="customFieldRow">Custom field row</param>
        public static void RestoreDefaultText(string typeDefault, string personalDefaultValueKey, SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow customFieldRow)
        {
            string personalDefaultValue = SelraNia.Client.Process.Proxy.ClientProxy.Instance.LocalStorageAPI.Read<string>(personalDefaultValueKey, typeDefault);
            if (string.IsNullOrEmpty(personalDefaultValue))
                personalDefaultValue = typeDefault;

            customFieldRow.StringValue = personalDefaultValue;
            customFieldRow.FieldDisplayString = customFieldRow.StringValue;
        }

        /// <summary>
        /// Restores default for the User field 
        /// </summary>
        /// <param name="personalDefaultValueKey">Personal default value key in local storage</param>
        /// <param name="customFieldRow">Custom field row</param>
        public static void RestoreDefaultUser(string personalDefaultValueKey, SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow customFieldRow)
        {
            string dValue = string.Empty;
            // Users have no type default; an empty stored value produces an empty field.
            string pvalue = SelraNia.Client.Process.Proxy.ClientProxy.Instance.LocalStorageAPI.Read<string>(personalDefaultValueKey, string.Empty);
            string[] strUsers = pvalue.Split(',');
            foreach (string user in strUsers)
            {
                if (!string.IsNullOrEmpty(user))
                {
                    // Users that cannot be resolved are left out of the display text, but their
                    // IDs remain in StringValue below.
                    IResolvable resolvedData = ResolverAgent.Instance.ResolveUserSilent(user);
                    if (resolvedData != null && resolvedData.ResolvedSuccessfully)
                    {
                        dValue = dValue + resolvedData.Name + ";";
                    }
                }
            }

            dValue = dValue.TrimEnd(';');

            // The raw stored list is kept unchanged even when some entries could not be resolved,
            // so StringValue and the display text can disagree.
            customFieldRow.StringValue = pvalue;
            customFieldRow.FieldDisplayString = dValue;
        }

        /// <summary>
        /// Restores default for the Integer/Decimal field 
        /// </summary>
        /// <param name="typeDefault">Default value from type field settings</param>
        /// <param name="personalDefaultValueKey">Personal default value key in local storage</param>
        /// <param name="customFieldRow">Custom field row</param>
        public static void RestoreDefaultNumeric(string typeDefault, string personalDefaultValueKey, SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow customFieldRow)
        {
            // The field starts at its type's empty value (0, with no display string), which it keeps
            // when neither a personal nor a type default exists.
            customFieldRow.FloatValue = 0;
            customFieldRow.FieldDisplayString = "";
            string personalDefaultValue = SelraNia.Client.Process.Proxy.ClientProxy.Instance.LocalStorageAPI.Read<string>(personalDefaultValueKey, string.Empty);
            if (string.IsNullOrEmpty(personalDefaultValue))
                personalDefaultValue = typeDefault;

            if (!string.IsNullOrEmpty(personalDefaultValue))
            {
                // Double.Parse uses the current culture and throws on text that does not parse;
                // the display string keeps the stored text as written.
                customFieldRow.FloatValue = Double.Parse(personalDefaultValue);
                customFieldRow.FieldDisplayString = personalDefaultValue;
            }
        }
    }
}
