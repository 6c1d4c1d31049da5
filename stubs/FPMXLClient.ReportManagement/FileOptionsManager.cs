// Stand-in for FPMXLClient.ReportManagement.FileOptionsManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. Each open document
// (workbook, Word document, presentation) has its file options, kept while the document lives; a workbook's are kept
// in its hidden name EPMFileOptions when saved, and read from it when first asked for (such as after the book is opened).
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

    // The options of one document: none set until the user sets them (a workbook: those it keeps).
    public class FileOptions : IFileOptions
    {
        private const string KeptName = "EPMFileOptions";

        private global::Microsoft.Office.Interop.Excel._Workbook _book;

        internal static FileOptions Of(object document)
        {
            var options = new FileOptions { _book = document as global::Microsoft.Office.Interop.Excel._Workbook };
            foreach (var kept in KeptOptions.Texts(options._book, KeptName))
                KeptOptions.Read(options, kept.Value);
            return options;
        }

        public bool ClearDataOnSave { get; set; }
        public bool RefreshOnOpen { get; set; }
        public bool WorkbookProtected { get; set; }
        public string WorkbookPwd { get; set; }
        public void Save()
        {
            if (_book != null)
                KeptOptions.Keep(_book, KeptName, KeptOptions.Write(this, new FileOptions()));
        }
    }
}
