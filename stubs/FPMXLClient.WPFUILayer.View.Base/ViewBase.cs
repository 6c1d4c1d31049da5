// Stand-in for FPMXLClient.WPFUILayer.View.Base.ViewBase, the base of the task-pane and dialog views of the
// product's WPF UI library (not in the repository): a plain UserControl that src/'s XAML derives from.
// ShowDialog hosts the view in a window; the answer is the DialogResult that its view model keeps.
using System.Windows;
using System.Windows.Controls;

namespace FPMXLClient.WPFUILayer.View.Base
{
    public partial class ViewBase : UserControl, global::WPFUILayer.View.Base.IView
    {
        public System.Windows.Forms.DialogResult ShowDialog(bool modal)
        {
            Window window = new Window { Content = this, SizeToContent = SizeToContent.WidthAndHeight };
            object viewModel = DataContext;
            System.Reflection.EventInfo requestClose = viewModel?.GetType().GetEvent("RequestClose");
            System.EventHandler close = (sender, e) => window.Close();
            requestClose?.AddEventHandler(viewModel, close);
            try
            {
                if (!modal)
                {
                    window.Show();
                    return System.Windows.Forms.DialogResult.None;
                }
                bool? shown = window.ShowDialog();
                object result = viewModel?.GetType().GetProperty("DialogResult")?.GetValue(viewModel, null);
                if (result is System.Windows.Forms.DialogResult)
                {
                    return (System.Windows.Forms.DialogResult)result;
                }
                return shown == true ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
            }
            finally
            {
                if (modal)
                {
                    requestClose?.RemoveEventHandler(viewModel, close);
                }
            }
        }
    }
}
