// Stand-in for _Application / Application, AppEvents_Event and Workbooks of the Excel type library
// (Microsoft.Office.Interop.Excel): an in-memory Excel that raises the application events when what they
// report happens through it (EnableEvents = false silences them, as in Excel).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_NewWorkbookEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookDeactivateEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
    public delegate void AppEvents_WorkbookBeforeSaveEventHandler(Workbook Wb, bool SaveAsUI, ref bool Cancel);
    public delegate void AppEvents_WorkbookAfterSaveEventHandler(Workbook Wb, bool Success);
    public delegate void AppEvents_WorkbookNewSheetEventHandler(Workbook Wb, object Sh);
    public delegate void AppEvents_SheetActivateEventHandler(object Sh);
    public delegate void AppEvents_SheetDeactivateEventHandler(object Sh);
    public delegate void AppEvents_SheetChangeEventHandler(object Sh, Range Target);
    public delegate void AppEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);
    public delegate void AppEvents_SheetBeforeDoubleClickEventHandler(object Sh, Range Target, ref bool Cancel);
    public delegate void AppEvents_SheetBeforeRightClickEventHandler(object Sh, Range Target, ref bool Cancel);
    public delegate void AppEvents_SheetCalculateEventHandler(object Sh);
    public delegate void AppEvents_AfterCalculateEventHandler();

    public interface AppEvents_Event
    {
        event AppEvents_NewWorkbookEventHandler NewWorkbook;
        event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
        event AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;
        event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
        event AppEvents_WorkbookAfterSaveEventHandler WorkbookAfterSave;
        event AppEvents_WorkbookNewSheetEventHandler WorkbookNewSheet;
        event AppEvents_SheetActivateEventHandler SheetActivate;
        event AppEvents_SheetDeactivateEventHandler SheetDeactivate;
        event AppEvents_SheetChangeEventHandler SheetChange;
        event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        event AppEvents_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClick;
        event AppEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;
        event AppEvents_SheetCalculateEventHandler SheetCalculate;
        event AppEvents_AfterCalculateEventHandler AfterCalculate;
    }

    public partial class _Application
    {
        internal _Application() { Workbooks = new Workbooks((Application)this); }

        public Workbooks Workbooks { get; }
        public Application Application => (Application)this;
        public object Parent => this;
        public string Name => "Microsoft Excel";
        // The version Excel answers: the one the stand-ins follow, unless the host plays an older Excel (11.0 is Excel 2003).
        public string Version { get; set; } = "16.0";
        public Workbook ActiveWorkbook => Workbooks.Active;
        public object ActiveSheet => ActiveWorkbook?.ActiveSheetObject;
        public Window ActiveWindow => ActiveWorkbook?.Windows[1];
        public Range ActiveCell => (ActiveSheet as Worksheet) is Worksheet ws ? ws.ActiveCellRange ?? ws.get_Range("A1") : null;
        public object Selection => (ActiveSheet as Worksheet) is Worksheet ws ? ws.Selection ?? ws.get_Range("A1") : null;
        public Sheets Sheets => ActiveWorkbook?.Sheets;
        public Sheets Worksheets => ActiveWorkbook?.Sheets;
        public Range Cells => (ActiveSheet as Worksheet)?.Cells;
        public RangeIndexer Range => new RangeIndexer((c1, c2) => ((Worksheet)ActiveSheet).get_Range(c1, c2));
        public Range get_Range(object Cell1, object Cell2 = null) => ((Worksheet)ActiveSheet).get_Range(Cell1, Cell2);

        public bool DisplayAlerts { get; set; } = true;
        public bool EnableEvents { get; set; } = true;
        public bool ScreenUpdating { get; set; } = true;
        public bool Interactive { get; set; } = true;
        public bool Visible { get; set; }
        public bool UserControl { get; set; }
        public object StatusBar { get; set; } = false;
        public object Cursor { get; set; }
        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;
        public object CutCopyMode { get => _cutCopyMode; set { _cutCopyMode = value; if (value is bool b && !b) ClipboardRange = null; } }
        object _cutCopyMode = false;
        internal Range ClipboardRange;
        public MultiThreadedCalculation MultiThreadedCalculation { get; } = new MultiThreadedCalculation();
        public Dialogs Dialogs { get; } = new Dialogs();
        /// <summary>
        /// This starts empty in this stub, whereas Excel lists the COM add-ins installed on the
        /// machine. A COMAddIn built with this collection as its owner joins it.
        /// </summary>
        public COMAddIns COMAddIns { get; } = new COMAddIns();
        public CommandBars CommandBars => _commandBars ?? (_commandBars = new CommandBars(this));
        CommandBars _commandBars;

        // Caller is the cell whose formula is being calculated (Caller[Index] reads the same), else the name of the shape whose
        // macro runs (ClickShape); null outside both.
        public dynamic Caller => (object)_callingCell ?? _callingShape;
        public object get_Caller(object Index = null) => Caller;

        // The in-memory Excel loads no XLL and shows no input box (InputBox answers False, as Excel does when the box is
        // cancelled); its undo list is the last edit of cells made outside the event handlers (what it replaced), which
        // Undo puts back. Hwnd is the handle of the main window that the host gives it (0: none).
        public int Hwnd { get; set; }
        public object RegisterXLL(string Filename) => false;
        public void Undo()
        {
            var sheet = _undoSheet;
            var cells = _undoCells;
            _undoCells = null;
            if (cells == null || cells.Count == 0) return;
            foreach (var cell in cells) sheet.Restore(cell.Key.Key, cell.Key.Value, cell.Value);
            sheet.Changed(new Range(sheet, cells.Min(c => c.Key.Key), cells.Min(c => c.Key.Value), cells.Max(c => c.Key.Key), cells.Max(c => c.Key.Value)));
        }
        internal void KeepForUndo(Worksheet sheet, IEnumerable<KeyValuePair<int, int>> cells)
        {
            if (_changing > 0) return;
            _undoSheet = sheet;
            _undoCells = cells.Take(10000).Select(p => new KeyValuePair<KeyValuePair<int, int>, CellData>(p, sheet.Peek(p.Key, p.Value)?.Clone())).ToList();
        }
        Worksheet _undoSheet;
        List<KeyValuePair<KeyValuePair<int, int>, CellData>> _undoCells;
        internal int _changing;
        public object InputBox(string Prompt, object Title = null, object Default = null, object Left = null, object Top = null,
            object HelpFile = null, object HelpContextID = null, object Type = null) => false;

        /// <summary>
        /// Only the list, decimal and thousands separators are answered, read from the process's
        /// current culture. Every other index gives null in this stub, unlike Excel, which answers
        /// each XlApplicationInternational value from its own settings.
        /// </summary>
        public object get_International(object Index = null)
        {
            var culture = CultureInfo.CurrentCulture;
            switch ((XlApplicationInternational)Convert.ToInt32(Index))
            {
                case XlApplicationInternational.xlListSeparator: return culture.TextInfo.ListSeparator;
                case XlApplicationInternational.xlDecimalSeparator: return culture.NumberFormat.NumberDecimalSeparator;
                case XlApplicationInternational.xlThousandsSeparator: return culture.NumberFormat.NumberGroupSeparator;
                default: return null;
            }
        }

        // No keyboard is attached to the in-memory Excel: the keys go nowhere.
        public void SendKeys(object Keys, object Wait = null) { }

        // As a double-click on the active cell: SheetBeforeDoubleClick with its Cancel flag; not cancelled, Excel would
        // edit the cell in place, which the in-memory Excel has no screen for.
        public void DoubleClick()
        {
            if (ActiveSheet is Worksheet sheet) ((Application)this).OnSheetBeforeDoubleClick(sheet, ActiveCell);
        }

        public void Quit()
        {
            // Quit here only closes the workbooks, passing false to each Close, and the
            // application object stays usable. In Excel, Quit ends the application and, unless
            // DisplayAlerts is False, first asks about unsaved workbooks.
            foreach (var book in Workbooks.Cast<Workbook>().ToList()) book.Close(false);
        }

        public void Calculate()
        {
            foreach (Workbook book in Workbooks)
                foreach (object sheet in book.Sheets) { (sheet as _Worksheet)?.Compute(); OnSheetCalculate(sheet); }
            if (EnableEvents) ((Application)this).RaiseAfterCalculate();
        }

        public Range Union(Range Arg1, Range Arg2, params object[] more)
        {
            var all = new[] { Arg1, Arg2 }.Concat((more ?? new object[0]).OfType<Range>()).Where(r => r != null).ToList();
            if (all.Select(r => r.Sheet).Distinct().Count() > 1) throw new System.Runtime.InteropServices.COMException("Method 'Union' of object '_Application' failed", unchecked((int)0x800A03EC));
            return new Range(all[0].Sheet, all.SelectMany(r => r.AreaList));
        }

        // Intersect answers null when the ranges have no cell in common, as Excel does.
        public Range Intersect(Range Arg1, Range Arg2, params object[] more)
        {
            var all = new[] { Arg1, Arg2 }.Concat((more ?? new object[0]).OfType<Range>()).ToList();
            // Ranges on different sheets give null in this stub, where Excel raises a run-time
            // error for them.
            if (all.Any(r => r == null) || all.Select(r => r.Sheet).Distinct().Count() > 1) return null;
            IEnumerable<Area> current = all[0].AreaList;
            foreach (var next in all.Skip(1))
                current = current.SelectMany(a => next.AreaList.Where(b => Microsoft.Office.Interop.Excel.Range.Overlap(a, b))
                    .Select(b => new Area(Math.Max(a.Row1, b.Row1), Math.Max(a.Col1, b.Col1), Math.Min(a.Row2, b.Row2), Math.Min(a.Col2, b.Col2)))).ToList();
            var list = current.ToList();
            return list.Count == 0 ? null : new Range(all[0].Sheet, list);
        }

        // ---- events: raised by the stand-in's own objects ----
        internal virtual void OnNewWorkbook(Workbook wb) { }
        internal virtual void OnWorkbookOpen(Workbook wb) { }
        internal virtual void OnWorkbookActivate(Workbook wb) { }
        internal virtual void OnWorkbookDeactivate(Workbook wb) { }
        internal virtual void OnWorkbookBeforeClose(Workbook wb, ref bool cancel) { }
        internal virtual void OnWorkbookBeforeSave(Workbook wb, bool saveAsUI, ref bool cancel) { }
        internal virtual void OnWorkbookAfterSave(Workbook wb, bool success) { }
        internal virtual void OnWorkbookNewSheet(Workbook wb, object sheet) { }
        internal virtual void OnSheetActivate(object sheet) { }
        internal virtual void OnSheetDeactivate(object sheet) { }
        internal virtual void OnSheetChange(object sheet, Range target) { }
        internal virtual void OnSheetSelectionChange(object sheet, Range target) { }
        internal virtual void OnSheetCalculate(object sheet) { }
    }

    public class Application : _Application, AppEvents_Event
    {
        public Application() { }

        public event AppEvents_NewWorkbookEventHandler NewWorkbook;
        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
        public event AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        public event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
        public event AppEvents_WorkbookAfterSaveEventHandler WorkbookAfterSave;
        public event AppEvents_WorkbookNewSheetEventHandler WorkbookNewSheet;
        public event AppEvents_SheetActivateEventHandler SheetActivate;
        public event AppEvents_SheetDeactivateEventHandler SheetDeactivate;
        public event AppEvents_SheetChangeEventHandler SheetChange;
        public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        public event AppEvents_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClick;
        public event AppEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;
        public event AppEvents_SheetCalculateEventHandler SheetCalculate;
        public event AppEvents_AfterCalculateEventHandler AfterCalculate;

        internal override void OnNewWorkbook(Workbook wb) => Raise(nameof(NewWorkbook), NewWorkbook, wb);
        internal override void OnWorkbookOpen(Workbook wb) => Raise(nameof(WorkbookOpen), WorkbookOpen, wb);
        internal override void OnWorkbookActivate(Workbook wb) => Raise(nameof(WorkbookActivate), WorkbookActivate, wb);
        internal override void OnWorkbookDeactivate(Workbook wb) => Raise(nameof(WorkbookDeactivate), WorkbookDeactivate, wb);
        internal override void OnWorkbookBeforeClose(Workbook wb, ref bool cancel) => cancel = Raise(nameof(WorkbookBeforeClose), WorkbookBeforeClose, wb, cancel);
        internal override void OnWorkbookBeforeSave(Workbook wb, bool saveAsUI, ref bool cancel) => cancel = Raise(nameof(WorkbookBeforeSave), WorkbookBeforeSave, wb, saveAsUI, cancel);
        internal override void OnWorkbookAfterSave(Workbook wb, bool success) => Raise(nameof(WorkbookAfterSave), WorkbookAfterSave, wb, success);
        internal override void OnWorkbookNewSheet(Workbook wb, object sheet) => Raise(nameof(WorkbookNewSheet), WorkbookNewSheet, wb, sheet);
        internal override void OnSheetActivate(object sheet) => Raise(nameof(SheetActivate), SheetActivate, sheet);
        internal override void OnSheetDeactivate(object sheet) => Raise(nameof(SheetDeactivate), SheetDeactivate, sheet);
        internal override void OnSheetChange(object sheet, Range target)
        {
            if (sheet is _Worksheet ws) ws.Workbook.Saved = false;
            _changing++;
            try { Raise(nameof(SheetChange), SheetChange, sheet, target); }
            finally { _changing--; }
        }
        internal override void OnSheetSelectionChange(object sheet, Range target) => Raise(nameof(SheetSelectionChange), SheetSelectionChange, sheet, target);
        internal override void OnSheetCalculate(object sheet) => Raise(nameof(SheetCalculate), SheetCalculate, sheet);
        internal bool OnSheetBeforeDoubleClick(object sheet, Range target) => Raise(nameof(SheetBeforeDoubleClick), SheetBeforeDoubleClick, sheet, target, false);
        internal bool OnSheetBeforeRightClick(object sheet, Range target) => Raise(nameof(SheetBeforeRightClick), SheetBeforeRightClick, sheet, target, false);
        internal void RaiseAfterCalculate() => Raise(nameof(AfterCalculate), AfterCalculate);

        // Raises an event unless EnableEvents is off; answers the Cancel flag (the last argument, when it is one) as the handlers left it.
        bool Raise(string name, Delegate handlers, params object[] args)
        {
            if (!EnableEvents) return false;
            OfficeEvents.Raise("Excel", name, handlers, args);
            return args.Length > 0 && args[args.Length - 1] is bool cancel && cancel;
        }
        // The user's right click on a cell, before Excel opens its shortcut menu ("Cell" command bar): true when a handler cancelled it.
        public bool RaiseSheetBeforeRightClick(object sheet, Range target) => OnSheetBeforeRightClick(sheet, target);
    }

    public class Workbooks : IEnumerable
    {
        readonly Application _app;
        readonly List<Workbook> _books = new List<Workbook>();
        int _created;
        internal Workbook Active;
        internal Workbooks(Application app) { _app = app; }

        public Application Application => _app;
        public int Count => _books.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Workbook this[object Index] => Item(Index);
        public Workbook Item(object Index)
        {
            if (Index is string name)
            {
                var book = _books.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(b.FullName, name, StringComparison.OrdinalIgnoreCase));
                if (book == null) throw new System.Runtime.InteropServices.COMException("Subscript out of range", unchecked((int)0x8002000B));
                return book;
            }
            int i = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
            if (i < 1 || i > _books.Count) throw new System.Runtime.InteropServices.COMException("Subscript out of range", unchecked((int)0x8002000B));
            return _books[i - 1];
        }
        public IEnumerator GetEnumerator() => _books.ToList().GetEnumerator();

        // Add makes a new workbook with one sheet (or a copy of the Template file), raises NewWorkbook and activates it.
        public Workbook Add(object Template = null)
        {
            Workbook book;
            // A Template that is not the path of an existing file, such as an xlWBATemplate
            // number, gives an ordinary book with one sheet named Sheet1 in this stub. Excel
            // instead makes a book with a single sheet of that template's type, and fails on a
            // path that does not exist.
            if (!A1.IsMissing(Template) && Template is string file && System.IO.File.Exists(file))
            {
                book = new Workbook(_app, System.IO.Path.GetFileNameWithoutExtension(file) + (++_created));
                XlsxFile.Load(book, file);
                book.Saved = true;
            }
            else
            {
                book = new Workbook(_app, "Book" + (++_created));
                book.Sheets.AddSheet(null, null, "Sheet1");
            }
            if (book.ActiveSheetObject == null) book.ActiveSheetObject = (_Worksheet)book.Sheets[1];
            _books.Add(book);
            _app.OnNewWorkbook(book);
            Activate(book);
            return book;
        }

        /// <summary>
        /// Of the optional arguments, only ReadOnly is read in this stub. Password, UpdateLinks,
        /// Format, Delimiter and the rest are ignored, whereas Excel applies them.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null, object Editable = null,
            object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            string full = System.IO.Path.GetFullPath(Filename);
            // Only a book at the same full path counts as already open here. Excel refuses to open
            // a second workbook with the same file name from another folder, while this stub opens
            // it beside the first.
            var open = _books.FirstOrDefault(b => string.Equals(b.FullName, full, StringComparison.OrdinalIgnoreCase));
            if (open != null) { Activate(open); return open; }
            var book = new Workbook(_app, System.IO.Path.GetFileName(full));
            XlsxFile.Load(book, full);
            book.SetFile(full);
            book.ReadOnly = !A1.IsMissing(ReadOnly) && Convert.ToBoolean(ReadOnly);
            if (book.ActiveSheetObject == null) book.ActiveSheetObject = (_Worksheet)book.Sheets[1];
            book.Saved = true;
            _books.Add(book);
            _app.OnWorkbookOpen(book);
            Activate(book);
            return book;
        }

        public void Close()
        {
            foreach (var book in _books.ToList()) book.Close();
        }

        internal void Activate(Workbook book)
        {
            if (Active == book) return;
            var previous = Active;
            if (previous != null)
            {
                _app.OnWorkbookDeactivate(previous);
                if (previous.ActiveSheetObject != null) _app.OnSheetDeactivate(previous.ActiveSheetObject);
            }
            Active = book;
            if (book == null) return;
            _app.OnWorkbookActivate(book);
            if (book.ActiveSheetObject != null) _app.OnSheetActivate(book.ActiveSheetObject);
        }

        internal void Remove(Workbook book)
        {
            _books.Remove(book);
            if (Active == book)
            {
                Active = null;
                _app.OnWorkbookDeactivate(book);
                if (_books.Count > 0) Activate(_books[_books.Count - 1]);
            }
        }
    }

    public sealed class CallerIndexer
    {
        readonly object _caller;
        internal CallerIndexer(object caller) { _caller = caller; }
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public object this[object Index] => _caller;
    }

    public class MultiThreadedCalculation
    {
        public bool Enabled { get; set; } = true;
        public int ThreadCount { get; set; } = Environment.ProcessorCount;
    }

    public class Dialogs
    {
        public Dialog this[XlBuiltInDialog Index] => new Dialog();
    }

    // A built-in dialog: the in-memory Excel has no screen to show it on, so Show answers false (as a cancelled dialog).
    public class Dialog
    {
        public bool Show(object Arg1 = null, object Arg2 = null, object Arg3 = null, object Arg4 = null, object Arg5 = null) => false;
    }
}
