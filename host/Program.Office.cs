using System;
using System.Linq;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Host
{
    internal static partial class Program
    {
        // The active window of the host application (Excel, Word or PowerPoint).
        private static object ActiveWindow => (object)_app?.ActiveWindow ?? (object)_word?.ActiveWindow ?? _powerPoint?.ActiveWindow;

        // new, open <file>, save <file> when the host is Word or PowerPoint: documents or presentations, with their events.
        private static bool RunDocumentCommand(string command, string[] args)
        {
            object missing = Missing.Value, file = args.FirstOrDefault();
            switch (command)
            {
                case "new":
                    Console.WriteLine(_word != null ? _word.Documents.Add(ref missing, ref missing, ref missing, ref missing).Name : _powerPoint.Presentations.Add().Name);
                    return true;
                case "open":
                    Console.WriteLine(_word != null
                        ? _word.Documents.Open(ref file, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing).FullName
                        : _powerPoint.Presentations.Open(args[0]).FullName);
                    return true;
                case "save":
                    if (_word != null)
                        _word.ActiveDocument.SaveAs(ref file);
                    else
                        _powerPoint.ActivePresentation.SaveAs(args[0]);
                    Console.WriteLine(_word != null ? _word.ActiveDocument.FullName : _powerPoint.ActivePresentation.FullName);
                    return true;
                default:
                    return false;
            }
        }

        // sheet <name>: a click on the sheet's tab (the sheet's Activate: SheetDeactivate and SheetActivate); without a name, the
        // sheets of the active workbook ('*' marks the active one).
        private static bool RunSheetCommand(string command, string[] args)
        {
            if (command != "sheet")
                return false;
            var book = _app.ActiveWorkbook ?? throw new InvalidOperationException("no workbook is open");
            if (args.Length == 0)
                foreach (Excel._Worksheet each in book.Worksheets)
                    Console.WriteLine((each == book.ActiveSheet ? "*" : "") + each.Name);
            else
            {
                var sheet = book.Worksheets.Cast<Excel._Worksheet>().FirstOrDefault(s => string.Equals(s.Name, args[0], StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException($"no sheet '{args[0]}' in {book.Name}");
                sheet.Activate();
                Console.WriteLine(((Excel._Worksheet)book.ActiveSheet).Name);
            }
            return true;
        }

        private static void Quit()
        {
            object missing = Missing.Value;
            if (_word != null)
                _word.Quit(ref missing, ref missing, ref missing);
            else if (_powerPoint != null)
                _powerPoint.Quit();
            else
                _app.Quit();
        }
    }
}
