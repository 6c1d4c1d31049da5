// Stand-in for WPFUILayer.Extensions.WpfUIHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.Extensions
{
    public partial class WpfUIHelper
    {
        public static void DoEvents() { }
        public static System.Windows.Point GetScreenMousePosition() => default;
        public static bool IsMouseOverDragIndependent(object topLevelGrid, out System.Windows.Point p) { p = default; return default; }
    }
}
