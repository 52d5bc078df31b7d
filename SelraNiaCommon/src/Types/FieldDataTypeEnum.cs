namespace SelraNia.Common.Types
{

    /// <summary>
    /// Custom Field types
    /// </summary>
    public enum FieldDataTypeEnum
    {
        NONE = 0,
        /// <summary>
        /// Values start at 1; 0 is not a field type.
        /// </summary>
        BOOL = 1,
        DATE = 2,
        FLOAT = 3,
        TEXT = 4,
        LOOKUP = 5,
        MULTILOOKUP= 6,
        USER = 7,
        SEARCH = 8,
        /// <summary>
        /// Text fields shown as a link or a phone number, and whole-number fields shown as a
        /// number or an amount.
        /// </summary>
        HYPERLINK = 9,
        PHONE = 10,
        NUMBER = 11,
        CURRENCY = 12,
        dtHtml = 13,
        CheckBox = 14
    }
}
