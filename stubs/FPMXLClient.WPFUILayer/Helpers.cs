// Stand-in for the namespace FPMXLClient.WPFUILayer.Helpers of the product's WPF UI library (not in the repository):
// src/ names WPFUILayer.Helpers.ThreadHelper from inside namespace FPMXLClient, which reaches this namespace; its
// ThreadHelper is the one of WPFUILayer.Helpers (the static members are inherited).
namespace FPMXLClient.WPFUILayer.Helpers
{
    public partial class ThreadHelper : global::WPFUILayer.Helpers.ThreadHelper
    {
    }
}
