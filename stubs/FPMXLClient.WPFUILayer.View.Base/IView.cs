// Stand-in for FPMXLClient.WPFUILayer.View.Base.IView of the product's WPF UI library (not in the repository):
// a view that can be shown as a dialog. WPFUILayer.View.Base.IView extends it.
namespace FPMXLClient.WPFUILayer.View.Base
{
    public interface IView
    {
        System.Windows.Forms.DialogResult ShowDialog(bool arg0);
    }
}
