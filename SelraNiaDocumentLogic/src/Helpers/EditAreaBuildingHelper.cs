/*
 * Fills an edit area builder with text drawn from a document item's dataset: one placeholder per
 * template field, then one per custom field. BuildEditArea validates the item's format template
 * and initializes the builder with it. It then walks every TemplateFieldType value to compute a
 * string and finishes with BuildCustomFields for the document's custom template. The private
 * helpers turn dataset values into display text: user lists through a temporary users box, dates
 * cut to the date part of the configured format, and enum values looked up in localized resources.
 * Several results depend on EditingPreferencesHelper, which reads local storage on each access.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DocPreview;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Logic.Properties;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.View.CommonControls.Users;
using StatusEnum_Trans = SelraNia.Shared.Resources.Enums.StatusEnum;
using PriorityEnum_Trans = SelraNia.Shared.Resources.Enums.PriorityEnum;

namespace SelraNia.Document.Logic.Helpers
{
    public static class EditAreaBuildingHelper
    {
        /// <summary>
        /// Matches an opening BODY tag with any attributes; the lazy ".*?" stops at the first
        /// "&gt;", so "&lt;body dir=rtl&gt;" matches without running on to a later tag.
        /// </summary>
        const string BodyRegEx = @"<BODY.*?>";

        /// <summary>
        /// formatValid comes from template validation. containsStatusField becomes true only when
        /// the initialized builder reports a status field, and it stays false when the item uses
        /// the none template.
        /// </summary>
        public static void BuildEditArea(
            DocumentLogic docLogic,
            DocumentItem item,
            IEditAreaBuilder builder,
            bool rtl,
            bool isHeaderEditArea,
            bool statusReportMode,
            out bool formatValid,
            out bool containsStatusField)
        {
            containsStatusField = false;
            // Only docLogic is checked here; item and builder are not. docLogic is used only
            // later, by BuildCustomFields, for its user id.
            if (docLogic == null)
            {
                throw new ArgumentNullException("docLogic");
            }

            // A missing or invalid template is replaced by the default for this area kind.
            // formatValid turns false only when a non-empty path failed validation.
            IEditAreaTemplate template = EditAreaTemplateHelper.GetValidatedTemplate(item.FormatPath, isHeaderEditArea, out formatValid);

            // The none template gets a bare area and skips initialization and every placeholder,
            // so containsStatusField stays false.
            if (template is NoneEditAreaTemplate)
            {
                builder.CreateNoneArea(item.ItemGuid, TemplateSyncHelper.GetNoneTemplatePath());
                return;
            }

            // Initialization comes first; the status-field query and all placeholder writes below
            // follow it.
            builder.InitBuilder(item.ItemGuid, template, rtl, isHeaderEditArea, EditingPreferencesHelper.ShowCustomFields);

            if (builder.ContainStatusField())
            {
                containsStatusField = true;
            }
            
            // Each enum value needs a case here. A value added to TemplateFieldType without one
            // reaches the default branch and throws, which ends the build before any custom field
            // is set.
            foreach (TemplateFieldType fieldType in Enum.GetValues(typeof(TemplateFieldType)))
            {
                string value;

                switch (fieldType)
                {
                    case TemplateFieldType.To:
                        // Names of the users holding the TO right; with vertical layout each
                        // delimiter-plus-space becomes a line break.
                        value = GetResolvedUsersNamesByRight(item.Datasource, CDocDataSet.TORight);
                        break;
                    case TemplateFieldType.ToTitle:
                        value = GetResolvedUsersTitlesByRight(item.Datasource, CDocDataSet.TORight);
                        break;
                    case TemplateFieldType.CC:
                        value = GetResolvedUsersNamesByRight(item.Datasource, CDocDataSet.CCRight);
                        break;
                    case TemplateFieldType.From:
                        value = GetOwnerName(item.Datasource);
                        break;
                    case TemplateFieldType.StartDate:
                        if (item.Datasource.PrimaryDoc.IsDueDateNull() ||
                            Entity.IsNullDate(item.Datasource.PrimaryDoc.DueDate))
                        {
                            value = string.Empty;
                        }
                        else
                        {
                            value = FormatDateValue(item.Datasource.PrimaryDoc.BindableStartDateValue);
                        }
                        break;
                    case TemplateFieldType.DueDate:
                        value = FormatDateValue(item.Datasource.PrimaryDoc.BindableDueDateValue);;
                        break;
                    case TemplateFieldType.PublishDate:
                        // Unsaved documents, which have a negative DocID, show no publish date,
                        // and neither do null or sentinel dates.
                        if (item.Datasource.PrimaryDoc.DocID < 0 || item.Datasource.PrimaryDoc.IsPublishedDateNull() ||
                            Entity.IsNullDate(item.Datasource.PrimaryDoc.PublishedDate))
                        {
                            value = string.Empty;
                        }
                        else
                        {
                            value = FormatDateValue(item.Datasource.PrimaryDoc.PublishedDate);
                        }
                        break;
                    case TemplateFieldType.Description:
                        // The description is wrapped in html and body tags unless it already
                        // contains a BODY tag; null stays null.
                        value = EnsureBodyTags(item.Datasource.PrimaryDoc.DescriptionHTML);
                        break;
                    case TemplateFieldType.Priority:
                        value = ConvertPriority(item.Datasource.PrimaryDoc.Priority);
                        break;
                    case TemplateFieldType.Subject:
                        value = item.Datasource.PrimaryDoc.Subject;
                        break;
                    case TemplateFieldType.DocID:
                        value = item.Datasource.PrimaryDoc.DocID.ToString();
                        break;
                    case TemplateFieldType.Type:
                        value = item.Datasource.PrimaryDoc.CustomTemplateName;
                        break;
                    case TemplateFieldType.Status:
                        // Status text appears only for documents with a positive id. The numeric
                        // status is cast to StatusEnum, and its member name is used as the key for
                        // the localized text.
                        if (item.Datasource.PrimaryDoc.DocID > 0)
                        {
                            value = StatusEnum_Trans.ResourceManager.GetString(((StatusEnum)item.Datasource.PrimaryDoc.Status).ToString());
                        }
                        else
                        {
                            value = string.Empty;
                        }
                        break;
                    case TemplateFieldType.Updates:
                        // Activity HTML is rendered only in status report mode; otherwise the
                        // placeholder is set to empty.
                        if (statusReportMode)
                        {
                            value = GetActivitiesHtml(item.Datasource);
                        }
                        else
                        {
                            value = string.Empty;
                        }
                        break;
                    case TemplateFieldType.SingleCustomField:
                    case TemplateFieldType.CustomFields:
                        // Custom-field placeholders are keyed by field name and filled by
                        // BuildCustomFields instead; continue skips the SetPlaceHolder call.
                        continue;
                    default:
                        throw new ArgumentOutOfRangeException("Field of type [" + fieldType + "] is not supported");
                }
                // Empty strings are still written, so a placeholder with no data is set to empty
                // text instead of being left untouched.
                builder.SetPlaceHolder(fieldType, value);
            }

            // Custom fields are filled last, after all standard placeholders.
            BuildCustomFields(docLogic, item, builder);
        }

        /// <summary>
        /// Renders the document preview with TopDescription, TopAdditionalDetails and
        /// TopGeneralDetails set to 0 and returns its HTML for the Updates field.
        /// </summary>
        static string GetActivitiesHtml(CDocDataSet doc)
        {
            CDocPreview preview = new CDocPreview
                                      {
                                          TopDescription = 0,
                                          TopAdditionalDetails = 0,
                                          TopGeneralDetails = 0
                                      };
            return preview.GetHtml(doc);
        }

        /// <summary>
        /// Sets one placeholder per creator custom field, keyed by field name. A document with no
        /// custom template (id 0), or whose template is absent from the cache, leaves every custom
        /// placeholder unset.
        /// </summary>
        static void BuildCustomFields(DocumentLogic docLogic, DocumentItem item, IEditAreaBuilder builder)
        {
            if (item.Datasource.PrimaryDoc.CustomTemplateID == 0)
            {
                return;
            }
            
            SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow[] customFields;
            try
            {
                // The template is fetched from the client cache for the user of the current
                // DocumentLogic.
                CTemplateDataset template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(docLogic.UserID ,item.Datasource.PrimaryDoc.CustomTemplateID);
                if (template == null)
                {
                    return;
                }
                customFields = item.Datasource.GetCreatorFields(template);
            }
            catch (Exception ex)
            {
                // A failed lookup is logged, and the fields are read without a template instead,
                // so a cache error does not stop the build.
                Log.ClientLog.Error($"Could not load template {item.Datasource.PrimaryDoc.CustomTemplateID} for user {item.Datasource.PrimaryDoc.FromUser} by user {Globals.AddinLogic.ApplicationUserId}", ex);
                customFields = item.Datasource.GetCreatorFields();
            }
            
            if (customFields == null || customFields.Length == 0)
            {
                return;
            }

            foreach (var customField in customFields)
            {
                // Each field starts as empty text, so a null value of any data type yields an
                // empty placeholder.
                string fieldValue = string.Empty;
                switch ((FieldDataTypeEnum) customField.FieldDataType)
                {
                    // Booleans are stored as integers: 0 shows the localized No, and any other
                    // value shows Yes.
                    case FieldDataTypeEnum.BOOL:
                        if (!customField.IsIntValueNull())
                        {
                            if (customField.IntValue == 0)
                            {
                                fieldValue = Resources.No;
                            }
                            else
                            {
                                fieldValue = Resources.Yes;
                            }
                        }
                        break;
                    case FieldDataTypeEnum.DATE:
                        if (!customField.IsDateValueNull())
                        {
                            fieldValue = FormatDateValue(customField.DateValue);
                        }
                        break;
                    case FieldDataTypeEnum.NUMBER:
                        if (!customField.IsFloatValueNull())
                        {
                            fieldValue = customField.FloatValue.ToString();
                        }
                        break;
                    case FieldDataTypeEnum.LOOKUP:
                        if (!customField.IsFieldDisplayStringNull())
                        {
                            fieldValue = customField.FieldDisplayString;
                        }
                        break;
                    case FieldDataTypeEnum.MULTILOOKUP:
                        if (!customField.IsFieldDisplayStringNull())
                        {
                            fieldValue = customField.FieldDisplayString;
                        }
                        break;
                    case FieldDataTypeEnum.TEXT:
                        if (!customField.IsStringValueNull())
                        {
                            fieldValue = customField.StringValue;
                        }
                        break;
                    case FieldDataTypeEnum.USER:
                        // Example: "Ann; Bob;" is trimmed and loses its single trailing semicolon,
                        // giving "Ann; Bob". With vertical layout it then becomes "Ann", a space,
                        // a line break and "Bob". Only one trailing semicolon is removed.
                        if (!customField.IsFieldDisplayStringNull())
                        {
                            fieldValue = customField.FieldDisplayString.Trim();

                            if (fieldValue.EndsWith(";"))
                            {
                                fieldValue = fieldValue.Substring(0, fieldValue.Length - 1);
                            }

                            if (EditingPreferencesHelper.UserLayoutVertical)
                            {
                                fieldValue = fieldValue.Replace( "; " , " " + Environment.NewLine);
                            }
                        }
                        break;
                    default:
                        // An unknown data type throws, so the custom fields after it in the array
                        // are not set.
                        throw new ArgumentOutOfRangeException("Custom field of type [" +
                                                              (FieldDataTypeEnum) customField.FieldDataType + "] is not supported.");
                }

                builder.SetPlaceHolder(customField.FieldName, fieldValue);
            }
        }

        /// <summary>
        /// Returns empty for null or the entity sentinel date. Otherwise it formats with only the
        /// part of the agent's DateFormat before the first space, so "dd/MM/yyyy HH:mm" gives
        /// "dd/MM/yyyy" and no time is shown.
        /// </summary>
        private static string FormatDateValue(DateTime? date)
        {
            if (date == null)
            {
                return string.Empty;
            }
            if (Entity.IsNullDate(date.Value))
            {
                return string.Empty;
            }

            string[] dateParts = ClientProxy.Instance.DelegateAgentAPI.DateFormat.Split(new[]{" "}, StringSplitOptions.None);
    
            return date.Value.ToString(dateParts[0]);
        }

        private static string ConvertPriority(int priority)
        {
            // The integer is cast to PriorityEnum, and that member's name is the resource key for
            // the localized text.
            PriorityEnum priorityEnum = (PriorityEnum)priority;

            string name = priorityEnum.ToString();

            return PriorityEnum_Trans.ResourceManager.GetString(name);
        }

        private static string GetResolvedUsersNamesByRight(CDocDataSet data, DocRightsEnum docRight)
        {
            string resolvedNames;
            
            // A new users box is bound to the dataset and right on each call, and the using block
            // disposes it after its text has been read.
            using (IUsersBox usersBox = GetUsersBox())
            {
                usersBox.Bind(data, docRight);
                resolvedNames = usersBox.ResolvedNamesText;

                if (EditingPreferencesHelper.UserLayoutVertical)
                    resolvedNames = resolvedNames.Replace(usersBox.Delimiter + " ", " " + Environment.NewLine);
            }

            return resolvedNames;
        }

        private static string GetResolvedUsersTitlesByRight(CDocDataSet data, DocRightsEnum docRight)
        {
            string resolvedTitles;

            using (IUsersBox usersBox = GetUsersBox())
            {
                usersBox.Bind(data, docRight);
                // Same steps as GetResolvedUsersNamesByRight, but reads the titles text instead of
                // the names.
                resolvedTitles = usersBox.ResolvedNamesTitles;

                if (EditingPreferencesHelper.UserLayoutVertical)
                    resolvedTitles = resolvedTitles.Replace(usersBox.Delimiter + " ", " " + Environment.NewLine);
            }

            return resolvedTitles;
        }

        /// <summary>
        /// The owner is the user whose id equals the primary document's FromUser, looked up among
        /// the dataset's users. A null dataset, a missing primary document or an absent user gives
        /// an empty string.
        /// </summary>
        private static string GetOwnerName(CDocDataSet cDocDataSet)
        {
            if (cDocDataSet == null || cDocDataSet.PrimaryDoc == null)
            {
                return String.Empty;
            }

            long ownerID = cDocDataSet.PrimaryDoc.FromUser;

            CDocDataSet.UsersRow owner = cDocDataSet.GetUserByID(ownerID);

            if (owner == null)
            {
                Log.ClientLog.Debug("Owner is not appear in users's list ");

                return string.Empty;
            }

            return owner.PrincipalName;
        }

        /// <summary>
        /// Each call creates a fresh box, and the caller owns its disposal.
        /// </summary>
        static IUsersBox GetUsersBox()
        {
            return new UsersBox();
        }

        /// <summary>
        /// Ensures that BODY tags will be generated.
        /// </summary>
        public static string EnsureBodyTags(string html)
        {
            if(html == null)
            {
                return null;
            }

            // IgnoreCase matches both <body> and <BODY>; Singleline lets the tag's attributes span
            // line breaks.
            Regex regexp = new Regex(BodyRegEx, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
            Match match = regexp.Match(html);

            // Text without a BODY tag is wrapped in html and body elements, with right-to-left
            // direction on both when the add-in culture is he-IL. Text that already has a BODY tag
            // is returned as is, even for he-IL.
            if (match == null || !match.Success)
            {
                StringBuilder newHTML = new StringBuilder();
                if (Globals.AddinLogic.Culture.Name == "he-IL")
                {
                    newHTML.Append("<html dir=\"rtl\">");
                    newHTML.Append("<body style=\"direction:rtl\">");
                }
                else
                {
                    newHTML.Append("<html>");
                    newHTML.Append("<body>");
                }

                newHTML.Append(html);
                newHTML.Append("</body>");
                newHTML.Append("</html>");

                return newHTML.ToString();
            }

            return html;
        }
    }
}
