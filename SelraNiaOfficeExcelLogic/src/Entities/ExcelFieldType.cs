namespace SelraNia.Office.Excel.Logic.Entities
{
    /// <summary>
    /// The data type of an exported column (ExcelField.DataType): the template field types, plus the
    /// item id column.
    /// </summary>
    public enum ExcelFieldType
    {
        DataTypeDate = 2,
        DataTypeFloat = 3,
        DataTypeSingleLookup = 5,
        DataTypeMultiLookup = 6,
        DataTypeUserListJson = 7,
        DataTypeItemId = 100
    }
}
