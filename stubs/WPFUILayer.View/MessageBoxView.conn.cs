// Stand-in for WPFUILayer.View.MessageBoxView (product library): the IMessageBoxView service that ObjectHelper registers.
namespace WPFUILayer.View
{
    public partial class MessageBoxView : global::FPMXLClient.Common.Interfaces.IMessageBoxView
    {
    }
}
