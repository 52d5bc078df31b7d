namespace SelraNia.Office.Excel.Logic.Entities
{
    /// <summary>
    /// The keys (row 1) of the exported system columns that hold users.
    /// </summary>
    public static class ColumnNameEnum
    {
        public const string TO = "TO";
        public const string CC = "CC";
    }
}
