using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using SelraNia.Common.BestPractice;
using SelraNia.Common.Types;

namespace SelraNia.Common.ClientDataSets
{
    public partial class CTemplateDataset
    {
        const string fullLifeCycleKeyName = "FullLifeCycle";
        const string idNameFieldsDefaultsKeyName = "IdNameFieldsDefaults";

        /// <summary>
        /// Kept in the extended properties, so it travels with the data; false when never set.
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool FullLifeCycle
        {
            get
            {
                if (!this.ExtendedProperties.Contains(fullLifeCycleKeyName))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties[fullLifeCycleKeyName]);
            }
            set
            {
                this.ExtendedProperties[fullLifeCycleKeyName] = value;
            }
        }

        /// <summary>
        /// The "id;name" pairs of the users named in the field defaults; null when never set.
        /// </summary>
        [XmlIgnoreAttribute()]
        public string IdNameFieldsDefaults
        {
            get { return this.ExtendedProperties[idNameFieldsDefaultsKeyName] as string; }
            set { this.ExtendedProperties[idNameFieldsDefaultsKeyName] = value; }
        }

        #region Fields

        public FieldsRow[] GetFieldRowByFieldId(long fieldId)
        {
            return (FieldsRow[])Fields.Select(string.Format("{0} = {1}", Fields.FieldIDColumn.ColumnName, fieldId));
        }

        /// <summary>
        /// Null when the template has no such field.
        /// </summary>
        public FieldsRow GetFieldByID(long fieldId)
        {
            return Fields.FindByFieldID(fieldId);
        }

        #endregion Fields

        #region Lookup values

        /// <summary>
        /// The field's lookup values in sort order.
        /// </summary>
        public LookupValuesRow[] GetLookupValuesByFieldId(long fieldId)
        {
            return (LookupValuesRow[])LookupValues.Select(string.Format("{0} = {1}", LookupValues.FieldIDColumn.ColumnName, fieldId),
                                                          LookupValues.SortOrderColumn.ColumnName);
        }

        /// <summary>
        /// ID and value of the field's enabled lookup values, in sort order. A null Enabled counts
        /// as enabled.
        /// </summary>
        public List<KeyValuePair<long, string>> GetLookupValuesListByFieldId(long fieldId)
        {
            List<KeyValuePair<long, string>> result = new List<KeyValuePair<long, string>>();
            foreach (LookupValuesRow row in GetLookupValuesByFieldId(fieldId))
            {
                if (row.IsEnabledNull() || row.Enabled)
                {
                    result.Add(new KeyValuePair<long, string>(row.LookupID, row.IsValueNull() ? string.Empty : row.Value));
                }
            }
            return result;
        }

        /// <summary>
        /// ID and value of the enabled lookup values that hang under the given parent value.
        /// </summary>
        public List<KeyValuePair<long, string>> GetLookupValuesListByParentId(long parentLookupId)
        {
            List<KeyValuePair<long, string>> result = new List<KeyValuePair<long, string>>();
            string filter = string.Format("{0} = {1}", LookupValues.ParentLookupIDColumn.ColumnName, parentLookupId);
            foreach (LookupValuesRow row in LookupValues.Select(filter, LookupValues.SortOrderColumn.ColumnName))
            {
                if (row.IsEnabledNull() || row.Enabled)
                {
                    result.Add(new KeyValuePair<long, string>(row.LookupID, row.IsValueNull() ? string.Empty : row.Value));
                }
            }
            return result;
        }

        public Dictionary<long, string> GetLookupValueDictionary(long fieldId)
        {
            Dictionary<long, string> result = new Dictionary<long, string>();
            foreach (LookupValuesRow row in GetLookupValuesByFieldId(fieldId))
            {
                result[row.LookupID] = row.IsValueNull() ? string.Empty : row.Value;
            }
            return result;
        }

        #endregion Lookup values

        #region Attachments

