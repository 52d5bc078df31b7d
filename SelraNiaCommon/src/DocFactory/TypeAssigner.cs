using System.Collections.Generic;

using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.DocFactory
{
    public class TypeAssigner
    {
        /// <summary>
        /// Shared checks for both AssignType overloads. The template must have at least one row,
        /// because only row 0 is read.
        /// </summary>
        private static void ValidateParams(long userID, CDocDataSet docToAssignTypeTo, CTemplateDataset type, IDocFactoryActions docFactoryActions)
        {
            if (userID < 1)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER);
            }

            if (docToAssignTypeTo == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (docToAssignTypeTo.Docs.Count == 0)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_PRIMARY_DOC);
            }

            if (docFactoryActions == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_IDocFactoryActions);
            }

            if (type == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_TEMPLATE);
            }

            if (type.Template.Count == 0)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_TEMPLATE);
            }
        }

        /// <summary>
        /// Assigns a type to a Document, this method does not backup the old CustomFields
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="doc"></param>
        /// <param name="template"></param>
        /// <param name="docFactoryActions"></param>
        public static void AssignType(long userID, CDocDataSet docToAssignTypeTo, CDocDataSet originalDoc, CTemplateDataset type, IDocFactoryActions docFactoryActions)
        {
            if (originalDoc == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            ValidateParams(userID, docToAssignTypeTo, type, docFactoryActions);

            //Handling authorization and CustomFields creator
            bool isAuthorized = HandleTypeAuthorization(type, docToAssignTypeTo);

            if (isAuthorized)
            {
                //collect the SourceID's that are to be deleted from the docToAssignTypeTo
                //this is typically a sub doc, that doesn't belong to the original template
                List<CDocDataSet.CustomFieldsRow> sourceIDsForDeletion = new List<CDocDataSet.CustomFieldsRow>();
                // Read-write and read-only fields stay and are moved from the source primary doc
                // ID to the copy's, with the principal cleared. Fields with any other usage are
                // collected and deleted after the loop.
                foreach (CDocDataSet.CustomFieldsRow fieldRow in docToAssignTypeTo.CustomFields)
                {
                    if ((fieldRow.FieldUsage == (int)Types.FieldUsageEnum.CREATOR_AND_RECIPIENTS) || (fieldRow.FieldUsage == (int)Types.FieldUsageEnum.CREATOR_ONLY))
                    {
                        //change the docID to the to the main sub doc of the type that was assigned
                        if (fieldRow.DocID == originalDoc.Docs[0].DocID)
                        {
                            // Fields that belong to other doc IDs keep their doc ID and only lose
                            // their principal.
                            fieldRow.DocID = docToAssignTypeTo.Docs[0].DocID;
                        }
                        fieldRow.PrincipalID = 0;
                    }
                    else
                    {
                        //delete the non relevant columns that belong to sub docs those
                        //columns are associated with the document of the type that is
                        //spawning the sub doc's
                        sourceIDsForDeletion.Add(fieldRow);
                    }
                }

                foreach (CDocDataSet.CustomFieldsRow narrateFields in sourceIDsForDeletion)
                {
                    narrateFields.Delete();
                }
            }
        }

        /// <summary>
        /// Assigns a type to a CDoc (does not duplicate)
        /// </summary>
        public static void AssignType(long userID, CDocDataSet docToAssignTypeTo, CTemplateDataset type, IDocFactoryActions docFactoryActions)
        {
            ValidateParams(userID, docToAssignTypeTo, type, docFactoryActions);

            // Handling authorization and CustomFields creator
            bool isAuthorized = HandleTypeAuthorization(type, docToAssignTypeTo);

            // Fields must exist before ApplyDefaults runs, and an unauthorized template skips both
            // steps.
            if (isAuthorized)
            {
                // Create Template type related CustomFields
                CustomFieldsCreator.Synchronize(type, userID, docToAssignTypeTo);

                // Defaults are applied after CustomFields are created
                TypeDefaultsAssigner.ApplyDefaults(userID, type, docToAssignTypeTo, docFactoryActions);
            }
        }

        /// <summary>
        /// Verifies if the new type and original document allows the
        /// type assignment.
        /// </summary>
        /// <param name="template"></param>
        /// <param name="dsOrigDoc"></param>
        /// <returns>True if that the assignment can carry on, false otherwise.
        /// It returns false also if the method was able to remove the template from
        /// the doc.</returns>
        private static bool HandleTypeAuthorization(CTemplateDataset template, CDocDataSet dsCopy)
        {
            if (template == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_TEMPLATE);
            }

            if (template.Template.Count < 1)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_PRIMARY_TEMPLATE);
            }

            if (dsCopy == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (dsCopy.Docs.Count == 0)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_PRIMARY_DOC);
            }

            // Either edit or use permission on row 0 is enough. Otherwise the template link is
            // removed from the copy, and the caller gets false.
            bool isAuthorized = false;
            //verifying if any change to the originalTemplate is to allowed
            if ((template.Template[0].CanEdit) || (template.Template[0].CanUse))
            {
                isAuthorized = true;
            }

            //removes the templateType and template relationship from the duplicated document
            if (!isAuthorized)
            {
                CustomFieldsCreator.ClearTemplateFromCDoc(dsCopy);
            }

            return isAuthorized;
        }
    }
}
