using System.Linq;
using System.Text;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.API;
using SelraNia.Shared.Resources;
using Resources = SelraNia.Shared.Resources.Enums;

namespace SelraNia.Common.DocFactory
{
    /// <summary>
    /// Adding custom fields to CDoc - the whole custom fields list is created from the template's fields.
    /// </summary>
    public class CustomFieldsCreator
    {
        /// <summary>
        /// Replaces the template of a doc that was not created yet and rebuilds its custom fields
        /// </summary>
        /// <param name="userID">Context user</param>
        /// <param name="doc">Relevant CDoc</param>
        /// <param name="newTemplateID">The new template to assign with</param>
        /// <param name="IDocFactoryActions">Document factory methods holder</param>
        public static void ReplaceCDocTemplate
            (long userID, CDocDataSet doc, long newTemplateID, IDocFactoryActions IDocFactoryActions)
        {
            // we should not handle this scenario, since the document and the template actions are internal only to the services;
            // calling this case when the document was already created may cause issues
            if (doc.PrimaryDoc.DocID > 0)
            {
                // The positive-ID check comes before any change, so an already created document is
                // left untouched when the call is refused.
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.TYPE_CANNOT_CHANGED_WITH_POSITIVE_ID);
            }

            // Clearing comes first so no fields from the old template remain, even when the new
            // template ID is zero.
            ClearTemplateFromCDoc(doc);

            SetNewTemplateToCDoc(userID, doc, newTemplateID, IDocFactoryActions);
        }

        private static void SetNewTemplateToCDoc(long userID, CDocDataSet doc, long newTemplateID, IDocFactoryActions IDocFactoryActions)
        {
            // The ID is set before the template is fetched, so if the fetch throws, the document
            // keeps the new ID with the fields already cleared.
            doc.PrimaryDoc.CustomTemplateID = newTemplateID;

            // if this is the type id, there's no need to query the template info
            if (newTemplateID == 0)
            {
                // Zero means no custom template, so the name stays empty and the field table is
                // left as the clear step left it.
                doc.PrimaryDoc.CustomTemplateName = string.Empty;
                return;
            }

            CTemplateDataset type = IDocFactoryActions.GetTemplate(userID, newTemplateID);
            // Only the first Template row is read; an empty Template table would throw here.
            doc.PrimaryDoc.CustomTemplateName = type.Template[0].Name;
            Synchronize(type, userID, doc);
        }

        /// <summary>
        /// Synchronizes the CDoc's custom fields with the given template needs
        /// </summary>
        /// <param name="type">The template whose fields are used</param>
        /// <param name="userID">contextual user</param>
        /// <param name="doc">Relevant CDoc for the custom fields</param>
        public static void Synchronize(CTemplateDataset type, long userID, CDocDataSet doc)
        {
            // The fields are cleared even when the template is null, so a null template leaves the
            // document with no custom fields and an unchanged subject.
            doc.CustomFields.Clear();

            if (type == null)
            {
                return;
            }

            foreach (CTemplateDataset.FieldsRow field in type.Fields)
            {
                if (ShouldAddField(userID, field, doc))
                {
                    // The factory returns null for data types it does not map, and CreateField
                    // would then fail on that null creator.
                    ICustomFieldCreator creator = CustomFieldCreatorFactory.CreateCustomFieldCreator(field, doc.CustomFields, userID, doc);
                    doc.CustomFields.AddCustomFieldsRow(creator.CreateField());
                }
            }

            // AcceptChanges marks the rebuilt rows as unchanged, so they are not reported as added
            // rows in later change tracking.
            doc.CustomFields.AcceptChanges();

            // The subject is replaced only when the template has a default subject; otherwise the
            // current subject stays.
            if (!type.Template[0].IsDefaultSubjectNull())
            {
                doc.PrimaryDoc.Subject = type.Template[0].DefaultSubject;
            }
        }

        /// <summary>
        /// Calculates and returns the principal for a given field (document fields have no principal, all other
        /// fields use the context user as the principal id)
        /// </summary>
        /// <param name="userID">The context user ID</param>
        /// <param name="field">The field</param>
        /// <returns>The principal for the field</returns>
        public static long GetPrincipalIDAccordingToUsage(long userID, CTemplateDataset.FieldsRow field)
        {
            // Document-usage fields share one row per document under principal 0, and every other
            // usage gets a row for the context user.
            return (field.Usage == (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS || field.Usage == (int)FieldUsageEnum.CREATOR_ONLY) ? 0 : userID;
        }

        private static bool ShouldAddField(long userID, CTemplateDataset.FieldsRow field, CDocDataSet doc)
        {
            // filter if the field is disabled
            if (!field.Enabled)
            {
                return false;
            }

            long principalID = GetPrincipalIDAccordingToUsage(userID, field);
            // Docs[0] is assumed to exist; a document with no Docs row throws here.
            long docCreator = doc.Docs[0].CreatedBy;

            // no need to add fields whose principal is the creator of the doc
            if (principalID == docCreator)
            {
                // For per-user fields this skips the row when the context user is the creator, and
                // for document fields it skips them only when CreatedBy is 0.
                return false;
            }

            // verify the field is unique and doesn't exist yet in the table
            return doc.CustomFields.FindByDocIDFieldIDPrincipalID
                (doc.Docs[0].DocID, field.FieldID, principalID) == null;
        }

        /// <summary>
        /// Removed all data in cdoc regards its current template
        /// </summary>
        /// <param name="doc"></param>
        public static void ClearTemplateFromCDoc
            (CDocDataSet doc)
        {
            doc.PrimaryDoc.CustomTemplateID = 0;
            // The name falls back to the localized resource for the document type; a missing
            // resource key returns null.
            doc.PrimaryDoc.CustomTemplateName = GetDefaultTypeName((DocTypeEnum)doc.PrimaryDoc.DocType);
            doc.CustomFields.Clear();
            doc.CustomFields.AcceptChanges();
        }

        private static string GetDefaultTypeName(DocTypeEnum dType)
        {
            string name = Resources.DocTypeEnum.ResourceManager.GetString(dType.ToString());
            return name;
        }
    }
}
