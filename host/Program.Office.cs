using System;
using System.Linq;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Host
{
    internal static partial class Program
    {
        // The active window of the host application (Excel, Word or PowerPoint).
        private static object ActiveWindow => (object)_app?.ActiveWindow ?? (object)_word?.ActiveWindow ?? _powerPoint?.ActiveWindow;

        // new, open <file>, save <file> when the host is Word or PowerPoint: documents or presentations, with their events; fields:
        // the active Word document's fields, as it shows them (their result, then their code).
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
                case "fields":
                    if (_word == null)
                        return false;
                    foreach (Word.Field field in _word.ActiveDocument.Fields)
                        Console.WriteLine(field.Result.Text + "\t" + field.Code.Text);
                    return true;
                default:
                    return false;
            }
        }

        // sheet <name>: a click on the sheet's tab (the sheet's Activate: SheetDeactivate and SheetActivate); without a name, the
        // sheets of the active workbook ('*' marks the active one). book <name>: a switch to another open workbook's window (the
        // workbook's Activate: WorkbookDeactivate, SheetDeactivate, WorkbookActivate and SheetActivate); without a name, the open
        // workbooks.
        private static bool RunSheetCommand(string command, string[] args)
        {
            if (command == "book")
                return ListOrActivate(_app.Workbooks.Cast<Excel._Workbook>().ToList(), _app.ActiveWorkbook, b => b.Name, b => b.Activate(),
                    () => _app.ActiveWorkbook.Name, args, "no workbook '{0}' is open");
            if (command != "sheet")
                return false;
            var book = _app.ActiveWorkbook ?? throw new InvalidOperationException("no workbook is open");
            return ListOrActivate(book.Worksheets.Cast<Excel._Worksheet>().ToList(), (Excel._Worksheet)book.ActiveSheet, s => s.Name, s => s.Activate(),
                () => ((Excel._Worksheet)book.ActiveSheet).Name, args, "no sheet '{0}' in " + book.Name);
        }

        // Without a name, the items ('*' marks the active one); else activates the item of that name and prints the active one's.
        private static bool ListOrActivate<T>(System.Collections.Generic.List<T> items, T active, Func<T, string> name, Action<T> activate,
            Func<string> activeName, string[] args, string missing) where T : class
        {
            if (args.Length == 0)
                foreach (var each in items)
                    Console.WriteLine((each == active ? "*" : "") + name(each));
            else
            {
                activate(items.FirstOrDefault(i => string.Equals(name(i), args[0], StringComparison.OrdinalIgnoreCase))
                    ?? throw new ArgumentException(string.Format(missing, args[0])));
                Console.WriteLine(activeName());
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
