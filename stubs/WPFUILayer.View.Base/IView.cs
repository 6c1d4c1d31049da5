// Stand-in for WPFUILayer.View.Base.IView of the product's WPF UI library (not in the repository): the view
// that the window factory creates; the same contract as FPMXLClient.WPFUILayer.View.Base.IView.
namespace WPFUILayer.View.Base
{
    public interface IView : FPMXLClient.WPFUILayer.View.Base.IView
    {
    }
}
