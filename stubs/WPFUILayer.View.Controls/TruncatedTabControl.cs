// Stand-in for WPFUILayer.View.Controls.TruncatedTabControl of the product's WPF UI library (not in the
// repository): the tab control of the vertical task pane, a plain TabControl.
using System.Windows.Controls;

namespace WPFUILayer.View.Controls
{
    public class TruncatedTabControl : TabControl
    {
    }
}
