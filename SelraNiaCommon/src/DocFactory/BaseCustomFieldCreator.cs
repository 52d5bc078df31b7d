/*
 * Builds one document custom-field row from a template field definition, with subclasses supplying
 * the type-specific default value, display text and property key. CreateField fills the identity
 * columns, then the value, then the display string, and returns the row without adding it to the
 * table; in CustomFieldsCreator.Synchronize, the caller adds it. A value comes either from the
 * matching per-document row of SourceDoc or from the subclass's template default. The
 * default-value property is found on first use by a case-insensitive key match and cached per
 * creator.
 */
using System;
using System.Linq;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.DocFactory
{
    /// <summary>
    /// Base field creator - template method pattern + strategy pattern
    /// </summary>
    internal abstract class BaseCustomFieldCreator : ICustomFieldCreator
    {
        private CTemplateDataset.FieldsRow m_field;
        private long m_userID;
        private CDocDataSet.CustomFieldsDataTable m_customFieldsTable;

        // the field's default value property, looked up on first use
        private CTemplateDataset.FieldPropertiesRow m_defaultValueRow;
        /// <summary>
        /// Document whose existing field values can be copied; when null, only template defaults
        /// are used.
        /// </summary>
        private CDocDataSet m_sourceDoc;

        #region Properties

        public CDocDataSet SourceDoc
        {
            get { return m_sourceDoc; }
            set
            {
                m_sourceDoc = value;
            }
        }

        public CTemplateDataset.FieldsRow Field
        {
            get { return m_field; }
            set { m_field = value; }
        }

        public CDocDataSet.CustomFieldsDataTable CustomFieldsTable
        {
            get { return m_customFieldsTable; }
            set { m_customFieldsTable = value; }
        }

        public long UserID
        {
            get { return m_userID; }
            set { m_userID = value; }
        }

        /// <summary>
        /// Takes the first property of Field whose key equals GetDefaultValueKeyString ignoring
        /// case. A found row is cached, but when nothing matches the field stays null and the scan
        /// repeats on every read. Reading this on a subclass whose key method throws passes that
        /// exception on.
        /// </summary>
        protected CTemplateDataset.FieldPropertiesRow FieldDefaultValueRow
        {
            get
            {
                if (m_defaultValueRow == null)
                {
                    CTemplateDataset.FieldPropertiesRow[] allProperties = Field.GetFieldPropertiesRows();
                    string keyString = GetDefaultValueKeyString();
                    foreach (CTemplateDataset.FieldPropertiesRow currProperty in allProperties)
                    {
                        if (currProperty.Key.ToLower().Equals(keyString.ToLower()))
                        {
                            m_defaultValueRow = currProperty;
                            break;
                        }
                    }
                }

                return m_defaultValueRow;
            }
        }

        #endregion

        #region Public Functions
        public BaseCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, CDocDataSet sourceDoc)
        {
            Field = field;
            CustomFieldsTable = customFieldsTable;
            UserID = userID;
            m_sourceDoc = sourceDoc;
        }

        /// <summary>
        /// Order matters: HandleDefaultValues reads FieldID and FieldUsage set by
        /// SetFieldGeneralDetails, and most GetDisplayString overrides read the value columns
        /// HandleDefaultValues has just filled. The returned row is detached, so the caller must
        /// add it to the table.
        /// </summary>
        public virtual CDocDataSet.CustomFieldsRow CreateField()
        {
            CDocDataSet.CustomFieldsRow newRow = CustomFieldsTable.NewCustomFieldsRow();

            SetFieldGeneralDetails(newRow);

            HandleDefaultValues(newRow);

            SetDisplayString(newRow);

            return newRow;
        }

        #endregion

        #region Private Functions

        private void SetFieldGeneralDetails(CDocDataSet.CustomFieldsRow newRow)
        {
            newRow.FieldID = Field.FieldID;
            newRow.FieldName = Field.Name;
            newRow.FieldDataType = Field.DataType;
            newRow.FieldUsage = Field.Usage;
            // Per-document usages get principal 0 and the rest get the context user, which is why
            // HandleDefaultValues searches the source doc with principal 0.
            newRow.PrincipalID = CustomFieldsCreator.GetPrincipalIDAccordingToUsage(UserID, Field);
            // Casts the table's owning DataSet, so the table must sit in a CDocDataSet that has at
            // least one Docs row; otherwise the cast yields null or the index fails.
            newRow.DocID = (CustomFieldsTable.DataSet as CDocDataSet).Docs[0].DocID;
        }

        protected virtual void SetDisplayString(CDocDataSet.CustomFieldsRow newRow)
        {
            newRow.FieldDisplayString = GetDisplayString(newRow);
        }

        #endregion


        /// <summary>
        /// Picks the value source: a source-doc row is copied only when one exists and the usage is
        /// per document (creator and recipients, or creator only). Every other case, including a
        /// null SourceDoc or a per-user field, falls back to the subclass's SetDefaultValue.
        /// </summary>
        protected void HandleDefaultValues(CDocDataSet.CustomFieldsRow rowToAdd)
        {
            CDocDataSet.CustomFieldsRow sourceDocRow = null;

            if (SourceDoc != null) // handle cases where there's a change in template (similar to a copy)
            {
                // Principal 0 matches how per-document rows are keyed, so rows keyed to a user
                // principal are not found by this lookup.
                sourceDocRow = SourceDoc.CustomFields.FindByDocIDFieldIDPrincipalID(SourceDoc.PrimaryDoc.DocID, rowToAdd.FieldID, 0);
            }
            bool fieldIsPerDoc = false; // configuring the type to be added relative to the usage of the field
            if (rowToAdd.FieldUsage == (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS || rowToAdd.FieldUsage == (int)FieldUsageEnum.CREATOR_ONLY)
            {
                fieldIsPerDoc = true;
            }

            // pulling data from source doc only in cases of doc values, for doc usage fields
            if (sourceDocRow != null && fieldIsPerDoc)
            {
                SetDefaultValueFromCDoc(sourceDocRow, rowToAdd);
            }
            else
            {
                SetDefaultValue(rowToAdd);
            }
        }


        /// <summary>
        /// Prepare default values in the row yet to be added - based on existing row in source doc.
        /// Happens only when there's a change in template in CDoc creation, source doc is copied
        /// </summary>
        /// <param name="existedRowInSource">The relevant row in the source document (that's being cloned)</param>
        /// <param name="rowToAdd">The row that will be added to the new document</param>
        private void SetDefaultValueFromCDoc(CDocDataSet.CustomFieldsRow existedRowInSource, CDocDataSet.CustomFieldsRow rowToAdd)
        {
            if (existedRowInSource == null || rowToAdd == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_CUSTOM_FIELD_ROW);
            }

            // Each of the four typed columns is copied, and a null in the source clears the
            // target, so the new row mirrors the source exactly; for example, a source with only
            // StringValue set yields null date, float and int values.
            if (!existedRowInSource.IsDateValueNull())
            {
                rowToAdd.DateValue = existedRowInSource.DateValue;
            }
            else
            {
                rowToAdd.SetDateValueNull();
            }

            if (!existedRowInSource.IsFloatValueNull())
            {
                rowToAdd.FloatValue = existedRowInSource.FloatValue;
            }
            else
            {
                rowToAdd.SetFloatValueNull();
            }

            if (!existedRowInSource.IsIntValueNull())
            {
                rowToAdd.IntValue = existedRowInSource.IntValue;
            }
            else
            {
                rowToAdd.SetIntValueNull();
            }

            if (!existedRowInSource.IsStringValueNull())
            {
                rowToAdd.StringValue = existedRowInSource.StringValue;
            }
            else
            {
                rowToAdd.SetStringValueNull();
            }
        }

        /// <summary>
        /// Subclass hooks: SetDefaultValue fills the typed column for its data type,
        /// GetDisplayString builds FieldDisplayString after the values are set, and
        /// GetDefaultValueKeyString names the property that FieldDefaultValueRow searches for.
        /// </summary>
        protected abstract void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow);
        protected abstract string GetDisplayString(CDocDataSet.CustomFieldsRow newRow);
        protected abstract string GetDefaultValueKeyString();
        protected abstract string GetExtraKeyString();
    }
}
