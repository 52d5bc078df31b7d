/*
 * Describes one spreadsheet field on top of a key/value pair, reading a numeric field ID from the
 * key and a numeric data type from the value on first use.
 */
using SelraNia.Common.Entities;

namespace SelraNia.Common.Excel
{
    public class ExcelField : KeyValue
    {
        public ExcelField()
        {
        }
        private long _FieldID { get; set; }
        public long FieldID
        {
            get
            {
                // Zero means not parsed yet, so a key that is not a number, or is 0, is parsed
                // again on each read and still gives 0.
                if (_FieldID == 0)
                {
                    long _TempFieldID = 0;
                    long.TryParse(this.Key, out _TempFieldID);
                    _FieldID = _TempFieldID;
                }
                return _FieldID;
            }
        }
        public bool Required { get; set; }
        private int _DataType { get; set; }
        public int DataType
        {
            get
            {
                if (_DataType == 0)
                {
                    int _TempDataType = 0;
                    int.TryParse(base.Value, out _TempDataType);
                    _DataType = _TempDataType;
                }
                return _DataType;
            }
        }
        public string Extra { get; set; }
    }
}
