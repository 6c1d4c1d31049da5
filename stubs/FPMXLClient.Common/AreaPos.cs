// Stand-in for FPMXLClient.Common.AreaPos, part of a library of the product that the repository does not hold.
// The place of an area of a selection (its last row and its first column) with the area's index: areas sort by row,
// then by column.
using System;

namespace FPMXLClient.Common
{
    public partial class AreaPos : IComparable<AreaPos>, IComparable
    {
        public AreaPos(int arg0, int column, int areaIndex, bool arg3) { Row = arg0; Column = column; AreaIndex = areaIndex; IsHead = arg3; }
        public AreaPos(int row, int column, int arg2) { Row = row; Column = column; AreaIndex = arg2; }
        public int Row { get; }
        public int Column { get; }
        public bool IsHead { get; }
        public dynamic AreaIndex { get; set; }

        public int CompareTo(AreaPos other) => other == null ? 1 : Row != other.Row ? Row.CompareTo(other.Row) : Column.CompareTo(other.Column);
        int IComparable.CompareTo(object obj) => CompareTo(obj as AreaPos);
    }
}
