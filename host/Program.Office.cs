using System;
using System.Globalization;
using Microsoft.Office.Core;
using System.Linq;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Host
{
    internal static partial class Program
    {
        // The active window of the host application (Excel, Word or PowerPoint).
        private static object ActiveWindow => (object)_app?.ActiveWindow ?? (object)_word?.ActiveWindow ?? _powerPoint?.ActiveWindow;

        // new, open <file>, save <file>, close when the host is Word or PowerPoint: documents or presentations, with their events (a new
        // presentation has a first slide, as PowerPoint's own has); fields: the active Word document's fields, as it shows them
        // (their result, then their code), or the shapes of the active presentation (their text, then their name: a token's
        // code); select <n>: selects the n-th of them (0: the end of the document, after its fields; no shape); text <words>:
        // a text box of plain text on the presentation's last slide.
        private static bool RunDocumentCommand(string command, string[] args)
        {
            object missing = Missing.Value, file = args.FirstOrDefault();
            switch (command)
            {
                case "new":
                    if (_word != null)
                        Console.WriteLine(_word.Documents.Add(ref missing, ref missing, ref missing, ref missing).Name);
                    else
                    {
                        var presentation = _powerPoint.Presentations.Add();
                        presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                        Console.WriteLine(presentation.Name);
                    }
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
                case "close":
                    if (_word != null)
                    {
                        object save = false;
                        _word.ActiveDocument.Close(ref save, ref missing, ref missing);
                    }
                    else
                        _powerPoint.ActivePresentation.Close();
                    return true;
                case "fields":
                    foreach (var token in Tokens())
                        Console.WriteLine(token.Item1 + "\t" + token.Item2);
                    return true;
                case "select":
                    Select(int.Parse(args[0], CultureInfo.InvariantCulture));
                    return true;
                case "text":
                    if (_powerPoint == null)
                        return false;
                    var slides = _powerPoint.ActivePresentation.Slides;
                    slides[slides.Count].Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 20).TextFrame.TextRange.Text = string.Join(" ", args);
                    return true;
                default:
                    return false;
            }
        }

        // The fields of the active Word document or the shapes of the active presentation: their text and their code.
        private static System.Collections.Generic.List<Tuple<string, string>> Tokens() => _word != null
            ? _word.ActiveDocument.Fields.Cast<Word.Field>().Select(f => Tuple.Create(f.Result.Text, f.Code.Text)).ToList()
            : Shapes().Select(s => Tuple.Create(s.TextFrame.TextRange.Text, s.Name)).ToList();

        private static System.Collections.Generic.IEnumerable<PowerPoint.Shape> Shapes() =>
            _powerPoint.ActivePresentation.Slides.Cast<PowerPoint.Slide>().SelectMany(s => s.Shapes.Cast<PowerPoint.Shape>());

        // Selects the n-th field or shape (0: the end of the Word document, after its fields). PowerPoint raises
        // WindowSelectionChange; Word raises none, and the add-in watches the selection with a timer: its ticks run here.
        private static void Select(int n)
        {
            if (n < 0 || n > Tokens().Count || (n == 0 && _word == null))
                throw new ArgumentException($"no field or shape {n}: there are {Tokens().Count}");
            if (_powerPoint != null)
            {
                Shapes().ElementAt(n - 1).Select();
                return;
            }
            var fields = _word.ActiveDocument.Fields.Cast<Word.Field>().ToList();
            if (n > 0)
                fields[n - 1].Result.Select();
            else
                _word.Selection.Start = _word.Selection.End = fields.Select(f => f.Result.End + 1).DefaultIfEmpty(0).Max();
            for (var until = DateTime.Now.AddSeconds(0.6); DateTime.Now < until; System.Threading.Thread.Sleep(20))
                System.Windows.Forms.Application.DoEvents();
        }

        // sheet <name>: a click on the sheet's tab (the sheet's Activate: SheetDeactivate and SheetActivate); sheet <name> <name>…:
        // the first sheet selected alone and activated, then a Ctrl-click on each further tab (Select with Replace False): the
        // tabs selected as a group, which it prints; without a name, the sheets of the active workbook ('*' marks the active
        // one, '+' another selected one). book <name>: a switch to another open workbook's window (the
        // workbook's Activate: WorkbookDeactivate, SheetDeactivate, WorkbookActivate and SheetActivate); without a name, the open
        // workbooks. newsheet: a click on the new-sheet tab (a sheet after the last one, which becomes the active one). clickshape <name>:
        // a click on a shape of the active sheet (its macro runs).
        private static bool RunSheetCommand(string command, string[] args)
        {
            if (command == "clickshape")
            {
                var shapes = ((Excel.Worksheet)_app.ActiveSheet).Shapes;
                Console.WriteLine(Show(_app.ClickShape(shapes.Item(args[0]))));
                return true;
            }
            if (command == "newsheet")
            {
                var workbook = _app.ActiveWorkbook ?? throw new InvalidOperationException("no workbook is open");
                Console.WriteLine(((Excel._Worksheet)workbook.Worksheets.Add(After: workbook.Worksheets[workbook.Worksheets.Count])).Name);
                return true;
            }
            if (command == "book")
                return ListOrActivate(_app.Workbooks.Cast<Excel._Workbook>().ToList(), _app.ActiveWorkbook, b => b.Name, b => b.Activate(),
                    () => _app.ActiveWorkbook.Name, args, "no workbook '{0}' is open");
            if (command != "sheet")
                return false;
            var book = _app.ActiveWorkbook ?? throw new InvalidOperationException("no workbook is open");
            var selected = book.Windows[1].SelectedSheets.Cast<Excel._Worksheet>().ToList();
            if (args.Length < 2)
                return ListOrActivate(book.Worksheets.Cast<Excel._Worksheet>().ToList(), (Excel._Worksheet)book.ActiveSheet,
                    s => (args.Length == 0 && s != book.ActiveSheet && selected.Contains(s) ? "+" : "") + s.Name, s => s.Activate(),
                    () => ((Excel._Worksheet)book.ActiveSheet).Name, args, "no sheet '{0}' in " + book.Name);
            var group = args.Select(name => book.Worksheets.Cast<Excel._Worksheet>().FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException($"no sheet '{name}' in {book.Name}")).ToList();
            group[0].Select();
            foreach (var sheet in group.Skip(1))
                sheet.Select(false);
            Console.WriteLine(string.Join(" ", book.Windows[1].SelectedSheets.Cast<Excel._Worksheet>().Select(s => s.Name)));
            return true;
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
