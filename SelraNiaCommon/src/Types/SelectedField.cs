/*
 * Settable pair of a column type and a field name, marked [Serializable] so runtime serialization
 * covers its two private fields; ToString joins the enum member's name and the field name with " :
 * ".
 */
using System;

namespace SelraNia.Common.Types
{
    [Serializable]
    public class SelectedField
    {
        private ColumnTypeEnum _fieldColumn;
        private string _fieldName;


        public ColumnTypeEnum FieldColumn
        {
            get { return _fieldColumn; }
            set { _fieldColumn = value; }
        }

        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }

        public SelectedField()
        {

        }

        public SelectedField(ColumnTypeEnum fieldColumn, string fieldName)
        {
            FieldColumn = fieldColumn;
            FieldName = fieldName;
        }

        public override string ToString()
        {
            return String.Format("{0} : {1}", FieldColumn.ToString(), FieldName);
        }

    }
}
