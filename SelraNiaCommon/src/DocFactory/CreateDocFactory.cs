/*
 * Builds a complete new document dataset. CreateDoc adds the creating user with administrator
 * rights, fills the primary row through this class's SetDocRow (which calls the base defaults),
 * sets reminders and accepts the changes. It then applies the template's type and finally links
 * the document to a parent, optionally inheriting from it. Because AcceptChanges runs before the
 * template and parent steps, the defaults become the unchanged baseline, and rows those later
 * steps add or edit are still seen as changes.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;

namespace SelraNia.Common.DocFactory
{
    public class CreateDocFactory : BaseDocFactory
    {
		/// <summary>
		/// Unlike the base version, this one needs a positive user ID and creates the primary row
		/// itself when the Docs table is empty. The base call then fills that row.
		/// </summary>
		protected override CDocDataSet.DocsRow SetDocRow(long userID, CDocDataSet dsDoc, CTemplateDataset template, DocTypeEnum docType)
        {
            if (dsDoc == null)
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            if (userID < 1)
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER);

            //
            // only add one new doc row
            //
            CDocDataSet.DocsRow newDateRow;
            // Creates a row only when Docs is empty, so a dataset that already has a document is
            // reused and never gets a second row.
            if (dsDoc.Docs.Count == 0)
            {
                newDateRow = dsDoc.Docs.NewDocsRow();
                newDateRow.DocID = GenerateDocID(dsDoc.Docs);
                dsDoc.Docs.AddDocsRow(newDateRow);
            }

            base.SetDocRow(userID, dsDoc, template, docType);

            CDocDataSet.DocsRow dr = dsDoc.PrimaryDoc;

            // Every date is noon of the current day, for example 12:00 today when the call runs at
            // 09:30, except EndDate, which is left open-ended at DateTime.MaxValue.
            dr.StartDate = DateTime.Now.Date.AddHours(12);
            dr.EndDate = DateTime.MaxValue;
            dr.DueDate = DateTime.Now.Date.AddHours(12);
            dr.CreatedOn = DateTime.Now.Date.AddHours(12);
            dr.DecidedOn = DateTime.Now.Date.AddHours(12);
            // Chained assignment, so the creator and the sender are both the calling user.
            dr.CreatedBy = dr.FromUser = userID;
            dr.DecidedBy = string.Empty;
            dr.AttachmentCount = 0;
            dr.Subject = string.Empty; ;
            dr.DescriptionText = string.Empty;
            dr.DescriptionHTML = string.Empty;
            dr.Priority = (int)PriorityEnum.Normal;
            dr.DelegatePrivacy = 0; // for backwards compatibility
            dr.IsPrimary = true;
            dr.NotifyModified = dr.NotifyClosed = dr.NotifyClosedByRecipients = true;
            dr.IsDirty = false; // finished so don't need to save us etc.
            // The owner permissions come from per-user defaults supplied by the actions interface.
            // CcCanModifyCc is always true.
            dr.OwnerCanClose =  DocFactoryActionsInterface.DefaultTaskOwnerCanClose(userID);
            dr.OwnerCanForward = DocFactoryActionsInterface.DefaultTaskOwnerCanForward(userID);
            dr.OwnerCanModifyCC = DocFactoryActionsInterface.DefaultTaskOwnerCanEditCC(userID);
            dr.CcCanModifyCc = true;
            dr.OwnerCanReject = DocFactoryActionsInterface.DefaultTaskOwnerCanReject(userID);
            // Reading Template[0] is only reached for a non-empty template, because the base
            // SetDocRow has already thrown for a template with no rows.
            dr.RequireResponseOnComplete = (template == null ? false : template.Template[0].RequireResponseOnComplete);
            dr.Priority = (int)PriorityEnum.Normal;
            dr.TStamp = 0;

            return dr;
        }

        /// <summary>
        /// The order of steps matters. SetReminders reads the DueDate that SetDocRow sets, and
        /// SetParenthood can overwrite subject, description, due date and custom fields after the
        /// template has applied its type.
        /// </summary>
        public CDocDataSet CreateDoc(long userID, DocTypeEnum type, CDocDataSet parentDoc, CTemplateDataset template, bool inheritPropertiesFromParent)
        {
            CDocDataSet dsDoc = new CDocDataSet();

            DocFactoryHelper.AddUsersRow(userID, dsDoc, DocFactoryActionsInterface);
            DocFactoryHelper.AddUserRightRow(userID, dsDoc, DocRightsEnum.ADMINISTRATOR);
            SetDocRow(userID, dsDoc, template, type);
            SetReminders(userID, dsDoc.PrimaryDoc);
            // Marks the freshly built rows as unchanged, so the defaults do not count as pending
            // changes to save.
            dsDoc.AcceptChanges();
            if (template != null)
            {
                TypeAssigner.AssignType(userID, dsDoc, template, DocFactoryActionsInterface);
            }

            SetParenthood(dsDoc, parentDoc, inheritPropertiesFromParent, template);

            return dsDoc;
        }

        /// <summary>
        /// Always records a DocParents link when a parent is given. Copying subject, description,
        /// due date and custom fields happens only when inheritPropertiesFromParent is true.
        /// </summary>
        private void SetParenthood(CDocDataSet dsDoc, CDocDataSet parentDoc, bool inheritPropertiesFromParent, CTemplateDataset template)
        {

            if (parentDoc == null) return;

            // The link uses the parent's first Docs row and a newly generated reference for the
            // link itself.
            dsDoc.DocParents.AddDocParentsRow(
                parentDoc.Docs[0].DocID,
                parentDoc.Docs[0].Subject,
                inheritPropertiesFromParent,
                DateTime.Now,
                parentDoc.Docs[0].DocType,
                SelraNia.Common.GuidHelper.CreateReference());

            if (!inheritPropertiesFromParent) return;

            // Inherit details from original and do directly in UI as we have the data right here
            InheritSubject(parentDoc, dsDoc);

            //
            // If both the parent and the child are not calendar items, we need to check to see
            // if we can inherit the calendar holders properties.
            //
            bool doInheritCalendarHolderProps = parentDoc.PrimaryDoc.DocType != (int)DocTypeEnum.Meeting && dsDoc.PrimaryDoc.DocType != (int)DocTypeEnum.Meeting;

            // Description is copied only when neither parent nor child is a Meeting.
            if (doInheritCalendarHolderProps)
            {
                InheritDescription(parentDoc, dsDoc);
            }

            InheritDates(parentDoc, dsDoc);

            // Task-to-task children may take the parent's due date again, but only when no
            // template was given and the parent's due date is today or later (see
            // InheritTaskProperties).
            if (parentDoc.Docs[0].DocType == (int)DocTypeEnum.Task && dsDoc.Docs[0].DocType == (int)DocTypeEnum.Task)
                InheritTaskProperties(parentDoc, dsDoc, template);

            // Goes through the child's own custom fields and takes the value of the parent's field
            // with the same FieldID and PrincipalID 0.
            for (int i = 0; i < dsDoc.CustomFields.Count; i++)
            {
                CDocDataSet.CustomFieldsRow dataRow = dsDoc.CustomFields[i];
                CDocDataSet.CustomFieldsRow parentCustomFieldsRow = parentDoc.CustomFields.FindByDocIDFieldIDPrincipalID(parentDoc.Docs[0].DocID, dataRow.FieldID, 0);
                if (parentCustomFieldsRow != null)
                {
                    try
                    {
                        object[] values = parentCustomFieldsRow.ItemArray;
                        // The parent row's values are reused, but the first column is replaced
                        // with the child's DocID so the loaded row belongs to the child.
                        // LoadDataRow with true then updates or adds that row and accepts it.
                        values[0] = dataRow.DocID;

                        dsDoc.CustomFields.LoadDataRow(values, true);
                    }
                    catch (Exception e)
                    {
                        // A failed copy is logged and skipped, so one bad field does not stop the
                        // others or the document creation.
                        Log.ClientLog.Error("Error in loading data row", e);
                    }
                }
            }
        }

        private void InheritDates(CDocDataSet parentDoc, CDocDataSet dsDoc)
        {
            dsDoc.PrimaryDoc.DueDate = parentDoc.PrimaryDoc.DueDate;
        }

        private void InheritTaskProperties(CDocDataSet parentDoc, CDocDataSet dsDoc, CTemplateDataset template)
        {
              // The template check means a templated child keeps the due date it got from
              // InheritDates, and a parent due in the past does not pass its date through this
              // step.
              if (template == null && (parentDoc != null))
              {
                  if (parentDoc.PrimaryDoc.DueDate.Date >= DateTime.Today)
                  {
                      dsDoc.PrimaryDoc.DueDate = parentDoc.Docs[0].DueDate;
                  }
              }
        }

        private void InheritDescription(CDocDataSet parentDoc, CDocDataSet dsDoc)
        {
            // Null parent descriptions become empty strings, so the child columns never become
            // null here.
            dsDoc.PrimaryDoc.DescriptionHTML = (parentDoc.PrimaryDoc.IsDescriptionHTMLNull() ? string.Empty : parentDoc.PrimaryDoc.DescriptionHTML);
            dsDoc.PrimaryDoc.DescriptionText = (parentDoc.PrimaryDoc.IsDescriptionTextNull() ? string.Empty : parentDoc.PrimaryDoc.DescriptionText);
        }

        private void InheritSubject(CDocDataSet parentDoc, CDocDataSet dsDoc)
        {
            string parentSubject = parentDoc.PrimaryDoc.Subject;
            string childSubject = dsDoc.PrimaryDoc.Subject ?? string.Empty;
            if (!string.IsNullOrEmpty(parentSubject))
            {
                // For example, parent "Budget" and the child's empty subject set by SetDocRow give
                // "Budget>>". An empty parent subject leaves the child unchanged.
                childSubject = parentSubject + ">>" + childSubject;
            }
            dsDoc.PrimaryDoc.Subject = childSubject;
        }


    }
}
