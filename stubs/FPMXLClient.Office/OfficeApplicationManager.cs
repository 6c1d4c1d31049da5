// Stand-in for FPMXLClient.Office.OfficeApplicationManager, part of a library of the product that the repository does not hold.
// It keeps the host application handed to it at OnConnection (through GlobalItems.SetOfficeApplication) and the office
// application made around it (Excel, Word or PowerPoint); the host objects it hands out are the host's own.
using System;
using Xl = global::Microsoft.Office.Interop.Excel;
using Wd = global::Microsoft.Office.Interop.Word;
using Pp = global::Microsoft.Office.Interop.PowerPoint;

namespace FPMXLClient.Office
{
    public partial class OfficeApplicationManager
    {
        public static string ActiveReportID { get; set; }
        public static global::Microsoft.Office.Core.ICTPFactory CTPFactory { get; set; }
        public static IOfficeApplication OfficeApplication { get; set; }

        // The host application object (Excel, Word or PowerPoint) that OnConnection received.
        public static object HostApplication { get; private set; }

        public static IOfficeApplication CreateOfficeApplication(object appObject)
        {
            IOfficeApplication created;
            switch (appObject)
            {
                case Xl._Application excel: created = new ExcelApplication(excel); break;
                case Wd._Application word: created = new WordApplication(word); break;
                case Pp._Application powerPoint: created = new PowerPointApplication(powerPoint); break;
                default: throw new NotAValidOfficeApplicationException(appObject == null ? "No host application" : appObject.GetType().FullName);
            }
            HostApplication = appObject;
            OfficeApplication = created;
            return created;
        }

        // The active sheet (Excel), document (Word) or presentation (PowerPoint) of the host.
        public static object GetCurrentDocument() => GetCurrentDocument(false);

        public static object GetCurrentDocument(bool arg0)
        {
            switch (HostApplication)
            {
                case Xl._Application excel: return excel.ActiveWorkbook == null ? null : excel.ActiveSheet;
                case Wd._Application word: return word.ActiveDocument;
                case Pp._Application powerPoint: return powerPoint.ActivePresentation;
                default: return null;
            }
        }

        public static Xl.Application GetExcelApplication() => HostApplication as Xl.Application;
        public static dynamic GetExcelActiveWorkbook() => (HostApplication as Xl._Application)?.ActiveWorkbook;
        public static Xl._Application TryGetExcelApplication() => HostApplication as Xl._Application;
        public static Wd._Application GetWordApplication() => HostApplication as Wd._Application;
        public static Pp._Application GetPowerPointApplication() => HostApplication as Pp._Application;

        // Sets the saved flag of the file's document and tells whether that changed it.
        public static bool SetSavedActiveDocument(IOfficeFile startOfficeFile, bool saved)
        {
            switch (startOfficeFile?.OfficeObject)
            {
                case Xl._Workbook book:
                    bool wasSaved = book.Saved;
                    book.Saved = saved;
                    return wasSaved != saved;
                case Wd._Document document:
                    bool docWasSaved = document.Saved;
                    document.Saved = saved;
                    return docWasSaved != saved;
                case Pp._Presentation presentation:
                    var flag = saved ? global::Microsoft.Office.Core.MsoTriState.msoTrue : global::Microsoft.Office.Core.MsoTriState.msoFalse;
                    bool changed = presentation.Saved != flag;
                    presentation.Saved = flag;
                    return changed;
                default:
                    return false;
            }
        }
    }
}
