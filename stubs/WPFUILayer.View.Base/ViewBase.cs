// Stand-in for WPFUILayer.View.Base.ViewBase, the base of views in the product's WPF UI library (not in the
// repository): a plain UserControl that src/'s XAML derives from.
using System.Windows.Controls;

namespace WPFUILayer.View.Base
{
    public partial class ViewBase : UserControl
    {
    }
}
