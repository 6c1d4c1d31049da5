// Stand-in for FPMXLClient.WPFUILayer.View.Base.ViewBase, the base of the task-pane and dialog views of the
// product's WPF UI library (not in the repository): a plain UserControl that src/'s XAML derives from.
using System.Windows.Controls;

namespace FPMXLClient.WPFUILayer.View.Base
{
    public partial class ViewBase : UserControl
    {
    }
}
