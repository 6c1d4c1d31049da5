// Stand-in for FPMXLClient.ReportManagement.FileOptionsManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class FileOptionsManager
    {
        public static void CloseBook(global::Microsoft.Office.Interop.Excel._Workbook workbook) { }
        public static dynamic GetOptionsFile(object book) => default;
        public static void LoadCurrentView(object arg0, object application, object file) { }
        public static void LoadValue(IFileOptions fileOptions, global::FPMXLClient.AutoConnection.SheetOptionType arg1, object sheetOptionValue) { }
    }
}
