// Stand-in for the drawing objects of the Excel type library (Microsoft.Office.Interop.Excel) that src/ reads:
// ChartObjects / ChartObject / _Chart / Chart / SeriesCollection / Series, OLEObjects / OLEObject, Shapes / Shape (form controls).
// A sheet of the in-memory Excel starts with none of them; the collections keep what is put in them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public abstract class DrawingCollection<T> : IEnumerable where T : class
    {
        internal readonly List<T> Items = new List<T>();
        internal abstract string NameOf(T item);
        public int Count => Items.Count;
        public object Item(object Index)
        {
            if (Index is string name)
            {
                var found = Items.FirstOrDefault(i => string.Equals(NameOf(i), name, StringComparison.OrdinalIgnoreCase));
                if (found == null) throw new System.Runtime.InteropServices.COMException("The item with the specified name wasn't found.", unchecked((int)0x80070057));
                return found;
            }
            int n = Convert.ToInt32(Index);
            if (n < 1 || n > Items.Count) throw new System.Runtime.InteropServices.COMException("The index into the specified collection is out of bounds.", unchecked((int)0x800A03EC));
            return Items[n - 1];
        }
        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    public class ChartObjects : DrawingCollection<ChartObject>
    {
        internal override string NameOf(ChartObject item) => item.Name;
    }

    public class ChartObject
    {
        public string Name { get; set; }
        public bool Locked { get; set; } = true;
        public Chart Chart { get; } = new Chart();
        public double Left { get; set; }
        public double Top { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class _Chart
    {
        readonly SeriesCollection _series = new SeriesCollection();
        readonly Dictionary<string, object> _axes = new Dictionary<string, object>();
        public XlChartType ChartType { get; set; } = XlChartType.xlColumnClustered;
        public bool ProtectData { get; set; }
        /// <summary>
        /// A series name, which Excel also takes as Index, fails in Convert.ToInt32 here, and a
        /// number out of range throws from the list rather than as a COMException.
        /// </summary>
        public object SeriesCollection(object Index = null) => A1.IsMissing(Index) ? (object)_series : _series.Item(Convert.ToInt32(Index));
        public object get_HasAxis(object Index1 = null, object Index2 = null)
        {
            object has;
            return _axes.TryGetValue(Index1 + "/" + Index2, out has) ? has : false;
        }
        public void set_HasAxis(object Index1, object Index2, object value) => _axes[Index1 + "/" + Index2] = value;
    }

    public class Chart : _Chart { }

    public class SeriesCollection : IEnumerable
    {
        readonly List<Series> _items = new List<Series>();
        public int Count => _items.Count;
        public Series Item(object Index) => _items[Convert.ToInt32(Index) - 1];
        public Series NewSeries()
        {
            var series = new Series(this) { Name = "Series" + (_items.Count + 1) };
            _items.Add(series);
            return series;
        }
        internal void Remove(Series s) => _items.Remove(s);
        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();
    }

    public class Series
    {
        readonly SeriesCollection _owner;
        internal Series(SeriesCollection owner) { _owner = owner; }
        public string Name { get; set; }
        public object Values { get; set; }
        public object XValues { get; set; }
        public string FormulaLocal { get; set; } = "";
        /// <summary>
        /// Formula and FormulaLocal share one string here, whereas Excel gives Formula in English
        /// and FormulaLocal in the user's language.
        /// </summary>
        public string Formula { get => FormulaLocal; set => FormulaLocal = value; }
        public object Delete() { _owner.Remove(this); return true; }
    }

    public class OLEObjects : DrawingCollection<OLEObject>
    {
        internal override string NameOf(OLEObject item) => item.Name;
    }

    public class OLEObject
    {
        internal OLEObjects Owner;
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public double Left { get; set; }
        public double Top { get; set; }
        public object Placement { get; set; } = XlPlacement.xlMoveAndSize;
        /// <summary>
        /// Each read builds a new ShapeRange of zero size, so what is set on it is lost and it
        /// never follows the object's Left and Top, unlike Excel, where it is the object's own
        /// shape.
        /// </summary>
        public ShapeRange ShapeRange => new ShapeRange(this);
        public object Delete() { Owner?.Items.Remove(this); return true; }
    }

    public class ShapeRange
    {
        internal ShapeRange(object owner) { Parent = owner; }
        public object Parent { get; }
        public float Height { get; set; }
        public float Top { get; set; }
        public float Left { get; set; }
        public float Width { get; set; }
        public Microsoft.Office.Core.MsoTriState LockAspectRatio { get; set; }
    }

    public class Shapes : DrawingCollection<Shape>
    {
        internal override string NameOf(Shape item) => item.Name;
        public new Shape Item(object Index) => (Shape)base.Item(Index);
        // A control of the Forms toolbar (an option button or a check box: its ControlFormat.Value is xlOn or xlOff).
        public Shape AddFormControl(XlFormControl Type, int Left, int Top, int Width, int Height)
        {
            // Width and Height are ignored and TopLeftCell stays null, unlike Excel.
            var shape = new Shape { Name = Type + " " + (Items.Count + 1), Left = Left, Top = Top, FormControlType = Type, Owner = this };
            Items.Add(shape);
            return shape;
        }
    }

    public enum XlFormControl { xlButtonControl = 0, xlCheckBox = 1, xlOptionButton = 7 }

    public class ControlFormat
    {
        public const int xlOn = 1, xlOff = -4146;
        public int Value { get; set; } = xlOff;
    }

    public class Shape
    {
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public float Left { get; set; }
        public float Top { get; set; }
        public string OnAction { get; set; }
        public string AlternativeText { get; set; } = "";
        public Range TopLeftCell { get; internal set; }
        public XlFormControl FormControlType { get; internal set; }
        public ControlFormat ControlFormat { get; } = new ControlFormat();
        internal Shapes Owner;
        public void Delete() => Owner?.Items.Remove(this);
    }
}
