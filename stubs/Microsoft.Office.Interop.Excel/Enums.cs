// Stand-in for the Excel PIA's enumerations (Microsoft.Office.Interop.Excel), with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
    public enum Constants
    {
        xlAutomatic = -4105,
        xlNone = -4142,
        xlRight = -4152,
        xlTop = -4160,
        xlRTL = -5004
    }

    public enum XlSheetType
    {
        xlWorksheet = -4167
    }

    public enum XlSheetVisibility
    {
        xlSheetVisible = -1,
        xlSheetHidden = 0,
        xlSheetVeryHidden = 2
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3
    }

    public enum XlDVType
    {
        xlValidateList = 3
    }

    public enum XlDVAlertStyle
    {
        xlValidAlertStop = 1
    }

    public enum XlFormatConditionOperator
    {
        xlBetween = 1
    }

    public enum XlRangeValueDataType
    {
        xlRangeValueDefault = 10
    }

    public enum XlBordersIndex
    {
        xlDiagonalDown = 5,
        xlEdgeLeft = 7,
        xlEdgeTop = 8,
        xlEdgeBottom = 9,
        xlEdgeRight = 10,
        xlInsideVertical = 11,
        xlInsideHorizontal = 12
    }

    public enum XlLineStyle
    {
        xlContinuous = 1
    }

    public enum XlBorderWeight
    {
        xlThin = 2
    }

    public enum XlAutoFilterOperator
    {
        xlAnd = 1
    }
}
