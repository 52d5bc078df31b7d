/*
 * Applies a custom template to a document dataset. It clears the old template and stores the new
 * template's ID and name. Synchronize then adds the template's missing custom fields, its
 * action-mail attachments, its default subject and its To and CC users. Templates are read from
 * the client cache by user and template ID. Caller-supplied global field values are written last,
 * onto the rows that synchronizing created.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.Cache;
using SelraNia.Common.Types;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Logging;
using SelraNia.Common;
using SelraNia.Client.Common.Utils;
using System.Data;


namespace SelraNia.Client.Logic.Utils
{
	
	public class CDocTemplateSync
	{
		public static void ReplaceCDocTemplate(long userID, CDocDataSet doc, long newTemplateID, Dictionary<long, FieldValue> fields = null)
		{
			// Only documents with an ID of zero or below can change template.
			if (doc.PrimaryDoc.DocID > 0)
			{
				throw new NotSupportedException("The type cannot be changed on an item with a positive ID");
			}

			// The order matters. Clearing empties the custom fields so that Synchronize recreates
			// all of them for the new template, and the global values come last so they land on
			// those new rows.
			ClearTemplateFromCDoc(doc);
			SetNewTemplateToCDoc(userID, doc, newTemplateID);
			InsertGlobalFieldsValues(doc, fields);            
		}

		private static void InsertGlobalFieldsValues(CDocDataSet doc, Dictionary<long, FieldValue> fields)
		{
			if (fields != null)
			{
				// Only fields already on the document whose FieldID is a dictionary key are
				// filled; other dictionary entries are ignored.
				for (int i = 0; i < doc.CustomFields.Count; i++)
				{
					long fieldID = doc.CustomFields[i].FieldID;
					if (fields.ContainsKey(fieldID))
					{
						// The display string is copied before parsing, so it is set even when the
						// raw value fails to parse.
						doc.CustomFields[i].FieldDisplayString = fields[fieldID].FieldDisplayString;
						bool parsed = true;
						switch ((FieldDataTypeEnum)doc.CustomFields[i].FieldDataType)
						{
							case FieldDataTypeEnum.BOOL:
							case FieldDataTypeEnum.LOOKUP:
								{
									int value;
									// For example, "12" sets IntValue to 12, while "abc" leaves
									// IntValue as it was and is logged below.
									if (Int32.TryParse(fields[fieldID].Value, out value))
									{
										doc.CustomFields[i].IntValue = value;
									}
									else
									{
										parsed = false;
									}
								}
								break;
							case FieldDataTypeEnum.FLOAT:
								{
									float value;
									if (float.TryParse(fields[fieldID].Value, out value))
									{
										doc.CustomFields[i].FloatValue = value;
									}
									else
									{
										parsed = false;
									}
								}
								break;
							case FieldDataTypeEnum.TEXT:
							case FieldDataTypeEnum.MULTILOOKUP:
							case FieldDataTypeEnum.USER:
								doc.CustomFields[i].StringValue = fields[fieldID].Value;
								break;
							case FieldDataTypeEnum.DATE:
								DateTime dateValue;
								if (DateTime.TryParse(fields[fieldID].Value, out dateValue))
								{
									doc.CustomFields[i].DateValue = dateValue;
									doc.CustomFields[i].BindableDateValue = dateValue;
								}
								else
								{
									parsed = false;
								}
								break;
						}

						// A failed parse is only logged with the field ID, and the loop goes on
						// with the remaining fields.
						if (!parsed)
						{
							Log.ClientLog.Error("ReplaceCDocTemplate - Failed parsing global field's value " + fieldID);
						}
					}
				}
			}
		}

		private static void SetNewTemplateToCDoc(long userID, CDocDataSet doc, long newTemplateID)
		{
			doc.PrimaryDoc.CustomTemplateID = newTemplateID;

			// A template ID of zero means no template: the name is blanked and no synchronization
			// runs.
			if (newTemplateID == 0)
			{
				doc.PrimaryDoc.CustomTemplateName = string.Empty;
			}
			else
			{
				// Relies on CustomTemplateID having just been set, because GetDocTemplate reads
				// the ID from the document's first doc row.
				CTemplateDataset template = GetDocTemplate(userID, doc);
				doc.PrimaryDoc.CustomTemplateName = template.Template[0].Name;

                try
                {
                    AttachmentHelper.ValidateUserCanAddTheAttachment(doc, userID);
                }
                catch (Exception ex)
                {
                    //we don't want to block the user if there were problems in the API which prevent him from adding himself to the Users table
                    Log.ClientLog.Error("Failed to add user to users table as a precondition to adding attachment", ex);
                }

				Synchronize(userID, doc);
			}
		}

		public static void Synchronize(long userID, CDocDataSet doc)
		{
			ExceptionHelper.ThrowIfArgumentNull(doc, "doc");

			// GetDocTemplate returns null when the template ID is below 1, so a document without a
			// template is left untouched.
			CTemplateDataset template = GetDocTemplate(userID, doc);
			if (template == null)
				return;

			long tempID = template.Template[0].TemplateID;

			foreach (CTemplateDataset.FieldsRow field in template.Fields)
			{
				if (ShouldAddField(userID, field, doc))
				{
					// The creator builds a row that is not yet in the table, so it is added here.
					ICustomFieldCreator customFieldCreator = CustomFieldCreatorFactory.CreateCustomFieldCreator(field, doc.CustomFields, userID, tempID);
					doc.CustomFields.AddCustomFieldsRow(customFieldCreator.CreateField());
				}
			}

			// AcceptChanges marks the new rows as unchanged, so they do not show as pending
			// additions.
			doc.CustomFields.AcceptChanges();

			foreach (CTemplateDataset.TemplateAttachmentsRow attach in template.TemplateAttachments)
			{
				// Only attachments whose type maps to the action-mail context are copied. The
				// creator adds each row to the table itself.
				if (AttachmentInfo.GetContext((AttachmentTypeEnum)attach.AttachType) == AttachmentContextEnum.ActionMail)
				{
					CDocDataSet.UsersRow userRow = doc.Users.FindByPrincipalID(userID);
                    IAttchmentCreator attachmentCreator = new AttachmentCreator(attach,doc.Attachments, userRow, userID);
                    attachmentCreator.CreateAttachment();
				}
			}

			doc.Attachments.AcceptChanges();

			UpdateSubject(doc, template);
            UpdateToCCUsers(doc, template);
		}

		private static void UpdateSubject(CDocDataSet doc, CTemplateDataset template)
		{
			if (!template.Template[0].IsDefaultSubjectNull())
			{
				doc.PrimaryDoc.Subject = template.Template[0].DefaultSubject;
			}
		}

		private static void UpdateToCCUsers(CDocDataSet doc, CTemplateDataset template)
		{
			if (doc == null || (String.IsNullOrEmpty(template.Template[0].TaskTo) && String.IsNullOrEmpty(template.Template[0].TaskCC)))
				return;
				

			if (!String.IsNullOrEmpty(template.Template[0].TaskTo))
			{
				// Each list holds comma-separated principal IDs. Trimming the edge commas first
				// means ",12,34," yields "12" and "34".
				string[] itemsID = template.Template[0].TaskTo.Trim(',').Split(',');
				// To entries get the recipient right and CC entries get the viewer right.
				AddUsers(doc, itemsID, DocRightsEnum.RECIPIENT, template);
			}

			if (!String.IsNullOrEmpty(template.Template[0].TaskCC))
			{
				string[] itemsID = template.Template[0].TaskCC.Trim(',').Split(',');
				AddUsers(doc, itemsID, DocRightsEnum.VIEWER, template);
			}

		}

		private static void AddUsers(CDocDataSet doc, string[] ids, DocRightsEnum docRightsEnum, CTemplateDataset template)
		{
			// IDs that are not numeric, or that are not among the template's principals, are
			// dropped before any rights are added.
			List<CTemplateDataset.PrincipalsRow> principalRows = new List<CTemplateDataset.PrincipalsRow>();
			
			for (int i = 0; i < ids.Length; i++)
			{
				long principalID;
				if (long.TryParse(ids[i], out principalID))
				{
					// FindByPrincipalID returns null for an ID missing from the template, and such
					// IDs are skipped.
					CTemplateDataset.PrincipalsRow principalRow = template.Principals.FindByPrincipalID(principalID);
					if (principalRow != null)
					{
						principalRows.Add(principalRow);
					}
				}					
			}

			foreach (var row in principalRows)
			{
				//getting principalID of user that was changed according to email
				try
				{
					// Finds document users by email. Single quotes are doubled so that they stay
					// inside the Select filter's string literal.
					DataRow[] rows = doc.Users.Select(String.Format("{0} = '{1}'", doc.Users.EmailColumn.ColumnName, row.Email.Replace("'", "''")));
					if (rows.Length != 0)
					{
						// When a document user has the same email, that user's ID replaces the
						// template principal's ID, so the right attaches to the existing user. If
						// the lookup fails, it is logged and the template ID is kept.
						row.PrincipalID = (long)rows[0]["PrincipalID"];
					}
				}
				catch (Exception ex)
				{
					Log.ClientLog.Error("Failed finding principal in users table", ex);
				}



				// A duplicate ID finds the right already added on its first pass and is skipped.
				if (doc.Rights.FindByPrincipalIDRight(row.PrincipalID, (int)docRightsEnum) == null)
				{
					if (doc.Users.FindByPrincipalID(row.PrincipalID) == null)
					{
						CDocDataSet.UsersRow userRow = doc.Users.NewUsersRow();
						userRow.PrincipalID = row.PrincipalID;
						userRow.PrincipalName = row.PrincipalName;
						userRow.Email = row.Email;
						doc.Users.AddUsersRow(userRow);
					}

					CDocDataSet.RightsRow rightRow = doc.Rights.NewRightsRow();
					rightRow.PrincipalID = row.PrincipalID;
					rightRow.Right = (int)docRightsEnum;
					rightRow.UserStatus = (int)StatusEnum.None;
					doc.Rights.AddRightsRow(rightRow);
				}
			}
		}

		private static void RemoveUsers(CDocDataSet doc, DocRightsEnum right)
		{
			List<CDocDataSet.RightsRow> rows = new List<CDocDataSet.RightsRow>();
			
			foreach (CDocDataSet.RightsRow row in doc.Rights)
			{
				if (row.RowState != DataRowState.Deleted && row.Right == (int)right)
				{
					rows.Add(row);
				}
			}

			// Rows are collected first and deleted afterwards, so the table is not changed while
			// it is being enumerated.
			foreach (CDocDataSet.RightsRow row in rows)
			{
				row.Delete();
			}
		}
		
		public static long GetPrincipalIDAccordingToUsage(long userID, CTemplateDataset.FieldsRow field)
		{
			// Recipient usages and any unlisted usage map to the current user; creator usages map
			// to principal 0.
			switch ((FieldUsageEnum)field.Usage)
			{
				case FieldUsageEnum.RECIPIENTS_PUBLIC:
				case FieldUsageEnum.RECIPIENTS_PRIVATE:
					return userID;
				case FieldUsageEnum.CREATOR_AND_RECIPIENTS:
				case FieldUsageEnum.CREATOR_ONLY:
					return 0;
				default:
					return userID;
			}
		}

		private static bool ShouldAddField(long userID, CTemplateDataset.FieldsRow field, CDocDataSet doc)
		{
			if (!field.Enabled)
				return false;

			long principalID = GetPrincipalIDAccordingToUsage(userID, field);

			// For example, a CREATOR_ONLY field resolves to principal 0 and is skipped when
			// CreatedBy is 0.
			if (principalID == doc.Docs[0].CreatedBy)
				return false;
		


			// A field is added only if no row exists for this doc, field and principal, so
			// synchronizing again does not duplicate fields.
			return doc.CustomFields.FindByDocIDFieldIDPrincipalID(doc.Docs[0].DocID, field.FieldID, principalID) == null;
		}

		public static CTemplateDataset GetDocTemplate(long userID, CDocDataSet doc)
		{			
			long templateID = doc.Docs[0].CustomTemplateID;

			if (templateID < 1)
				return null;

			return ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateID);
		}

		private static void ClearTemplateFromCDoc(CDocDataSet doc)
		{
			doc.PrimaryDoc.CustomTemplateID = 0;
			doc.PrimaryDoc.CustomTemplateName = string.Empty;

			// The rows are removed and the tables committed, so no pending changes from the old
			// template remain.
			doc.CustomFields.Clear();
			doc.CustomFields.AcceptChanges();

			doc.Attachments.Clear();
			doc.Attachments.AcceptChanges();
		}
	}
}
