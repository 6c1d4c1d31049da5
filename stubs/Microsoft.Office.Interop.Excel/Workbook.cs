// Stand-in for _Workbook / Workbook, Sheets, Names / Name and Window of the Excel type library
// (Microsoft.Office.Interop.Excel): an in-memory workbook; SaveAs/SaveCopyAs/Open go through XlsxFile.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public partial class _Workbook
    {
        internal _Workbook(Application application, string name)
        {
            Application = application; _name = name;
            Sheets = new Sheets((Workbook)this);
            Names = new Names((Workbook)this);
            Windows = new Windows(new Window((Workbook)this));
        }
        string _name, _path = "";
        internal _Worksheet ActiveSheetObject;
        // The sheets whose tabs are selected together with the active one (a group); none when the active sheet is selected alone.
        internal readonly HashSet<_Worksheet> GroupedSheets = new HashSet<_Worksheet>();

        public Application Application { get; }
        public object Parent => Application;
        public string Name => _name;
        public string Path => _path;
        public string FullName => _path.Length == 0 ? _name : System.IO.Path.Combine(_path, _name);
        public bool Saved { get; set; } = true;
        public bool CheckCompatibility { get; set; } = true;
        public bool ReadOnly { get; internal set; }
        public Sheets Sheets { get; }
        public Sheets Worksheets => Sheets;
        public Names Names { get; }
        public Styles Styles { get; } = new Styles();
        public Windows Windows { get; }
        public object ActiveSheet => ActiveSheetObject;
        public XlFileFormat FileFormat { get; private set; } = XlFileFormat.xlOpenXMLWorkbook;

        internal void ActivateSheet(_Worksheet sheet)
        {
            if (ActiveSheetObject == sheet) return;
            var previous = ActiveSheetObject;
            ActiveSheetObject = sheet;
            if (Application.ActiveWorkbook != this) return;
            if (previous != null) Application.OnSheetDeactivate(previous);
            Application.OnSheetActivate(sheet);
        }

        public void Activate() => Application.Workbooks.Activate((Workbook)this);

        /// <summary>
        /// With SaveChanges missing, the book closes unsaved and without asking, where Excel with
        /// alerts on asks whether to save the changes. With SaveChanges true but no Filename and no
        /// path, it also closes unsaved, where Excel asks for a file name.
        /// </summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            bool cancel = false;
            Application.OnWorkbookBeforeClose((Workbook)this, ref cancel);
            if (cancel) return;
            bool save = !A1.IsMissing(SaveChanges) && Convert.ToBoolean(SaveChanges);
            if (save)
            {
                if (!A1.IsMissing(Filename)) SaveAs(Filename);
                else if (_path.Length > 0) Save();
            }
            Application.Workbooks.Remove((Workbook)this);
        }

        public void Save()
        {
            // A book that was never saved goes to the process's current directory under its name
            // with .xlsx, where Excel saves it to its default file path.
            if (_path.Length == 0) { SaveAs(System.IO.Path.Combine(Environment.CurrentDirectory, System.IO.Path.ChangeExtension(_name, ".xlsx"))); return; }
            bool cancel = false;
            Application.OnWorkbookBeforeSave((Workbook)this, false, ref cancel);
            if (cancel) return;
            XlsxFile.Save((Workbook)this, FullName);
            Saved = true;
            Application.OnWorkbookAfterSave((Workbook)this, true);
        }

        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null,
            object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null,
            object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            // Password, WriteResPassword, ReadOnlyRecommended, CreateBackup, AccessMode and the
            // other options are ignored. The file is always written by XlsxFile.Save, and
            // FileFormat is only stored, where Excel writes the requested format and applies the
            // passwords.
            string file = A1.IsMissing(Filename) ? FullName : System.IO.Path.GetFullPath(Convert.ToString(Filename));
            bool cancel = false;
            Application.OnWorkbookBeforeSave((Workbook)this, false, ref cancel);
            if (cancel) return;
            XlsxFile.Save((Workbook)this, file);
            _path = System.IO.Path.GetDirectoryName(file);
            _name = System.IO.Path.GetFileName(file);
            if (!A1.IsMissing(FileFormat)) this.FileFormat = (XlFileFormat)Convert.ToInt32(FileFormat);
            Saved = true;
            Application.OnWorkbookAfterSave((Workbook)this, true);
        }

        public void SaveCopyAs(object Filename = null) => XlsxFile.Save((Workbook)this, System.IO.Path.GetFullPath(Convert.ToString(Filename)));

        internal void SetFile(string fullPath)
        {
            _path = System.IO.Path.GetDirectoryName(fullPath);
            _name = System.IO.Path.GetFileName(fullPath);
        }
    }

    public class Workbook : _Workbook
    {
        internal Workbook(Application application, string name) : base(application, name) { }
    }

    public class Sheets : IEnumerable
    {
        readonly Workbook _book;
        readonly List<_Worksheet> _sheets = new List<_Worksheet>();
        internal Sheets(Workbook book, params _Worksheet[] subset) { _book = book; _sheets.AddRange(subset.Where(s => s != null)); }

        public int Count => _sheets.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public object this[object Index] => Item(Index);
        public object Item(object Index)
        {
            if (Index is string name)
            {
                var sheet = _sheets.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
                if (sheet == null) throw new System.Runtime.InteropServices.COMException("Invalid index.", unchecked((int)0x8002000B));
                return sheet;
            }
            int i = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
            if (i < 1 || i > _sheets.Count) throw new System.Runtime.InteropServices.COMException("Invalid index.", unchecked((int)0x8002000B));
            return _sheets[i - 1];
        }
        public IEnumerator GetEnumerator() => _sheets.ToList().GetEnumerator();
        internal int IndexOf(_Worksheet sheet) => _sheets.IndexOf(sheet);

        // Add puts Count new sheets before Before (or after After; by default before the active sheet) and activates the last one.
        public object Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            int n = A1.IsMissing(Count) ? 1 : Convert.ToInt32(Count);
            Worksheet sheet = null;
            for (int i = 0; i < n; i++)
            {
                // Type is ignored and every new sheet is a worksheet, where Excel can also add
                // chart sheets.
                sheet = AddSheet(A1.IsMissing(Before) && A1.IsMissing(After) ? (object)_book.ActiveSheetObject : Before, After, NextName());
                _book.Application.OnWorkbookNewSheet(_book, sheet);
            }
            sheet?.Activate();
            return sheet;
        }
        internal Worksheet AddSheet(object before, object after, string name)
        {
            var sheet = new Worksheet(_book, name);
            int at = _sheets.Count;
            if (!A1.IsMissing(before) && _sheets.Contains(before as _Worksheet)) at = _sheets.IndexOf((_Worksheet)before);
            else if (!A1.IsMissing(after) && _sheets.Contains(after as _Worksheet)) at = _sheets.IndexOf((_Worksheet)after) + 1;
            _sheets.Insert(at, sheet);
            _book.Saved = false;
            return sheet;
        }
        internal void MoveSheet(_Worksheet sheet, object before, object after)
        {
            _sheets.Remove(sheet);
            int at = _sheets.Count;
            if (!A1.IsMissing(before)) at = _sheets.IndexOf((_Worksheet)before);
            else if (!A1.IsMissing(after)) at = _sheets.IndexOf((_Worksheet)after) + 1;
            _sheets.Insert(Math.Max(0, at), sheet);
        }
        internal void Remove(_Worksheet sheet)
        {
            // The check counts hidden sheets as well, where Excel refuses to delete the last
            // visible sheet even when hidden ones remain.
            if (_sheets.Count <= 1) throw new System.Runtime.InteropServices.COMException("A workbook must contain at least one visible worksheet.", unchecked((int)0x800A03EC));
            int at = _sheets.IndexOf(sheet);
            _sheets.Remove(sheet);
            _book.Saved = false;
            if (_book.ActiveSheetObject == sheet) _sheets[Math.Min(at, _sheets.Count - 1)].Activate();
        }
        string NextName()
        {
            int i = _sheets.Count + 1;
            while (_sheets.Any(s => string.Equals(s.Name, "Sheet" + i, StringComparison.OrdinalIgnoreCase))) i++;
            return "Sheet" + i;
        }
    }

    // The workbook's named cell styles: Normal and those added (a style keeps its name only).
    public class Styles : IEnumerable
    {
        /// <summary>
        /// The collection starts with Normal alone, where Excel's Styles also holds the built-in
        /// styles such as Comma, Currency and Percent.
        /// </summary>
        readonly List<Style> _styles = new List<Style> { new Style("Normal") };
        public int Count => _styles.Count;
        public Style this[object Index] => Index is string name
            ? _styles.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw new System.Runtime.InteropServices.COMException("The style " + name + " does not exist.", unchecked((int)0x800A03EC))
            : _styles[Convert.ToInt32(Index) - 1];
        public Style Add(string Name, object BasedOn = null)
        {
            if (_styles.Any(s => string.Equals(s.Name, Name, StringComparison.OrdinalIgnoreCase)))
                throw new System.Runtime.InteropServices.COMException("The style " + Name + " exists already.", unchecked((int)0x800A03EC));
            var style = new Style(Name);
            _styles.Add(style);
            return style;
        }
        public IEnumerator GetEnumerator() => _styles.GetEnumerator();
    }

    public class Style
    {
        internal Style(string name) { Name = name; }
        public string Name { get; }
    }

    public class Names : IEnumerable
    {
        readonly Workbook _book;
        readonly List<Name> _names = new List<Name>();
        internal Names(Workbook book) { _book = book; }
        public int Count => _names.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Name this[object Index] => Item(Index);
        public Name Item(object Index = null, object IndexLocal = null, object RefersTo = null)
        {
            object key = A1.IsMissing(Index) ? IndexLocal : Index;
            if (key is string s)
            {
                var found = _names.FirstOrDefault(n => string.Equals(n.Name, s, StringComparison.OrdinalIgnoreCase));
                if (found == null) throw new System.Runtime.InteropServices.COMException("Invalid index.", unchecked((int)0x8002000B));
                return found;
            }
            return _names[Convert.ToInt32(key) - 1];
        }
        public IEnumerator GetEnumerator() => _names.ToList().GetEnumerator();

        public Name Add(object Name = null, object RefersTo = null, object Visible = null, object MacroType = null, object ShortcutKey = null,
            object Category = null, object NameLocal = null, object RefersToLocal = null, object CategoryLocal = null, object RefersToR1C1 = null, object RefersToR1C1Local = null)
        {
            string name = Convert.ToString(A1.IsMissing(Name) ? NameLocal : Name);
            object refersTo = !A1.IsMissing(RefersTo) ? RefersTo : !A1.IsMissing(RefersToLocal) ? RefersToLocal : RefersToR1C1;
            string text = refersTo is Range r ? "=" + A1.QuoteSheet(r.Sheet.Name) + "!" + r.get_Address() : Convert.ToString(refersTo, CultureInfo.InvariantCulture);
            _names.RemoveAll(n => string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase));
            var added = new DefinedName(_book, name, text) { Visible = A1.IsMissing(Visible) || Convert.ToBoolean(Visible) };
            _names.Add(added);
            _book.Saved = false;
            return added;
        }
        internal void Remove(Name name) => _names.Remove(name);
        internal Name Find(string name, _Worksheet scope) =>
            _names.FirstOrDefault(n => string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase)
                                    || (scope != null && string.Equals(n.Name, scope.Name + "!" + name, StringComparison.OrdinalIgnoreCase)));
    }

    public interface Name
    {
        object Parent { get; }
        string Name { get; set; }
        string NameLocal { get; set; }
        object RefersTo { get; set; }
        object RefersToLocal { get; set; }
        object Value { get; set; }
        bool Visible { get; set; }
        Range RefersToRange { get; }
        void Delete();
    }

    internal sealed class DefinedName : Name
    {
        readonly Workbook _book;
        internal DefinedName(Workbook book, string name, string refersTo) { _book = book; Name = name; RefersTo = refersTo; }
        public object Parent => _book;
        public string Name { get; set; }
        public string NameLocal { get => Name; set => Name = value; }
        public object RefersTo { get; set; }
        public object RefersToLocal { get => RefersTo; set => RefersTo = value; }
        public object Value { get => RefersTo; set => RefersTo = value; }
        public bool Visible { get; set; } = true;
        public Range RefersToRange
        {
            get
            {
                string text = Convert.ToString(RefersTo, CultureInfo.InvariantCulture);
                string reference;
                string sheetName = A1.SplitSheet(text ?? "", out reference);
                var sheet = _book.Sheets.Cast<object>().OfType<Worksheet>().FirstOrDefault(s => sheetName == null ? s == _book.ActiveSheetObject : string.Equals(s.Name, sheetName, StringComparison.OrdinalIgnoreCase));
                List<Area> areas;
                if (sheet == null || !A1.TryParseAreas(reference, out areas))
                    throw new System.Runtime.InteropServices.COMException("Application-defined or object-defined error.", unchecked((int)0x800A03EC));
                return new Range(sheet, areas);
            }
        }
        public void Delete() { _book.Names.Remove(this); _book.Saved = false; }
    }

    public class Windows : IEnumerable
    {
        readonly List<Window> _windows;
        internal Windows(Window first) { _windows = new List<Window> { first }; }
        public int Count => _windows.Count;
        public Window this[object Index] => _windows[Convert.ToInt32(Index) - 1];
        public IEnumerator GetEnumerator() => _windows.GetEnumerator();
    }

    public class Window
    {
        readonly Workbook _book;
        internal Window(Workbook book) { _book = book; }
        public object Parent => _book;
        public Application Application => _book.Application;
        public string Caption => _book.Name;
        public object ActiveSheet => _book.ActiveSheetObject;
        // The sheets whose tabs are selected, in the order of the tabs: the active one and those grouped with it.
        public Sheets SelectedSheets => new Sheets(_book, _book.Sheets.Cast<_Worksheet>().Where(s => s == _book.ActiveSheetObject || _book.GroupedSheets.Contains(s)).ToArray());
        public Range ActiveCell => (_book.ActiveSheetObject as Worksheet)?.ActiveCellRange ?? (_book.ActiveSheetObject as Worksheet)?.get_Range("A1");
        public int ScrollRow { get; set; } = 1;
        public int ScrollColumn { get; set; } = 1;
        /// <summary>
        /// Zoom, ScrollRow, ScrollColumn, FreezePanes and the display flags are only stored values
        /// that change nothing, where Excel's window applies them and rejects a zoom outside 10 to
        /// 400.
        /// </summary>
        public object Zoom { get; set; } = 100.0;
        public bool DisplayGridlines { get; set; } = true;
        public bool DisplayHeadings { get; set; } = true;
        public bool DisplayFormulas { get; set; }
        public bool FreezePanes { get; set; }
        public bool Visible { get; set; } = true;
        public object Activate() { _book.Activate(); return true; }
    }
}
