// Stand-in for FPMXLClient.WPFUILayer.AppManager, part of a library of the product that the repository does not hold.
// The same class as WPFUILayer.AppManager (src/ reaches it by both names); the static members are inherited.
using System;

namespace FPMXLClient.WPFUILayer
{
    public partial class AppManager : global::WPFUILayer.AppManager
    {
    }
}
