/*
 * Static helpers let outside callers work with the document that AddinLogic currently holds as
 * active: find or create task items, fill user lists and custom fields on a CDocDataSet, and write
 * to the client log. Item lookup and creation swallow exceptions and return null. The field
 * methods report through status codes (0 success, -1 failure, -100 no such field), and the user
 * methods report through a bool. GetCustomFieldValue turns typed field data into text, and
 * SetCustomFieldValue parses text back, using getDateTime for dates and the resolver agents for
 * user names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.API;
using SelraNia.Document.Logic.Helpers;
using SelraNia.Common.Types;
using SelraNia.Client.Logic.Resolve;
using SelraNia.Document.Logic;
using SelraNia.Client.Common.Resolve;
using SelraNia.Common.ClientDataSets;
using System.Globalization;
using System.Threading;

namespace SelraNia.Document.API
{
    using static SelraNia.Document.Logic.Globals;
    /// <summary>
    /// Every member reads AddinLogic.ActiveDocument at call time, so results follow whichever
    /// document is active when each call is made.
    /// </summary>
    public static class ActionDocExternalUtilities
    {
        /// <summary>
        /// This ID is the user passed to draft creation and to the template lookup for lookup
        /// fields.
        /// </summary>
        public static long GetUserID()
        {
            return AddinLogic.ActiveDocument.UserID;
        }

        public static void LogInfo(string logMessage)
        {
            Log.ClientLog.Info(logMessage);
        }

        public static void LogError(string logMessage)
        {
            Log.ClientLog.Error(logMessage);
        }

        /// <summary>
        /// The guid is compared with each item's primary doc Reference using string equality, which
        /// is ordinal and case-sensitive. The first matching item is returned.
        /// </summary>
        public static DocumentItem GetDocumentItem(string guid)
        {
            try
            {
                // Documents that are not SelraNia documents have no item list, so null is
                // returned. Any exception while searching also gives null, so null does not mean
                // "not found" alone.
                if (!AddinLogic.ActiveDocument.IsSelraNiaDocument)
                {
                    return null;
                }

                foreach (DocumentItem item in AddinLogic.ActiveDocument.DocExtender.DocVariableFacade.DocData.DocumentItems)
                {
                    if (item.Datasource.PrimaryDoc.Reference == guid) { return item; }
                }

                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Creates a Task draft of the given type as a child of the header area's datasource, wraps
        /// it in a DocumentItem, and appends it to the document's item list. Any exception returns
        /// null, but steps already done stay done, such as the document conversion or the parent
        /// and child links.
        /// </summary>
        public static DocumentItem AddNewDocumentItem(int TypeID, string format)
        {
            try
            {
                // The document is converted first because the item list used below belongs to a
                // SelraNia document.
                if (!AddinLogic.ActiveDocument.IsSelraNiaDocument)
                {
                    AddinLogic.ActiveDocument.ConvertToSelraNiaDocument();
                }

                DocumentLogic docLogic = AddinLogic.ActiveDocument;

                CDocDataSet newDoc = ABClientAPI.DocFactory.CreateDraft(GetUserID(), DocTypeEnum.Task,
                   TypeID, docLogic.HeaderEditArea.Datasource, null);

                // The link is set in both directions: the new draft records the header datasource
                // as its parent, and the header datasource records the draft as its child.
                newDoc.AddDocParent(docLogic.HeaderEditArea.Datasource);

                docLogic.HeaderEditArea.Datasource.AddDocChild(newDoc);

                DocumentItem item = new DocumentItem(newDoc);

                // A null or empty format falls back to the default edit area template path.
                if (String.IsNullOrEmpty(format))
                {
                    item.FormatPath = EditAreaTemplateHelper.DefaultEditAreaTemplate.Path;
                }
                else
                {
                    item.FormatPath = format;
                }

                item.Status = DocumentItemStatus.Dirty;

                docLogic.DocExtender.DocVariableFacade.DocData.DocumentItems.Add(item);

                return item;               
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Each character of seperator is its own delimiter, so ";," splits "a;b,c" into three
        /// names. Empty entries such as the middle one in "a;;b" are kept and passed to the
        /// resolver. Adding is all or nothing: one unresolved name means no one is added, and the
        /// method returns false.
        /// </summary>
        public static bool AddRecipientsToDataset(CDocDataSet doc, string names, string seperator)
        {
            bool success = true;
            string[] toRecipients = null;
            if (names != null)
            {
                toRecipients = names.Split(seperator.ToCharArray());
            }

            // A null name list adds nothing and reports success. Recipients always get
            // DocRightsEnum.RECIPIENT rights.
            if (toRecipients != null && ResolveEmails(toRecipients, doc, DocRightsEnum.RECIPIENT) != 0)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Works like AddRecipientsToDataset, but resolves through ResolveUser with its second
        /// argument set to true and grants the caller's right instead of the fixed recipient right.
        /// </summary>
        public static bool AddUsersToDataset(CDocDataSet doc, string names, string seperator, DocRightsEnum right)
        {
            bool success = true;
            string[] toRecipients = null;
            if (names != null)
            {
                toRecipients = names.Split(seperator.ToCharArray());
            }

            if (toRecipients != null && ResolveEmailsWithGal(toRecipients, doc, right) != 0)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Returns -1 at the first name that fails to resolve, before any user is added, so the
        /// dataset is left unchanged. It returns 0 only after all resolved users have been added in
        /// one call.
        /// </summary>
        private static int ResolveEmailsWithGal(string[] toRecipients, CDocDataSet doc, DocRightsEnum right)
        {
            List<IResolvable> resolvedUsers = new List<IResolvable>();

            foreach (string toRecipient in toRecipients)
            {
                IResolvable recepient = ResolverAgent.Instance.ResolveUser(toRecipient, true);
                if (!recepient.ResolvedSuccessfully)
                {
                    return -1;
                }
                resolvedUsers.Add(recepient);

            }
            DocRightsEnum toRecipientRights = right;
            UserResolverAgent.Instance.AddUsersToDataSource(resolvedUsers, doc, toRecipientRights);

            return 0;
        }

        /// <summary>
        /// Same all-or-nothing flow as ResolveEmailsWithGal, but each name goes through
        /// ResolveUserSilent.
        /// </summary>
        private static int ResolveEmails(string[] toRecipients, CDocDataSet doc, DocRightsEnum right)
        {
            List<IResolvable> resolvedUsers = new List<IResolvable>();

            foreach (string toRecipient in toRecipients)
            {
                IResolvable recepient = ResolverAgent.Instance.ResolveUserSilent(toRecipient);
                if (!recepient.ResolvedSuccessfully)
                {
                    return -1;
                }
                resolvedUsers.Add(recepient);
            }
            DocRightsEnum toRecipientRights = right;

            UserResolverAgent.Instance.AddUsersToDataSource(resolvedUsers, doc, toRecipientRights);
            return 0;
        }

        /// <summary>
        /// The range object is obtained from the item's reference and positions before the item is
        /// rendered again, and that same object is returned.
        /// </summary>
        public static object MakeSelraNiaRange(DocumentItem item, int startPos, int endPos)
        {
            string docref = item.Datasource.PrimaryDoc.Reference;
            object customRange = AddinLogic.ActiveDocument.DocExtender.makeSelraNiaRange(docref, startPos, endPos);
            AddinLogic.ActiveDocument.RenderItem(item);
            return customRange;
        }

        /// <summary>
        /// If neither the short date pattern nor any listed format matches, ParseExact throws
        /// FormatException. SetCustomFieldValue turns that exception into -1.
        /// </summary>
        public static DateTime getDateTime(string wordDateTime)
        {
            // A value in the current culture's short date form, as written by
            // GetCustomFieldValue, is read with that form first.
            DateTime shortDate;
            // This check uses CurrentCulture, while the fallback below uses CurrentUICulture. The
            // two can differ, so their separators and orders may not agree.
            if (DateTime.TryParseExact(wordDateTime, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out shortDate))
            {
                return shortDate;
            }

            string[] formats = { "M/d/yyyy", "M/d/yy", "MM/dd/yyyy", "MM/dd/yy", 
                                   "d/M/yyyy", "d/M/yy", "dd/MM/yyyy", "dd/MM/yy",
                                   "M.d.yyyy", "M.d.yy", "MM.dd.yyyy", "MM.dd.yy",
                                   "d.M.yyyy", "d.M.yy", "dd.MM.yyyy", "dd.MM.yy"};

            // With the current UI culture as provider, "/" and "." in the formats stand for that
            // culture's date separator. When a date matches both a month-first and a day-first
            // format, the first format in the list that matches wins. So, outside the short date
            // form checked above, "03/04/2020" is read as March 4.
            return System.DateTime.ParseExact(wordDateTime, formats, Thread.CurrentThread.CurrentUICulture, DateTimeStyles.None);
        }

        /// <summary>
        /// Joins the PrincipalName of every user holding the right. For example, rows "ann" and
        /// "bob" with ";" give "ann;bob". A null row array or no rows gives an empty string.
        /// </summary>
        public static string GetDocUsersString(CDocDataSet doc, DocRightsEnum right, string seperator)
        {
            string workusers = string.Empty;

            CDocDataSet.UsersRow[] rows = doc.GetUserRowsByRight(right);

            if (rows == null)
            {
                return workusers;
            }

            foreach (CDocDataSet.UsersRow row in rows)
            {
                workusers += row.PrincipalName;
                workusers += seperator;
            }

            // Only the one separator appended after the last name is removed. With an empty
            // separator, EndsWith is true and zero characters are cut.
            if (workusers.EndsWith(seperator))
            {
                workusers = workusers.Substring(0, workusers.Length - seperator.Length);
            }
            return workusers;
        }

        /// <summary>
        /// On success, value holds the field's text and 0 is returned. On any other result, value
        /// stays empty.
        /// </summary>
        public static int GetCustomFieldValue(string name, out string value, CDocDataSet doc)
        {
            value = string.Empty;
            CDocDataSet.CustomFieldsRow[] rows = null;
            try
            {
                rows = doc.GetCustomFieldRowsByName(name);
            }
            catch (Exception)
            {
            }

            if (rows == null || rows.Length == 0)
            {
                // -100 means the item has no such field (or the lookup threw). -1 means the field
                // exists but its value could not be read.
                return -100;
            }

            // Only the first matching row is read.
            FieldDataTypeEnum fieldType = (FieldDataTypeEnum)rows[0].FieldDataType;

            switch (fieldType)
            {
                // The text value is returned as stored, with no conversion.
                case FieldDataTypeEnum.TEXT:
                    {
                        value = rows[0].StringValue;
                    }
                    break;
                case FieldDataTypeEnum.LOOKUP:
                    {
                        try
                        {
                            value = rows[0].FieldDisplayString;
                        }
                        catch
                        {
                            return -1;
                        }

                    }
                    break;
                // ToShortDateString uses the current culture, which is the first form getDateTime
                // tries, so a date read here can be written back unchanged.
                case FieldDataTypeEnum.DATE:
                    {
                        try
                        {
                            value = rows[0].DateValue.ToShortDateString();
                        }
                        catch
                        {
                            return -1;
                        }

                    }
                    break;
                // ToString and the Double.Parse in SetCustomFieldValue both use the current
                // culture, so a value read here parses back, for example "1,5" under a
                // comma-decimal culture.
                case FieldDataTypeEnum.FLOAT:
                    {
                        value = rows[0].FloatValue.ToString();
                    }
                    break;
                case FieldDataTypeEnum.USER:
                    {
                        value = rows[0].FieldDisplayString;
                    }
                    break;
                // Any other field type falls back to its display string.
                default:
                    {
                        value = rows[0].FieldDisplayString;
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Uses the same -100 and -1 codes as GetCustomFieldValue. A field type with no case below
        /// leaves the row untouched and returns 0. TEXT, DATE and FLOAT update both the typed value
        /// and the display string.
        /// </summary>
        public static int SetCustomFieldValue(string name, string value, CDocDataSet doc)
        {
            int result = 0;
            CDocDataSet.CustomFieldsRow[] rows = null;
            try
            {
                rows = doc.GetCustomFieldRowsByName(name);
            }
            catch (Exception)
            {
            }

            if (rows == null || rows.Length == 0)
            {
                return -100;
            }

            FieldDataTypeEnum fieldType = (FieldDataTypeEnum)rows[0].FieldDataType;

            switch (fieldType)
            {
                case FieldDataTypeEnum.TEXT:
                    {
                        rows[0].StringValue = value;
                        rows[0].FieldDisplayString = value;
                        break;
                    }
                case FieldDataTypeEnum.LOOKUP:
                    {
                        // Lookup values come from the template named by the document's
                        // CustomTemplateID, not from the row itself.
                        result = HandleLookupFieldAttribute(value, rows[0], doc.PrimaryDoc.CustomTemplateID);
                        break;
                    }
                case FieldDataTypeEnum.DATE:
                    {
                        try
                        {
                            // DateValue is assigned only after parsing succeeds, so a bad date
                            // returns -1 with the row unchanged. The display string keeps the
                            // caller's text exactly as given.
                            rows[0].DateValue = getDateTime(value); ;
                            rows[0].FieldDisplayString = value;
                        }
                        catch { return -1; }
                        break;
                    }
                case FieldDataTypeEnum.FLOAT:
                    {
                        try
                        {
                            // Parsing uses the current culture, so the decimal separator the
                            // caller must use depends on it.
                            double floatValue = Double.Parse(value);
                            rows[0].FloatValue = floatValue;
                            rows[0].FieldDisplayString = value;
                        }
                        catch { return -1; }
                        break;
                    }
                case FieldDataTypeEnum.USER:
                    {
                        // Null means the value was null or a name failed to resolve. In both cases
                        // the row has not been written.
                        string[] userAddresses = HandleUserFieldAttribute(value, rows[0]);

                        if (userAddresses == null)
                        {
                            result = -1;
                        }

                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// The template is checked first, so a missing template gives -1 even for an empty value.
        /// An empty value then returns 0 and keeps the current selection. Otherwise, the first pair
        /// whose display text equals value exactly has its key stored in IntValue. If no pair
        /// matches, -1 is returned and the row is unchanged.
        /// </summary>
        private static int HandleLookupFieldAttribute(string value, CDocDataSet.CustomFieldsRow customFieldRow, long typeID)
        {
            CTemplateDataset dataset = ABClientAPI.TemplateManager.GetTemplate(GetUserID(), typeID);

            if (dataset == null)
            {
                return -1;
            }

            if (String.IsNullOrEmpty(value))
            {
                return 0;
            }

            foreach (KeyValuePair<Int64, string> pair in dataset.GetLookupValuesListByFieldId(customFieldRow.FieldID))
            {
                if (pair.Value == value)
                {
                    customFieldRow.IntValue = pair.Key;
                    customFieldRow.FieldDisplayString = pair.Value;
                    return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// Names are split on ';', empty entries are skipped, and each remaining name is resolved
        /// silently. One failure returns null before the row is touched. For example, "ann;bob"
        /// stores addresses joined by "," in StringValue and names joined by ", " in
        /// FieldDisplayString.
        /// </summary>
        private static string[] HandleUserFieldAttribute(string value, CDocDataSet.CustomFieldsRow customFieldRow)
        {

            string[] newValue = null;

            if (value != null)
            {
                newValue = value.Split(new char[] { ';' });
            }

            // If every entry is empty, as with "", nothing is resolved. Both strings are then
            // written as empty, which clears the field, and an empty array is returned, which the
            // caller treats as success.
            if (newValue != null)
            {
                //the list with SMTPAddresses
                List<string> userStrings = new List<string>();

                List<IResolvable> resolvedUsers = new List<IResolvable>();

                foreach (string toRecipient in newValue)
                {
                    if (!String.IsNullOrEmpty(toRecipient))
                    {

                        IResolvable recepient = ResolverAgent.Instance.ResolveUserSilent(toRecipient);

                        if (!recepient.ResolvedSuccessfully)
                        {
                            return null;
                        }

                        resolvedUsers.Add(recepient);
                        userStrings.Add(recepient.SMTPAddress);

                    }
                }

                //we need two strings
                //1. comma seperated string of SMTPAdresses
                //2. comma seperated string of names 
                StringBuilder smtpAddresses = new StringBuilder();
                StringBuilder names = new StringBuilder();

                foreach (var user in resolvedUsers)
                {
                    smtpAddresses.Append(user.SMTPAddress).Append(",");
                    names.Append(user.Name).Append(", ");
                }

                // Both builders grow in the same loop, so they are empty or non-empty together.
                // The trim removes the final "," and the final ", ".
                if (smtpAddresses.Length > 0 && names.Length > 0)
                {
                    //remove the last comma
                    smtpAddresses.Remove(smtpAddresses.Length - 1, 1);
                    names.Remove(names.Length - 2, 2);
                }


                customFieldRow.FieldDisplayString = names.ToString();
                customFieldRow.StringValue = smtpAddresses.ToString();

                // The returned addresses follow the order of the input names. SetCustomFieldValue
                // only checks this result for null.
                return userStrings.ToArray();
            }
            return null;
        }
    }
}
