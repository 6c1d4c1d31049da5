// Stand-in for FPMXLClient.ReportManagement.FileOptionsManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. Each open document
// (workbook, Word document, presentation) has its file options, kept while the document lives; they are kept in its
// hidden name (a Word document's variable, a presentation's tag) EPMFileOptions when saved, and read from it when first
// asked for (such as after the document is opened).
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class FileOptionsManager
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, FileOptions> Options = new System.Runtime.CompilerServices.ConditionalWeakTable<object, FileOptions>();
        public static void CloseBook(global::Microsoft.Office.Interop.Excel._Workbook workbook) { if (workbook != null) Options.Remove(workbook); }
        // A worksheet (the document of a sheet's container) stands for its workbook.
        public static dynamic GetOptionsFile(object book) => book == null ? new FileOptions() : Options.GetValue((book as global::Microsoft.Office.Interop.Excel._Worksheet)?.Parent ?? book, FileOptions.Of);
        // Locks again the context members that the workbook keeps.
        public static void LoadCurrentView(object arg0, object application, object file)
        {
            global::FPMXLClient.Connection.CurrentViewConteners.Load(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.File, arg0, application, file);
            global::FPMXLClient.Connection.CurrentViewConteners.Load(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Book, arg0, application, file);
        }
        public static void LoadValue(IFileOptions fileOptions, global::FPMXLClient.AutoConnection.SheetOptionType arg1, object sheetOptionValue)
        {
            var options = (FileOptions)fileOptions;
            if (arg1 == global::FPMXLClient.AutoConnection.SheetOptionType.WorkbookOptionRefreshOnOpen) options.RefreshOnOpen = Convert.ToBoolean(sheetOptionValue);
            if (arg1 == global::FPMXLClient.AutoConnection.SheetOptionType.WorkbookOptionClearDataOnSave) options.ClearDataOnSave = Convert.ToBoolean(sheetOptionValue);
        }
    }

    // The options of one document: none set until the user sets them (those the document keeps).
    public class FileOptions : IFileOptions
    {
        private const string KeptName = "EPMFileOptions";

        // The workbook, Word document or presentation; none for a copy (kept in memory only).
        private object _document;

        internal static FileOptions Of(object document)
        {
            var options = new FileOptions { _document = document as global::Microsoft.Office.Interop.Excel._Workbook
                ?? document as global::Microsoft.Office.Interop.Word._Document ?? (object)(document as global::Microsoft.Office.Interop.PowerPoint._Presentation) };
            foreach (var kept in KeptOptions.Texts(options._document, KeptName))
                KeptOptions.Read(options, kept.Value);
            return options;
        }

        public bool ClearDataOnSave { get; set; }
        public bool RefreshOnOpen { get; set; }
        public bool WorkbookProtected { get; set; }
        public string WorkbookPwd { get; set; }
        public void Save()
        {
            if (_document != null)
                KeptOptions.Keep(_document, KeptName, KeptOptions.Write(this, new FileOptions()));
        }
    }
}
