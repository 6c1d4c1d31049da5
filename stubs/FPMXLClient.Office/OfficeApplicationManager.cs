// Stand-in for FPMXLClient.Office.OfficeApplicationManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class OfficeApplicationManager
    {
        public static string ActiveReportID { get; set; }
        public static IOfficeApplication CreateOfficeApplication(object appObject) => default;
        public static global::Microsoft.Office.Core.ICTPFactory CTPFactory { get; set; }
        public static object GetCurrentDocument() => default;
        public static object GetCurrentDocument(bool arg0) => default;
        public static dynamic GetExcelActiveWorkbook() => default;
        public static dynamic GetExcelApplication() => default;
        public static global::Microsoft.Office.Interop.PowerPoint._Application GetPowerPointApplication() => default;
        public static global::Microsoft.Office.Interop.Word._Application GetWordApplication() => default;
        public static dynamic SetSavedActiveDocument(object startOfficeFile, bool arg1) => default;
        public static global::Microsoft.Office.Interop.Excel._Application TryGetExcelApplication() => default;
        public static dynamic OfficeApplication { get; set; }
    }
}
