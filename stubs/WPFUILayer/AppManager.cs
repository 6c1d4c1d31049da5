// Stand-in for WPFUILayer.AppManager, part of a library of the product that the repository does not hold.
// Keeps the application resources of the WPF views (FPMXLClient.WPFUILayer.AppManager, which src/ reaches from
// inside namespace FPMXLClient, is the same class).
namespace WPFUILayer
{
    public partial class AppManager
    {
        public static void EnsureApplicationResources() { }
        public static void EnsureDesignTimeApplicationResources() { }
        public static System.Windows.ResourceDictionary AppXaml { get; set; } = new System.Windows.ResourceDictionary();
    }
}
