// Stand-in for FPMXLClient.Office.ExcelOfficeFile, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. OpenWorkbook opens the file
// in the Excel application it is given.
using System;

namespace FPMXLClient.Office
{
    public partial class ExcelOfficeFile
    {
        public ExcelOfficeFile(object workbook) { _workbook = workbook as global::Microsoft.Office.Interop.Excel._Workbook; }
        public void CreateTaskPaneIfRequired() { }
        public TItem LoadPersisted<TItem>(string arg0) => default;
        public static global::Microsoft.Office.Interop.Excel.Workbook OpenWorkbook(object arg0, string filePath) => ((global::Microsoft.Office.Interop.Excel._Application)arg0).Workbooks.Open(filePath);
        public static global::Microsoft.Office.Interop.Excel.Workbook OpenWorkbook(global::Microsoft.Office.Interop.Excel._Application excelApplication, object documentUrl, bool arg2) => excelApplication.Workbooks.Open(Convert.ToString(documentUrl));
    }
}
