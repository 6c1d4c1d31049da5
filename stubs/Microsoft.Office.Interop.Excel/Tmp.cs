// Stand-in for the Microsoft.Office.Interop.Excel type library (first pass)
namespace Microsoft.Office.Interop.Excel {
public interface _Application {}
public interface _Workbook {}
public interface _Worksheet {}
public interface _Chart {}
public class Application {}
public class Workbook {}
public class Workbooks {}
public class Worksheet {}
public class Range {}
public class Chart {}
public class ChartObject {}
public class ChartObjects {}
public class Comment {}
public class OLEObject {}
public class OLEObjects {}
public class Series {}
public class SeriesCollection {}
public class Shape {}
public class Sheets {}
public enum XlBuiltInDialog {
        xlDialogFunctionWizard,
    }
pub,
        xlListSeparator,
    lic enum XlApplicationIntern,
        xlCalculationAutomatic,
    ational {}
publ,
        xlColumnClustered,
        xlPyramidCol,
        xlArea,
        xlLine,
        xlPie,
        xl3DArea,
        xl3DColumn,
        xl3DLine,
        xl3DPie,
        xlDoughnut,
        xlRadar,
        xlXYScatter,
    ic enum XlAutoFillType {
        xlFillValues,
    }
public enum X,
        xlShiftDown,
        xlShiftToRight,
    lCalculation,
        xlPasteSpecialOperationNone,
     {}
public enum XlCellType,
        xlPasteFormats,
    {
        x,
        xlRows,
        xlColumns,
    lCellTypeConstants,
        xlFormulas,
    ,
        xlCellTypeFormulas,
        xlPart,
      xlCellTypeBlanks,
    }
public enum XlChartType {}
public enum XlFindLookIn {
        xlMoveAndSize,
    }
public enum XlInsertShiftDirection {}
public enum XlLookAt {}
public enum XlPasteSpecia,
        xlPrevious,
    lOperation,
        xlA1,
        xlByColumns,
      {}
public enum XlPasteType {}
public enum XlPlacement {}
public enum XlReferenceStyle {}
public enum XlRowCol {}
public,
        xlTextValues,
        xlNumbers,
    enum XlSearchDirection {}
public enum XlSearchOrder {}
public enum XlSpecialCellsValue {}
}
