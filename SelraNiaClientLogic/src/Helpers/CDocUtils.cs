/*
 * Turns free text into typed custom-field values on a CDocDataSet, reads those values back as
 * text, and resolves user names into doc users. The public SetCustomFieldValue overloads find the
 * field row by name or by FieldID and return quietly when it is absent. A private dispatcher then
 * picks text, lookup, multi-lookup, date, float, user or bool handling from the row's data type.
 * Setting an influencing lookup can apply template defaults to the same doc, and those defaults
 * re-enter SetCustomFieldValue with isInfluencing true, so lookup values are then matched by ID
 * rather than by caption. User names go through ResolveUsers, which reads and fills a
 * caller-supplied ResolvedUsers cache, expands distribution lists, and collects failed names so an
 * exception can list them after the resolved part has been stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Globalization;
using SelraNia.Common;
using SelraNia.Common.Helpers;
using SelraNia.Shared.Resources;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.Resolve;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Common.Resolve;
using CDocDataSet = SelraNia.Common.ClientDataSets.CDocDataSet;
using System.Threading;
using SelraNia.Common.Logging;
using SelraNia.Client.Common;

namespace SelraNia.Client.Logic.Helpers
{
    /// <summary>
    /// Utilities for CDoc instances.
    /// </summary>
    public static class CDocUtils
    {
        /// <summary>
        /// This delegate formats a DateTime instance to a string.<br />
        /// It is used in our GetCustomFieldValue method
        /// </summary>
        public delegate string DateTimeFormatter(DateTime dt);

        /// <summary>
        /// How to parse date input by user.
        /// </summary>
        /// <param name="s">Text date.</param>
        /// <returns>DateTime indicating parsed date and time.</returns>
        public delegate DateTime DateTimeParser(string s);

        /// <summary>
        /// How to parse user input.
        /// </summary>
        public delegate string UserParser(string s);


        /// <summary>
        /// Sets the value of a custom field on a Doc  via its name (currently used for
        /// folder doc manipulations).
        /// </summary>
        /// <remarks>Currenlty we cannot resolve potential multiple users here, in the future
        /// we might do so by using the resolver agent.</remarks>
        public static void SetCustomFieldValue(long userId, CDocDataSet target, CTemplateDataset template, DateTimeParser dtParser, UserParser uParser,
    string fieldName, string value, ResolvedUsers prevResolvedUsers)
        {
            // Forwards with isInfluencing false, so lookup and multi-lookup input is matched
            // against captions rather than against numeric lookup IDs.
            SetCustomFieldValue(userId, target, template, dtParser, uParser, fieldName, value, prevResolvedUsers, false);

        }

        /// <summary>
        /// Sets the value of a custom field on a Doc  via its name (currently used for
        /// folder doc manipulations).
        /// </summary>
        /// <remarks>Currenlty we cannot resolve potential multiple users here, in the future
        /// we might do so by using the resolver agent.</remarks>
        public static void SetCustomFieldValue(long userId, CDocDataSet target, CTemplateDataset template, DateTimeParser dtParser, UserParser uParser,
            string fieldName, string value, ResolvedUsers prevResolvedUsers, bool isInfluencing)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            if (dtParser == null)
            {
                throw new ArgumentNullException("dtParser");
            }
            if (String.IsNullOrEmpty("fieldName"))
            {
                throw new ArgumentNullException("fieldName");
            }
            // The cache is required even for non-user fields because the shared dispatcher always
            // passes it on; a fresh ResolvedUsers() is enough when no earlier results exist.
            if (prevResolvedUsers == null)
            {
                throw new ArgumentNullException("prevResolvedUsers");
            }
            CDocDataSet.CustomFieldsRow[] rows = null;
            try
            {
                // Will get an exception if the field wasn't loaded for the relevant template.
                rows = target.GetCustomFieldRowsByName(fieldName);
            }
            catch (Exception ex)
            {
                // No problem - simply ignore this field.
            }
            // A field that is not on the doc, or a lookup that threw, ends the call without any
            // change to the doc. When several rows share the name, only the first is written.
            if (rows == null || rows.Length == 0)
                return;

            // Hands the located row to the private overload, which decides the handling from the
            // row's FieldDataType.
            SetCustomFieldValue(userId, target, template, dtParser, uParser, value, prevResolvedUsers, isInfluencing, rows[0]);
        }

        /// <summary>
        /// Sets the value of a custom field on a Doc via its FieldID (currently used for
        /// folder doc manipulations).
        /// </summary>
        public static void SetCustomFieldValue(long userId, CDocDataSet target, CTemplateDataset template, DateTimeParser dtParser, UserParser uParser,
  long fieldID, string value, ResolvedUsers prevResolvedUsers)
        {
            // Same as the name-based pair: isInfluencing false means values are matched by
            // caption.
            SetCustomFieldValue(userId, target, template, dtParser, uParser, fieldID, value, prevResolvedUsers, false);
        }


        /// <summary>
        /// Sets the value of a custom field on a Doc via its FieldID (currently used for
        /// folder doc manipulations).
        /// </summary>
        public static void SetCustomFieldValue(long userId, CDocDataSet target, CTemplateDataset template, DateTimeParser dtParser, UserParser uParser,
            long fieldID, string value, ResolvedUsers prevResolvedUsers, bool isInfluencing)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            if (dtParser == null)
            {
                throw new ArgumentNullException("dtParser");
            }
            if (String.IsNullOrEmpty("fieldName"))
            {
                throw new ArgumentNullException("fieldName");
            }
            if (prevResolvedUsers == null)
            {
                throw new ArgumentNullException("prevResolvedUsers");
            }
            CDocDataSet.CustomFieldsRow[] rows = null;
            try
            {
                // Will get an exception if the field wasn't loaded for the relevant template.
                rows = target.GetCustomFieldRowsByFieldId(fieldID);
            }
            catch (Exception ex)
            {
                // No problem - simply ignore this field.
            }
            // A FieldID not present on the doc, or a failing lookup, leaves the doc unchanged.
            if (rows == null || rows.Length == 0)
                return;

            // Both public paths meet here, so type handling is identical whether the field was
            // found by name or by ID.
            SetCustomFieldValue(userId, target, template, dtParser, uParser, value, prevResolvedUsers, isInfluencing, rows[0]);
        }


        /// <summary>
        /// Each branch writes the typed value column together with FieldDisplayString, so
        /// GetCustomFieldValue can return either. Data types not listed in the switch leave the row
        /// as it was. Parse failures (date, float, bool, unmatched lookup, unresolved user) surface
        /// as exceptions to the caller.
        /// </summary>
        private static void SetCustomFieldValue(long userId, CDocDataSet target, CTemplateDataset template, DateTimeParser dtParser, UserParser uParser, string value, ResolvedUsers prevResolvedUsers, bool isInfluencing, CDocDataSet.CustomFieldsRow fieldRow)
        {
            var fieldDataType = (FieldDataTypeEnum)(fieldRow.FieldDataType);
            switch (fieldDataType)
            {
                case FieldDataTypeEnum.TEXT:
                    // Text is stored exactly as given, without trimming, in both the value and the
                    // display column.
                    fieldRow.StringValue = value;
                    fieldRow.FieldDisplayString = value;
                    break;
                case FieldDataTypeEnum.LOOKUP:
                    // The whole doc is passed, not just its template ID, because a matched
                    // influencing lookup may write defaults into other fields of the same doc.
                    SetLookupFieldValue(userId, value, fieldRow, target, isInfluencing);
                    break;
                case FieldDataTypeEnum.MULTILOOKUP:
                    // Multi-lookup needs only the doc's template ID to load the lookup list. This
                    // path never applies influencing defaults.
                    SetMultiLookupFieldValue(userId, value, fieldRow, target.PrimaryDoc.CustomTemplateID, isInfluencing);
                    break;
                case FieldDataTypeEnum.DATE:
                    // This might throw an exception if the date cannot be parsed.
                    fieldRow.DateValue = dtParser(value);
                    // The display column keeps the caller's original text rather than a
                    // reformatted date, so it mirrors the input exactly.
                    fieldRow.FieldDisplayString = value;
                    break;
                case FieldDataTypeEnum.FLOAT:
                    // Double.Parse follows the current thread culture, so the decimal separator
                    // depends on it. A bad value throws before either column is written.
                    double floatValue = Double.Parse(value);
                    fieldRow.FloatValue = floatValue;
                    fieldRow.FieldDisplayString = value;
                    break;
                case FieldDataTypeEnum.USER:
                    // Resolve the users.
                    CTemplateDataset.FieldsRow[] fieldRows = template.GetFieldRowByFieldId(fieldRow.FieldID);
                    bool singleUser = false;
                    if (fieldRows != null && fieldRows.Length >= 1)
                    {
                        singleUser = !fieldRows[0].IsMultiUserField();
                    }
                    // When uParser is supplied it converts the input first.
                    // setInfluencingFieldValues passes ParseUsers, so a comma list of IDs becomes
                    // ';'-joined names before resolving.
                    SetUserFieldValue(uParser != null ? uParser(value) : value, fieldRow, prevResolvedUsers, singleUser);
                    break;
                case FieldDataTypeEnum.BOOL:
                    // ParseBool throws on unrecognised text, so IntValue is only replaced on valid
                    // input. The display is the fixed literal "Yes" or "No" chosen from the stored
                    // 0/1.
                    fieldRow.IntValue = (ParseBool(value) ? 1 : 0);
                    fieldRow.FieldDisplayString = (fieldRow.IntValue == 0 ? "No" : "Yes");
                    break;
            }
        }


        /// <summary>
        /// Attempts to parse string to Boolean according to the following rules:<br />
        /// If s is null - an exception is thrown.<br />
        /// If s is "yes" - true is returned.<br />
        /// If s is "no" - false is returned.<br />
        /// If s is "1" - true is returned.<br />
        /// If s is "0" - false is returned.<br />
        /// Otherwise - an exception is thrown.<br />
        /// </summary>
        /// <remarks>Comparison is case insensitive.</remarks>
        /// <param name="s">String</param>
        /// <returns>Boolean</returns>
        private static Boolean ParseBool(string s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }
            // Input is trimmed once here. For example, " YES " matches Captions.Yes because the
            // comparison ignores case under the current culture.
            s = s.Trim();
            if (s.Equals(Shared.Resources.Captions.Yes, StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (s.Equals(Shared.Resources.Captions.No, StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            // The digits "1" and "0" are accepted in addition to the captions. Any other text,
            // such as "2", reaches the throw below.
            if (s.Trim() == "1")
            {
                return true;
            }
            if (s.Trim() == "0")
            {
                return false;
            }
            throw new Exception(String.Format("Boolean value should be either '{0}' or '{1}'.", Shared.Resources.Captions.Yes, Shared.Resources.Captions.No));
        }


        /// <summary>
        /// Empty or whitespace-only input leaves the row untouched. Otherwise the comma-separated
        /// text is matched, matched IDs are joined with ',' into StringValue and their captions
        /// with ", " into FieldDisplayString, and only then are unmatched items reported. Example:
        /// with Red=3 and Blue=7, input "red, Blue, Mauve" stores "3,7" and "Red, Blue" and then
        /// throws naming Mauve.
        /// </summary>
        private static void SetMultiLookupFieldValue(long userId, string value, CDocDataSet.CustomFieldsRow customFieldRow, long typeID, bool isInfluencing)
        {
            if (value == null)
            {
                value = string.Empty;
            }
            value = value.Trim();
            if (value == string.Empty)
                return;

            // This returns IDs list.
            Dictionary<long, string> validLookupItems;
            List<string> invalidValues;

            // GetCTemplate throws when no template is returned, so an unknown type fails before
            // any matching is done.
            CTemplateDataset dsTemplate = GetCTemplate(userId, typeID);

            // The dictionary maps lookup ID to caption and is the only source of valid values for
            // this field.
            Dictionary<long, string> valuesDictEntries = dsTemplate.GetLookupValueDictionary(customFieldRow.FieldID);
            MatchFreeTextToLookupValues(value, valuesDictEntries, isInfluencing, out validLookupItems, out invalidValues);

            StringBuilder intValueBsr = new StringBuilder();
            StringBuilder displayStringBsr = new StringBuilder();
            bool first = true;
            foreach (KeyValuePair<long, string> kvp in validLookupItems)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    intValueBsr.Append(',');
                    displayStringBsr.Append(", ");
                }
                intValueBsr.Append(kvp.Key);
                displayStringBsr.Append(kvp.Value);
            }
            customFieldRow.StringValue = intValueBsr.ToString();
            customFieldRow.FieldDisplayString = displayStringBsr.ToString();

            // Valid items are already stored when this exception is thrown, so a caller that
            // catches it still sees a partly updated row.
            if (invalidValues.Count >= 1)
            {
                StringBuilder invalidValuesBsr = new StringBuilder();
                first = true;
                foreach (string invalidValue in invalidValues)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        invalidValuesBsr.Append(", ");
                    }
                    invalidValuesBsr.Append(invalidValue);
                }

                string errMsg;

                // Two or more invalid items switch the message to the plural wording.
                if (invalidValues.Count >= 2)
                {
                    errMsg = "Values '{0}' are invalid";
                }
                else
                {
                    errMsg = "Value '{0}' is invalid";
                }

                errMsg += " for field '{1}' in type '{2}'.";

                // The type name comes from the first Template row of the loaded template dataset.
                throw new Exception(String.Format(errMsg, invalidValuesBsr,
                    customFieldRow.FieldName, dsTemplate.Template[0].Name));
            }
        }

        /// <summary>
        /// Splits the text on commas and trims each item. In influencing mode an item is kept only
        /// if it parses to a positive ID present in lookupItems; non-matching items are dropped and
        /// never reported as invalid. Otherwise items are matched by caption, ignoring case. A
        /// caption shared by several IDs selects all of them, and unmatched captions go to
        /// invalidValues. An ID that is chosen twice is added once.
        /// </summary>
        private static void MatchFreeTextToLookupValues(
            string freeText,
            Dictionary<long, string> lookupItems,
            bool isInfluencing,
            out Dictionary<long, string> validItems,
            out List<string> invalidValues)
        {
            validItems = new Dictionary<long, string>();
            invalidValues = new List<string>();

            string[] values = freeText.Split(new char[] { ',' });

            if (isInfluencing)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    string value = values[i].Trim();
                    if (value != string.Empty)
                    {
                        long id;
                        // A failed parse leaves id at 0, which the id > 0 test below discards.
                        // "abc" and "-4" are both dropped this way.
                        long.TryParse(value, out id);
                        if (id > 0 && lookupItems.ContainsKey(id) && !validItems.ContainsKey(id))
                        {
                            validItems.Add(id, lookupItems[id]);
                        }
                    }
                }
            }
            else
            {
                // The reverse dictionary is indexed by caption under the current-culture,
                // case-ignoring comparer and yields every ID carrying that caption.
                SelraNia.Common.Utilities.ReverseDictionary<long, string> rlookupItems = new SelraNia.Common.Utilities.ReverseDictionary<long, string>(lookupItems, StringComparer.CurrentCultureIgnoreCase);

                for (int i = 0; i < values.Length; i++)
                {
                    string value = values[i].Trim();
                    if (value != String.Empty)
                    {
                        if (rlookupItems.ContainsKey(value))
                        {
                            foreach (long lookupItemsID in rlookupItems[value])
                            {
                                if (!validItems.ContainsKey(lookupItemsID))
                                {
                                    validItems.Add(lookupItemsID, lookupItems[lookupItemsID]);
                                }
                            }
                        }
                        else
                        {
                            invalidValues.Add(value);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Picks one lookup item. In influencing mode the value must equal the text of a lookup ID.
        /// Otherwise an exact caption match wins at once, and failing that, captions that start
        /// with the value are counted. Exactly one such partial match is accepted, several throw
        /// MultiUserSelectionException, and none throws a plain Exception. Example: with captions
        /// Open, Opened and Closed, "clo" selects Closed, while "ope" finds two candidates and
        /// throws.
        /// </summary>
        private static void SetLookupFieldValue(long userId, string value, CDocDataSet.CustomFieldsRow customFieldRow,
            CDocDataSet target, bool isInfluencing)
        {
            bool hasMatched = false;
            if (value == null)
            {
                value = string.Empty;
            }
            value = value.Trim();
            // Blank input returns before the template is loaded and leaves the current value in
            // place.
            if (value == string.Empty)
                return;
            int numVaguePartialMatches = 0;

            CTemplateDataset dsTemplate = GetCTemplate(userId, target.PrimaryDoc.CustomTemplateID);

            var lookupValues = dsTemplate.GetLookupValuesListByFieldId(customFieldRow.FieldID);
            foreach (KeyValuePair<long, string> lookup in lookupValues)
            {
                if (isInfluencing)
                {
                    // The ID's decimal text is compared with the trimmed input, so "12" selects
                    // key 12 but "012" matches nothing.
                    if (lookup.Key.ToString().Equals(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        customFieldRow.IntValue = lookup.Key;
                        customFieldRow.FieldDisplayString = lookup.Value;
                        hasMatched = true;
                        break;
                    }
                }
                else
                {
                    // An exact match stops the loop immediately, even if partial matches were
                    // counted on earlier items.
                    if (lookup.Value.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        customFieldRow.IntValue = lookup.Key;
                        customFieldRow.FieldDisplayString = lookup.Value;
                        hasMatched = true;
                        break;
                    }
                    // The row is overwritten on every partial match. When the call later throws
                    // because the input is ambiguous, the row still holds the last candidate seen.
                    if (lookup.Value.StartsWith(value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        numVaguePartialMatches++;
                        customFieldRow.IntValue = lookup.Key;
                        customFieldRow.FieldDisplayString = lookup.Value;
                    }
                }
            }

            // Influencing defaults are applied only after a value has been accepted, never for an
            // ambiguous or invalid input.
            if (hasMatched || numVaguePartialMatches == 1)
            {
                try
                {
                    // A failure while applying defaults is logged and swallowed, so the lookup
                    // value itself stays set.
                    var lookupField = dsTemplate.GetFieldByID(customFieldRow.FieldID);
                    if (lookupField.IsInfluencing)
                    {
                        setInfluencingFieldValues(userId, dsTemplate, target, customFieldRow.FieldID, customFieldRow.IntValue);
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Failed setting influencing field values for field " + customFieldRow.FieldID, ex);
                }

                return;
            }
            else if (numVaguePartialMatches > 1)
            {
                // The same exception type is used for ambiguous user selection. Here the message
                // carries the count of candidate captions.
                throw new MultiUserSelectionException(String.Format("Value '{0}' has '{1}' possible values for field '{2}'", value, numVaguePartialMatches, customFieldRow.FieldName));
            }

            throw new Exception(String.Format("Value '{0}' is invalid for field '{1}' in type '{2}'.",
                value, customFieldRow.FieldName, dsTemplate.Template[0].Name));
        }


        /// <summary>
        /// Sets a session for userId on the current thread when none exists. It then selects the
        /// FieldsDefaults rows keyed by template, influencing field and chosen lookup ID, and
        /// applies each one. Rows with CustomFieldID -1 set standard doc properties by name. All
        /// other rows set a custom field by name with isInfluencing true. A null template or doc is
        /// logged, and the call returns without changes.
        /// </summary>
        private static void setInfluencingFieldValues(long userId, CTemplateDataset template, CDocDataSet item, long fieldID, long lookupID)
        {
            if (CommonSessionInfo.GetThreadSession() == null)
            {
                CommonSessionInfo.SetThreadSession(new CommonSessionInfo(userId));
            }

            if (template == null || item == null)
            {
                Log.ClientLog.Error("setInfluencingFieldValues got null entity");
                return;
            }

            // The template ID is read as text from the first Template row so it can go into the
            // Select filter.
            string templateID = template.Template.Rows[0]["TemplateID"].ToString();
            Log.ClientLog.Debug("Set Influencing Field Values started for template " + templateID + " and field " + fieldID + " and lookup " + lookupID);
            // Builds a DataTable.Select expression. For template 5, field 12 and lookup 40 it
            // reads "TemplateID = 5 AND FieldID = 12 AND LookupID = 40".
            string selectString = string.Format("TemplateID = {0} AND FieldID = {1} AND LookupID = {2}", templateID, fieldID, lookupID);
            DataRow[] drDefaults = template.FieldsDefaults.Select(selectString);
            if (drDefaults.Length > 0)
            {
                Log.ClientLog.Debug("setInfluencingFieldValues found " + drDefaults.Length + " default values for template " + templateID);
                foreach (DataRow dr in drDefaults)
                {
                    CTemplateDataset.FieldsDefaultsRow defaultRow = (CTemplateDataset.FieldsDefaultsRow)dr;
                    // A CustomFieldID of -1 marks a default for a built-in doc property rather
                    // than a custom field; unknown names fall to the default case and are ignored.
                    if (defaultRow.CustomFieldID == -1)
                    {
                        //Standard Fields
                        switch (defaultRow.Name)
                        {
                            case "Subject":
                                item.PrimaryDoc.Subject = defaultRow.Value;
                                break;
                            case "Description":
                                item.PrimaryDoc.DescriptionHTML = defaultRow.Value;
                                // The default is stored as HTML, and the plain-text copy is
                                // cleared.
                                item.PrimaryDoc.DescriptionText = string.Empty;
                                break;
                            case "Duration":
                                int duration;
                                // TryParse yields 0 on failure, which passes the negative check. A
                                // value of "8" sets the due date to now plus 8 hours, and
                                // unparsable text makes both dates equal to now.
                                int.TryParse(defaultRow.Value, out duration);
                                if (duration < 0)
                                {
                                    break;
                                }
                                item.PrimaryDoc.StartDate = DateTime.Now;
                                item.PrimaryDoc.DueDate = item.PrimaryDoc.StartDate.AddHours(duration);
                                break;
                            case "TO":
                                // The value is a comma-separated list of user IDs. Non-numeric and
                                // non-positive entries are skipped, and each remaining ID is added
                                // as a To user.
                                string[] toUsers = defaultRow.Value.Split(new char[] { ',' });
                                for (int i = 0; i < toUsers.Length; i++)
                                {
                                    long toUserId;
                                    if (long.TryParse(toUsers[i].Trim(), out toUserId))
                                    {
                                        if (toUserId > 0)
                                        {
                                            CDocHelper.SetAsToUser(item, toUserId);
                                        }
                                    }
                                }
                                break;
                            case "CC":
                                // Same parsing as for To: only positive numeric IDs are added,
                                // here as CC users.
                                string[] ccUsers = defaultRow.Value.Split(new char[] { ',' });
                                for (int i = 0; i < ccUsers.Length; i++)
                                {
                                    long ccUserId;
                                    if (long.TryParse(ccUsers[i].Trim(), out ccUserId))
                                    {
                                        if (ccUserId > 0)
                                        {
                                            CDocHelper.SetAsCcUser(item, ccUserId);
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // Custom defaults re-enter the name-based setter with isInfluencing true,
                        // so lookup defaults must hold IDs. A default that sets another
                        // influencing lookup can run this method again for that field. Each
                        // default gets a fresh ResolvedUsers cache.
                        SetCustomFieldValue(userId, item, template, ParseDate,
                            ParseUsers, defaultRow.Name /*fieldName*/, defaultRow.Value, new ResolvedUsers(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the culture from the delegate agent and falls back to the thread culture when that
        /// call throws. Text that cannot be parsed still throws from DateTime.Parse.
        /// </summary>
        private static DateTime ParseDate(string text)
        {
            CultureInfo currentCulture;
            try
            {
                currentCulture = ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture;
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("ParseDate - Failed getting current culture, using default culture");
                currentCulture = Thread.CurrentThread.CurrentCulture;
            }
            // This might throw an exception if the date cannot be parsed.
            return DateTime.Parse(text, currentCulture);
        }

        //convert user id's to usr semicolon seperated text
        private static string ParseUsers(string text)
        {
            // Turns "12,0,x,7" into the names of users 12 and 7 joined by semicolons. IDs that fail to
            // parse, are zero or less, or have no name are left out. Lookup failures are logged.
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            string users = string.Empty;
            string[] userIDs = text.Split(new char[] { ',' });
            foreach (string userIDTxt in userIDs)
            {
                long userID;
                // Pieces that do not parse, such as "x", are skipped without logging; only lookups
                // of valid positive IDs are logged on failure.
                if (long.TryParse(userIDTxt, out userID))
                {
                    if (userID > 0)
                    {
                        string currentUser = string.Empty;
                        try
                        {
                            currentUser = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
                        }
                        catch (Exception ex)
                        {
                            Log.ClientLog.Error("ParseUsers failed getting user " + userID, ex);
                            currentUser = string.Empty;
                        }

                        if (string.IsNullOrEmpty(currentUser))
                        {
                            Log.ClientLog.Error("ParseUsers failed getting user " + userID);
                        }
                        else
                        {
                            // The separator is added only once a name is already present, so "Ann"
                            // then "Bob" gives "Ann;Bob" with no leading ';'.
                            users += users.Trim().Length > 0 ? ";" + currentUser : currentUser;
                        }
                    }
                }
            }
            return users;
        }

        /// <summary>
        /// Resolves ';'-separated names. The SMTP addresses are joined with ',' into StringValue,
        /// and each name is followed by ';' and a space in FieldDisplayString, giving for example
        /// "Ann; Bob;". The row is written before unresolved names are reported, so partial results
        /// persist. A MultiUserSelectionException from resolving is thrown before the row is
        /// touched.
        /// </summary>
        private static void SetUserFieldValue(string value, CDocDataSet.CustomFieldsRow customFieldRow, ResolvedUsers prevResolvedUsers, Boolean singleUser)
        {
            List<string> unresolvedUsers;
            List<IResolvable> resolvedUsers;

            ResolveUsers(value, new char[] { ';' }, ref prevResolvedUsers, out resolvedUsers, out unresolvedUsers, singleUser);

            StringBuilder usersIDs = new StringBuilder();
            StringBuilder displayStringBsr = new StringBuilder();
            bool first = true;
            foreach (IResolvable resolvedUser in resolvedUsers)
            {
                if (!first)
                {
                    usersIDs.Append(",");
                    displayStringBsr.Append(" ");
                }
                else
                {
                    first = false;
                }
                usersIDs.Append(resolvedUser.SMTPAddress);
                displayStringBsr.Append(resolvedUser.Name + ";");
            }
            customFieldRow.FieldDisplayString = displayStringBsr.ToString();
            customFieldRow.StringValue = usersIDs.ToString();
            if (unresolvedUsers.Count >= 1)
            {
                ThrowUnresolvedUserException(unresolvedUsers);
            }
        }

        /// <summary>
        /// The list must be non-empty. The message pluralises "user" when more than one name
        /// failed.
        /// </summary>
        private static void ThrowUnresolvedUserException(List<string> unresolvedUsers)
        {
            if (unresolvedUsers == null)
            {
                throw new ArgumentNullException("unresolvedUsers");
            }
            else if (unresolvedUsers.Count == 0)
            {
                throw new ArgumentException("'unresolvedUsers' argument must contain at least one item.");
            }
            string formattedUnresolvedUserList = FormatUnresolvedUserList(unresolvedUsers);
            throw new Exception(String.Format("Cannot resolve the following user{0}: {1}.",
                unresolvedUsers.Count == 1 ? "" : "s", formattedUnresolvedUserList));
        }

        private static string FormatUnresolvedUserList(List<string> unresolvedUsers)
        {
            return FormatUnresolvedUserList(unresolvedUsers, ", ");
        }

        /// <summary>
        /// Joins the names with the separator between items only, so a single name comes back
        /// unchanged.
        /// </summary>
        private static string FormatUnresolvedUserList(List<string> unresolvedUsers, string separator)
        {
            bool first = true;
            StringBuilder sb = new StringBuilder();

            foreach (string unresolvedUser in unresolvedUsers)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(separator);
                }
                sb.Append(unresolvedUser);
            }

            return sb.ToString();
        }


        /// <summary>
        /// Resolves a semicolon-separated list of users, filling out given resolvedUsers and unresolvedUsers
        /// collections with the given results.
        /// </summary>
        /// <param name="userNames">Semicolon-separated list of users</param>
        /// <param name="separators">characters that separate between users</param>
        /// <param name="prevResolvedUsers">Dictionary of previously resolved users</param>
        /// <param name="resolvedUsers">Output parameter: List of IResolvable - contains users resolved successfully.</param>
        /// <param name="unresolvedUsers">Output parameter: List of strings - contains the names of all users <br />
        /// that were given but could not be resolved.</param>
        private static void ResolveUsers(
            string userNames,
            char[] separators,
            ref ResolvedUsers prevResolvedUsers,
            out List<IResolvable> resolvedUsers,
            out List<string> unresolvedUsers,
            Boolean singleUser,
            bool splitGroups = true)
        {
            // An all-blank input returns two empty lists. In single-user mode the whole trimmed
            // string is resolved as one name. Otherwise it is split on the separators with empty
            // pieces dropped. Each name's UserResolveException is collected rather than rethrown.
            // Single-user mode then rejects more than one resolved entry. With splitGroups,
            // distribution lists are expanded into a new list.
            if (userNames == null)
            {
                throw new ArgumentNullException("userList");
            }
            userNames = userNames.Trim();
            resolvedUsers = new List<IResolvable>();
            unresolvedUsers = new List<string>();
            if (userNames == string.Empty)
                return;
            string[] users;
            if (singleUser)
            {
                // If in single user mode, then do not split the given name - simply resolve it.
                users = new string[] { userNames };
            }
            else
            {
                users = userNames.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            }

            foreach (string user in users)
            {
                try
                {
                    // The resolver returns a list, so one name can add several entries, which the
                    // single-user check below counts.
                    ResolveUser(user, ref resolvedUsers, ref prevResolvedUsers, splitGroups);
                }
                catch (UserResolveException e)
                {
                    unresolvedUsers.Add(e.UserName);
                }
            }

            // If there are more than 1 users, they should be cleared and return error
            if (singleUser && resolvedUsers.Count > 1)
            {
                // This check runs before group expansion. A single name that resolves to one
                // distribution list passes here and is checked again inside ResolveGroup.
                throw new MultiUserSelectionException();
            }

            List<IResolvable> groupUsers = new List<IResolvable>();
            if (splitGroups)
            {
                foreach (IResolvable resolvedUser in resolvedUsers)
                {
                    ResolveGroup(resolvedUser, ref groupUsers, ref prevResolvedUsers, singleUser);
                }
                // The expanded list replaces the original. List members are de-duplicated by
                // Contains, while plain users are appended as they come.
                resolvedUsers = groupUsers;
            }
        }

        /// <summary>
        /// Distribution lists are broken into members, and each new member is also cached under its
        /// Name so a later lookup of that name skips the resolver. Non-list entries are passed
        /// through unchanged.
        /// </summary>
        private static void ResolveGroup(IResolvable resolvedUser, ref List<IResolvable> resolvedUsers, ref ResolvedUsers prevResolvedUsers, Boolean singleUser)
        {
            if (resolvedUser.IsDistributionList)
            {
                List<IResolvable> listUsers = ResolverAgent.Instance.BreakDistributionList(resolvedUser.Name, false);
                if (singleUser && listUsers.Count > 1)
                {
                    // In single-user mode a list with more than one member counts as a multiple
                    // selection.
                    throw new MultiUserSelectionException();
                }
                foreach (IResolvable usr in listUsers)
                {
                    if (!resolvedUsers.Contains(usr))
                    {
                        resolvedUsers.Add(usr);
                        if (!prevResolvedUsers.ContainsKey(usr.Name))
                        {
                            prevResolvedUsers.Add(usr.Name, new List<IResolvable>(new IResolvable[] { usr }));
                        }
                    }
                }
            }
            else
            {
                resolvedUsers.Add(resolvedUser);
            }
        }

        /// <summary>
        /// Resolves a user name and puts the result in the correct collection: either resolvedUsers or unresolvedUsers.
        /// </summary>
        /// <param name="userName">User name to be resolved</param>
        /// <param name="resolvedUsers">Output parameter: List of IResolvable - contains users resolved successfully.</param>
        private static void ResolveUser(string userName, ref List<IResolvable> resolvedUsers, ref ResolvedUsers prevResolvedUsers, bool splitGroups = true)
        {
            // A cached name reuses its stored list. Otherwise the resolver is called, with its
            // exceptions swallowed, and a successful result is cached under the trimmed name. The
            // cache ignores case, so "ann" and "ANN" share one entry. Failure throws
            // UserResolveException carrying the name, which ResolveUsers collects.
            userName = userName.Trim();
            if (!String.IsNullOrEmpty(userName))
            {
                List<IResolvable> prevResolvedUser = null;

                if (prevResolvedUsers.ContainsKey(userName))
                {
                    prevResolvedUser = prevResolvedUsers.List[userName];
                }
                else
                {
                    try
                    {
                        prevResolvedUser = ResolverAgent.Instance.ResolveUsers(userName, true, splitGroups);
                    }
                    catch (Exception ex)
                    {
                        //for extra checking if resolve failed
                    }
                    // Success is judged by the first entry alone; a list whose first entry failed
                    // is neither cached nor used.
                    if (prevResolvedUser != null && prevResolvedUser.Count > 0 && prevResolvedUser[0].ResolvedSuccessfully)
                    {
                        prevResolvedUsers.Add(userName, prevResolvedUser);
                    }
                }

                if (prevResolvedUser != null && prevResolvedUser.Count > 0 && prevResolvedUser[0].ResolvedSuccessfully)
                {
                    resolvedUsers.AddRange(prevResolvedUser);
                }
                else
                {
                    throw new UserResolveException(String.Format("Could not resolve user '{0}'.", userName), userName);
                }
            }
        }
        /// <summary>
        /// Gets the value of a custom field from a Doc via it's name (currently used for
        /// folder doc manipulations and template rule handling)
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name">Field name</param>
        /// <param name="dtFormatter">Date formatter</param>
        /// <returns>Field value</returns>
        public static string GetCustomFieldValue(CDocDataSet doc, string name, DateTimeFormatter dtFormatter)
        {
            // Returns null when the doc has no field with that name, and an empty string when the
            // field exists but its relevant column is null. Bool values map to the localized
            // Captions, dates go through the caller's formatter, floats use current-culture
            // ToString, and all other types return the stored display string.
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            if (String.IsNullOrEmpty("name"))
            {
                throw new ArgumentNullException("name");
            }

            if (dtFormatter == null)
            {
                throw new ArgumentNullException("dtFormatter");
            }
            CDocDataSet.CustomFieldsRow[] rows = null;
            // Unlike the setters, an exception from this name lookup reaches the caller.
            rows = doc.GetCustomFieldRowsByName(name);
            if (rows.Length == 0)
            {
                return null;
            }
            CDocDataSet.CustomFieldsRow row = rows[0];

            string strRetVal = string.Empty;
            switch ((FieldDataTypeEnum)(rows[0].FieldDataType))
            {
                case FieldDataTypeEnum.BOOL:

                    if (!row.IsIntValueNull())
                    {
                        strRetVal = (row.IntValue == 0 ? Captions.No : Captions.Yes);
                    }
                    break;
                case FieldDataTypeEnum.TEXT:
                    if (!row.IsStringValueNull())
                    {
                        strRetVal = row.StringValue;
                    }
                    break;
                case FieldDataTypeEnum.DATE:
                    if (!row.IsDateValueNull())
                    {
                        strRetVal = dtFormatter(row.DateValue);
                    }
                    break;
                case FieldDataTypeEnum.FLOAT:
                    if (!row.IsFloatValueNull())
                    {
                        strRetVal = row.FloatValue.ToString();
                    }
                    break;
                case FieldDataTypeEnum.LOOKUP:
                case FieldDataTypeEnum.USER:
                case FieldDataTypeEnum.MULTILOOKUP:
                default:
                    // For all other types just use the display value.
                    if (!row.IsFieldDisplayStringNull())
                    {
                        strRetVal = row.FieldDisplayString;
                    }
                    break;
            }
            if (strRetVal == null)
                strRetVal = string.Empty;

            return strRetVal;
        }


        /// <summary>
        /// Formats given doc's users to a string.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="right">Indicates which kind of right to concern: To? CC? Or BCC?</param>
        /// <param name="seperator">What the "separator" - for instance ','or ';'.</param>
        /// <returns></returns>
        public static string GetFormattedUserList(CDocDataSet doc,
                                               DocRightsEnum right, string seperator)
        {
            // Joins the principal names for one right with the separator. A row with no name but a
            // positive PrincipalID gets its name fetched and written back into the row, so later
            // calls skip the lookup. If the fetch fails the empty name is still appended, so for
            // example "Ann;;Bob" can result.
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            if (seperator == null)
            {
                throw new ArgumentNullException("seperator");
            }
            CDocDataSet.UsersRow[] rows = doc.GetUserRowsByRight(right);
            // A null result means no rows for that right, which gives an empty string rather than
            // an exception.
            if (rows == null)
            {
                // No users by that right - return empty list.
                return string.Empty;
            }
            StringBuilder bsr = new StringBuilder();
            bool bFirst = true;
            foreach (CDocDataSet.UsersRow row in rows)
            {
                // Separate with the seperator.
                if (bFirst)
                {
                    bFirst = false;
                }
                else
                {
                    bsr.Append(seperator);
                }
                if (row != null && string.IsNullOrEmpty(row.PrincipalName) && row.PrincipalID > 0)
                {
                    try
                    {
                        string sUser = ClientProxy.Instance.DelegateAgentAPI.GetUserName(row.PrincipalID);
                        if (sUser != null)
                        {
                            row.PrincipalName = sUser;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("GetFormattedUserList - Failed retreiving user from cache ", ex);
                    }
                }
                bsr.Append(row.PrincipalName);
            }
            return bsr.ToString();
        }

        /// <summary>
        /// Converts a missing template into an exception naming the type ID, so callers never
        /// receive null.
        /// </summary>
        private static CTemplateDataset GetCTemplate(long userId, long typeId)
        {
            CTemplateDataset retVal = TemplateManager.Instance.GetTemplate(userId, typeId);

            if (retVal == null)
                throw new Exception(string.Format("Could not get data set for type {0}.", typeId));
            return retVal;
        }


        /// <summary>
        /// Adds users to doc, by given ';' seperted string, and rights
        /// </summary>
        /// <param name="doc">CDocDataset</param>
        /// <param name="names">String of multiple user names seperated by char</param>
        /// <param name="seperators">Char to seperate strings</param>
        /// <param name="right">right for users</param>
        public static void AddUsersToDataset(CDocDataSet doc, string names, char[] seperators, DocRightsEnum right, ResolvedUsers prevResolvedUsers)
        {
            List<IResolvable> resolvedUsers;
            // Multi-user mode with distribution lists expanded; the resolved list is discarded.
            AddUsersToDataset(doc, names, seperators, right, prevResolvedUsers, false, out resolvedUsers);
        }

        /// <summary>
        /// Adds users to doc, by given ';' seperted string, and rights
        /// </summary>
        /// <param name="doc">CDocDataset</param>
        /// <param name="names">String of multiple user names seperated by char</param>
        /// <param name="seperators">Char to seperate strings</param>
        /// <param name="right">right for users</param>
        public static void AddUsersToDataset(CDocDataSet doc, string names, char[] seperators, DocRightsEnum right, ResolvedUsers prevResolvedUsers, bool splitGroups)
        {
            List<IResolvable> resolvedUsers;
            // Multi-user mode, with the caller deciding whether distribution lists are expanded.
            AddUsersToDataset(doc, names, seperators, right, prevResolvedUsers, false, out resolvedUsers, splitGroups);
        }

        public static void AddUsersToDataset(CDocDataSet doc, string names, char[] seperators, DocRightsEnum right, ResolvedUsers prevResolvedUsers, Boolean singleUser, out List<IResolvable> resolvedUsers, bool splitGroups = true)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            if (names == null)
            {
                throw new ArgumentNullException("names");
            }
            if (seperators == null)
            {
                throw new ArgumentNullException("seperators");
            }
            if (prevResolvedUsers == null)
            {
                throw new ArgumentNullException("prevResolvedUsers");
            }
            List<string> unresolvedUsers;
            // Resolved users are added to the doc before unresolved names are reported, so a
            // partial addition remains when the exception is thrown. A multiple-selection error is
            // raised before anything is added.
            ResolveUsers(names, seperators, ref prevResolvedUsers, out resolvedUsers, out unresolvedUsers, singleUser, splitGroups);

            // Add resolved users to data source.
            UserResolverAgent.Instance.AddUsersToDataSource(resolvedUsers, doc, right);

            if (unresolvedUsers.Count >= 1)
            {
                ThrowUnresolvedUserException(unresolvedUsers);
            }
        }
    }

    /// <summary>
    /// Will be used to enable re-using of already resolved users.
    /// </summary>
    public class ResolvedUsers
    {
        /// <summary>
        /// Maps a typed name to its resolved entries. Keys compare case-insensitively under the
        /// current culture, as set in the constructor.
        /// </summary>
        private Dictionary<string, List<IResolvable>> _dict;

        /// <summary>
        ///  List of pairs of: name as string, IResolvable list
        /// </summary>
        public Dictionary<string, List<IResolvable>> List
        {
            // Returns the live dictionary, so callers reading or changing it affect the shared
            // cache.
            get { return _dict; }
        }

        /// <summary>
        /// Check if a key exists in the dictionary of users list
        /// </summary>
        /// <param name="key">Key to search in list</param>
        /// <returns>Returns if the key exists</returns>
        public bool ContainsKey(string key)
        {
            return _dict.ContainsKey(key);
        }

        /// <summary>
        /// Add a new list under a key
        /// </summary>
        /// <param name="key">Key to add</param>
        /// <param name="value">Users list</param>
        public void Add(string key, List<IResolvable> value)
        {
            // Dictionary.Add throws on a duplicate key; the callers in CDocUtils check ContainsKey
            // first.
            _dict.Add(key, value);
        }

        public ResolvedUsers()
        {
            _dict = new Dictionary<string, List<IResolvable>>(StringComparer.CurrentCultureIgnoreCase);
        }
    }

    /// <summary>
    /// Exception thrown upon resolve failure.
    /// </summary>
    public class UserResolveException : Exception
    {
        /// <summary>
        /// Name which could not be resolve.
        /// </summary>
        public string UserName
        {
            get;
            protected set;
        }

        /// <summary>
        /// Builds a user resolve exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="name">Name which could not be resolved.</param>
        public UserResolveException(string message, string name)
            : base(message)
        {
            // ResolveUsers reads this name to build its list of unresolved users.
            UserName = name;
        }
    }
    /// <summary>
    /// Exception thrown when client needs to notify user that multi user selection is not allowed
    /// </summary>
    public class MultiUserSelectionException : Exception
    {
        /// <summary>
        /// The message comes from localized Captions and is used when no candidate count is
        /// available.
        /// </summary>
        public MultiUserSelectionException()
            : base(Captions.ErrorMultiUserSelection) { }

        public MultiUserSelectionException(string message)
            : base(message) { }
    }
}