        /// <summary>
        /// True when a live attachment is a document template (.dot).
        /// </summary>
        public bool HasDotAttachment()
        {
            foreach (TemplateAttachmentsRow row in TemplateAttachments)
            {
                if (row.RowState != DataRowState.Deleted && !row.IsAttachTypeNull() &&
                    row.Context == AttachmentContextEnum.DotTemplate)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when any of the templates holds an embedded attachment not yet saved (negative
        /// AttachID).
        /// </summary>
        public static bool HasEmbeddedAttahment(CTemplateDataset[] templates)
        {
            if (templates == null)
            {
                return false;
            }
            foreach (CTemplateDataset template in templates)
            {
                if (template == null)
                {
                    continue;
                }
                foreach (TemplateAttachmentsRow row in template.TemplateAttachments)
                {
                    if (row.RowState != DataRowState.Deleted && row.AttachID < 0 && !row.IsAttachTypeNull() &&
                        row.Implementation == AttachmentImplementationEnum.Embedded)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion Attachments

        #region Best practice

        /// <summary>
        /// The ID of the template's best practice, or 0 when it has none.
        /// </summary>
        public long GetBestPractice()
        {
            foreach (TemplateBestPracticeRow row in TemplateBestPractice)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    return row.PracticeID;
                }
            }
            return 0;
        }

        /// <summary>
        /// Null when there is no such practice.
        /// </summary>
        public TemplateBestPracticeRow GetBestPracticeByID(long practiceID)
        {
            return TemplateBestPractice.FindByPracticeID(practiceID);
        }

        /// <summary>
        /// Adds a practice and returns its new (negative) ID.
        /// </summary>
        public long AddBestPractice(BestPracticeType practiceType, string name, string html)
        {
            TemplateBestPracticeRow row = TemplateBestPractice.NewTemplateBestPracticeRow();
            row.PracticeType = (int)practiceType;
            row.Name = name;
            row.HTML = html;
            TemplateBestPractice.AddTemplateBestPracticeRow(row);
            return row.PracticeID;
        }

        /// <summary>
        /// Adds an action to the practice and returns its new GUID.
        /// </summary>
        public string AddBestPracticeAction(long practiceID, BestPracticeActionType actionType)
        {
            BestPracticeActionsRow row = BestPracticeActions.NewBestPracticeActionsRow();
            row.PracticeID = practiceID;
            row.ActionGUID = Guid.NewGuid().ToString();
            row.ActionType = (int)actionType;
            BestPracticeActions.AddBestPracticeActionsRow(row);
            return row.ActionGUID;
        }

        /// <summary>
        /// Adds an empty parameter of the given type to the action.
        /// </summary>
        public void AddBestPracticeActionParam(long practiceID, string actionGuid, BestPracticeActionParamType paramType)
        {
            BestPracticeParamsRow row = BestPracticeParams.NewBestPracticeParamsRow();
            row.PracticeID = practiceID;
            row.ActionGUID = actionGuid;
            row.ParamType = (int)paramType;
            row.ParamValue = string.Empty;
            BestPracticeParams.AddBestPracticeParamsRow(row);
        }

        public BestPracticeParamsRow[] GetActionParams(long practiceID, string actionGuid)
        {
            string filter = string.Format("{0} = {1} AND {2} = '{3}'",
                                          BestPracticeParams.PracticeIDColumn.ColumnName, practiceID,
                                          BestPracticeParams.ActionGUIDColumn.ColumnName, (actionGuid ?? string.Empty).Replace("'", "''"));
            return (BestPracticeParamsRow[])BestPracticeParams.Select(filter);
        }

        #endregion Best practice

        public partial class FieldsRow
        {
            const string fullNameSeparator = " - ";

            /// <summary>
            /// The template data set the field belongs to.
            /// </summary>
            public CTemplateDataset Template
            {
                get { return (CTemplateDataset)this.Table.DataSet; }
            }

            public FieldDataTypeEnum FieldDataType
            {
                get { return (FieldDataTypeEnum)DataType; }
            }

            /// <summary>
            /// The name preceded by the names of its parent lookup fields, e.g. "Country - City".
            /// </summary>
            public string GetFullName()
            {
                string name = IsNameNull() ? string.Empty : Name;
                FieldsRow parent = GetParentLookupRow();
                return parent == null ? name : parent.GetFullName() + fullNameSeparator + name;
            }

            /// <summary>
            /// The parent lookup field, or null.
            /// </summary>
            public FieldsRow GetParentLookupRow()
            {
                if (RowState == DataRowState.Deleted || RowState == DataRowState.Detached || IsLookupParentIDNull())
                {
                    return null;
                }
                return FieldsRowParent;
            }

            public LookupValuesRow[] GetLookupValues()
            {
                return GetLookupValuesRows();
            }

            /// <summary>
            /// The lookup fields that may become this field's parent: other live lookup fields that
            /// are not below this one. Response fields are offered only when includeResponseFields.
            /// </summary>
            public List<FieldsRow> GetParentFieldCandidates(bool includeResponseFields)
            {
                List<FieldsRow> candidates = new List<FieldsRow>();
                foreach (FieldsRow field in Template.Fields)
                {
                    if (field == this || field.RowState == DataRowState.Deleted || field.IsDataTypeNull() ||
                        field.DataType != (int)FieldDataTypeEnum.LOOKUP || field.IsBelow(this))
                    {
                        continue;
                    }
                    if (!includeResponseFields && !field.IsUsageNull() && field.Usage == (int)FieldUsageEnum.RECIPIENTS_PUBLIC)
                    {
                        continue;
                    }
                    candidates.Add(field);
                }
                return candidates;
            }

            private bool IsBelow(FieldsRow ancestor)
            {
                for (FieldsRow parent = GetParentLookupRow(); parent != null; parent = parent.GetParentLookupRow())
                {
                    if (parent == ancestor)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// True when the user field's properties allow several users.
            /// </summary>
            public bool IsMultiUserField()
            {
                foreach (FieldPropertiesRow property in GetFieldPropertiesRows())
                {
                    bool multi;
                    if (property.Key == FieldPropertiesConstants.USER_MULTISELECT && !property.IsValueNull() &&
                        bool.TryParse(property.Value, out multi))
                    {
                        return multi;
                    }
                }
                return false;
            }

            /// <summary>
            /// Takes the field's lookup values out of the table (they are not sent as deletions).
            /// </summary>
            public void RemoveAllLookupValues()
            {
                foreach (LookupValuesRow row in GetLookupValuesRows())
                {
                    Template.LookupValues.RemoveLookupValuesRow(row);
                }
            }
        }

        public partial class LookupValuesRow
        {
            const string fullValueSeparator = " - ";

            /// <summary>
            /// The parent lookup value, or null.
            /// </summary>
            public LookupValuesRow GetParentRow()
            {
                return IsParentLookupIDNull() ? null : LookupValuesRowParent;
            }

            /// <summary>
            /// The value preceded by the values of its parent lookup values, e.g. "Israel - Haifa".
            /// </summary>
            public string GetFullValue()
            {
                string value = IsValueNull() ? string.Empty : Value;
                LookupValuesRow parent = GetParentRow();
                return parent == null ? value : parent.GetFullValue() + fullValueSeparator + value;
            }
        }

        public partial class LookupValuesDataTable
        {
            /// <summary>
            /// A new, detached row holding the values of a server lookup value row.
            /// </summary>
            public LookupValuesRow CreateRow(SelraNia.Common.DataSets.LookupValueDataSet.ABLookupValuesRow source)
            {
                LookupValuesRow row = NewLookupValuesRow();
                foreach (DataColumn column in Columns)
                {
                    string sourceName = column == ValueColumn ? "LookupValue" : column == ExternalKeyColumn ? "ExternalSourceKey" : column.ColumnName;
                    if (source.Table.Columns.Contains(sourceName))
                    {
                        row[column] = source[sourceName];
                    }
                }
                return row;
            }

            /// <summary>
            /// Takes out the values whose field is no longer in the template.
            /// </summary>
            public void RemoveRedundantLookupValues()
            {
                CTemplateDataset template = (CTemplateDataset)this.DataSet;
                for (int i = Rows.Count - 1; i >= 0; i--)
                {
                    LookupValuesRow row = this[i];
                    if (row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    FieldsRow field = row.IsFieldIDNull() ? null : template.Fields.FindByFieldID(row.FieldID);
                    if (field == null || field.RowState == DataRowState.Deleted)
                    {
                        RemoveLookupValuesRow(row);
                    }
                }
            }
        }

        public partial class TemplateAttachmentsRow
        {
            public AttachmentContextEnum Context
            {
                get { return AttachmentInfo.GetContext((AttachmentTypeEnum)AttachType); }
            }

            public AttachmentImplementationEnum Implementation
            {
                get { return AttachmentInfo.GetImplementation((AttachmentTypeEnum)AttachType); }
            }
        }
    }
}
