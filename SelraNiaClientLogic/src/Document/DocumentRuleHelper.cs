/*
 * Evaluates a template's rules against a loaded item to decide which fields a user should not see
 * and whether the user may add attachments. Rules are parsed from the template's RulesJSON and
 * filtered by rule kind and by screen or mode. Each rule is then gated by its affected users and
 * tested by RuleApplies, which dispatches on the rule's Field either to a system-field checker
 * keyed by name or to a custom-field checker keyed by the template field's data type. The dispatch
 * tables are static and are filled by the private constructor of the lazily created singleton,
 * which every caller reaches through Instance. Hidden-field results, including attachments the
 * user lacks permission on, are kept for ten minutes per screen, item and user in a static cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.Types;
using System.Data;
using SelraNia.Common.ClientDataSets;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Process.Proxy;
using Rule = SelraNia.Common.Types.Rule;

namespace SelraNia.Client.Logic.Document
{
    public class DocumentRuleHelper
    {
        #region cache
        /// <summary>
        /// Time-limited store of field lists keyed by string. Get returns null for a missing or
        /// expired key and removes an expired entry as it reads it, so null means "not cached" and
        /// is distinct from a cached empty list. For example, an entry added at minute 0 is
        /// returned by Get until just before minute 10; a Get after that removes it and returns
        /// null.
        /// </summary>
        private static class RuleFieldsCache
        {
            /// <summary>
            /// One dictionary shared by every caller for the life of the process, since the class
            /// and the field are static.
            /// </summary>
            private static Dictionary<string, FieldsCacheValue> fieldsDic = new Dictionary<string, FieldsCacheValue>();
            private const int minutesToCache = 10;
            public static List<string> Get(string key)
            {
                List<string> fields = null;
                if (fieldsDic.ContainsKey(key))
                {
                    FieldsCacheValue cache = fieldsDic[key];
                    // The entry is alive only while its store time plus ten minutes is still later
                    // than now, so at exactly ten minutes Get already treats it as expired.
                    if (cache.CacheTime.AddMinutes(minutesToCache) > DateTime.Now)
                    {
                        fields = cache.Fields;
                    }
                    else
                    {
                        fieldsDic.Remove(key);
                    }
                }
                return fields;
            }

            /// <summary>
            /// Overwrites any entry with the same key and restarts its ten minutes. The list
            /// reference itself is stored, so the caller and later readers of Get share one list
            /// object.
            /// </summary>
            public static void Add(string key, List<string> fields)
            {
                fieldsDic[key] = new FieldsCacheValue() { CacheTime = DateTime.Now, Fields = fields };
            }

            /// <summary>
            /// Drops every entry older than ten minutes. It uses "&lt;" where Get uses "&gt;", so
            /// an entry at exactly ten minutes survives Flush but is still removed by the next Get.
            /// </summary>
            public static void Flush()
            {       
                // The keys are copied into an array first because removing from a Dictionary while
                // enumerating its live Keys collection throws InvalidOperationException.
                string[] fieldsKeys = new string[fieldsDic.Keys.Count];
                fieldsDic.Keys.ToList().CopyTo(fieldsKeys);
                foreach (string key in fieldsKeys)
                {
                    if (fieldsDic[key].CacheTime.AddMinutes(minutesToCache) < DateTime.Now)
                    {
                        fieldsDic.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// Cached value: the stored field list together with the time it was added.
        /// </summary>
        private class FieldsCacheValue
        {
            public List<string> Fields { get; set; }
            public DateTime CacheTime { get; set; }
        }
        #endregion

        /// <summary>
        /// Single shared instance, created on the first read of Instance.
        /// </summary>
        private static DocumentRuleHelper instance;

        /// <summary>
        /// Maps a system field name, as held in Rule.Field, to its checker taking the user ID, the
        /// item data and the rule. Lookups are case-sensitive, so the names must match exactly.
        /// </summary>
        private static Dictionary<string, Func<long, CDocDataSet, Rule, bool>> CheckRuleDic;
        /// <summary>
        /// Maps a template field's DataType code to the checker for that kind of custom field. The
        /// checker receives the field's value row, which is null when the item holds no value for
        /// the field.
        /// </summary>
        private static Dictionary<int, Func<long, CDocDataSet.CustomFieldsRow, Rule, bool>> CheckRuleCustomFieldDic;
        /// <summary>
        /// Maps the period name held in Values[0] of a date rule to PeriodEnum. An unknown name
        /// throws KeyNotFoundException in the date checkers, which RuleApplies logs and turns into
        /// "does not apply".
        /// </summary>
        private static Dictionary<string, PeriodEnum> PeriodEnumDic;

        /// <summary>
        /// The first read runs the private constructor, which also fills the static dispatch
        /// tables; the instance methods depend on those tables being set.
        /// </summary>
        public static DocumentRuleHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DocumentRuleHelper();
                }
                return instance;
            }
        }

        /// <summary>
        /// Fills the three static tables. Dictionary.Add throws on a repeated key, so each name and
        /// code may appear only once here.
        /// </summary>
        private DocumentRuleHelper()
        {
            PeriodEnumDic = new Dictionary<string, PeriodEnum>();
            PeriodEnumDic.Add("ThisYear", PeriodEnum.ThisYear);
            PeriodEnumDic.Add("ThisQuarter", PeriodEnum.ThisQuarter);
            PeriodEnumDic.Add("ThisMonth", PeriodEnum.ThisMonth);
            PeriodEnumDic.Add("ThisWeek", PeriodEnum.ThisWeek);
            PeriodEnumDic.Add("LastXDays", PeriodEnum.LastXDays);
            PeriodEnumDic.Add("NextXDays", PeriodEnum.NextXDays);
            PeriodEnumDic.Add("BetweenDates", PeriodEnum.BetweenDates);

            CheckRuleDic = new Dictionary<string, Func<long, CDocDataSet, Rule, bool>>();
            // Several names share a checker: Attachments and AttachCount, EnteredBy and
            // CreatedByDelegate, and Status and ItemStatus all end in the same test.
            CheckRuleDic.Add("None", this.CheckRuleNone);
            CheckRuleDic.Add("DocID", CheckRuleDocID);
            CheckRuleDic.Add("Subject", CheckRuleSubject);
            CheckRuleDic.Add("Description", CheckRuleDescription);
            CheckRuleDic.Add("FolderName", CheckRuleFolderName);
            CheckRuleDic.Add("Activities", CheckRuleActivities);
            CheckRuleDic.Add("Attachments", CheckRuleAttachments);
            CheckRuleDic.Add("AttachCount", CheckRuleAttachCount);
            CheckRuleDic.Add("Priority", CheckRulePriority);
            CheckRuleDic.Add("DocType", CheckRuleDocType);
            CheckRuleDic.Add("TemplateName", CheckRuleTemplateName);
            CheckRuleDic.Add("ItemStatus", CheckRuleItemStatus);            
            CheckRuleDic.Add("Status", CheckRuleStatus);
            CheckRuleDic.Add("From", CheckRuleFrom);
            CheckRuleDic.Add("TO", CheckRuleTO);
            CheckRuleDic.Add("CC", CheckRuleCC);
            CheckRuleDic.Add("CreatedBy", CheckRuleCreatedBy);
            CheckRuleDic.Add("EnteredBy", CheckRuleEnteredBy);
            CheckRuleDic.Add("CreatedByDelegate", CheckRuleCreatedByDelegate);
            CheckRuleDic.Add("CreatedOn", CheckRuleCreatedOn);
            CheckRuleDic.Add("StartDate", CheckRuleStartDate);
            CheckRuleDic.Add("OriginalDueDate", CheckRuleOriginalDueDate);
            CheckRuleDic.Add("DueDate", CheckRuleDueDate);
            CheckRuleDic.Add("EndDate", CheckRuleEndDate);
            CheckRuleDic.Add("StatusDate", CheckRuleStatusDate);
            CheckRuleDic.Add("PublishedDate", CheckRulePublishedDate);
            CheckRuleDic.Add("ScheduledTo", CheckRuleScheduledTo);
            CheckRuleDic.Add("ModifiedOn", CheckRuleModifiedOn);
            CheckRuleDic.Add("ActualWorkDuration", CheckRuleActualWorkDuration);
            CheckRuleDic.Add("SubItem_Status", CheckRuleSubItem_Status);
            CheckRuleDic.Add("SubItem_None", CheckRuleSubItem_None);
            CheckRuleDic.Add("SubItem_DocType", CheckRuleSubItem_DocType);
            CheckRuleDic.Add("SubItem_TemplateName", CheckRuleSubItem_TemplateName);

            // A template field whose DataType has no entry here is skipped by RuleApplies, so
            // rules on such a field never apply.
            CheckRuleCustomFieldDic = new Dictionary<int, Func<long, CDocDataSet.CustomFieldsRow, Rule, bool>>();
            CheckRuleCustomFieldDic.Add(1, CheckRuleBool);
            CheckRuleCustomFieldDic.Add(2, CheckRuleDate);
            CheckRuleCustomFieldDic.Add(3, CheckRuleFloat);
            CheckRuleCustomFieldDic.Add(4, CheckRuleText);
            CheckRuleCustomFieldDic.Add(5, CheckRuleLookup);
            CheckRuleCustomFieldDic.Add(6, CheckRuleMultiLookup);
            CheckRuleCustomFieldDic.Add(7, CheckRuleUser);
        }

        /// <summary>
        /// Returns the AffectedField of every matching HideField rule, followed by
        /// "AttachID&lt;id&gt;" for each attachment the user may not see. A cache hit returns the
        /// stored list without evaluating anything. The cache key holds only the screen, item ID
        /// and user ID, so a different template passed within the ten minutes still gets the
        /// earlier result.
        /// </summary>
        public List<string> GetHiddenFields(long userID, string screen, CDocDataSet data, CTemplateDataset template)
        {
            List<string> hiddenFields = new List<string>();
            // remove expired entries (10 minutes old)
            RuleFieldsCache.Flush();
            // Example key: screen "Edit", item 42 and user 7 give "HideField_Edit_42_7". Flush on
            // the line above has already removed stale entries, so only a live list can be found
            // here.
            List<string> hiddenFieldsCached = RuleFieldsCache.Get("HideField_" + screen + "_" + data.PrimaryDoc.DocID + "_" + userID);
            // The cached list object itself is returned, so a caller that changes it also changes
            // what later calls receive.
            if (hiddenFieldsCached != null) { return hiddenFieldsCached; }

            // With no template, no template row, an empty RulesJSON or the literal "[]", rule
            // evaluation is skipped, but the attachment checks below still run.
            if (template != null && template.Template != null && template.Template.Count > 0 && !string.IsNullOrEmpty(template.Template[0].RulesJSON) && template.Template[0].RulesJSON != "[]")
            {
                List<Rule> rules = ParseRulesJSON(template.Template[0].RulesJSON);
                if (rules != null && rules.Count > 0)
                {
                    
                    // Keeps only HideField rules whose When contains the current screen; every
                    // other kind of rule is ignored here.
                    List<Rule> HideFieldRules = rules.Where(r => r.RuleID == (long)RulesEnum.HideField && r.When.Contains(screen)).ToList();
                    if (HideFieldRules != null && HideFieldRules.Count > 0)
                    {
                        foreach (Rule rule in HideFieldRules)
                        {
                            // A field is hidden only when the user is among the rule's affected
                            // users and the rule's condition holds. Two matching rules for one
                            // field add its name twice.
                            if (CheckRuleAffectedUsers(userID, rule.AffectedUsers, data))
                            {
                                if (RuleApplies(rule, userID, data, template))
                                {
                                    hiddenFields.Add(rule.AffectedField);                                   
                                }
                            }
                        }
                    }
                }
            }

            // hide attachments the user has no permission on
            if (data.Attachments != null && data.Attachments.Count > 0)
            {
                // The item's creator sees every attachment. Anyone else needs an administrator,
                // recipient or viewer permission on the attachment, or it is listed as hidden.
                foreach (CDocDataSet.AttachmentsRow attachmentRow in data.Attachments)
                {
                    if (data.PrimaryDoc.CreatedBy != userID)
                    {
                        // hide the attachment if the user have no permission on it
                        if ((!CheckIsAttachmentPermissionByType(userID, data, attachmentRow, DocRightsEnum.ADMINISTRATOR) &&
                            !CheckIsAttachmentPermissionByType(userID, data, attachmentRow, DocRightsEnum.RECIPIENT) &&
                            !CheckIsAttachmentPermissionByType(userID, data, attachmentRow, DocRightsEnum.VIEWER)))
                        {
                            // Example: attachment 15 is reported as "AttachID15".
                            hiddenFields.Add("AttachID" + attachmentRow.AttachID);
                        }
                    }
                }
            }

            if (hiddenFields != null)
            {
                // The result is stored even when empty, so for the next ten minutes an empty list
                // comes from the cache without re-evaluation.
                RuleFieldsCache.Add("HideField_" + screen + "_" + data.PrimaryDoc.DocID + "_" + userID, hiddenFields);
            }
            return hiddenFields;
        }

        /// <summary>
        /// Returns true unless some AllowAttachments rule for this mode applies and the user is on
        /// the wrong side of it. A rule with an empty Not permits attachments only for its affected
        /// users; a rule with Not set forbids them for its affected users. The first rule that
        /// denies ends the loop.
        /// </summary>
        public bool GetIsAllowAttachments(long userID, string mode, CDocDataSet data, CTemplateDataset template)
        {
            if (template != null && template.Template != null && template.Template.Count > 0 && !string.IsNullOrEmpty(template.Template[0].RulesJSON) && template.Template[0].RulesJSON != "[]")
            {
                List<Rule> rules = ParseRulesJSON(template.Template[0].RulesJSON);
                if (rules != null && rules.Count > 0)
                {              
                    List<Rule> AllowAttachmentsRules = rules.Where(r => r.RuleID == (long)RulesEnum.AllowAttachments && r.When.Contains(mode)).ToList();
                    if (AllowAttachmentsRules != null && AllowAttachmentsRules.Count > 0)
                    {
                        foreach (Rule rule in AllowAttachmentsRules)
                        {
                            // Both checks run for every rule, even when the rule's condition does
                            // not hold.
                            bool ruleApplies = RuleApplies(rule, userID, data, template);
                            bool affectedUserExists = CheckRuleAffectedUsers(userID, rule.AffectedUsers, data);
                            bool isPositiveRule = string.IsNullOrEmpty(rule.Not);
                            if (ruleApplies)
                            {
                                // Example: a rule with empty Not applies and user 7 is not among
                                // its affected users, so the result is false. For a rule with Not
                                // set, user 7 being affected gives false. Any other combination
                                // moves on to the next rule.
                                if ((isPositiveRule && !affectedUserExists) || (!isPositiveRule && affectedUserExists))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            // default is allowed
            return true;
        }

        /// <summary>
        /// Decides whether a rule's condition holds for the item, or for the item's first parent
        /// when the rule targets the parent. It then dispatches on Field, treating a numeric Field
        /// as a custom field ID and any other text as a system field name. Any exception is logged
        /// and reported as "does not apply".
        /// </summary>
        private bool RuleApplies(Rule rule, long userID, CDocDataSet data, CTemplateDataset template)
        {
            bool ruleApplies = false;
            CDocDataSet checkdata = data;
            try
            {
                // For a parent rule, Field "None" means the item has no parent. Any other field is
                // tested on the first parent, fetched through the cache API. The rule fails when
                // there is no parent row or the fetch returns null.
                if (rule.ParentItem)
                {
                    if (rule.Field != "None")
                    {
                        if (data.DocParents.Count == 0)
                        {
                            return false;
                        }
                        CDocDataSet parent = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, data.DocParents[0].ParentID);
                        if (parent != null)
                        {
                            checkdata = parent;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return data.DocParents.Count == 0;
                    }
                }
                // specific field
                long fieldID;
                // Example: Field "12" looks up template field 12 and uses its DataType to choose a
                // checker. A name such as "Subject" goes to the system-field table, and a name
                // absent from that table leaves the result false.
                if (long.TryParse(rule.Field, out fieldID))
                {
                    CTemplateDataset.FieldsRow fieldinfo = template.GetFieldByID(fieldID);
                    if (fieldinfo != null && CheckRuleCustomFieldDic.ContainsKey(fieldinfo.DataType))
                    {
                        // The value row is looked up on the checked item, which may be the parent,
                        // using principal NO_BODY. The data type, however, comes from the template
                        // passed in. A null row is passed on and each custom checker handles it.
                        CDocDataSet.CustomFieldsRow fieldvalue = checkdata.CustomFields.FindByDocIDFieldIDPrincipalID(checkdata.PrimaryDoc.DocID, fieldID, (long)PrincipalIdEnum.NO_BODY);
                        ruleApplies = CheckRuleCustomFieldDic[fieldinfo.DataType](userID, fieldvalue, rule);
                    }
                }
                else if (CheckRuleDic.ContainsKey(rule.Field))
                {
                    ruleApplies = CheckRuleDic[rule.Field](userID, checkdata, rule);
                }
            }
            catch (Exception e)
            {
                // Errors reaching this catch include a missing Values[0], an unknown period name
                // and expressions that DataTable.Compute cannot evaluate.
                SelraNia.Common.Logging.Log.ClientLog.Error("Error checking rule for " + rule.AffectedField, e);
                // if rule threw an exception - hide it
                ruleApplies = false;
            }
            return ruleApplies;
        }

        /// <summary>
        /// Entries in affectedUsers are user ID strings, the names From, TO and CC, or
        /// "CF_&lt;fieldID&gt;". Checks run in that order and the first match returns true. An
        /// empty list returns false after the user-name lookup below.
        /// </summary>
        private bool CheckRuleAffectedUsers(long userID, List<string> affectedUsers, CDocDataSet data)
        {
            // check if affected user
            if (affectedUsers.Contains(userID.ToString()))
            {
                return true;
            }

            // check if "the sender" is affected user
            if (affectedUsers.Contains(AffectedUsersEnum.From.ToString()) && data.PrimaryDoc.FromUser == userID)
            {
                return true;
            }

            // TO matches a Rights row of this user with the RECIPIENT right, and CC matches one
            // with the VIEWER right. Each row holds one right, so every row of the user is
            // examined.
            if (affectedUsers.Contains(AffectedUsersEnum.TO.ToString()) || affectedUsers.Contains(AffectedUsersEnum.CC.ToString()))
            {
                for (int j = 0; j < data.Rights.Rows.Count; j++)
                {
                    CDocDataSet.RightsRow right = data.Rights.Rows[j] as CDocDataSet.RightsRow;
                    // check if "TO" is affected user
                    if (right.PrincipalID == userID)
                    {
                        if (affectedUsers.Contains(AffectedUsersEnum.TO.ToString()) && right.Right == (int)DocRightsEnum.RECIPIENT)
                        {
                            return true;
                        }

                        // check if "CC" is affected user
                        if (affectedUsers.Contains(AffectedUsersEnum.CC.ToString()) && right.Right == (int)DocRightsEnum.VIEWER)
                        {
                            return true;
                        }
                    }
                }
            }

            // check custom rights
            string userName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
            // Only entries starting with "CF_" are custom-field entries. Example: "CF_12" names
            // field 12, while an entry whose suffix is not a number, such as "CF_x", is skipped.
            IEnumerable<string> customRights = affectedUsers.Where(user => user.IndexOf("CF_") == 0);
            if (customRights != null && customRights.Count() > 0)
            {
                foreach (string right in customRights)
                {
                    long rightID;
                    if (long.TryParse(right.Substring("CF_".Length), out rightID))
                    {
                        // The display string is split on "; " and compared against user names
                        // exactly. For example, "Ann; Bob" matches the user name "Bob" but not
                        // "bob". An item with no value row for the field names no one.
                        CDocDataSet.CustomFieldsRow rightValue = data.CustomFields.FindByDocIDFieldIDPrincipalID(data.PrimaryDoc.DocID, rightID, (long)PrincipalIdEnum.NO_BODY);
                        if (rightValue != null && rightValue.FieldDisplayString.Split(new string[] { "; " }, StringSplitOptions.None).ToList().Contains(userName))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Turns RulesJSON into Rule objects by cutting the text at each type marker, which is
        /// removed by the split, after skipping its first characters. Empty pieces are discarded.
        /// </summary>
        private List<Rule> ParseRulesJSON(string RulesJSON)
        {
            // skip the leading characters of the JSON array and split it into single rules
            List<string> ruleJsonStrings = RulesJSON.Substring(3).Split(new string[] { "$type\":" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            List<Rule> rules = new List<Rule>();
            foreach (string ruleJsonString in ruleJsonStrings)
            {
                try
                {
                    // Rule's constructor parses each piece. A piece it rejects is logged with its
                    // text and skipped, so the result can hold fewer rules than the text, or none,
                    // without stopping the others.
                    rules.Add(new Rule(ruleJsonString));
                }
                catch (Exception e)
                {
                    SelraNia.Common.Logging.Log.ClientLog.Error("Can't parse json rule: " + ruleJsonString, e);
                }
            }
            return rules;
        }

        #region CheckRuleField
        /// <summary>
        /// Case-insensitive text test shared by Subject and Description. "=" and "Contains" are
        /// false for a null value, IsEmpty accepts null or "", and whitespace counts as not empty.
        /// An unknown operator gives false. Example: "Budget Q1" Contains "q1" is true.
        /// </summary>
        private bool CheckSystemFieldText(string value, Rule rule)
        {
            bool ruleApplies = false;
            switch (rule.Operator)
            {
                case "=":
                    if (value != null)
                    {
                        ruleApplies = (value.ToLower() == rule.Values[0].ToLower());
                    }
                    break;
                case "Contains":
                    if (value != null)
                    {
                        ruleApplies = value.ToLower().Contains(rule.Values[0].ToLower());
                    }
                    break;
                case "IsEmpty":
                    ruleApplies = (value == null || value == "");
                    break;
                case "IsNotEmpty":
                    ruleApplies = (value != null && value != "");
                    break;
            }
            return ruleApplies;
        }

        /// <summary>
        /// Tests a numeric system column. For IN, the decimal string of the value must equal one of
        /// the rule's values exactly: priority 2 matches "2" but not "02".
        /// </summary>
        private bool CheckSystemFieldLookup(long value, Rule rule)
        {
            bool ruleApplies = false;
            switch (rule.Operator)
            {
                case "IN":
                    ruleApplies = rule.Values.Contains(value.ToString());
                    break;
                case "IsEmpty":
                    ruleApplies = string.IsNullOrEmpty(value.ToString());
                    break;
                case "IsNotEmpty":
                    ruleApplies = !string.IsNullOrEmpty(value.ToString());
                    break;
            }
            return ruleApplies;
        }

        /// <summary>
        /// IN keeps the part of each rule value before the first "|", so "7|Ann" becomes "7", and
        /// matches when any user in the list is among those IDs. CurrentUser matches when the list
        /// holds the caller's ID, and IsEmpty and IsNotEmpty test the list's size. A rule value
        /// that is empty or made only of "|" leaves no part to take, and the indexing throws, which
        /// RuleApplies turns into false.
        /// </summary>
        private bool CheckSystemFieldUser(long userID, List<string> users, Rule rule)
        {
            bool ruleApplies = false;
            switch (rule.Operator)
            {
                case "IN":
                    List<string> ruleUsers = new List<string>();
                    for (int i = 0; i < rule.Values.Count; i++)
                    {
                        // values for lookup array can hold additional data in the format of "value|title"
                        ruleUsers.Add(rule.Values[i].Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                    }

                    if (users != null)
                    {
                        for (int i = 0; i < users.Count; i++)
                        {
                            if (ruleUsers.Contains(users[i]))
                            {
                                ruleApplies = true;
                                break;
                            }
                        }
                    }
                    break;
                case "CurrentUser":
                    for (int i = 0; i < users.Count; i++)
                    {
                        if (users[i] == userID.ToString())
                        {
                            ruleApplies = true;
                            break;
                        }
                    }
                    break;
                case "IsEmpty":
                    ruleApplies = (users == null || users.Count == 0);
                    break;
                case "IsNotEmpty":
                    ruleApplies = (users != null && users.Count > 0);
                    break;
            }
            return ruleApplies;
        }
        
        /// <summary>
        /// The period name in Values[0] and the rule's start, end and day count, with a null day
        /// count taken as 0, are turned into a concrete range by DateRange.RecalcDates. The date
        /// passes when it lies within the range, with both ends included.
        /// </summary>
        private bool CheckSystemFieldDate(DateTime date, Rule rule)
        {
            bool ruleApplies = false;
            PeriodEnum period =  PeriodEnumDic[rule.Values[0]]; ;
            DateTime? start = rule.StartDate;
            DateTime? end = rule.EndDate;
            DateRange range = new DateRange(period, start, end, rule.Days ?? 0, "");
            range.RecalcDates();

            ruleApplies = (range.StartDate <= date && date <= range.EndDate);

            return ruleApplies;
        }
        #endregion

        #region CheckRule
        /// <summary>
        /// Always true, so a rule on "None" depends only on its affected users.
        /// </summary>
        private bool CheckRuleNone(long userID, CDocDataSet data, Rule rule)
        {
            return true;
        }

        /// <summary>
        /// "=" compares the item ID with Values[0] as strings. IN splits Values[0] on commas
        /// without trimming: "10,42,57" matches item 42, but "10, 42" does not, because " 42"
        /// differs from "42".
        /// </summary>
        private bool CheckRuleDocID(long userID, CDocDataSet data, Rule rule)
        {
            bool ruleApplies = false;
            switch (rule.Operator)
            {
                case "=":
                    ruleApplies = (data.PrimaryDoc.DocID.ToString() == rule.Values[0]);
                    break;
                case "IN":
                    ruleApplies = rule.Values[0].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList().Contains(data.PrimaryDoc.DocID.ToString());
                    break;
            }
            return ruleApplies;
        }

        private bool CheckRuleSubject(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldText(data.PrimaryDoc.Subject, rule);
        }

        private bool CheckRuleDescription(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldText(data.PrimaryDoc.DescriptionText, rule);
        }

        /// <summary>
        /// IN compares the folder ID with the rule's values, and an item in the root folder counts
        /// as having no folder.
        /// </summary>
        private bool CheckRuleFolderName(long userID, CDocDataSet data, Rule rule)
        {
            bool ruleApplies = false;
            switch (rule.Operator)
            {
                case "IN":
                    ruleApplies = rule.Values.Contains(data.PrimaryDoc.FolderID.ToString());
                    break;
                case "IsEmpty":
                    ruleApplies = data.PrimaryDoc.FolderID == FolderConstants.ROOT_FOLDER;
                    break;
                case "IsNotEmpty":
                    ruleApplies = data.PrimaryDoc.FolderID != FolderConstants.ROOT_FOLDER;
                    break;
            }
            return ruleApplies;
        }
        
        /// <summary>
        /// "=" and "Contains" are true when any activity's RichDescription matches, compared
        /// case-insensitively. IsEmpty is true for a null or empty activity table.
        /// </summary>
        private bool CheckRuleActivities(long userID, CDocDataSet data, Rule rule)
        {
            bool ruleApplies = false;
            switch (rule.Operator)
            {
                case "=":
                    for (int i = 0; i < data.Activities.Count; i++)
                    {
                        if (data.Activities[i].RichDescription.ToLower() == rule.Values[0].ToLower())
                        {
                            ruleApplies = true;
                            break;
                        }
                    }
                    break;
                case "Contains":
                    for (int i = 0; i < data.Activities.Count; i++)
                    {
                        if (data.Activities[i].RichDescription.ToLower().Contains(rule.Values[0].ToLower()))
                        {
                            ruleApplies = true;
                            break;
                        }
                    }
                    break;
                case "IsEmpty":
                    if (data.Activities == null)
                    {
                        ruleApplies = true;
                    }
                    else if (data.Activities.Count == 0)
                    {
                        ruleApplies = true;
                    }
                    break;
                case "IsNotEmpty":
                    if (data.Activities != null && data.Activities.Count > 0)
                    {
                        ruleApplies = true;
                    }
                    break;
            }
            return ruleApplies;
        }
        
        /// <summary>
        /// Builds an expression from the attachment count, the operator and Values[0] and evaluates
        /// it with DataTable.Compute. Example: 3 attachments with "&gt;" and "2" gives "3&gt;2",
        /// which is true. An expression that fails to parse or a result that is not boolean yields
        /// false.
        /// </summary>
        private bool CheckRuleAttachments(long userID, CDocDataSet data, Rule rule)
        {
            bool ruleApplies = false;

            try
            {
                DataTable dt = new DataTable();
                ruleApplies = (bool)dt.Compute(data.Attachments.Count + rule.Operator + rule.Values[0], null);
            }
            catch (Exception)
            {
                ruleApplies = false;
            }
            
            return ruleApplies;
        }

        /// <summary>
        /// Same test as the Attachments field.
        /// </summary>
        private bool CheckRuleAttachCount(long userID, CDocDataSet data, Rule rule)
        {
            return CheckRuleAttachments(userID, data, rule);
        }

        /// <summary>
        /// Priority, DocType, template ID and Status all go through the numeric lookup test on the
        /// item's own row.
        /// </summary>
        private bool CheckRulePriority(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldLookup(data.PrimaryDoc.Priority, rule);
        }

        private bool CheckRuleDocType(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldLookup(data.PrimaryDoc.DocType, rule);
        }

        private bool CheckRuleTemplateName(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldLookup(data.PrimaryDoc.CustomTemplateID, rule);
        }

        private bool CheckRuleItemStatus(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldLookup(data.PrimaryDoc.Status, rule);
        }
        
        /// <summary>
        /// Reads the same Status column as the ItemStatus rule.
        /// </summary>
        private bool CheckRuleStatus(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldLookup(data.PrimaryDoc.Status, rule);
        }

        /// <summary>
        /// Takes the principal of the first Rights row above ID 1 that holds the ADMINISTRATOR
        /// right, so the order of the rows decides which single user is tested.
        /// </summary>
        private bool CheckRuleFrom(long userID, CDocDataSet data, Rule rule)
        {
            List<string> users = new List<string>();
            foreach (CDocDataSet.RightsRow right in data.Rights.Rows)
            {
                if (right.PrincipalID > 1 && right.Right == (int)DocRightsEnum.ADMINISTRATOR)
                {
                    users.Add(right.PrincipalID.ToString());
                    // only one item is valid in this case
                    break;
                }
            }
            return CheckSystemFieldUser(userID, users, rule);
        }

        /// <summary>
        /// Collects every principal above ID 1 that holds the RECIPIENT right.
        /// </summary>
        private bool CheckRuleTO(long userID, CDocDataSet data, Rule rule)
        {
            List<string> users = new List<string>();
            foreach (CDocDataSet.RightsRow right in data.Rights.Rows)
            {
                if (right.PrincipalID > 1 && right.Right == (int)DocRightsEnum.RECIPIENT)
                {
                    users.Add(right.PrincipalID.ToString());
                }
            }

            return CheckSystemFieldUser(userID, users, rule);
        }

        /// <summary>
        /// Collects every principal above ID 1 that holds the VIEWER right.
        /// </summary>
        private bool CheckRuleCC(long userID, CDocDataSet data, Rule rule)
        {
            List<string> users = new List<string>();
            foreach (CDocDataSet.RightsRow right in data.Rights.Rows)
            {
                if (right.PrincipalID > 1 && right.Right == (int)DocRightsEnum.VIEWER)
                {
                    users.Add(right.PrincipalID.ToString());
                }
            }

            return CheckSystemFieldUser(userID, users, rule);
        }

        /// <summary>
        /// The list always holds exactly the creator's ID, so IsEmpty is false for every item.
        /// </summary>
        private bool CheckRuleCreatedBy(long userID, CDocDataSet data, Rule rule)
        {
            List<string> users = new List<string>();
            users.Add(data.PrimaryDoc.CreatedBy.ToString());
            
            return CheckSystemFieldUser(userID, users, rule);
        }

        /// <summary>
        /// Tests the CreateByDelegate column, the same one the CreatedByDelegate rule reads.
        /// </summary>
        private bool CheckRuleEnteredBy(long userID, CDocDataSet data, Rule rule)
        {
            List<string> users = new List<string>();
            users.Add(data.PrimaryDoc.CreateByDelegate.ToString());

            return CheckSystemFieldUser(userID, users, rule);
        }

        private bool CheckRuleCreatedByDelegate(long userID, CDocDataSet data, Rule rule)
        {
            return CheckRuleEnteredBy(userID, data, rule);
        }

        /// <summary>
        /// This and the following date rules each pass one date column of the item's row to the
        /// shared period test.
        /// </summary>
        private bool CheckRuleCreatedOn(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldDate(data.PrimaryDoc.CreatedOn, rule);
        }

        private bool CheckRuleStartDate(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldDate(data.PrimaryDoc.StartDate, rule);
        }

        private bool CheckRuleOriginalDueDate(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldDate(data.PrimaryDoc.OriginalDueDate, rule);
        }

        private bool CheckRuleDueDate(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldDate(data.PrimaryDoc.DueDate, rule);
        }

        private bool CheckRuleEndDate(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldDate(data.PrimaryDoc.EndDate, rule);
        }

        private bool CheckRuleStatusDate(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldDate(data.PrimaryDoc.StatusDate, rule);
        }

        private bool CheckRulePublishedDate(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldDate(data.PrimaryDoc.PublishedDate, rule);
        }

        private bool CheckRuleScheduledTo(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldDate(data.PrimaryDoc.ScheduledTo, rule);
        }

        private bool CheckRuleModifiedOn(long userID, CDocDataSet data, Rule rule)
        {
            return CheckSystemFieldDate(data.PrimaryDoc.ModifiedOn, rule);
        }

        /// <summary>
        /// IsEmpty and IsNotEmpty test the column for null. Any other operator builds a
        /// DataTable.Compute expression. Example: a duration of 4.5 with "&lt;" and "8" gives
        /// "4.5&lt;8", which is true. A null duration gives false, and a Compute error reaches
        /// RuleApplies.
        /// </summary>
        private bool CheckRuleActualWorkDuration(long userID, CDocDataSet data, Rule rule)
        {
            bool ruleApplies = false;
            switch (rule.Operator)
            {
                case "IsEmpty":
                    ruleApplies = data.PrimaryDoc.IsActualWorkDurationNull();
                    break;
                case "IsNotEmpty":
                    ruleApplies = !data.PrimaryDoc.IsActualWorkDurationNull();
                    break;
                default:
                    if (!data.PrimaryDoc.IsActualWorkDurationNull())
                    {
                        DataTable dt = new DataTable();
                        ruleApplies = (bool)dt.Compute(data.PrimaryDoc.ActualWorkDuration + rule.Operator + rule.Values[0], null);
                    }
                    break;
            }
            return ruleApplies;
        }

        /// <summary>
        /// True when any child item's status is among the rule's values; the operator is not read.
        /// With no children the result is false.
        /// </summary>
        private bool CheckRuleSubItem_Status(long userID, CDocDataSet data, Rule rule)
        {
            bool ruleApplies = false;
            CDocDataSet.DocsRow[] childitems = data.GetChildDocRows();
            if (childitems != null)
            {
                for (int i = 0; i < childitems.Length; i++)
                {
                    if (rule.Values.Contains(childitems[i].Status.ToString()))
                    {
                        ruleApplies = true;
                        break;
                    }
                }
            }
            return ruleApplies;
        }

        /// <summary>
        /// True when the item has no child rows at all; neither the operator nor the values are
        /// read.
        /// </summary>
        private bool CheckRuleSubItem_None(long userID, CDocDataSet data, Rule rule)
        {
            bool ruleApplies = false;
            CDocDataSet.DocsRow[] childitems = data.GetChildDocRows();
            if (childitems == null)
            {
                ruleApplies = true;
            }
            else if (childitems.Length == 0)
            {
                ruleApplies = true;
            }
            return ruleApplies;
        }

        /// <summary>
        /// True when any child item's DocType is among the rule's values.
        /// </summary>
        private bool CheckRuleSubItem_DocType(long userID, CDocDataSet data, Rule rule)
        {
            bool ruleApplies = false;
            CDocDataSet.DocsRow[] childitems = data.GetChildDocRows();
            if (childitems != null)
            {
                for (int i = 0; i < childitems.Length; i++)
                {
                    if (rule.Values.Contains(childitems[i].DocType.ToString()))
                    {
                        ruleApplies = true;
                        break;
                    }
                }
            }
            return ruleApplies;
        }

        /// <summary>
        /// True when any child item's template ID is among the rule's values.
        /// </summary>
        private bool CheckRuleSubItem_TemplateName(long userID, CDocDataSet data, Rule rule)
        {
            bool ruleApplies = false;
            CDocDataSet.DocsRow[] childitems = data.GetChildDocRows();
            if (childitems != null)
            {
                for (int i = 0; i < childitems.Length; i++)
                {
                    if (rule.Values.Contains(childitems[i].CustomTemplateID.ToString()))
                    {
                        ruleApplies = true;
                        break;
                    }
                }
            }
            return ruleApplies;
        }
        #endregion

        #region CheckRuleCustomField
        /// <summary>
        /// Compares IntValue as a string with Values[0], so a value of 1 matches "1". A missing
        /// value row gives false.
        /// </summary>
        private bool CheckRuleBool(long userID, CDocDataSet.CustomFieldsRow field, Rule rule)
        {
            bool ruleApplies = false;
            if (field != null)
            {
                ruleApplies = (field.IntValue.ToString() == rule.Values[0]);
            }
            return ruleApplies;
        }

        /// <summary>
        /// Same period test as the system dates, on DateValue. The period is looked up before the
        /// null check, so an unknown period name throws even when the item has no value row.
        /// </summary>
        private bool CheckRuleDate(long userID, CDocDataSet.CustomFieldsRow field, Rule rule)
        {
            bool ruleApplies = false;
            PeriodEnum period = PeriodEnumDic[rule.Values[0]]; ;
            DateTime? start = rule.StartDate;
            DateTime? end = rule.EndDate;
            DateRange range = new DateRange(period, start, end, rule.Days.HasValue ? rule.Days.Value : 0, "");

            range.RecalcDates();
            if (field != null)
            {
                ruleApplies = (range.StartDate <= field.DateValue && field.DateValue <= range.EndDate);
            }

            return ruleApplies;
        }

        /// <summary>
        /// Example: FloatValue 12.5 with operator "==" and value "12.5" becomes "12.5=12.5", which
        /// evaluates to true. A missing value row gives false.
        /// </summary>
        private bool CheckRuleFloat(long userID, CDocDataSet.CustomFieldsRow field, Rule rule)
        {
            bool ruleApplies = false;
            if (field != null)
            {
                string oper = rule.Operator;
                // DataTable.Compute expressions are written with "=" and "<>", so "==" and "!="
                // are rewritten to these before building the expression.
                if (oper == "==")
                {
                    oper = "=";
                }
                else if (oper == "!=")
                {
                    oper = "<>";
                }
                DataTable dt = new DataTable();
				// Parse or evaluation errors from Compute are not caught here; RuleApplies logs
				// them and reports false.
				ruleApplies = (bool)dt.Compute(field.FloatValue + oper + rule.Values[0], null);
            }
            return ruleApplies;
        }

        /// <summary>
        /// Case-insensitive text test on StringValue. A missing value row counts as empty for
        /// IsEmpty and as not matching for every other operator.
        /// </summary>
        private bool CheckRuleText(long userID, CDocDataSet.CustomFieldsRow field, Rule rule)
        {
            bool ruleApplies = false;
            switch (rule.Operator)
            {
                case "=":
                    if (field != null && field.StringValue != null)
                    {
                        ruleApplies = (field.StringValue.ToLower() == rule.Values[0].ToLower());
                    }
                    break;
                case "Contains":
                    if (field != null && field.StringValue != null)
                    {
                        ruleApplies = field.StringValue.ToLower().Contains(rule.Values[0].ToLower());
                    }
                    break;
                case "IsEmpty":
                    if (field == null)
                    {
                        ruleApplies = true;
                    }
                    else if (string.IsNullOrEmpty(field.StringValue))
                    {
                        ruleApplies = true;
                    }
                    break;
                case "IsNotEmpty":
                    if (field != null)
                    {
                        ruleApplies = (!string.IsNullOrEmpty(field.StringValue));
                    }
                    break;
            }

            return ruleApplies;
        }

        /// <summary>
        /// IN compares IntValue as a string with the rule's values. An IntValue of 0 or less counts
        /// as empty, as does a missing row. Errors are logged with the field ID, or -1 when there
        /// is no row.
        /// </summary>
        private bool CheckRuleLookup(long userID, CDocDataSet.CustomFieldsRow field, Rule rule)
        {
            bool ruleApplies = false;

            try
            {
                switch (rule.Operator)
                {
                    case "IN":
                        if (field != null)
                        {
                            ruleApplies = (rule.Values.Contains(field.IntValue.ToString()));
                        }
                        break;
                    case "IsEmpty":
                        if (field == null)
                        {
                            ruleApplies = true;
                        }
                        else if (field.IntValue <= 0)
                        {
                            ruleApplies = true;
                        }
                        break;
                    case "IsNotEmpty":
                        if (field != null && field.IntValue > 0)
                        {
                            ruleApplies = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                SelraNia.Common.Logging.Log.ClientLog.Error("CheckRuleLookup failed for field " + ((field == null) ? -1 : field.FieldID), ex);
                return false;
            }

            return ruleApplies;
        }

        /// <summary>
        /// StringValue holds comma-separated IDs. Example: "3,8" with IN ["8"] is true. A missing
        /// row or empty string counts as empty.
        /// </summary>
        private bool CheckRuleMultiLookup(long userID, CDocDataSet.CustomFieldsRow field, Rule rule)
        {
            bool ruleApplies = false;
            switch (rule.Operator)
            {
                case "IN":
                    if (field != null && !string.IsNullOrEmpty(field.StringValue))
                    {
                        string[] fieldValues = field.StringValue.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < fieldValues.Length; i++)
                        {
                            if (rule.Values.Contains(fieldValues[i]))
                            {
                                ruleApplies = true;
                                break;
                            }
                        }
                    }
                    break;
                case "IsEmpty":
                    if (field == null)
                    {
                        ruleApplies = true;
                    }
                    else if (string.IsNullOrEmpty(field.StringValue))
                    {
                        ruleApplies = true;
                    }
                    break;
                case "IsNotEmpty":
                    if (field != null)
                    {
                        ruleApplies = (!string.IsNullOrEmpty(field.StringValue));
                    }
                    break;
            }
            return ruleApplies;
        }

        /// <summary>
        /// StringValue holds comma-separated user IDs. IN strips a "|title" suffix from each rule
        /// value before matching, and CurrentUser matches the caller's own ID. A missing row counts
        /// as empty.
        /// </summary>
        private bool CheckRuleUser(long userID, CDocDataSet.CustomFieldsRow field, Rule rule)
        {
            bool ruleApplies = false;
            switch (rule.Operator)
            {
                case "IN":
                    if (field != null && field.StringValue != null)
                    {
                        List<string> ruleUsers = new List<string>();
                        for (int i = 0; i < rule.Values.Count; i++)
                        {
                            // values for lookup array can hold additional data in the format of "value|title"
                            ruleUsers.Add(rule.Values[i].Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                        }

                        string[] fieldValues = field.StringValue.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < fieldValues.Length; i++)
                        {
                            if (ruleUsers.Contains(fieldValues[i]))
                            {
                                ruleApplies = true;
                                break;
                            }
                        }
                    }

                    break;
                case "CurrentUser":
                    if (field != null && field.StringValue != null)
                    {
                        string[] fieldValues = field.StringValue.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < fieldValues.Length; i++)
                        {
                            if (fieldValues[i] == userID.ToString())
                            {
                                ruleApplies = true;
                                break;
                            }
                        }
                    }

                    break;
                case "IsEmpty":
                    if (field == null)
                    {
                        ruleApplies = true;
                    }
                    else if (string.IsNullOrEmpty(field.StringValue))
                    {
                        ruleApplies = true;
                    }
                    break;
                case "IsNotEmpty":
                    if (field != null)
                    {
                        ruleApplies = (!string.IsNullOrEmpty(field.StringValue));
                    }
                    break;
            }
            return ruleApplies;
        }
        #endregion

        /// <summary>
        /// The user must hold a Rights row of the given type. If any AttachmentPermissions row of
        /// that type exists for the attachment, the user must also be named in one of them; with no
        /// such rows the attachment is open to every holder of the right. Example: viewer rows for
        /// attachment 15 name users 3 and 9, so viewer 9 passes and viewer 7 does not.
        /// </summary>
        private bool CheckIsAttachmentPermissionByType(long userID, CDocDataSet data, CDocDataSet.AttachmentsRow attachmentRow, DocRightsEnum permissionType)
        {
            CDocDataSet.RightsRow[] readRights = data.Rights.GetRowsByRight(permissionType);
            bool isUserAllowedTo = false;
            bool isFileAuthorizedTo = false;
            bool isTheUserAuthorized = false;
            foreach (var right in readRights)
            {

                if (right.PrincipalID == userID)
                {
                    isUserAllowedTo = true;
                    foreach (CDocDataSet.AttachmentPermissionsRow row in data.AttachmentPermissions)
                    {
                        if (row.AttachID == attachmentRow.AttachID && row.PermissionType == ((int)permissionType))
                        {
                            isFileAuthorizedTo = true;
                            if (row.PrincipalID == userID)
                            {
                                isTheUserAuthorized = true;
                            }
                        }
                    }
                    // Only the first Rights row of this user is needed; the permission rows are
                    // scanned once for it.
                    break;
                }
            }

            if (isUserAllowedTo)
            {
                if (!isFileAuthorizedTo || (isFileAuthorizedTo && isTheUserAuthorized))
                {
                    return true;
                }
            }
            return false;
        }
    }    
}
