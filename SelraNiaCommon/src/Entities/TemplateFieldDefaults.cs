/*
 * Wraps one template field-defaults row and looks up each column by name on every read. No getter
 * checks for DBNull, so any null column throws InvalidCastException on the cast, for the long
 * columns and the string columns alike.
 */
using System;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class TemplateFieldDefaults
    {
        private DataRow row;

        public TemplateFieldDefaults(DataRow row)
        {
            this.row = row;
        }

        public long ID
        {
            get { return (long)row["ID"]; }
        }

        public long TemplateID
        {
            get { return (long)row["TemplateID"]; }
        }

        public long FieldID
        {
            get { return (long)row["FieldID"]; }
        }

        public long LookupID
        {
            get { return (long)row["LookupID"]; }
        }

		public long CustomFieldID
        {
            get { return (long)row["CustomFieldID"]; }
        }

        public string Name
        {
            get { return (string)row["Name"]; }
        }

        public string Value
        {
            get { return (string)row["Value"]; }
        }

        public string Range
        {
            get { return (string)row["Range"]; }
        }
    }
}
