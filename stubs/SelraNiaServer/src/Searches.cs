// Stands in for the SelraNia server's searches: saved searches kept as CSearchDataSets, run over the
// stored items. A search's criteria are the CSearchCriteriasDataSet XML the client writes (see
// README.md for the criteria the stand-in evaluates).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Server
{
    /// <summary>
    /// Saved searches and their runs; callers hold the store's lock.
    /// </summary>
    internal static class Searches
    {
        /// <summary>The folder ID the client puts in FolderFilter to search the recycle bin too.</summary>
        private const long DeletedFolder = FolderConstants.RECYCLE_FOLDER;

        private static Store S
        {
            get { return Store.Instance; }
        }

        #region Saved searches

        public static CSearchDataSet Find(long searchID)
        {
            return S.Searches.FirstOrDefault(s => s.Search[0].SearchID == searchID);
        }

        /// <summary>
        /// The saved search, when the account may use it.
        /// </summary>
        public static CSearchDataSet Get(long searchID, long accountID)
        {
            CSearchDataSet search = Find(searchID);
            if (search == null)
            {
                throw ServiceBase.Fail(ServerErrorCodes.SEARCH_DOESNT_EXIST, "Search #" + searchID + " does not exist.");
            }
            if (RightOf(search, accountID) == SearchAccessRight.None)
            {
                throw ServiceBase.Fail(ServerErrorCodes.NO_PERMISSION, "User #" + accountID + " may not use search #" + searchID + ".");
            }
            return search;
        }

        /// <summary>
        /// Administrator for the owner and those given that right, RegularUser for those given it.
        /// </summary>
        public static SearchAccessRight RightOf(CSearchDataSet search, long accountID)
        {
            CSearchDataSet.SearchRow row = search.Search[0];
            if (!row.IsNull("OwnerID") && row.OwnerID == accountID)
            {
                return SearchAccessRight.Administrator;
            }
            HashSet<long> principals = new HashSet<long>(Users.GroupsOf(accountID));
            principals.Add(accountID);
            int best = search.Rights.Where(r => principals.Contains(r.PrincipalID)).Select(r => r.Right).DefaultIfEmpty(0).Max();
            return (SearchAccessRight)best;
        }

        public static IEnumerable<CSearchDataSet> Available(long accountID)
        {
            return S.Searches.Where(s => RightOf(s, accountID) != SearchAccessRight.None);
        }

        /// <summary>
        /// Stores a new search of the account or the changes to one it administers.
        /// </summary>
        public static CSearchDataSet Save(CSearchDataSet incoming, long accountID)
        {
            CSearchDataSet search = (CSearchDataSet)incoming.Copy();
            search.EnforceConstraints = false;
            if (search.Search.Count == 0)
            {
                throw ServiceBase.Fail(ServerErrorCodes.INVALID_DATA, "The search has no Search row.");
            }
            CSearchDataSet.SearchRow row = search.Search[0];
            CSearchDataSet stored = row.SearchID > 0 ? Find(row.SearchID) : null;
            if (stored != null)
            {
                if (RightOf(stored, accountID) != SearchAccessRight.Administrator)
                {
                    throw ServiceBase.Fail(ServerErrorCodes.NO_PERMISSION, "User #" + accountID + " may not change search #" + row.SearchID + ".");
                }
                row.TStamp = stored.Search[0].TStamp + 1;
                row.OwnerID = stored.Search[0].OwnerID;
                row.CreatedBy = stored.Search[0].CreatedBy;
                S.Searches.Remove(stored);
            }
            else
            {
                row.SearchID = S.NextID("Search");
                row.TStamp = 1;
                row.OwnerID = row.CreatedBy = accountID;
                row.CreatedOn = DateTime.Now;
            }
            row.ModifiedBy = accountID;
            search.AcceptChanges();
            S.Searches.Add(search);
            return search;
        }

        /// <summary>
        /// The search as the account sees it: its rights and the principals it names.
        /// </summary>
        public static CSearchDataSet View(CSearchDataSet search, long accountID)
        {
            CSearchDataSet view = (CSearchDataSet)search.Copy();
            view.EnforceConstraints = false;
            CSearchDataSet.SearchRow row = view.Search[0];
            SearchAccessRight right = RightOf(search, accountID);
            row.CanUse = right != SearchAccessRight.None;
            row.CanEdit = row.CanDelete = right == SearchAccessRight.Administrator;
            HashSet<long> ids = new HashSet<long>(view.Rights.Select(r => r.PrincipalID));
            ids.Add(row.OwnerID);
            ids.Add(row.CreatedBy);
            ids.Add(row.IsNull("ModifiedBy") ? 0 : row.ModifiedBy);
            foreach (long id in ids.Where(i => i > 0 && Users.Exists(i) && view.Principals.FindByPrincipalID(i) == null))
            {
                DataRow principal = Users.Principal(id);
                view.Principals.AddPrincipalsRow(id, Users.Int(principal, "TStamp"), Users.Name(id), Users.Int(principal, "PrincipalType"),
                    Users.JobTitle(id), Users.Department(id), Users.Email(id));
            }
            view.AcceptChanges();
            return view;
        }

        public static CEntityList List(IEnumerable<CSearchDataSet> searches, long accountID)
        {
            CEntityList list = new CEntityList();
            foreach (CSearchDataSet search in searches)
            {
                CSearchDataSet.SearchRow row = search.Search[0];
                SearchAccessRight right = RightOf(search, accountID);
                bool administrator = right == SearchAccessRight.Administrator;
                list.List.AddListRow(row.SearchID, row.TStamp, row.Name, Users.Name(row.OwnerID), Users.IsGroup(row.OwnerID),
                    Favorites.Contains(accountID, "Search", row.SearchID), administrator, administrator, true, administrator,
                    (int)right, row.IsNull("SearchType") ? 0 : row.SearchType, true);
            }
            list.AcceptChanges();
            return list;
        }

        #endregion

        #region Running

        /// <summary>
        /// The IDs (with time stamps) of the items the account sees that match the search.
        /// </summary>
        public static long[] Run(CSearchDataSet search, long accountID)
        {
            CSearchDataSet.SearchRow row = search.Search[0];
            int docType = row.IsNull("SearchType") ? 0 : row.SearchType;
            CSearchCriteriasDataSet criterias = new CSearchCriteriasDataSet();
            if (!row.IsNull("Criterias") && row.Criterias.Trim().Length > 0)
            {
                criterias.ReadXml(new StringReader(row.Criterias), XmlReadMode.IgnoreSchema);
            }
            long[] folders = search.FolderFilter.Select(f => f.FolderID).Where(f => f != DeletedFolder && f != FolderConstants.ROOT_FOLDER).ToArray();
            bool withDeleted = search.FolderFilter.Any(f => f.FolderID == DeletedFolder);

            List<long> result = new List<long>();
            foreach (CDocDataSet item in S.Items)
            {
                CDocDataSet.DocsRow doc = item.PrimaryDoc;
                if (Items.RightOf(item, accountID) == DocRightsEnum.NONE ||
                    (docType > 0 && docType != (int)DocTypeEnum.Multi && doc.DocType != docType) ||
                    (!withDeleted && Items.InRecycle(item, accountID)) ||
                    (folders.Length > 0 && !folders.Any(f => Folders.ItemsIn(accountID, f).Contains(doc.DocID))) ||
                    !criterias.Criterias.All(c => Matches(c, item, accountID)))
                {
                    continue;
                }
                result.Add(doc.DocID);
            }
            return result.ToArray();
        }

        public static EntityIDDataSet Ids(IEnumerable<long> docIDs)
        {
            EntityIDDataSet ids = new EntityIDDataSet();
            foreach (long id in docIDs)
            {
                ids.IDS.AddIDSRow(id, Items.Find(id).PrimaryDoc.TStamp);
            }
            ids.AcceptChanges();
            return ids;
        }

        /// <summary>
        /// One criteria row against an item.
        /// </summary>
        private static bool Matches(CSearchCriteriasDataSet.CriteriasRow criteria, CDocDataSet item, long accountID)
        {
            string[] values = criteria.GetValuesRows().Where(v => !v.IsNull("Value")).Select(v => v.Value).ToArray();
            string fieldType = criteria.IsNull("FieldType") ? string.Empty : criteria.FieldType;
            string field = criteria.IsNull("Field") ? string.Empty : criteria.Field;
            CDocDataSet.DocsRow doc = item.PrimaryDoc;
            bool result;

            if (!criteria.IsNull("IsCustomField") && criteria.IsCustomField)
            {
                result = values.Length == 0 || item.CustomFields.Any(f => f.FieldID == criteria.CustomFieldID && values.Any(v => FieldEquals(f, v)));
            }
            else if (fieldType == typeof(SimpleSearchFieldsEnum).ToString())
            {
                string text = values.FirstOrDefault();
                result = string.IsNullOrEmpty(text) ||
                    TextMatches(doc.IsNull("Subject") ? string.Empty : doc.Subject, text, criteria) ||
                    TextMatches(doc.IsNull("DescriptionText") ? string.Empty : doc.DescriptionText, text, criteria);
            }
            else if (fieldType == typeof(StatusEnum).ToString())
            {
                HashSet<long> statuses = new HashSet<long>(Numbers(values));
                CDocDataSet.RightsRow own = item.Rights.FirstOrDefault(r => r.PrincipalID == accountID);
                result = statuses.Count == 0 || statuses.Contains(doc.Status) ||
                    (own != null && !own.IsNull("UserStatus") && statuses.Contains(own.UserStatus));
            }
            else if (fieldType == "TemplateCriteria")
            {
                long[] templates = Numbers(values).Where(t => t > 0).ToArray();
                result = templates.Length == 0 || templates.Contains(doc.CustomTemplateID);
            }
            else if (fieldType == "WhereImInCriteria")
            {
                result = InRoles(item, accountID, Numbers(values));
            }
            else if (fieldType == "WhereUserInCriteria")
            {
                long[] users = Numbers(new[] { field }).ToArray();
                result = users.Length == 0 || users.Any(u => InRoles(item, u, Numbers(values)));
            }
            else if (fieldType == typeof(SearchDateFieldsEnum).ToString())
            {
                result = DateMatches(doc, field, criteria.IsNull("Operator") ? string.Empty : criteria.Operator, values);
            }
            else if (item.Docs.Columns.Contains(field))
            {
                result = values.Length == 0 || values.Any(v => ColumnMatches(doc[field], criteria.IsNull("Operator") ? "=" : criteria.Operator, v));
            }
            else
            {
                result = true;
            }
            return (!criteria.IsNull("IsNot") && criteria.IsNot) ? !result : result;
        }

        private static IEnumerable<long> Numbers(IEnumerable<string> values)
        {
            foreach (string value in values)
            {
                foreach (string part in value.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    long number;
                    if (long.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    {
                        yield return number;
                    }
                }
            }
        }

        private static bool FieldEquals(CDocDataSet.CustomFieldsRow field, string value)
        {
            long number;
            return (!field.IsNull("StringValue") && string.Equals(field.StringValue, value, StringComparison.OrdinalIgnoreCase)) ||
                (!field.IsNull("IntValue") && long.TryParse(value, out number) && field.IntValue == number);
        }

        private static bool TextMatches(string text, string search, CSearchCriteriasDataSet.CriteriasRow criteria)
        {
            bool matchCase = !criteria.IsNull("IsMatchCase") && criteria.IsMatchCase;
            bool startsWith = !criteria.IsNull("IsStartsWith") && criteria.IsStartsWith;
            bool wholeWord = !criteria.IsNull("IsMatchWholeWord") && criteria.IsMatchWholeWord;
            string pattern = (startsWith ? "^" : wholeWord ? "\\b" : string.Empty) + Regex.Escape(search) + (wholeWord ? "\\b" : string.Empty);
            return Regex.IsMatch(text, pattern, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Whether the user has one of the roles (SearchWhereUserInEnum) on the item; no roles
        /// given matches any item.
        /// </summary>
        private static bool InRoles(CDocDataSet item, long userID, IEnumerable<long> roles)
        {
            long[] wanted = roles.ToArray();
            if (wanted.Length == 0)
            {
                return true;
            }
            CDocDataSet.DocsRow doc = item.PrimaryDoc;
            foreach (SearchWhereUserInEnum role in wanted.Select(r => (SearchWhereUserInEnum)r))
            {
                string name = role.ToString();
                bool found;
                if (name.EndsWith("_Entered_By"))
                {
                    found = doc.CreatedBy == userID;
                }
                else if (name.EndsWith("_From"))
                {
                    found = !doc.IsNull("FromUser") && doc.FromUser == userID;
                }
                else
                {
                    DocRightsEnum right = name.EndsWith("_To") ? DocRightsEnum.RECIPIENT :
                        name.EndsWith("_Cc") || name.EndsWith("_Distribution") ? DocRightsEnum.VIEWER :
                        name.EndsWith("_Participants") ? DocRightsEnum.MEETING_PARTICIPANT : DocRightsEnum.MEETING_ABSENT;
                    found = item.Rights.Any(r => r.PrincipalID == userID && r.Right == (int)right);
                }
                if (found)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A date criteria: Field is a SearchDateFieldsEnum value, Operator a SearchDateOperatorsEnum
        /// value, and the values the dates (or a number of days for Following/Previous).
        /// </summary>
        private static bool DateMatches(CDocDataSet.DocsRow doc, string field, string op, string[] values)
        {
            int fieldNumber, operatorNumber;
            if (!int.TryParse(field, out fieldNumber) || !int.TryParse(op, out operatorNumber))
            {
                return true;
            }
            string name = ((SearchDateFieldsEnum)fieldNumber).ToString();
            string column = name.EndsWith("Creation_Date") ? "CreatedOn" : name.EndsWith("Modified_On") ? "ModifiedOn" :
                name.EndsWith("Due_Date") && name.Contains("Original") ? "OriginalDueDate" : name.EndsWith("Due_Date") ? "DueDate" :
                name.EndsWith("Start_Date") || name == "Meeting_Date" ? "StartDate" : name.EndsWith("End_Date") ? "EndDate" :
                name.EndsWith("Publish_Date") || name.EndsWith("Send_Date") ? "PublishedDate" : name.EndsWith("Decided_On") ? "DecidedOn" :
                "StatusDate";
            if (doc.IsNull(column))
            {
                return false;
            }
            DateTime date = ((DateTime)doc[column]).Date;
            DateTime today = DateTime.Today;
            DateTime[] dates = values.Select(v => { DateTime d; return DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d.Date : DateTime.MinValue; })
                .Where(d => d != DateTime.MinValue).ToArray();
            switch ((SearchDateOperatorsEnum)operatorNumber)
            {
                case SearchDateOperatorsEnum.Today: return date == today;
                case SearchDateOperatorsEnum.Yesterday: return date == today.AddDays(-1);
                case SearchDateOperatorsEnum.Tomorrow: return date == today.AddDays(1);
                case SearchDateOperatorsEnum.BeforeToday: return date < today;
                case SearchDateOperatorsEnum.AfterToday: return date > today;
                case SearchDateOperatorsEnum.EqualsTo: return dates.Length > 0 && date == dates[0];
                case SearchDateOperatorsEnum.Before: return dates.Length > 0 && date < dates[0];
                case SearchDateOperatorsEnum.After: return dates.Length > 0 && date > dates[0];
                case SearchDateOperatorsEnum.Between: return dates.Length > 1 && date >= dates[0] && date <= dates[1];
                case SearchDateOperatorsEnum.ThisMonth: return date.Year == today.Year && date.Month == today.Month;
                case SearchDateOperatorsEnum.ThisYear: return date.Year == today.Year;
                default: return true;
            }
        }

        private static bool ColumnMatches(object value, string op, string wanted)
        {
            string text = value == DBNull.Value ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
            switch ((op ?? "=").Trim().ToLowerInvariant())
            {
                case "in":
                    return wanted.Split(',').Any(w => string.Equals(w.Trim(), text, StringComparison.OrdinalIgnoreCase));
                case "<>":
                case "!=":
                    return !string.Equals(text, wanted, StringComparison.OrdinalIgnoreCase);
                case "like":
                case "contains":
                    return text.IndexOf(wanted.Trim('%', '*'), StringComparison.OrdinalIgnoreCase) >= 0;
                default:
                    return string.Equals(text, wanted, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// The found items as the account sees them, in one data set (their Docs and Users rows).
        /// </summary>
        public static CDocDataSet Aggregate(IEnumerable<long> docIDs, long accountID)
        {
            CDocDataSet result = new CDocDataSet();
            result.EnforceConstraints = false;
            foreach (long id in docIDs)
            {
                CDocDataSet view = Items.View(Items.Get(id, accountID), accountID);
                result.Docs.ImportRow(view.PrimaryDoc);
                foreach (CDocDataSet.UsersRow user in view.Users)
                {
                    if (result.Users.FindByPrincipalID(user.PrincipalID) == null)
                    {
                        result.Users.ImportRow(user);
                    }
                }
            }
            result.AcceptChanges();
            return result;
        }

        #endregion
    }
}
