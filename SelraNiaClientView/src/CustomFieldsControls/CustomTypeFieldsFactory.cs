/*
 * A single shared factory that builds the editor control for a document's custom field from the
 * field's data type. It also applies the settings common to all fields from the template's field
 * row. The type-specific branches attach the template dataset where the control needs lookup data
 * and compute extra read-only or visibility rules. Data types with no branch produce null, and the
 * caller receives null.
 */
using System;
using System.Windows.Forms;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.CustomFieldsControls
{
    public class CustomTypeFieldsFactory
    {

        #region Singleton Stuff
        /// <summary>
        /// Created once in the static constructor, so Instance is set before first use.
        /// </summary>
        private static CustomTypeFieldsFactory instance;

        public static CustomTypeFieldsFactory Instance
        {
            get { return instance; }
        }

        static CustomTypeFieldsFactory()
        {
            instance = new CustomTypeFieldsFactory();
        }
        #endregion Singleton Stuff

        public BaseTypeFieldControl CreateCustomTemplateFieldControl(long userId, long customTemplateId,
            long docID, CDocDataSet.CustomFieldsRow fieldRow, CTemplateDataset type, CTemplateDataset.FieldsRow typeFieldRow)
        {
            BaseTypeFieldControl currentControl = null;
            Log.ClientLog.DebugFormat("Creating custom field with name: {0} id: {1}. For type: {2} for user: {3}",
                fieldRow.FieldName, fieldRow.FieldID.ToString(), customTemplateId.ToString(), userId.ToString());
            // The stored type is converted to its string form and parsed as an enum name. A name
            // with no matching member throws ArgumentException from Enum.Parse.
            FieldDataTypeEnum fieldDataType = (FieldDataTypeEnum)Enum.Parse(typeof(FieldDataTypeEnum), fieldRow.FieldDataType.ToString());
            bool isReadOnly = false;
            switch (fieldDataType)
            {
                case FieldDataTypeEnum.BOOL:
                    currentControl = new BooleanTypeFieldControl();
                    break;
                case FieldDataTypeEnum.DATE:
                    currentControl = new DateTypeFieldControl();
                    long longValue;
                    // Because isReadOnly is false here, the date is read-only only when Extra is
                    // present and parses to a positive number. For example, "3" gives true, while
                    // "0" or "abc" gives false.
                    isReadOnly = isReadOnly |
                          !typeFieldRow.IsExtraNull() && long.TryParse(typeFieldRow.Extra, out longValue) && longValue > 0;
                    break;
                case FieldDataTypeEnum.FLOAT:
                    currentControl = new NumericTypeFieldControl();
                    break;
                case FieldDataTypeEnum.LOOKUP:
                    currentControl = new ListTypeFieldControl();
                    currentControl.TemplateDataSet = type;
                    break;
                case FieldDataTypeEnum.MULTILOOKUP:
                    currentControl = new CheckedListTypeFieldControl();
                    currentControl.TemplateDataSet = type;
                    break;
                case FieldDataTypeEnum.TEXT:
                    currentControl = new LongTextTypeFieldControl();
                    (currentControl as LongTextTypeFieldControl).IsVisible = !typeFieldRow.IsNumerator || docID > 0;
                    break;
                case FieldDataTypeEnum.USER:
                    currentControl = CreateUserCustomTypeFieldControl(userId, customTemplateId, fieldRow, currentControl, type, typeFieldRow);
                    break;
            }
            if (currentControl != null)
            {
                // Read-only if the template marks the field so or the date rule above applied.
                currentControl.IsReadOnly = typeFieldRow.IsReadOnly | isReadOnly;
                currentControl.IsMandatory = typeFieldRow.Required;
                currentControl.FieldId = fieldRow.FieldID;
                currentControl.CustomFieldRow = fieldRow;
                // Set after IsMandatory so controls that bold mandatory labels in their Text
                // setter see the flag.
                currentControl.Text = fieldRow.FieldName;
                // A null or whitespace-only description yields an empty tooltip.
                currentControl.ToolTipText = typeFieldRow.Description == null ||
                     string.IsNullOrEmpty(typeFieldRow.Description.Trim()) ? string.Empty : typeFieldRow.Description;
            }
            return currentControl;
        }

        /// <summary>
        /// IsMultiSelect comes from the property "AB_User.IsMultiSelect" parsed as an integer,
        /// where any non-zero value means true. If the property is absent, int.Parse receives null
        /// and throws.
        /// </summary>
        private static BaseTypeFieldControl CreateUserCustomTypeFieldControl(long userId, long customTypeId,
             CDocDataSet.CustomFieldsRow fieldRow, BaseTypeFieldControl currentControl, CTemplateDataset type, CTemplateDataset.FieldsRow typeFieldRow)
        {
            currentControl = new UserSelectTypeFieldControl();
            currentControl.TemplateDataSet = type;
            (currentControl as UserSelectTypeFieldControl).IsMultiSelect = System.Convert.ToBoolean(int.Parse(GetPropertiesValue(typeFieldRow,"AB_User.IsMultiSelect")));
            return currentControl;
        }

        /// <summary>
        /// Key comparison ignores case. The loop stops at the first match with a non-null value,
        /// and null is returned when none match.
        /// </summary>
        private static string GetPropertiesValue(CTemplateDataset.FieldsRow fieldRow, string key)
        {
            string value = null;
            CTemplateDataset.FieldPropertiesRow[] propertiesPair = fieldRow.GetFieldPropertiesRows();
            for (int i = 0; value == null && i < propertiesPair.GetLength(0); i++)
            {
                if (propertiesPair[i].Key.ToLower() == key.ToLower())
                {
                    value = propertiesPair[i].Value;
                }
            }
            return value;
        }
    }
}
