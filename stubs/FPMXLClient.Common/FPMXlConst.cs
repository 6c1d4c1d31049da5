// Stand-in for FPMXLClient.Common.FPMXlConst, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FPMXlConst
    {
        public static string ApplicationDataBaseFolderPath { get; set; }
        public static bool UseMicrosoftWorkaroundForXL10TextBoxes { get; set; }
    }
}
