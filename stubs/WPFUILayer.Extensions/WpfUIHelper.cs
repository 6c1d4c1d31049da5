// Stand-in for WPFUILayer.Extensions.WpfUIHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.Extensions
{
    public partial class WpfUIHelper
    {
        public static void DoEvents() { }
        /// <summary>The pointer position on the screen.</summary>
        public static System.Windows.Point GetScreenMousePosition()
        {
            System.Drawing.Point position = System.Windows.Forms.Control.MousePosition;
            return new System.Windows.Point(position.X, position.Y);
        }
        public static bool IsMouseOverDragIndependent(object topLevelGrid, out System.Windows.Point p)
        {
            p = default(System.Windows.Point);
            System.Windows.FrameworkElement element = topLevelGrid as System.Windows.FrameworkElement;
            return element != null && element.IsMouseOverDragIndependent(out p);
        }
    }
}
