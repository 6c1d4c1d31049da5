// Stand-in for FPMXLClient.WPFUILayer.AppManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer
{
    public partial class AppManager
    {
        public static void EnsureApplicationResources() { }
        public static void EnsureDesignTimeApplicationResources() { }
        public static dynamic AppXaml { get; set; } = new System.Collections.Generic.List<object>();
    }
}
