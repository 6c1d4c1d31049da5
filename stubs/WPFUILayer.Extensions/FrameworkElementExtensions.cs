// Stand-in for the WPF extension methods of WPFUILayer.Extensions, part of a library of the product that the repository does not hold:
// software rendering for a view's window, the tagged child of an element, and whether the pointer is over an element during a drag.
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace WPFUILayer.Extensions
{
    public static class FrameworkElementExtensions
    {
        /// <summary>Makes the window that shows the visual render in software.</summary>
        public static void UseSoftwareRendering(this Visual visual)
        {
            HwndSource source = PresentationSource.FromVisual(visual) as HwndSource;
            if (source != null && source.CompositionTarget != null)
            {
                source.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
            }
        }

        /// <summary>The first element of type T under the parent whose Tag equals the tag, null when there is none.</summary>
        public static T FindChildByTag<T>(this DependencyObject parent, object tag) where T : FrameworkElement
        {
            if (parent == null)
            {
                return null;
            }
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T element = child as T;
                if (element != null && Equals(element.Tag, tag))
                {
                    return element;
                }
                T found = FindChildByTag<T>(child, tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Whether the screen pointer is inside the element; point receives the pointer in the element's coordinates.
        /// Works from the screen position, so it also answers while a drag holds the mouse.
        /// </summary>
        public static bool IsMouseOverDragIndependent(this FrameworkElement element, out Point point)
        {
            point = default(Point);
            if (element == null || PresentationSource.FromVisual(element) == null)
            {
                return false;
            }
            point = element.PointFromScreen(WpfUIHelper.GetScreenMousePosition());
            return point.X >= 0 && point.Y >= 0 && point.X <= element.ActualWidth && point.Y <= element.ActualHeight;
        }
    }
}
