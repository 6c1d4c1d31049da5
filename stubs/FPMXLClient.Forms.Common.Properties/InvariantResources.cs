// Stand-in for FPMXLClient.Forms.Common.Properties.InvariantResources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Forms.Common.Properties
{
    public partial class InvariantResources
    {
        public static string highlightReport => "Highlight report";
        public static string SwapAxes => "Swap axes";
        public static string SwitchVersioningDisplayHV => "Switch versioning display hv";
        public static string SwitchVersioningDisplayVH => "Switch versioning display vh";
        public enum ManageConnectionsButton { ToBitmap }
        public enum WorkOfflineButton { ToBitmap }
        public enum Valid { ToBitmap }
    }
}
