// Stand-in for _Worksheet / Worksheet of the Excel type library (Microsoft.Office.Interop.Excel): an in-memory
// sheet whose cells keep the values, formulas and formats written to them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    internal sealed class CellData
    {
        public object Value;
        public string Formula;
        public string NumberFormat;
        public bool Locked = true;
        public bool FormulaHidden;
        public Comment Comment;
        public string Style;
        public string Validation;
        public CellData Clone() => new CellData { Value = Value, Formula = Formula, NumberFormat = NumberFormat, Locked = Locked, FormulaHidden = FormulaHidden, Style = Style, Validation = Validation };
        public bool IsEmpty => Value == null && Formula == null && NumberFormat == null && Locked && !FormulaHidden && Comment == null && Style == null && Validation == null;
    }

    public partial class _Worksheet
    {
        readonly Dictionary<KeyValuePair<int, int>, CellData> _cells = new Dictionary<KeyValuePair<int, int>, CellData>();
        internal Workbook Workbook;
        internal Range Selection;
        internal Range ActiveCellRange;
        string _name;

        internal _Worksheet(Workbook workbook, string name) { Workbook = workbook; _name = name; }

        public Application Application => Workbook.Application;
        public object Parent => Workbook;
        public string Name
        {
            get => _name;
            set
            {
                // Only an empty or taken name is refused, where Excel also rejects names longer
                // than 31 characters or holding any of : \ / ? * [ ].
                if (string.IsNullOrEmpty(value) || Workbook.Sheets.Cast<_Worksheet>().Any(s => s != this && string.Equals(s.Name, value, StringComparison.OrdinalIgnoreCase)))
                    throw new System.Runtime.InteropServices.COMException("That name is already taken. Try a different one.", unchecked((int)0x800A03EC));
                string old = _name;
                _name = value;
                foreach (Name name in Workbook.Names)
                    if (name.RefersTo is string refersTo) name.RefersTo = A1.RenameSheet(refersTo, old, value);
                foreach (var cell in Workbook.Sheets.OfType<_Worksheet>().SelectMany(s => s._cells.Values).Where(d => d.Formula != null))
                    cell.Formula = A1.RenameSheet(cell.Formula, old, value);
            }
        }
        /// <summary>
        /// CodeName follows every rename here, where Excel's code name is the VBA module name and
        /// stays as it was when the sheet is renamed.
        /// </summary>
        public string CodeName => _name;
        public int Index => Workbook.Sheets.IndexOf(this) + 1;
        public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;
        public bool ProtectContents { get; private set; }
        public bool ProtectDrawingObjects { get; private set; }
        public bool ProtectScenarios { get; private set; }
        public bool ProtectionMode { get; private set; }
        public bool EnableCalculation { get; set; } = true;

        /// <summary>
        /// The Allow arguments are ignored, where Excel records them in the sheet's Protection
        /// object.
        /// </summary>
        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null, object UserInterfaceOnly = null,
            object AllowFormattingCells = null, object AllowFormattingColumns = null, object AllowFormattingRows = null, object AllowInsertingColumns = null,
            object AllowInsertingRows = null, object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null,
            object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null)
        {
            _password = A1.IsMissing(Password) ? null : Convert.ToString(Password);
            ProtectContents = A1.IsMissing(Contents) || Convert.ToBoolean(Contents);
            ProtectDrawingObjects = A1.IsMissing(DrawingObjects) || Convert.ToBoolean(DrawingObjects);
            ProtectScenarios = A1.IsMissing(Scenarios) || Convert.ToBoolean(Scenarios);
            ProtectionMode = !A1.IsMissing(UserInterfaceOnly) && Convert.ToBoolean(UserInterfaceOnly);
        }
        string _password;
        public void Unprotect(object Password = null)
        {
            if (!string.IsNullOrEmpty(_password) && (A1.IsMissing(Password) || Convert.ToString(Password) != _password))
                throw new System.Runtime.InteropServices.COMException("The password you supplied is not correct.", unchecked((int)0x800A03EC));
            ProtectContents = ProtectDrawingObjects = ProtectScenarios = ProtectionMode = false;
            _password = null;
        }

        // ---- cells ----
        internal CellData Peek(int r, int c) { CellData d; _cells.TryGetValue(new KeyValuePair<int, int>(r, c), out d); return d; }
        internal CellData Cell(int r, int c)
        {
            var key = new KeyValuePair<int, int>(r, c);
            CellData d;
            if (!_cells.TryGetValue(key, out d)) _cells[key] = d = new CellData();
            return d;
        }
        internal void Remove(int r, int c) => _cells.Remove(new KeyValuePair<int, int>(r, c));
        // Puts back a cell as it was (null: empty), with the comment it has now.
        internal void Restore(int r, int c, CellData data)
        {
            var comment = Peek(r, c)?.Comment;
            if (data == null && comment == null) { Remove(r, c); return; }
            var d = data ?? new CellData();
            d.Comment = comment;
            _cells[new KeyValuePair<int, int>(r, c)] = d;
        }
        internal IEnumerable<KeyValuePair<KeyValuePair<int, int>, CellData>> Stored() => _cells.ToList();

        internal object GetValue(int r, int c) => Peek(r, c)?.Value;
        internal object GetFormula(int r, int c)
        {
            var d = Peek(r, c);
            if (d == null) return "";
            if (d.Formula != null) return d.Formula;
            if (d.Value is double dbl) return dbl.ToString("R", CultureInfo.InvariantCulture);
            if (d.Value is bool b) return b ? "TRUE" : "FALSE";
            return Convert.ToString(d.Value, CultureInfo.InvariantCulture) ?? "";
        }
        /// <summary>
        /// NumberFormat and column width are not applied, so a number shows in its general form in
        /// the current culture. Excel's Text shows the formatted value instead, or #### when the
        /// column is too narrow.
        /// </summary>
        internal string GetText(int r, int c)
        {
            var v = Peek(r, c)?.Value;
            if (v == null) return "";
            if (v is bool b) return b ? "TRUE" : "FALSE";
            if (v is double d) return d.ToString(CultureInfo.CurrentCulture);
            return Convert.ToString(v, CultureInfo.CurrentCulture);
        }

        // What Excel does with an entry: "=..." is a formula, a number's text becomes a number, "'..." stays text.
        internal void SetInput(int r, int c, object value)
        {
            var d = Cell(r, c);
            d.Formula = null;
            if (value is string s)
            {
                if (s.Length > 1 && s[0] == '=') { d.Formula = s; d.Value = null; Compute((row, column) => row == r && column == c); Calculated(); return; }
                if (s.Length > 0 && s[0] == '\'') { d.Value = s.Substring(1); return; }
                double number;
                // Only numbers are recognised, so texts such as "TRUE", "5%" or a date stay text
                // here, where Excel turns them into a Boolean, a percentage and a date.
                if (s.Length > 0 && double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out number)) { d.Value = number; return; }
                d.Value = s.Length == 0 ? null : s;
                return;
            }
            if (value is int || value is long || value is short || value is float || value is decimal || value is byte) { d.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture); return; }
            if (value is DBNull) value = null;
            d.Value = value;
            if (d.IsEmpty) Remove(r, c);
        }

        internal Area? UsedArea()
        {
            var keys = _cells.Where(p => !p.Value.IsEmpty).Select(p => p.Key).ToList();
            if (keys.Count == 0) return null;
            return new Area(keys.Min(k => k.Key), keys.Min(k => k.Value), keys.Max(k => k.Key), keys.Max(k => k.Value));
        }

        // Insert (or delete) the cells of an area, shifting the others down/right (or up/left).
        internal void Shift(Area a, bool vertical, bool insert)
        {
            var moved = new Dictionary<KeyValuePair<int, int>, CellData>();
            foreach (var p in _cells)
            {
                int r = p.Key.Key, c = p.Key.Value;
                bool inBand = vertical ? c >= a.Col1 && c <= a.Col2 : r >= a.Row1 && r <= a.Row2;
                if (inBand)
                {
                    if (vertical && r >= a.Row1) { if (!insert && r <= a.Row2) continue; r += insert ? a.Rows : -a.Rows; }
                    else if (!vertical && c >= a.Col1) { if (!insert && c <= a.Col2) continue; c += insert ? a.Cols : -a.Cols; }
                }
                moved[new KeyValuePair<int, int>(r, c)] = p.Value;
            }
            _cells.Clear();
            foreach (var p in moved) _cells[p.Key] = p.Value;
        }

        internal void Changed(Range target) => Application.OnSheetChange(this, target);

        internal void SelectRange(Range selection, Range active)
        {
            Selection = selection; ActiveCellRange = active;
            if (Workbook.ActiveSheetObject == this) Application.OnSheetSelectionChange(this, selection);
        }

        // ---- ranges ----
        public Range Cells => new Range((Worksheet)this, 1, 1, A1.MaxRows, A1.MaxCols);
        public Range Rows => new Range((Worksheet)this, new[] { new Area(1, 1, A1.MaxRows, A1.MaxCols) }, Microsoft.Office.Interop.Excel.Range.Kind.Rows);
        public Range Columns => new Range((Worksheet)this, new[] { new Area(1, 1, A1.MaxRows, A1.MaxCols) }, Microsoft.Office.Interop.Excel.Range.Kind.Columns);
        public Range UsedRange
        {
            get { var a = UsedArea() ?? new Area(1, 1, 1, 1); return new Range((Worksheet)this, new[] { a }); }
        }
        public RangeIndexer Range => new RangeIndexer(get_Range);
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            var first = Resolve(Cell1);
            if (A1.IsMissing(Cell2)) return first;
            var second = Resolve(Cell2);
            var a = first.AreaList[0]; var b = second.AreaList[second.AreaList.Count - 1];
            return new Range(first.Sheet, Math.Min(a.Row1, b.Row1), Math.Min(a.Col1, b.Col1), Math.Max(a.Row2, b.Row2), Math.Max(a.Col2, b.Col2));
        }
        internal Range Resolve(object cell)
        {
            if (cell is Range r) return r;
            string text = Convert.ToString(cell, CultureInfo.InvariantCulture) ?? "";
            string reference;
            string sheetName = A1.SplitSheet(text, out reference);
            var sheet = (Worksheet)this;
            if (sheetName != null)
            {
                sheet = Workbook.Sheets.Cast<object>().OfType<Worksheet>().FirstOrDefault(s => string.Equals(s.Name, sheetName, StringComparison.OrdinalIgnoreCase));
                if (sheet == null) throw BadReference(text);
            }
            List<Area> areas;
            if (A1.TryParseAreas(reference, out areas)) return new Range(sheet, areas);
            var name = Workbook.Names.Find(reference, sheet);
            if (name != null && name.RefersToRange != null) return name.RefersToRange;
            throw BadReference(text);
        }
        static Exception BadReference(string text) =>
            new System.Runtime.InteropServices.COMException("Exception from HRESULT: 0x800A03EC (" + text + ")", unchecked((int)0x800A03EC));

        // Evaluate answers a reference or a defined name with its Range; anything else is the #NAME? error value.
        public object Evaluate(object Name)
        {
            // Excel's Evaluate also computes expressions and function calls such as "1+2" or
            // "SUM(A1:A3)". Here any text that is neither a reference nor a defined name gives the
            // error value.
            try { return Resolve(Name); }
            catch (System.Runtime.InteropServices.COMException) { return -2146826259; }
        }

        // A sheet of the group of selected tabs becomes the active one of the group; another one is selected alone.
        public object Activate()
        {
            Workbook.Activate();
            if (!Workbook.GroupedSheets.Contains(this))
                Workbook.GroupedSheets.Clear();
            Workbook.ActivateSheet(this);
            return true;
        }
        // Selects the sheet alone and activates it; Replace False adds its tab to the selected ones (a Ctrl-click on it): the
        // active sheet stays.
        public object Select(object Replace = null)
        {
            if (A1.IsMissing(Replace) || Convert.ToBoolean(Replace))
            {
                Workbook.GroupedSheets.Clear();
                return Activate();
            }
            Workbook.GroupedSheets.Add(Workbook.ActiveSheetObject);
            Workbook.GroupedSheets.Add(this);
            return true;
        }
        public void Calculate() { Compute(); Calculated(); }

        // What Excel raises after a calculation of the sheet: SheetCalculate, then AfterCalculate.
        internal void Calculated()
        {
            Application.OnSheetCalculate(this);
            Application.RaiseAfterCalculate();
        }

        public object Delete()
        {
            // No alert is shown, so the sheet is deleted without the confirmation Excel asks for
            // when DisplayAlerts is on.
            if (Application.DisplayAlerts) { }
            Workbook.Sheets.Remove(this);
            return true;
        }
        public void Copy(object Before = null, object After = null)
        {
            var target = !A1.IsMissing(Before) ? ((_Worksheet)Before).Workbook : !A1.IsMissing(After) ? ((_Worksheet)After).Workbook : null;
            Workbook book = target ?? Application.Workbooks.Add();
            var copy = book.Sheets.AddSheet(Before, After, UniqueName(book, _name));
            // Cells are copied without their comments, since Clone leaves Comment out. Shapes,
            // chart objects, protection and visibility are not copied either, where Excel's copy
            // keeps them all.
            foreach (var p in _cells) copy._cells[p.Key] = p.Value.Clone();
            copy.Activate();
        }
        public void Move(object Before = null, object After = null)
        {
            if ((!A1.IsMissing(Before) && ((_Worksheet)Before).Workbook != Workbook) || (!A1.IsMissing(After) && ((_Worksheet)After).Workbook != Workbook))
            { Copy(Before, After); Delete(); return; }
            Workbook.Sheets.MoveSheet(this, Before, After);
        }
        static string UniqueName(Workbook book, string name)
        {
            string candidate = name; int i = 2;
            while (book.Sheets.Cast<_Worksheet>().Any(s => string.Equals(s.Name, candidate, StringComparison.OrdinalIgnoreCase))) candidate = name + " (" + i++ + ")";
            return candidate;
        }

        // ---- drawing objects ----
        readonly ChartObjects _chartObjects = new ChartObjects();
        readonly OLEObjects _oleObjects = new OLEObjects();
        public object ChartObjects(object Index = null) => A1.IsMissing(Index) ? (object)_chartObjects : _chartObjects.Item(Index);
        public object OLEObjects(object Index = null) => A1.IsMissing(Index) ? (object)_oleObjects : _oleObjects.Item(Index);
        public Shapes Shapes { get; } = new Shapes();
        public Comments Comments => new Comments((Worksheet)this);
        public Names Names => Workbook.Names;
    }

    public class Worksheet : _Worksheet
    {
        internal Worksheet(Workbook workbook, string name) : base(workbook, name) { }
    }

    // The indexed Range property of a sheet or of the application: sheet.Range["A1"], sheet.Range["A1", "B2"].
    public sealed class RangeIndexer
    {
        readonly Func<object, object, Range> _get;
        internal RangeIndexer(Func<object, object, Range> get) { _get = get; }
        public Range this[object Cell1, object Cell2 = null] => _get(Cell1, Cell2);
    }
}
