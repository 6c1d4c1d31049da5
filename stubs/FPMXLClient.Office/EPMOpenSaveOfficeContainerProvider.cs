// Stand-in for FPMXLClient.Office.EPMOpenSaveOfficeContainerProvider, part of a library of the product that the repository does not hold:
// what the files management opens and saves through (OpenSaveContainer): a local copy of a document is opened in Excel,
// the active workbook is saved to a local path; documents saved to the server's root go to its Document folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace FPMXLClient.Office
{
    public partial class EPMOpenSaveOfficeContainerProvider
    {
        public static bool HasSavedchanged { get; set; }
        public static bool NewOfficeDocumentCreated { get; set; }
        public static bool OfficeDocumentOpened { get; set; }
        public static dynamic LastOpenedOfficeFile { get; set; }
        public static dynamic OpenSaveContainer { get; set; } = new ExcelOpenSaveContainer();

        public class ExcelOpenSaveContainer
        {
            public global::FPMXLClient.Common.BPC10SubModule TemplateLibrarySubModule => global::FPMXLClient.Common.BPC10SubModule.Document;

            public IOfficeFile OpenLocalFile(string path) => OpenLocalFile(path, true);
            public IOfficeFile OpenLocalFile(string path, bool activate) => OpenLocalFile(path, activate, false);
            public IOfficeFile OpenLocalFile(string path, bool activate, bool isMyFolder)
            {
                var workbook = OfficeApplicationManager.GetExcelApplication().Workbooks.Open(path);
                if (activate)
                    workbook.Activate();
                OfficeDocumentOpened = true;
                return new ExcelOfficeFile(workbook);
            }
            public IOfficeFile OpenLocalFile(string path, bool activate, bool isMyFolder, ref List<string> warnings) => OpenLocalFile(path, activate, isMyFolder);

            // Saves the active workbook under that path (.xlsx when it names no extension) and answers the path saved to.
            public void SaveFileLocally(ref string fileName)
            {
                if (string.IsNullOrEmpty(Path.GetExtension(fileName)))
                    fileName += ".xlsx";
                OfficeApplicationManager.GetExcelApplication().ActiveWorkbook.SaveAs(fileName);
                HasSavedchanged = true;
            }
        }
    }
}
