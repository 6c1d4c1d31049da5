// Stand-in for FPMXLClient.ReportManagement.Axis, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class Axis
    {
        public int Bottom { get; set; }
        public object Clone() => default;
        public global::FPMXLClient.OlapUtilities.Hierarchy GetHierarchyAt(Cell arg0) => default;
        public global::FPMXLClient.Common.AxisTuple GetTupleAt(Cell currentCell) => default;
        public int GlobalBottom { get; set; }
        public int GlobalRight { get; set; }
        public bool HasResultMembers() => default;
        public int Height { get; set; }
        public bool IsOnEmptyIndex(int rangeColIndex) => default;
        public bool IsSymetric { get; set; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public Cell TopLeft { get; set; }
        public int Width { get; set; }
    }
}
