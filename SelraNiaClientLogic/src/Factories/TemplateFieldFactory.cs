/*
 * Turns template field definitions into editor field controls bound to a document's custom-field
 * rows. The two public entry points pick field rows by Usage with a DataTable.Select filter sorted
 * by SortIndex, and GenerateFields builds one control per enabled field that has a matching
 * custom-field row. The principal used to find that row depends on the field's usage and on
 * whether the user created the document. Lookup and multi-lookup controls are then refilled from
 * the template dataset using the bound row's current value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.UI.Documents.TemplateFields;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Factories
{
	public static class TemplateFieldFactory
	{
	    /// <summary>
		/// Creates a collection of template fields relevant to the given template.
		/// Only creator fields are being generated
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="dsDoc"></param>
		/// <param name="dsTemplate">Dataset containing 1 row of template data</param>
		/// <returns></returns>
		public static BaseTemplateField[] GenerateDocDetailsTemplateFields(long userID, CDocDataSet dsDoc, CTemplateDataset dsTemplate)
		{
            // The returned role is not used by this method.
            IsCreator(userID, dsDoc);

		    string filter = "";
            filter = CREATOR_FIELDS_FILTER;

            var fields = dsTemplate.Fields.Select(filter, "SortIndex") as CTemplateDataset.FieldsRow[];

            return GenerateFields(userID, dsDoc, fields);
		}

        /// <summary>
        /// Creates a collection of custom values fields relevant to the given template.
        /// Only respond fields for recipient are being generated 
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="dsDoc"></param>
        /// <param name="dsTemplate">Dataset containing 1 row of template data</param>
        /// <returns></returns>
        public static BaseTemplateField[] GenerateCustomFieldsTemplateFields(long userID, CDocDataSet dsDoc, CTemplateDataset dsTemplate)
        {
            string filter = "";
            CTemplateDataset.FieldsRow[] fields = null;
            BaseTemplateField[] baseFields = null;

            // A null document counts as recipient; a user without the recipient right gets null
            // rather than an empty array.
            if (IsRecipient(userID, dsDoc))
            {
                filter = RESPONSE_FIELDS_FILTER;
                fields = dsTemplate.Fields.Select(filter, "SortIndex") as CTemplateDataset.FieldsRow[];
                
                if (fields != null)
                {
                    baseFields = GenerateFields(userID, dsDoc, fields);
                }
            }

            return baseFields;
        }

        /// <summary>
        /// Generates template fields fom collection of fileds rows. 
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="dsDoc">data set of doc where filds are being generated</param>
        /// <param name="fields">field rows that corresponds to fileds collection</param>
        /// <returns></returns>
        public static BaseTemplateField[] GenerateFields(long userID, CDocDataSet dsDoc, CTemplateDataset.FieldsRow[] fields)
        {
            var fieldsCollection = new List<BaseTemplateField>();
            BaseTemplateField field = null;

            // Returns an empty array when dsDoc is null, since every field is skipped.
            foreach (CTemplateDataset.FieldsRow fieldRow in fields)
            {
                //Readdressing and Deactivating Fields and Document Types
                if (dsDoc != null && fieldRow.Enabled)
                {
                    long principalID = userID;
                    // Accepting Not Completing Responses
                    // Usage = 1 or 2 => Creator View, from the creator
                    // Usage = 3 or 4 => Recepient view, from the user
                    if (fieldRow.Usage == (int)SelraNia.Common.Types.FieldUsageEnum.CREATOR_ONLY || fieldRow.Usage == (int)SelraNia.Common.Types.FieldUsageEnum.CREATOR_AND_RECIPIENTS)
                        principalID = dsDoc.Docs[0].CreatedBy == userID ? 0 : userID;

                    object fieldRow1 = GetFieldRow(dsDoc, fieldRow.FieldID, principalID);

                    // Fields with no stored custom-field row for this document and principal get
                    // no control.
                    if (fieldRow1 != null)
                    {
                        switch (fieldRow.DataType)
                        {
                            case (int)SelraNia.Common.Types.FieldDataTypeEnum.BOOL:
                                field = CreateBoolField(fieldRow);
                                break;
                            case (int)SelraNia.Common.Types.FieldDataTypeEnum.DATE:
                                field = CreateDateTimeField(fieldRow);
                                break;
                            case (int)SelraNia.Common.Types.FieldDataTypeEnum.FLOAT:
                                field = CreateNumericField(fieldRow);
                                break;
                            case (int)SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP:
                                field = CreateComboField(fieldRow);
                                break;
                            case (int)SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP:
                                field = CreateListField(fieldRow);
                                break;
                            case (int)SelraNia.Common.Types.FieldDataTypeEnum.TEXT:
                                field = CreateTextField(fieldRow);
                                break;
                            case (int)SelraNia.Common.Types.FieldDataTypeEnum.USER:
                                field = CreateUserField(fieldRow);
                                break;
                        }

                        // Binds the control to the document's custom-field row, which the later
                        // steps read and write through DataSource.
                        field.DataSource = fieldRow1;

                        switch (fieldRow.DataType)
                        {
                            case (int)SelraNia.Common.Types.FieldDataTypeEnum.DATE:
                                {
                                    if ((field.DataSource as CDocDataSet.CustomFieldsRow).IsDateValueNull())
                                    {
                                        // A required empty date is filled from the control's
                                        // default text; an optional one is explicitly set to null.
                                        if (fieldRow.Required)
                                        {
                                            (field.DataSource as CDocDataSet.CustomFieldsRow).DateValue = Convert.ToDateTime(field.ValueAsString);
                                        }
                                        else
                                        {
                                            (field.DataSource as CDocDataSet.CustomFieldsRow).SetDateValueNull();
                                        }
                                    }
                                }
                                break;
                            case (int)SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP:
                                {
                                    // The stored IntValue, when present, is passed to
                                    // RePopulateList as the list's current selection.
                                    long? parentID = null;
                                    if (!(field.DataSource as CDocDataSet.CustomFieldsRow).IsIntValueNull())
                                    {
                                        parentID = (field.DataSource as CDocDataSet.CustomFieldsRow).IntValue;
                                    }

                                    (field as ComboTemplateField).RePopulateList(
                                        fieldRow.Table.DataSet as CTemplateDataset, fieldRow.FieldID,
                                        parentID);
                                }
                                break;
                            case (int)SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP:
                                {
                                    (field as CheckedListTemplateField).RePopulateList(
                                        fieldRow.Table.DataSet as CTemplateDataset, fieldRow.FieldID,
                                        (field.DataSource as CDocDataSet.CustomFieldsRow).StringValue);
                                }
                                    break;
                        }

                        // Enabled is always true here, because disabled fields were skipped above.
                        field.IsMandatory = fieldRow.Required;
                        field.Enabled = fieldRow.Enabled;

                        fieldsCollection.Add(field);
                    }
                }
            }

            return fieldsCollection.ToArray();
        }

        private static CDocDataSet.CustomFieldsRow GetFieldRow(CDocDataSet dsDoc, long fieldId, long principalId)
        {
            // Keys on the first document row's ID, so dsDoc must hold at least one document;
            // returns null when no row matches.
            return dsDoc.CustomFields.FindByDocIDFieldIDPrincipalID(dsDoc.Docs[0].DocID, fieldId, principalId);
        }

        #region Check Roles

        private static bool IsCreator(long userID, CDocDataSet dsDoc)
        {
            bool isCreator = true;
            if (dsDoc != null)
            {
                isCreator = userID == dsDoc.Docs[0].CreatedBy;
            }

            return isCreator;
        }

        private static bool IsRecipient(long userID, CDocDataSet dsDoc)
        {
            bool isRecipient = true;
            if (dsDoc != null)
            {
                // Recipient means a rights row exists for the user with the RECIPIENT right.
                isRecipient = dsDoc.Rights.FindByPrincipalIDRight(userID, (int)SelraNia.Common.Types.DocRightsEnum.RECIPIENT) != null;
            }

            return isRecipient;
        }

        #endregion

        #region Create Fields

        private static BooleanTemplateField CreateBoolField(CTemplateDataset.FieldsRow fieldRow)
        {
            return new BooleanTemplateField(fieldRow.Table.DataSet as CTemplateDataset, fieldRow.FieldID);
        }
        
        private static DateTimeTemplateField CreateDateTimeField(CTemplateDataset.FieldsRow fieldRow)
        {
            return new DateTimeTemplateField(fieldRow.Table.DataSet as CTemplateDataset, fieldRow.FieldID);
        }

        private static NumericTemplateField CreateNumericField(CTemplateDataset.FieldsRow fieldRow)
        {
            return new NumericTemplateField(fieldRow.Table.DataSet as CTemplateDataset, fieldRow.FieldID);
        }
        
        private static TextualTemplateField CreateTextField(CTemplateDataset.FieldsRow fieldRow)
        {
            return new TextualTemplateField(fieldRow.Table.DataSet as CTemplateDataset, fieldRow.FieldID);
        }

        private static UserTemplateField CreateUserField(CTemplateDataset.FieldsRow fieldRow)
        {
            // The "AB_User.IsMultiSelect" property must be present and hold an integer; "0" gives
            // single select, and any other number gives multi-select.
            return new UserTemplateField(fieldRow.Table.DataSet as CTemplateDataset, fieldRow.FieldID
                , UserResolverAgent.Instance
                , Convert.ToBoolean(int.Parse(GetPropertiesValue(fieldRow, "AB_User.IsMultiSelect"))));
        }

        private static string GetPropertiesValue(CTemplateDataset.FieldsRow fieldRow, string key)
        {
            string val = null;

            CTemplateDataset.FieldPropertiesRow[] rows = fieldRow.GetFieldPropertiesRows();
            // Matches keys without regard to case and stops at the first match; returns null when
            // no key matches.
            for (int i = 0; val == null && i < rows.GetLength(0); i++)
                if (rows[i].Key.ToLower() == key.ToLower())
                    val = rows[i].Value;

            return val;
        }

        private static ComboTemplateField CreateComboField(CTemplateDataset.FieldsRow fieldRow)
        {
            return new ComboTemplateField(fieldRow.Table.DataSet as CTemplateDataset, fieldRow.FieldID);
        }

        private static CheckedListTemplateField CreateListField(CTemplateDataset.FieldsRow fieldRow)
        {
            return new CheckedListTemplateField(fieldRow.Table.DataSet as CTemplateDataset, fieldRow.FieldID);
        }

        #endregion

        /// <summary>
        /// DataTable.Select expression picking creator fields by Usage 1 or 2.
        /// </summary>
        private const string CREATOR_FIELDS_FILTER = "( USAGE = 1 OR USAGE = 2 )";

        /// <summary>
        /// DataTable.Select expression picking response fields by Usage 3 or 4.
        /// </summary>
        private const string RESPONSE_FIELDS_FILTER = "( USAGE = 3 OR USAGE = 4 )";
    }
}
