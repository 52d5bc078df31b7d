/*
 * Wraps one custom-field value row of a document and gives typed reads of its columns. The
 * constructor looks up each column by name once, and every getter then reads the row through these
 * cached DataColumn objects. Nullable columns are turned into defaults instead of DBNull: an empty
 * string, 0, 0.0, false or Entity.NULL_DATE. Value and IsNullValue both get the field definition
 * from FieldCache by FieldID and use its DataType to choose which column holds the value, so the
 * field must be known to that cache.
 */
using SelraNia.Common.Types;
using System;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class DocCustomField
    {
        /// <summary>
        /// The row is referenced, not copied, so each getter sees the row's current contents,
        /// including edits made after construction.
        /// </summary>
        private DataRow row;
        private DataColumn colDocID;
        private DataColumn colFieldID;
        private DataColumn colPrincipalID;
        private DataColumn colStringValue;
        private DataColumn colIntValue;
        private DataColumn colFloatValue;
        private DataColumn colDateValue;
        private DataColumn colIsManualCalc;
        private DataColumn colPropertiesJSON;

        public DocCustomField(DataRow row)
        {
            this.row = row;

            // A column name missing from the table gives a null DataColumn here, and the matching
            // getter then fails on first use rather than in the constructor.
            DataColumnCollection cols = row.Table.Columns;
            this.colDocID = cols["DocID"];
            this.colFieldID = cols["FieldID"];
            this.colPrincipalID = cols["PrincipalID"];
            this.colStringValue = cols["StringValue"];
            this.colIntValue = cols["IntValue"];
            this.colFloatValue = cols["FloatValue"];
            this.colDateValue = cols["DateValue"];
            this.colIsManualCalc = cols["IsManualCalc"];
            this.colPropertiesJSON = cols["PropertiesJSON"];
        }

        public bool IsManualCalc
        {
            get
            {
                if (row.IsNull(this.colIsManualCalc))
                    return false;
                return (bool)row[colIsManualCalc];
            }
        }

        public string PropertiesJSON
        {
            get
            {
                if (row.IsNull(this.colPropertiesJSON))
                    return "";
                return (string)row[colPropertiesJSON];
            }
        }

        public long PrincipalID
        {
            // No null check here, so a DBNull PrincipalID makes the cast throw.
            get { return (long)row[colPrincipalID]; }
        }

        public long FieldID
        {
            get { return (long)row[colFieldID]; }
        }

        public string StringValue
        {
            get {
                if (row.IsNull(this.colStringValue))
                    return "";

                return (string)row[colStringValue];
            }
        }

        public long IntValue
        {
            get {
                // A null reads as 0, so a null and a stored 0 look the same here; IsNullValue
                // tells them apart.
                if (row.IsNull(this.colIntValue))
                    return 0;
                return (long)row[colIntValue];
            }
        }

        public bool BoolValue
        {
            get
            {
                // Any nonzero stored number counts as true, for example 2 gives true; a null
                // IntValue reads as 0 and gives false.
                return this.IntValue != 0;
            }
        }

        public double FloatValue
        {
            get {
                if (row.IsNull(this.colFloatValue))
                    return 0.0;
                return (double)row[colFloatValue];
            }
        }

        public DateTime DateValue
        {
            get {
                if (row.IsNull(this.colDateValue))
                    return Entity.NULL_DATE;
                return (DateTime)row[colDateValue];
            }
        }

        /// <summary>
        /// The boxed result's runtime type follows the field's DataType: bool, long, double, string
        /// or DateTime, so callers must cast to match.
        /// </summary>
        public object Value 
        {
            get
            {
                // LOOKUP values are returned as the stored ID from IntValue. Types
                // without a case throw.
                Field field = FieldCache.GetField(FieldID);
                // MULTILOOKUP, USER and SEARCH share the string column with TEXT.
                switch (field.DataType)
                {
                    case FieldDataTypeEnum.BOOL:
                            return (this.IntValue == 0) ? false : true;
                    case FieldDataTypeEnum.LOOKUP:
                            return this.IntValue;
                    case FieldDataTypeEnum.FLOAT:
                            return this.FloatValue;
                    case FieldDataTypeEnum.TEXT:
                    case FieldDataTypeEnum.MULTILOOKUP:
                    case FieldDataTypeEnum.USER:
                    case FieldDataTypeEnum.SEARCH:
                        return this.StringValue;
                    case FieldDataTypeEnum.DATE:
                            return this.DateValue;
                    default:
                            throw new Exception("Non valid type");
                }

            }
        }

        /// <summary>
        /// Checks for DBNull in the same column that Value reads, because the typed getters hide
        /// nulls behind defaults; for example, a BOOL field with a null IntValue gives Value false
        /// but IsNullValue true.
        /// </summary>
        public bool IsNullValue
        {
            get
            {
                Field field = FieldCache.GetField(FieldID);
                switch (field.DataType)
                {
                    case FieldDataTypeEnum.BOOL:
                    case FieldDataTypeEnum.LOOKUP:
                        // BOOL and LOOKUP values are both stored in the IntValue column.
                        return this.row.IsNull(this.colIntValue);
                    case FieldDataTypeEnum.FLOAT:
                        return this.row.IsNull(this.colFloatValue);
                    case FieldDataTypeEnum.TEXT:
                    case FieldDataTypeEnum.MULTILOOKUP:
                    case FieldDataTypeEnum.USER:
                    case FieldDataTypeEnum.SEARCH:
                        return this.row.IsNull(this.colStringValue);
                    case FieldDataTypeEnum.DATE:
                        return this.row.IsNull(this.colDateValue);
                    default:
                        throw new Exception("Non valid type");
                }

            }
        }
    }
}
