// Stand-in for Range of the Excel type library (Microsoft.Office.Interop.Excel): one or more rectangular areas
// of an in-memory worksheet. Cells, Rows, Columns, Areas, Offset and Resize are all Ranges of the same kind.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public partial class Range : IEnumerable
    {
        internal enum Kind { Cells, Rows, Columns }
        internal readonly Worksheet Sheet;
        internal readonly List<Area> AreaList;
        internal readonly Kind Mode;

        internal Range(Worksheet sheet, IEnumerable<Area> areas, Kind mode = Kind.Cells)
        {
            Sheet = sheet; AreaList = areas.ToList(); Mode = mode;
        }
        internal Range(Worksheet sheet, int r1, int c1, int r2, int c2) : this(sheet, new[] { new Area(r1, c1, r2, c2) }) { }

        internal static COMException NoCells() => new COMException("No cells were found.", unchecked((int)0x800A03EC));
        Area First => AreaList[0];

        internal IEnumerable<KeyValuePair<int, int>> CellPositions()
        {
            foreach (var a in AreaList)
                for (int r = a.Row1; r <= a.Row2; r++)
                    for (int c = a.Col1; c <= a.Col2; c++)
                        yield return new KeyValuePair<int, int>(r, c);
        }
        internal Range Cell(int r, int c) => new Range(Sheet, r, c, r, c);

        public Application Application => Sheet.Application;
        public Worksheet Worksheet => Sheet;
        public object Parent => Sheet;
        public int Row => First.Row1;
        public int Column => First.Col1;
        public Range Cells => new Range(Sheet, AreaList);
        public Range Rows => new Range(Sheet, AreaList, Kind.Rows);
        public Range Columns => new Range(Sheet, AreaList, Kind.Columns);
        public Range EntireRow => new Range(Sheet, AreaList.Select(a => new Area(a.Row1, 1, a.Row2, A1.MaxCols)), Kind.Rows);
        public Range EntireColumn => new Range(Sheet, AreaList.Select(a => new Area(1, a.Col1, A1.MaxRows, a.Col2)), Kind.Columns);
        public Areas Areas => new Areas(AreaList.Select(a => new Range(Sheet, new[] { a })).ToList());

        public int Count
        {
            get
            {
                long n = 0;
                foreach (var a in AreaList) n += Mode == Kind.Rows ? a.Rows : Mode == Kind.Columns ? a.Cols : (long)a.Rows * a.Cols;
                // Past int.MaxValue the count is capped here, where Excel's Count raises an
                // overflow error.
                return (int)Math.Min(n, int.MaxValue);
            }
        }
        /// <summary>
        /// CountLarge is the capped Count in this stub, while Excel's CountLarge gives the full
        /// count of a huge range, such as all cells of a worksheet.
        /// </summary>
        public long CountLarge => Count;

        // range[i] counts cells (or rows / columns) of the first area row by row; range[r, c] is relative to its top left;
        // range[Missing] is the range itself (as Application.Caller[Missing] reads the caller).
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public object this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                if (A1.IsMissing(RowIndex) && A1.IsMissing(ColumnIndex)) return this;
                int i = Convert.ToInt32(RowIndex, CultureInfo.InvariantCulture);
                if (A1.IsMissing(ColumnIndex))
                {
                    var a = First;
                    if (Mode == Kind.Rows) return new Range(Sheet, new[] { new Area(a.Row1 + i - 1, a.Col1, a.Row1 + i - 1, a.Col2) }, Kind.Rows);
                    if (Mode == Kind.Columns) return new Range(Sheet, new[] { new Area(a.Row1, a.Col1 + i - 1, a.Row2, a.Col1 + i - 1) }, Kind.Columns);
                    int cols = a.Cols;
                    return Cell(a.Row1 + (i - 1) / cols, a.Col1 + (i - 1) % cols);
                }
                return Cell(First.Row1 + i - 1, First.Col1 + Convert.ToInt32(ColumnIndex, CultureInfo.InvariantCulture) - 1);
            }
            set { ((Range)this[RowIndex, ColumnIndex]).Value2 = value; }
        }
        public object Item(object RowIndex, object ColumnIndex = null) => this[RowIndex, ColumnIndex];

        public IEnumerator GetEnumerator()
        {
            if (Mode == Kind.Cells) { foreach (var p in CellPositions()) yield return Cell(p.Key, p.Value); yield break; }
            foreach (var a in AreaList)
            {
                if (Mode == Kind.Rows) for (int r = a.Row1; r <= a.Row2; r++) yield return new Range(Sheet, new[] { new Area(r, a.Col1, r, a.Col2) }, Kind.Rows);
                else for (int c = a.Col1; c <= a.Col2; c++) yield return new Range(Sheet, new[] { new Area(a.Row1, c, a.Row2, c) }, Kind.Columns);
            }
        }

        public string Address => get_Address();
        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null)
        {
            bool rowAbs = A1.IsMissing(RowAbsolute) || Convert.ToBoolean(RowAbsolute);
            bool colAbs = A1.IsMissing(ColumnAbsolute) || Convert.ToBoolean(ColumnAbsolute);
            // In R1C1 style this stub ignores RowAbsolute, ColumnAbsolute and RelativeTo and
            // always writes absolute R1C1 text; Excel writes relative R[n]C[n] forms when they are
            // false.
            string text = string.Join(",", AreaList.Select(a => ReferenceStyle == XlReferenceStyle.xlR1C1
                ? "R" + a.Row1 + "C" + a.Col1 + (a.Rows * a.Cols > 1 ? ":R" + a.Row2 + "C" + a.Col2 : "")
                : A1.Address(a, rowAbs, colAbs)));
            if (!A1.IsMissing(External) && Convert.ToBoolean(External))
                text = "[" + Sheet.Workbook.Name + "]" + A1.QuoteSheet(Sheet.Name) + "!" + text;
            return text;
        }

        public Range get_Offset(object RowOffset = null, object ColumnOffset = null)
        {
            int dr = A1.IsMissing(RowOffset) ? 0 : Convert.ToInt32(RowOffset), dc = A1.IsMissing(ColumnOffset) ? 0 : Convert.ToInt32(ColumnOffset);
            return new Range(Sheet, AreaList.Select(a => new Area(a.Row1 + dr, a.Col1 + dc, a.Row2 + dr, a.Col2 + dc)), Mode);
        }
        public Range get_Resize(object RowSize = null, object ColumnSize = null)
        {
            var a = First;
            int rows = A1.IsMissing(RowSize) ? a.Rows : Convert.ToInt32(RowSize), cols = A1.IsMissing(ColumnSize) ? a.Cols : Convert.ToInt32(ColumnSize);
            return new Range(Sheet, a.Row1, a.Col1, a.Row1 + rows - 1, a.Col1 + cols - 1);
        }

        // ---- contents ----
        object Collect(Func<int, int, object> read)
        {
            var a = First;
            if (AreaList.Count == 1 && a.Rows == 1 && a.Cols == 1) return read(a.Row1, a.Col1);
            int rows = a.Rows, cols = a.Cols;
            var arr = Array.CreateInstance(typeof(object), new[] { rows, cols }, new[] { 1, 1 });
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                    arr.SetValue(read(a.Row1 + r, a.Col1 + c), r + 1, c + 1);
            return arr;
        }
        void Spread(object value, Action<int, int, object> write)
        {
            Sheet.Application.KeepForUndo(Sheet, CellPositions());
            var arr = value as Array;
            if (arr != null && arr.Rank == 2)
            {
                var a = First;
                int lr = arr.GetLowerBound(0), lc = arr.GetLowerBound(1);
                for (int r = 0; r < Math.Min(a.Rows, arr.GetLength(0)); r++)
                    for (int c = 0; c < Math.Min(a.Cols, arr.GetLength(1)); c++)
                        write(a.Row1 + r, a.Col1 + c, arr.GetValue(lr + r, lc + c));
            }
            else if (arr != null && arr.Rank == 1)
            {
                var a = First; int lb = arr.GetLowerBound(0);
                for (int c = 0; c < Math.Min(a.Cols, arr.Length); c++) write(a.Row1, a.Col1 + c, arr.GetValue(lb + c));
            }
            else foreach (var p in CellPositions()) write(p.Key, p.Value, value);
            Sheet.Changed(this);
        }

        /// <summary>
        /// Value2 and Value read the same stored value here; Excel's Value gives dates as DateTime
        /// and currency as Decimal, where Value2 gives both as Double.
        /// </summary>
        public object Value2 { get => Collect(Sheet.GetValue); set => Spread(value, Sheet.SetInput); }
        public object Value { get => Collect(Sheet.GetValue); set => Spread(value, Sheet.SetInput); }
        public object get_Value(object RangeValueDataType = null) => Value;
        public void set_Value(object RangeValueDataType, object value) => Value = value;
        public object Formula { get => Collect(Sheet.GetFormula); set => Spread(value, Sheet.SetInput); }
        public object FormulaLocal { get => Formula; set => Formula = value; }
        /// <summary>
        /// FormulaR1C1 reads and writes the same A1 text as Formula in this stub, unlike Excel,
        /// where it uses R1C1 notation.
        /// </summary>
        public object FormulaR1C1 { get => Formula; set => Formula = value; }
        public object Text
        {
            get
            {
                // Only the first two cells are compared, so a range whose later cells differ still
                // gives the first text; Excel gives null when any cell's text differs.
                var texts = CellPositions().Take(2).Select(p => Sheet.GetText(p.Key, p.Value)).Distinct().ToList();
                return texts.Count == 1 ? texts[0] : null;
            }
        }
        object AllOrNone(Func<int, int, bool> test)
        {
            bool any = false, all = true;
            foreach (var p in CellPositions()) { if (test(p.Key, p.Value)) any = true; else all = false; if (any && !all) return DBNull.Value; }
            return any;
        }
        public object HasFormula => AllOrNone((r, c) => Sheet.Peek(r, c)?.Formula != null);
        public object Locked { get => AllOrNone((r, c) => Sheet.Peek(r, c)?.Locked ?? true); set { foreach (var p in CellPositions()) Sheet.Cell(p.Key, p.Value).Locked = Convert.ToBoolean(value); } }
        public object FormulaHidden { get => AllOrNone((r, c) => Sheet.Peek(r, c)?.FormulaHidden ?? false); set { foreach (var p in CellPositions()) Sheet.Cell(p.Key, p.Value).FormulaHidden = Convert.ToBoolean(value); } }
        // The name of the first cell's style (Normal when none is set); a style or its name sets it.
        public object Style { get => Sheet.Peek(Row, Column)?.Style ?? "Normal"; set { foreach (var p in CellPositions()) Sheet.Cell(p.Key, p.Value).Style = (value as Style)?.Name ?? Convert.ToString(value); } }
        public Validation Validation => new Validation(this);
        public object NumberFormat { get => Sheet.Peek(Row, Column)?.NumberFormat ?? "General"; set { foreach (var p in CellPositions()) Sheet.Cell(p.Key, p.Value).NumberFormat = Convert.ToString(value); } }

        public object ClearContents()
        {
            Sheet.Application.KeepForUndo(Sheet, CellPositions());
            foreach (var p in CellPositions()) Sheet.SetInput(p.Key, p.Value, null);
            Sheet.Changed(this);
            return true;
        }
        public object Clear()
        {
            foreach (var p in CellPositions().ToList()) Sheet.Remove(p.Key, p.Value);
            Sheet.Changed(this);
            return true;
        }

        public Comment Comment => Sheet.Peek(Row, Column)?.Comment;
        public void ClearComments()
        {
            foreach (var p in CellPositions()) { var d = Sheet.Peek(p.Key, p.Value); if (d != null) d.Comment = null; }
        }
        public Comment AddComment(object Text = null)
        {
            var cell = Sheet.Cell(Row, Column);
            if (cell.Comment != null) throw new COMException("The cell already has a comment.", unchecked((int)0x800A03EC));
            cell.Comment = new Comment(this, A1.IsMissing(Text) ? "" : Convert.ToString(Text));
            return cell.Comment;
        }

        public object Select()
        {
            Sheet.SelectRange(this, Cell(Row, Column));
            return true;
        }
        public object Activate()
        {
            Sheet.Activate();
            var sel = Sheet.Selection;
            bool inside = sel != null && sel.Sheet == Sheet && Row >= sel.Row && sel.CellPositions().Any(p => p.Key == Row && p.Value == Column);
            Sheet.SelectRange(inside ? sel : this, Cell(Row, Column));
            return true;
        }

        // Copy with a destination copies contents and formats; without one the range goes to the stand-in's clipboard.
        public object Copy(object Destination = null)
        {
            // Without a destination the range is only kept on the Application here, and nothing
            // reaches the Windows clipboard as it does with Excel's Copy.
            if (A1.IsMissing(Destination)) { Application.ClipboardRange = this; Application.CutCopyMode = XlCutCopyMode.xlCopy; return true; }
            CopyTo((Range)Destination, true, true);
            return true;
        }
        internal void CopyTo(Range dest, bool contents, bool formats)
        {
            var a = First; var d = dest.First;
            var snapshot = new List<Tuple<int, int, CellData>>();
            for (int r = 0; r < a.Rows; r++) for (int c = 0; c < a.Cols; c++) snapshot.Add(Tuple.Create(r, c, Sheet.Peek(a.Row1 + r, a.Col1 + c)?.Clone()));
            foreach (var t in snapshot)
            {
                var target = dest.Sheet.Cell(d.Row1 + t.Item1, d.Col1 + t.Item2);
                var src = t.Item3 ?? new CellData();
                // Only value, formula, number format, Locked and FormulaHidden are copied, not
                // comments, style or validation, which Excel's copy carries along.
                if (contents) { target.Value = src.Value; target.Formula = src.Formula; }
                if (formats) { target.NumberFormat = src.NumberFormat; target.Locked = src.Locked; target.FormulaHidden = src.FormulaHidden; }
            }
            if (contents) dest.Sheet.Changed(new Range(dest.Sheet, d.Row1, d.Col1, d.Row1 + a.Rows - 1, d.Col1 + a.Cols - 1));
        }
        public object PasteSpecial(XlPasteType Paste = XlPasteType.xlPasteAll, XlPasteSpecialOperation Operation = XlPasteSpecialOperation.xlPasteSpecialOperationNone, object SkipBlanks = null, object Transpose = null)
        {
            var source = Application.ClipboardRange;
            if (source == null) throw new COMException("PasteSpecial method of Range class failed", unchecked((int)0x800A03EC));
            // Operation, SkipBlanks and Transpose are ignored, and every paste type but
            // xlPasteFormats copies formulas too, so xlPasteValues pastes formulas here, where
            // Excel pastes only their values.
            bool formats = Paste == XlPasteType.xlPasteAll || Paste == XlPasteType.xlPasteFormats;
            bool contents = Paste != XlPasteType.xlPasteFormats;
            source.CopyTo(this, contents, formats);
            return true;
        }
        // AutoFill copies the source cells over the destination (formulas shift their relative references as Excel's do not here).
        public object AutoFill(Range Destination, XlAutoFillType Type = XlAutoFillType.xlFillDefault)
        {
            var a = First; var d = Destination.First;
            for (int r = d.Row1; r <= d.Row2; r++)
                for (int c = d.Col1; c <= d.Col2; c++)
                {
                    // Cells are repeated, never extended as a series: filling from 1 and 2
                    // downward gives 1, 2, 1, 2 here, where Excel's default fill gives 1, 2, 3, 4.
                    var src = Sheet.Peek(a.Row1 + (r - d.Row1) % a.Rows, a.Col1 + (c - d.Col1) % a.Cols);
                    var target = Sheet.Cell(r, c);
                    if (Type == XlAutoFillType.xlFillValues) { target.Value = src?.Formula != null ? src.Value : src?.Value; target.Formula = null; }
                    else if (Type != XlAutoFillType.xlFillFormats) { target.Value = src?.Value; target.Formula = src?.Formula; }
                    if (Type != XlAutoFillType.xlFillValues) target.NumberFormat = src?.NumberFormat;
                }
            Sheet.Changed(Destination);
            return true;
        }

        public Range Find(object What, object After = null, object LookIn = null, object LookAt = null, object SearchOrder = null,
            XlSearchDirection SearchDirection = XlSearchDirection.xlNext, object MatchCase = null, object MatchByte = null, object SearchFormat = null)
        {
            string what = Convert.ToString(What, CultureInfo.CurrentCulture);
            bool inFormulas = A1.IsMissing(LookIn) || Convert.ToInt32(LookIn) == (int)XlFindLookIn.xlFormulas;
            bool whole = !A1.IsMissing(LookAt) && Convert.ToInt32(LookAt) == (int)XlLookAt.xlWhole;
            bool matchCase = !A1.IsMissing(MatchCase) && Convert.ToBoolean(MatchCase);
            bool byColumns = !A1.IsMissing(SearchOrder) && Convert.ToInt32(SearchOrder) == (int)XlSearchOrder.xlByColumns;
            var comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var cells = Sheet.Stored().Where(p => AreaList.Any(a => a.Contains(p.Key.Key, p.Key.Value)))
                .OrderBy(p => byColumns ? p.Key.Value : p.Key.Key).ThenBy(p => byColumns ? p.Key.Key : p.Key.Value).ToList();
            if (SearchDirection == XlSearchDirection.xlPrevious) cells.Reverse();
            // After, MatchByte and SearchFormat are ignored and the search starts at the first
            // cell in search order; Excel starts after the After cell and wraps around. * and ?
            // match literally, not as Excel's wildcards.
            foreach (var p in cells)
            {
                string text = inFormulas ? Convert.ToString(Sheet.GetFormula(p.Key.Key, p.Key.Value), CultureInfo.CurrentCulture) : Sheet.GetText(p.Key.Key, p.Key.Value);
                if (string.IsNullOrEmpty(text)) continue;
                if (whole ? string.Equals(text, what, comparison) : text.IndexOf(what, comparison) >= 0) return Cell(p.Key.Key, p.Key.Value);
            }
            return null;
        }

        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            int mask = A1.IsMissing(Value) ? 0x17 : Convert.ToInt32(Value);
            bool Kinds(object v) =>
                ((mask & 1) != 0 && (v is double || v is int || v is decimal || v is DateTime)) ||
                ((mask & 2) != 0 && v is string) || ((mask & 4) != 0 && v is bool);
            var single = AreaList.Count == 1 && First.Rows == 1 && First.Cols == 1;
            var scope = single ? Sheet.UsedRange : this;
            var used = Sheet.UsedArea();
            var found = new List<Area>();
            foreach (var p in scope.CellPositions())
            {
                if (used == null || !used.Value.Contains(p.Key, p.Value)) continue;
                var cell = Sheet.Peek(p.Key, p.Value);
                bool take;
                switch (Type)
                {
                    case XlCellType.xlCellTypeBlanks: take = cell == null || (cell.Formula == null && (cell.Value == null || "".Equals(cell.Value))); break;
                    case XlCellType.xlCellTypeConstants: take = cell != null && cell.Formula == null && cell.Value != null && Kinds(cell.Value); break;
                    case XlCellType.xlCellTypeFormulas: take = cell?.Formula != null && (A1.IsMissing(Value) || Kinds(cell.Value)); break;
                    // Any other type, such as xlCellTypeComments or xlCellTypeLastCell, takes
                    // every used cell here, unlike Excel, which picks the cells with comments or
                    // the single last cell.
                    default: take = true; break;
                }
                if (take) found.Add(new Area(p.Key, p.Value, p.Key, p.Value));
            }
            if (found.Count == 0) throw NoCells();
            // Each found cell is its own area, so Areas.Count and Address list cells one by one,
            // where Excel joins adjacent cells into larger areas.
            return new Range(Sheet, found);
        }

        // Precedents and dependents follow the A1 references that the formulas of this sheet name.
        public Range DirectPrecedents => Precedents;
        /// <summary>
        /// DirectPrecedents and Precedents are the same in this stub; Excel's Precedents also
        /// follows the references of the referenced cells in turn.
        /// </summary>
        public Range Precedents
        {
            get
            {
                var areas = new List<Area>();
                foreach (var p in CellPositions())
                    foreach (var reference in A1.References(Sheet.Peek(p.Key, p.Value)?.Formula))
                        if (reference.Key == null || string.Equals(reference.Key, Sheet.Name, StringComparison.OrdinalIgnoreCase)) areas.Add(reference.Value);
                if (areas.Count == 0) throw NoCells();
                return new Range(Sheet, areas);
            }
        }
        /// <summary>
        /// Only formulas that name this range directly are found; Excel's Dependents also takes the
        /// cells that depend on those in turn.
        /// </summary>
        public Range Dependents
        {
            get
            {
                var areas = new List<Area>();
                foreach (var p in Sheet.Stored())
                {
                    if (p.Value.Formula == null) continue;
                    foreach (var reference in A1.References(p.Value.Formula))
                        if ((reference.Key == null || string.Equals(reference.Key, Sheet.Name, StringComparison.OrdinalIgnoreCase))
                            && AreaList.Any(a => Overlap(a, reference.Value)))
                        { areas.Add(new Area(p.Key.Key, p.Key.Value, p.Key.Key, p.Key.Value)); break; }
                }
                if (areas.Count == 0) throw NoCells();
                return new Range(Sheet, areas);
            }
        }
        internal static bool Overlap(Area a, Area b) => a.Row1 <= b.Row2 && b.Row1 <= a.Row2 && a.Col1 <= b.Col2 && b.Col1 <= a.Col2;

        public object Insert(object Shift = null, object CopyOrigin = null)
        {
            bool down = A1.IsMissing(Shift) ? First.Cols >= First.Rows : Convert.ToInt32(Shift) == (int)XlInsertShiftDirection.xlShiftDown;
            Sheet.Shift(First, down, true);
            return true;
        }
        public object Delete(object Shift = null)
        {
            bool up = A1.IsMissing(Shift) ? First.Cols >= First.Rows : Convert.ToInt32(Shift) != (int)XlInsertShiftDirection.xlShiftToRight;
            Sheet.Shift(First, up, false);
            return true;
        }

        public override bool Equals(object obj) => obj is Range r && r.Sheet == Sheet && r.AreaList.SequenceEqual(AreaList);
        public override int GetHashCode() => Sheet.GetHashCode() ^ First.Row1 * 31 ^ First.Col1;
    }

    public class Areas : IEnumerable
    {
        readonly List<Range> _items;
        internal Areas(List<Range> items) { _items = items; }
        public int Count => _items.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Range this[int Index] => _items[Index - 1];
        public Range Item(int Index) => this[Index];
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class Comment
    {
        string _text;
        readonly Range _parent;
        internal Comment(Range parent, string text) { _parent = parent; _text = text; }
        public object Parent => _parent;
        public string Text(object Text = null, object Start = null, object Overwrite = null)
        {
            if (!A1.IsMissing(Text))
            {
                string t = Convert.ToString(Text);
                int start = A1.IsMissing(Start) ? 0 : Convert.ToInt32(Start) - 1;
                bool overwrite = A1.IsMissing(Overwrite) || Convert.ToBoolean(Overwrite);
                _text = start <= 0 && overwrite ? t : _text.Substring(0, Math.Min(Math.Max(start, 0), _text.Length)) + t + (overwrite ? "" : _text.Substring(Math.Min(Math.Max(start, 0), _text.Length)));
            }
            return _text;
        }
        public void Delete() { _parent.Sheet.Peek(_parent.Row, _parent.Column).Comment = null; }
    }

    public class Comments : IEnumerable
    {
        readonly Worksheet _sheet;
        internal Comments(Worksheet sheet) { _sheet = sheet; }
        List<Comment> All => _sheet.Stored().Where(p => p.Value.Comment != null).Select(p => p.Value.Comment).ToList();
        public int Count => All.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Comment this[int Index] => All[Index - 1];
        public Comment Item(int Index) => this[Index];
        public IEnumerator GetEnumerator() => All.GetEnumerator();
    }
}
