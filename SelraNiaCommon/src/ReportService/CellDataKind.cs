namespace SelraNia.Common.ReportService
{
    public enum CellDataKind
    {
        None,
        //Used for additional cell info
        //If status field with render pictures, used to state its values.
        Overdue
    }
}
