// Stand-in for FPMXLClient.DataManager.DataManagerHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. New transformation and conversion
// files start from the blank ones the server keeps under these names, copied into the local Data Manager folder.
using System;

namespace FPMXLClient.DataManager
{
    public partial class DataManagerHelper
    {
        // The local folder of the Data Manager files of a team and sub-module (made when missing).
        public static string GetFileRootFolder(string teamId, global::FPMXLClient.Common.BPC10SubModule moduleType) =>
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(global::FPMXLClient.Office.FilesManagementHelper.LocalAppInfoRootPath, "DataManager", teamId ?? string.Empty, moduleType.ToString())).FullName;
        public static bool IsConversionFileNew(global::Microsoft.Office.Interop.Excel._Workbook wb, bool arg1) => default;
        public static bool IsConversionWorkbook(global::Microsoft.Office.Interop.Excel._Workbook workbook) => default;
        public static bool IsTransformationFileNew(global::Microsoft.Office.Interop.Excel._Workbook wb, bool arg1) => default;
        public static bool IsTransformationWorkbook(global::Microsoft.Office.Interop.Excel._Workbook workbook) => default;
        public static string NewConversionFileName { get; set; } = "NewConversion.xlsx";
        public static string NewTransformationFileName { get; set; } = "NewTransformation.xlsx";
        public static void OpenDataManagerFile(object fileName, object subFolder, object selectedTeam, object conversion, out bool isServerFile) { isServerFile = default; }
        public static void SaveWorkbookOnDisk(global::Microsoft.Office.Interop.Excel._Workbook wb, global::FPMXLClient.Common.BPC10Team fileTeam, string fileName, object subFolder, object conversion, out string fileNameWithExtension) { fileNameWithExtension = default; }
        public static void SendDataManagerFile(string fileNameWithExtension, global::FPMXLClient.Common.BPC10Team fileTeam, string fileName, object conversion) { }
        public static void SendXMLDataManagerFile(string fileNameWithExtension, global::FPMXLClient.Common.BPC10Team fileTeam, string uniqueId, string fileName, object conversion) { }
    }
}
