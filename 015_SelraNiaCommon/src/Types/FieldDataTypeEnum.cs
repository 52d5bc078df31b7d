namespace SelraNia.Common.Types
{

    /// <summary>
    /// Custom Field types
    /// </summary>
    public enum FieldDataTypeEnum
    {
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
        SEARCH = 8
    }
}
