// Stand-in for FPMXLClient.WPFUILayer.Properties.Resources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.Properties
{
    public partial class Resources
    {
        public static string LogWindowTitle => "Log window title";
    }
}
