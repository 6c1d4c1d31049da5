// Stand-in for FPMXLClient.ReportManagement.Axis, part of a library of the product that the repository does not hold.
// Where the axis lies on the sheet: from its top-left cell, a down axis has a row for each tuple and a column for each
// member of a tuple; an across axis has a column for each tuple and a row for each member.
using System.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.ReportManagement
{
    public partial class Axis
    {
        private int Count => ResultMembers?.Count ?? MembersDefinition.Count;
        private int Depth => System.Math.Max(1, ResultMembers?.Count > 0 ? ResultMembers.Max(t => t.NbDims) : MembersDefinition.Select(t => t.AxisTupleMembers.Count).DefaultIfEmpty(1).Max());

        public int Top => TopLeft?.GetRow() ?? 1;
        public int Left => TopLeft?.GetCol() ?? 1;
        public int Height => IsDownAxis ? Count : Depth;
        public int Width => IsDownAxis ? Depth : Count;
        public int Bottom => Top + Height - 1;
        public int Right => Left + Width - 1;
        public int GlobalBottom => Bottom;
        public int GlobalRight => Right;
        public bool IsSymetric { get; set; }
        public Cell TopLeft { get; set; }

        public object Clone()
        {
            var clone = (Axis)MemberwiseClone();
            clone.MembersDefinition = MembersDefinition.Select(t => new AxisTupleInfo(t.AxisTupleMembers)).ToList();
            clone.ResultMembers = ResultMembers?.ToList();
            return clone;
        }

        public bool Contains(Cell cell) => cell != null && cell.GetRow() >= Top && cell.GetRow() <= Bottom && cell.GetCol() >= Left && cell.GetCol() <= Right;

        // The tuple laid out on the row (down axis) or column (across axis) of that cell, on the axis or on its data cells;
        // null off the axis's rows or columns.
        public AxisTuple GetTupleAt(Cell currentCell)
        {
            if (ResultMembers == null || currentCell == null)
                return null;
            int index = IsDownAxis ? currentCell.GetRow() - Top : currentCell.GetCol() - Left;
            return index >= 0 && index < ResultMembers.Count ? ResultMembers[index] : null;
        }

        // The member laid out at that cell; null outside the axis.
        public global::FPMXLClient.OlapUtilities.Member GetMemberAt(Cell cell)
        {
            var tuple = Contains(cell) ? GetTupleAt(cell) : null;
            int position = IsDownAxis ? cell.GetCol() - Left : cell.GetRow() - Top;
            return tuple != null && position < tuple.AxisTupleMembers.Count ? tuple.AxisTupleMembers[position] : null;
        }

        // The hierarchy of the axis's column (down axis) or row (across axis) that the cell lies in, on the axis or beside it.
        public global::FPMXLClient.OlapUtilities.Hierarchy GetHierarchyAt(Cell arg0)
        {
            int position = IsDownAxis ? arg0.GetCol() - Left : arg0.GetRow() - Top;
            var tuple = ResultMembers?.FirstOrDefault();
            return tuple != null && position >= 0 && position < tuple.AxisTupleMembers.Count ? tuple.AxisTupleMembers[position]?.Hierarchy : null;
        }
        public bool HasResultMembers() => ResultMembers != null && ResultMembers.Count > 0;
        public bool IsOnEmptyIndex(int rangeColIndex) => false;
    }
}
