// Stand-in for FPMXLClient.DataManager.DataManagerHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager
{
    public partial class DataManagerHelper
    {
        public static dynamic GetFileRootFolder(string empty, global::FPMXLClient.Common.BPC10SubModule moduleType) => default;
        public static bool IsConversionFileNew(global::Microsoft.Office.Interop.Excel._Workbook wb, bool arg1) => default;
        public static bool IsConversionWorkbook(global::Microsoft.Office.Interop.Excel._Workbook workbook) => default;
        public static bool IsTransformationFileNew(global::Microsoft.Office.Interop.Excel._Workbook wb, bool arg1) => default;
        public static bool IsTransformationWorkbook(global::Microsoft.Office.Interop.Excel._Workbook workbook) => default;
        public static string NewConversionFileName { get; set; }
        public static string NewTransformationFileName { get; set; }
        public static void OpenDataManagerFile(object fileName, object subFolder, object selectedTeam, object conversion, out bool isServerFile) { isServerFile = default; }
        public static void SaveWorkbookOnDisk(global::Microsoft.Office.Interop.Excel._Workbook wb, global::FPMXLClient.Common.BPC10Team fileTeam, string fileName, object subFolder, object conversion, out string fileNameWithExtension) { fileNameWithExtension = default; }
        public static void SendDataManagerFile(string fileNameWithExtension, global::FPMXLClient.Common.BPC10Team fileTeam, string fileName, object conversion) { }
        public static void SendXMLDataManagerFile(string fileNameWithExtension, global::FPMXLClient.Common.BPC10Team fileTeam, string uniqueId, string fileName, object conversion) { }
    }
}
