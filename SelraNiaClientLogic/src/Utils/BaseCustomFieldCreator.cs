/*
 * Base for creators that each build one custom-field row for a document from a template field
 * definition. CreateField gets a fresh row from the target table, copies the field's general
 * details, then lets the subclass fill in its default value. The row is returned without being
 * added to the table. Each subclass supplies the property key used to find the template's
 * default-value row, which is then looked up lazily and cached.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Logic.Helpers;

namespace SelraNia.Client.Logic.Utils
{
	abstract class BaseCustomFieldCreator : ICustomFieldCreator
	{
		private CTemplateDataset.FieldsRow _field;
		private long _userID;
		private long _templateID;
		CDocDataSet.CustomFieldsDataTable _customFieldsTable;
		CTemplateDataset.FieldPropertiesRow _defaultValueRow;

		public CTemplateDataset.FieldsRow Field
		{
			get { return _field; }
			set { _field = value; }
		}

		public CDocDataSet.CustomFieldsDataTable CustomFieldsTable
		{
			get { return _customFieldsTable; }
			set { _customFieldsTable = value; }
		}

		public long TemplateID
		{
			get { return _templateID; }
			set { _templateID = value; }
		}

		public long UserID
		{
			get { return _userID; }
			set { _userID = value; }
		}

		protected CTemplateDataset.FieldPropertiesRow FieldDefaultValueRow
		{
			get
			{
				//Load if needed
				if (null == _defaultValueRow)
				{
					// The first property row whose Key equals the subclass key, ignoring case, is
					// cached. If none matches, the field stays null and the search runs again on
					// the next read.
					CTemplateDataset.FieldPropertiesRow[] defaultValueRows = Field.GetFieldPropertiesRows();
					string defaultKeyString = GetDefaultValueKeyString();

					//Get the relevant default value row
					foreach (CTemplateDataset.FieldPropertiesRow row in defaultValueRows)
					{
						if (row.Key.ToLower() == defaultKeyString.ToLower())
						{
							_defaultValueRow = row;
							break;
						}
					}
				}

				return _defaultValueRow;
			}
		}


		public BaseCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, long templateID)
		{
			Field = field;
			CustomFieldsTable = customFieldsTable;
			UserID = userID;
			TemplateID = templateID;
		}

		public virtual CDocDataSet.CustomFieldsRow CreateField()
		{
			CDocDataSet.CustomFieldsRow newRow = CustomFieldsTable.NewCustomFieldsRow();

			SetFieldGeneralDetails(newRow); // Only fields we use at this point: Field, UserID, CustomFields 
			SetDefaultValue(newRow);

			return newRow;
		}

		/// <summary>
		/// Sets all irrelevant fields such as ids, names and datatypes.
		/// </summary>
		private void SetFieldGeneralDetails(CDocDataSet.CustomFieldsRow newRow)
		{
			newRow.FieldID = Field.FieldID;
			newRow.FieldName = Field.Name;
			newRow.FieldDataType = Field.DataType;
			newRow.FieldUsage = Field.Usage;
			// Creator-scoped usages get principal 0 and the rest get the current user, as decided
			// by GetPrincipalIDAccordingToUsage.
			newRow.PrincipalID = CDocTemplateSync.GetPrincipalIDAccordingToUsage(UserID, Field);
			// Requires the table to belong to a CDocDataSet whose Docs table has at least one row;
			// the ID of the first doc is used.
			newRow.DocID = ((CDocDataSet)CustomFieldsTable.DataSet).Docs[0].DocID;
		}

		protected abstract void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow);
		protected virtual void SetDisplayString(CDocDataSet.CustomFieldsRow newRow)
		{
			newRow.FieldDisplayString = GetDisplayString(newRow);
		}
		protected abstract string GetDisplayString(CDocDataSet.CustomFieldsRow newRow);
		protected abstract string GetDefaultValueKeyString();
	}
}
