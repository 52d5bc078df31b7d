/*
 * Defines filter-rule and settings types that read their JSON form by hand with string searches
 * instead of a JSON library. Rule's string constructor finds each known key with Contains and
 * IndexOf and cuts its value at the next quote-comma-quote or comma-quote. It therefore expects
 * compact JSON with no spaces, quoted strings and another key after each value. ApprovalProcess
 * and AllowModifyDates strip the outer braces, split the rest on comma-quote and read their fields
 * in order, reading each later field only when the earlier ones enable it. Their ToJSON methods
 * write the same compact form back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Utilities;
using System.Linq.Expressions;

namespace SelraNia.Common.Types
{
    public class RuleExtra
    {
        public string NotificationType { get; set; }
        public string MsgContent { get; set; }
        public string FieldType { get; set; }
        public long FieldID { get; set; }
    }
    /// <summary>
    /// Rule to be used in Burgerbar Filter
    /// </summary>
    public class Rule
    {
        /// <summary>
        /// Specifies if this rule should be an And/And +NOT statement
        /// </summary>
        public string Not { get; set; }
        /// <summary>
        /// The internal name of the field
        /// </summary>
        public string Field { get; set; }
        /// <summary>
        /// The specifier.
        /// </summary>
        public string Operator { get; set; }
        /// <summary>
        /// The unique identifier of the template that this rule will apply to.
        /// </summary>
        /// <remarks>
        /// Leaving this value empty should cause this rule to be applied to all forms.
        /// </remarks>
        public string TemplateID { get; set; }
        /// <summary>
        /// Contains a GUID or FieldID
        /// </summary>
        public List<string> Values { get; set; }
        /// <summary>
        /// Field type to match in the Builder
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Start date to be passed for Date Type Field Rules
        /// </summary>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// End date to be passed for Date Type Field Rules
        /// </summary>
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Number of Days for Relative Date Rules (Actions have become the only implementation of Relative Dates)
        /// </summary>
        public int? Days { get; set; }
        /// <summary>
        /// Distincts item from subitems
        /// </summary>
        public bool ParentItem { get; set; }
        /// <summary>
        /// Unique indentifier for legacy date rules
        /// </summary>
        public long RuleID { get; set; }
        /// <summary>
        /// This field is currently only used to store date rules that the user should not have the ability to change (template admin)
        /// </summary>
        public string AffectedField { get; set; }
        /// <summary>
        /// This field is currently only used to store date rules that the user should not have the ability to change (template admin)
        /// </summary>
        public List<string> AffectedUsers { get; set; }
        /// <summary>
        /// This field is used by "When a Date Field" rules. This can be All or Specific. 
        /// If it is All, then the destination table for the date field will be set to our "all dates linked to items" table.
        /// </summary>
        public List<string> When { get; set; }
        public Rule() { }
        /// <summary>
        /// A null or empty string leaves every property at its default, and any absent key keeps
        /// its default too. Each key pattern includes its leading quote, so "Field": does not match
        /// inside "AffectedField":. If a key is present but its value lacks the expected delimiter,
        /// Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public Rule(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                //normal rule properties
                if (json.Contains("\"Not\":"))
                {
                    var titleJSON = json.Substring(json.IndexOf("\"Not\":") + "\"Not\":".Length);
                    // Skips the opening quote and ends at the first quote-brace, so Not is read as
                    // the last key of the object: "Not":"and"} gives and.
                    var notProp = titleJSON.Substring(1, titleJSON.IndexOf("\"}") - 1);
                    this.Not = notProp;
                }
                if (json.Contains("\"Field\":"))
                {
                    var titleJSON = json.Substring(json.IndexOf("\"Field\":") + "\"Field\":".Length);
                    // Skips the opening quote and stops at the next quote-comma-quote, so another
                    // key must follow: "Field":"Subject","Operator":... gives Subject.
                    var fieldProp = titleJSON.Substring(1, titleJSON.IndexOf("\",\"") - 1);
                    this.Field = fieldProp;
                }
                if (json.Contains("\"Operator\":"))
                {
                    var titleJSON = json.Substring(json.IndexOf("\"Operator\":") + "\"Operator\":".Length);
                    // The raw token up to the next comma-quote is checked for a literal null
                    // first; otherwise the quoted string is taken as for Field.
                    var operatorValue = titleJSON.Substring(0, titleJSON.IndexOf(",\""));
                    if (operatorValue == "null")
                    {
                        this.Operator = null;
                    }
                    else
                    {
                        this.Operator = titleJSON.Substring(1, titleJSON.IndexOf("\",\"") - 1);
                    }
                }
                if (json.Contains("\"TemplateID\":"))
                {
                    var titleJSON = json.Substring(json.IndexOf("\"TemplateID\":") + "\"TemplateID\":".Length);
                    var templateIDValue = titleJSON.Substring(0, titleJSON.IndexOf(",\""));
                    if (templateIDValue == "null")
                    {
                        this.TemplateID = null;
                    }
                    else
                    {
                        // Drops the first and last characters of the raw token, which are the
                        // surrounding quotes: "T1" gives T1.
                        this.TemplateID = templateIDValue.Substring(1, templateIDValue.Length - 2);
                    }
                }
                if (json.Contains("\"Type\":"))
                {
                    var titleJSON = json.Substring(json.IndexOf("\"Type\":") + "\"Type\":".Length);
                    var typeValue = titleJSON.Substring(0, titleJSON.IndexOf(",\""));
                    if (typeValue == "null")
                    {
                        this.Type = null;
                    }
                    else
                    {
                        // Quotes are stripped as for TemplateID.
                        this.Type = typeValue.Substring(1, typeValue.Length - 2);
                    }
                }

                //dates
                if (json.Contains("\"StartDate\":"))
                {
                    var sdJSON = json.Substring(json.IndexOf("\"StartDate\":") + "\"StartDate\":".Length);
                    var sdValue = sdJSON.Substring(0, sdJSON.IndexOf(",\""));
                    if (sdValue == "null")
                    {
                        this.StartDate = null;
                    }
                    else
                    {
                        DateTime d;
                        // Only the exact form year-month-day, T, then hour:minute:second is
                        // accepted, with no fractional seconds or zone suffix. Any other text
                        // leaves StartDate null rather than failing.
                        if (DateTime.TryParseExact(sdValue.Substring(1, sdValue.Length - 2), "yyyy-MM-ddTHH:mm:ss", null, System.Globalization.DateTimeStyles.None, out d))
                        {
                            this.StartDate = d;
                        }
                        else
                        {
                            this.StartDate = null;
                        }
                    }
                }
                if (json.Contains("\"EndDate\":"))
                {
                    var edJSON = json.Substring(json.IndexOf("\"EndDate\":") + "\"EndDate\":".Length);
                    var edValue = edJSON.Substring(0, edJSON.IndexOf(",\""));
                    if (edValue == "null")
                    {
                        this.EndDate = null;
                    }
                    else
                    {
                        DateTime d;
                        // Same exact format rule as StartDate; unparseable text gives null.
                        if (DateTime.TryParseExact(edValue.Substring(1, edValue.Length - 2), "yyyy-MM-ddTHH:mm:ss", null, System.Globalization.DateTimeStyles.None, out d))
                        {
                            this.EndDate = d;
                        }
                        else
                        {
                            this.EndDate = null;
                        }
                    }
                }

                if (json.Contains("\"Days\":"))
                {
                    var daysJSON = json.Substring(json.IndexOf("\"Days\":") + "\"Days\":".Length);
                    var daysValue = daysJSON.Substring(0, daysJSON.IndexOf(",\""));
                    if (daysValue == "null")
                    {
                        this.Days = null;
                    }
                }
                if (json.Contains("\"ParentItem\":"))
                {
                    var titleJSON = json.Substring(json.IndexOf("\"ParentItem\":") + "\"ParentItem\":".Length);
                    var parentItemValue = titleJSON.Substring(0, titleJSON.IndexOf(",\""));
                    // Only the bare literal true sets the flag; True, a quoted "true" or any other
                    // token gives false.
                    if (parentItemValue == "true")
                    {
                        this.ParentItem = true;
                    }
                    else
                    {
                        this.ParentItem = false;
                    }
                }
                if (json.Contains("\"RuleID\":"))
                {
                    var ruleIDJSON = json.Substring(json.IndexOf("\"RuleID\":") + "\"RuleID\":".Length);
                    var ruleIDValue = ruleIDJSON.Substring(0, ruleIDJSON.IndexOf(",\""));
                    long r;
                    // A non-numeric token, including null, sets -1, while an absent key leaves
                    // RuleID at 0, so the two cases can be told apart.
                    if (long.TryParse(ruleIDValue, out r))
                    {
                        this.RuleID = r;
                    }
                    else
                    {
                        this.RuleID = -1;
                    }
                }

                if (json.Contains("\"AffectedField\":"))
                {
                    var titleJSON = json.Substring(json.IndexOf("\"AffectedField\":") + "\"AffectedField\":".Length);
                    var affectedFieldValue = titleJSON.Substring(0, titleJSON.IndexOf(",\""));
                    if (affectedFieldValue == "null")
                    {
                        this.AffectedField = null;
                    }
                    else
                    {
                        // Read like Operator: a literal null, otherwise the quoted text up to the
                        // next quote-comma-quote.
                        this.AffectedField = titleJSON.Substring(1, titleJSON.IndexOf("\",\"") - 1);
                    }
                }

                if (json.Contains("\"Values\":"))
                {
                    var valuesJSON = json.Substring(json.IndexOf("\"Values\":") + "\"Values\":".Length);
                    // The array must be followed by another key, because its end is found at the
                    // first bracket-comma-quote.
                    var indexer = valuesJSON.IndexOf("],\"");
                    // the [0] removes the odd char before the string starts

                    var valuesString = valuesJSON.Substring(1, indexer - 1);
                    // Splitting on quote-comma-quote leaves the opening quote on the first item
                    // and the closing quote on the last, and the steps below trim them. For
                    // ["a","b"] the items become a and b. For a single ["a"] both trims hit the
                    // same item, and [] gives an empty list.
                    this.Values = valuesString.Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    if (this.Values != null && this.Values.Count > 0)
                    {
                        if (this.Values[0] != null && this.Values[0].Length > 0)
                        {
                            this.Values[0] = this.Values[0].Substring(1);
                        }
                        if (this.Values[this.Values.Count - 1] != null && this.Values[this.Values.Count - 1].Length > 0)
                        {
                            this.Values[this.Values.Count - 1] = this.Values[this.Values.Count - 1].Substring(0, this.Values[this.Values.Count - 1].Length - 1);
                        }
                    }
                }
                if (json.Contains("\"AffectedUsers\":"))
                {
                    var affectedUsersJSON = json.Substring(json.IndexOf("\"AffectedUsers\":") + "\"AffectedUsers\":".Length);
                    var affectedUsersValue = affectedUsersJSON.Substring(0, affectedUsersJSON.IndexOf(",\""));
                    // A null or empty array becomes an empty list rather than null.
                    if (affectedUsersValue == "null" || affectedUsersValue == "[]")
                    {
                        //set the list to empty
                        this.AffectedUsers = new List<string>();
                    }
                    else
                    {
                        // Starts two characters in to skip the bracket and opening quote, and ends
                        // before the quote-bracket-comma-quote, so ["x","y"] gives x and y;
                        // another key must follow the array.
                        affectedUsersValue = affectedUsersJSON.Substring(2, affectedUsersJSON.IndexOf("\"],\"") - 2);

                        this.AffectedUsers = affectedUsersValue.Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    }
                }
                if (json.Contains("\"When\":"))
                {
                    var whenJSON = json.Substring(json.IndexOf("\"When\":") + "\"When\":".Length);
                    var whenValue = whenJSON.Substring(0, whenJSON.IndexOf(",\""));
                    if (whenValue == "null" || whenValue == "[]")
                    {
                        //set the list to empty
                        this.When = new List<string>();
                    }
                    else
                    {
                        // Sliced and split the same way as AffectedUsers.
                        whenValue = whenJSON.Substring(2, whenJSON.IndexOf("\"],\"") - 2);

                        this.When = whenValue.Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Approval settings read in dependency order: the sub-task ID only when approval is allowed,
    /// and the date-field ID only when that sub-task ID is positive.
    /// </summary>
    public class ApprovalProcess
    {
        public bool ApprovalProcessAllowed { get; set; }
        public long ApprovalSubTaskID { get; set; }
        /// <summary>
        /// Stays -1 when approval is off, the sub-task ID is not positive, or the value is missing
        /// or not a number.
        /// </summary>
        public long ApprovalDateFieldID { get; set; } = -1;

        public ApprovalProcess()
        { }
        public ApprovalProcess(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                //
                //de-concatenate object
                //
                string cleanJSON = json.Substring(0, json.Length - 1);
                cleanJSON = cleanJSON.Substring(1);
                // Expects the compact form ToJSON writes. For
                // {"ApprovalProcessAllowed":true,"ApprovalSubTaskID":5,"ApprovalDateFieldID":7},
                // the braces are stripped and this split gives three parts. The text after each
                // part's first colon is true, 5 and 7.
                string[] JSONOptions = cleanJSON.Split(new string[] { ",\"" }, StringSplitOptions.RemoveEmptyEntries);

                // Takes the first part containing the key name; only the exact text true after the
                // colon enables approval, and anything else leaves it false.
                List<string> JSONOption = JSONOptions.Where(j => j.Contains("ApprovalProcessAllowed")).ToList();
                if (JSONOption.Count > 0)
                {
                    if (JSONOption[0].Contains(":"))
                    {
                        string data = JSONOption[0].Substring(JSONOption[0].IndexOf(":") + 1);
                        if (data == "true")
                        {
                            this.ApprovalProcessAllowed = true;
                        }
                    }
                }
                if (this.ApprovalProcessAllowed == true)
                {
                    JSONOption = JSONOptions.Where(j => j.Contains("ApprovalSubTaskID")).ToList();
                    if (JSONOption.Count > 0)
                    {
                        if (JSONOption[0].Contains(":"))
                        {
                            string data = JSONOption[0].Substring(JSONOption[0].IndexOf(":") + 1);
                            long dataValue = -1;
                            // A value that does not parse leaves ApprovalSubTaskID at 0, which
                            // also blocks reading the date field below.
                            if (long.TryParse(data, out dataValue))
                            {
                                this.ApprovalSubTaskID = dataValue;
                            }
                        }
                    }
                }
                if (this.ApprovalProcessAllowed == true && this.ApprovalSubTaskID > 0)
                {
                    JSONOption = JSONOptions.Where(j => j.Contains("ApprovalDateFieldID")).ToList();
                    if (JSONOption.Count > 0)
                    {
                        if (JSONOption[0].Contains(":"))
                        {
                            string data = JSONOption[0].Substring(JSONOption[0].IndexOf(":") + 1);
                            long dataValue = -1;
                            if (long.TryParse(data, out dataValue))
                            {
                                this.ApprovalDateFieldID = dataValue;
                            }
                        }
                    }
                }
            }
        }
        public string ToJSON()
        {
            string defaultJSON = "{\"ApprovalProcessAllowed\":false,\"ApprovalSubTaskID\":0,\"ApprovalDateFieldID\":-1}";
            string sRet = "";
            try
            {
                // Writes the form the string constructor reads back, with the boolean's True or
                // False lowercased to match JSON. The example values give
                // {"ApprovalProcessAllowed":true,"ApprovalSubTaskID":5,"ApprovalDateFieldID":7}.
                sRet = "{\"ApprovalProcessAllowed\":" + this.ApprovalProcessAllowed.ToString().ToLower()
                    + ",\"ApprovalSubTaskID\":" + this.ApprovalSubTaskID.ToString()
                    + ",\"ApprovalDateFieldID\":" + this.ApprovalDateFieldID.ToString()
                    + "}";
            }
            catch (Exception)
            {
                sRet = defaultJSON;
            }
            return sRet;

        }
    }
    /// <summary>
    /// Date-modification settings read in the same dependency order: Field only when Allow is true,
    /// and Values only when Field is positive.
    /// </summary>
    public class AllowModifyDates
    {
        public bool Allow { get; set; }
        public long Field { get; set; } = -1;
        /// <summary>
        /// Starts empty and the string constructor appends to it, so a list is present unless a
        /// caller sets null.
        /// </summary>
        public List<long> Values { get; set; } = new List<long>();

        public AllowModifyDates()
        { }
        public AllowModifyDates(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                //
                //de-concatenate object
                //
                string cleanJSON = json.Substring(0, json.Length - 1);
                cleanJSON = cleanJSON.Substring(1);
                // For {"Allow":true,"Field":12,"Values":[3,4]} the parts are "Allow":true,
                // Field":12 and Values":[3,4]. The commas inside the array have no following
                // quote, so the array stays in one part.
                string[] JSONOptions = cleanJSON.Split(new string[] { ",\"" }, StringSplitOptions.RemoveEmptyEntries);

                // Uses the first part whose text contains Allow; only the exact text true after
                // the colon sets it.
                List<string> JSONOption = JSONOptions.Where(j => j.Contains("Allow")).ToList();
                if (JSONOption.Count > 0)
                {
                    if (JSONOption[0].Contains(":"))
                    {
                        string data = JSONOption[0].Substring(JSONOption[0].IndexOf(":") + 1);
                        if (data == "true")
                        {
                            this.Allow = true;
                        }
                    }
                }
                if (this.Allow == true)
                {
                    JSONOption = JSONOptions.Where(j => j.Contains("Field")).ToList();
                    if (JSONOption.Count > 0)
                    {
                        if (JSONOption[0].Contains(":"))
                        {
                            string data = JSONOption[0].Substring(JSONOption[0].IndexOf(":") + 1);
                            long dataValue = -1;
                            if (long.TryParse(data, out dataValue))
                            {
                                this.Field = dataValue;
                            }
                        }
                    }
                }
                if (this.Allow == true && this.Field > 0)
                {
                    JSONOption = JSONOptions.Where(j => j.Contains("Values")).ToList();
                    if (JSONOption.Count > 0)
                    {
                        if (JSONOption[0].Contains(":"))
                        {
                            string data = JSONOption[0].Substring(JSONOption[0].IndexOf(":") + 1);
                            // Strips the surrounding brackets, turning [3,4] into 3,4 before
                            // splitting on commas.
                            string tempData = data.Substring(0, data.Length - 1);
                            tempData = tempData.Substring(1);
                            List<string> values = tempData.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            if (values.Count > 0)
                            {
                                foreach (string s in values)
                                {
                                    long dataValue = -1;
                                    // Entries that do not parse as a long are skipped without
                                    // changing Field.
                                    if (long.TryParse(s, out dataValue))
                                    {
                                        this.Values.Add(dataValue);
                                    }
                                }
                            }
                            else
                            {//bad format
                                // An empty array such as [] leaves Allow true but resets Field to
                                // -1 with no values.
                                this.Field = -1;
                            }
                        }
                    }
                }
            }
        }
        public string ToJSON()
        {
            string defaultJSON = "{\"Allow\":false,\"Field\":-1,\"Values\":[]}";
            string sRet = "";
            try
            {
                // Writes the compact form the constructor reads: Allow true, Field 12 and values 3
                // and 4 give {"Allow":true,"Field":12,"Values":[3,4]}, and an empty list gives [].
                sRet = "{\"Allow\":" + this.Allow.ToString().ToLower()
                    + ",\"Field\":" + this.Field.ToString()
                    + ",\"Values\":[" + string.Join(",", this.Values.ConvertAll<string>(v => v.ToString()).ToArray()) + "]"
                    + "}";
            }
            catch (Exception)
            {
                sRet = defaultJSON;
            }
            return sRet;

        }
    }
}
