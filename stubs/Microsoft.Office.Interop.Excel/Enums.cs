// Stand-in for the enumerations of the Excel type library (Microsoft.Office.Interop.Excel) that src/ uses;
// the values are Excel's own.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlApplicationInternational { xlDecimalSeparator = 3, xlThousandsSeparator = 4, xlListSeparator = 5 }
    public enum XlAutoFillType { xlFillDefault = 0, xlFillCopy = 1, xlFillSeries = 2, xlFillFormats = 3, xlFillValues = 4 }
    public enum XlBuiltInDialog { xlDialogFunctionWizard = 450 }
    public enum XlCalculation { xlCalculationAutomatic = -4105, xlCalculationManual = -4135, xlCalculationSemiautomatic = 2 }
    public enum XlCellType { xlCellTypeConstants = 2, xlCellTypeBlanks = 4, xlCellTypeLastCell = 11, xlCellTypeVisible = 12, xlCellTypeFormulas = -4123 }
    public enum XlSpecialCellsValue { xlNumbers = 1, xlTextValues = 2, xlLogical = 4, xlErrors = 16 }
    /// <summary>
    /// Only some of Excel's chart types are listed; a number of another type cast to this enum
    /// still holds, but it has no name here.
    /// </summary>
    public enum XlChartType
    {
        xlColumnClustered = 51, xlColumnStacked = 52, xlColumnStacked100 = 53, xl3DColumnClustered = 54,
        xlPyramidCol = 102, xl3DColumn = -4100, xlLine = 4, xl3DLine = -4101, xlPie = 5, xl3DPie = -4102,
        xlArea = 1, xl3DArea = -4098, xlDoughnut = -4120, xlRadar = -4151, xlXYScatter = -4169
    }
    public enum XlCutCopyMode { xlCopy = 1, xlCut = 2 }
    public enum XlFindLookIn { xlFormulas = -4123, xlComments = -4144, xlValues = -4163 }
    public enum XlLookAt { xlWhole = 1, xlPart = 2 }
    public enum XlSearchOrder { xlByRows = 1, xlByColumns = 2 }
    public enum XlSearchDirection { xlNext = 1, xlPrevious = 2 }
    public enum XlInsertShiftDirection { xlShiftToRight = -4161, xlShiftDown = -4121 }
    public enum XlPasteType { xlPasteAll = -4104, xlPasteFormulas = -4123, xlPasteValues = -4163, xlPasteFormats = -4122 }
    public enum XlPasteSpecialOperation { xlPasteSpecialOperationNone = -4142, xlPasteSpecialOperationAdd = 2 }
    public enum XlPlacement { xlMoveAndSize = 1, xlMove = 2, xlFreeFloating = 3 }
    public enum XlReferenceStyle { xlR1C1 = -4150, xlA1 = 1 }
    public enum XlRowCol { xlRows = 1, xlColumns = 2 }
    public enum XlSheetVisibility { xlSheetVisible = -1, xlSheetHidden = 0, xlSheetVeryHidden = 2 }
    public enum XlSheetType { xlWorksheet = -4167, xlChart = -4109 }
    public enum XlFileFormat { xlOpenXMLWorkbook = 51, xlOpenXMLWorkbookMacroEnabled = 52, xlWorkbookDefault = 51 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }
}
